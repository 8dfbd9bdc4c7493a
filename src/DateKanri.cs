/*
 * A plain date helper, not a component. It parses and formats dates and counts whole days or hours
 * elapsed since a date string. It also checks today against a birthday, January 1 and a morning
 * hour window.
 */
using UnityEngine;
using System;


public class DateKanri{

	float IBM = 22.0f;

	public DateTime StringToDate(string str){
		return DateTime.Parse (str);
	}

	public string DateToString(DateTime date){
		return date.ToString ("yyyy/MM/dd");
	}
	public string DateToStringH(DateTime date){
		return date.ToString ("yyyy/MM/dd HH:mm:ss");
	}

	public int KeikaNissu( string dateOld ){
		DateTime dateNow = DateTime.Now;
		DateTime date = StringToDate (dateOld);
		TimeSpan ts = dateNow - date;
		// The cast truncates toward zero, so 1.9 days gives 1. A date in the future gives a
		// negative count.
		return (int)ts.TotalDays;

	}

	public int KeikaJikan( string dateOld ){
		DateTime dateNow = DateTime.Now;
		DateTime date = StringToDate (dateOld);
		TimeSpan ts = dateNow - date;
		return (int)ts.TotalHours;

	}

	public bool Tanjyoubi( string tanjyoubi){
		DateTime dateTanjyoubi;
		DateTime dateNow = DateTime.Now;
		dateTanjyoubi = StringToDate (tanjyoubi);
		if (dateNow.Day == dateTanjyoubi.Day && dateNow.Month == dateTanjyoubi.Month) {
			return true;
		} else {
			return false;
		}
	}
	public bool Shinnen(){
		DateTime dateShinnen;
		DateTime dateNow = DateTime.Now;
		dateShinnen = StringToDate ("2000/1/1");
		if (dateNow.Day == dateShinnen.Day && dateNow.Month == dateShinnen.Month) {
			return true;
		} else {
			return false;
		}
	}
	public bool Asa(){
		DateTime dateNow = DateTime.Now;
		int inH= dateNow.Hour;
		// Both bounds are exclusive, so only hours 7 to 10 count. 6:59 is outside the window and
		// 10:59 is inside.
		if (inH > 6 && inH < 11) {
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Squares sintyou and multiplies by IBM (22) and 0.0001. For example, 170 gives 28900 × 22 ×
	/// 0.0001 = 63.58.
	/// </summary>
	public float Tekisei (float sintyou) {
		return sintyou * sintyou *IBM * 0.0001f;
	}
}
