/*
 * An immediate-mode GUI screen with a name field and four buttons in seven equal rows. The buttons
 * play the clip found for the typed name, play a random line, toggle automatic play, and toggle
 * background music. Start reads two CSV tables through SousaFile, takes three AudioSource
 * components in order (name, BGM, lines) and restores the saved name, which is written back on
 * quit and on pause. Automatic play is a chain of Invoke calls between jidounamae and jidouserihu
 * that ends once isjidou is false.
 */
using UnityEngine;
using System;

public class GameMenu : MonoBehaviour {
	public Texture gazo;

	private string text = "";
	public GUISkin skn = null;
	public GUISkin skn2 = null;
	public GUISkin skn3 = null;
	float pad = 3.0f;
	float kijyunn = 480f;
	float kosuu = 7;
	float sh;
	float sw;
	SousaFile sf;
	string namae = null;
	string bangou = "";
	bool syokai =true;
	string[,] namelist;
	string[,] serihu;
	string strbgm="";
	string strsai="";
	bool isbgm = true;
	bool isjidou = false;
	AudioSource audio;
	AudioSource audioBGM;
	AudioSource audioS;
	AudioClip acn;
	AudioClip acs;
	AudioClip acb;
	AudioSource[] audioSources;
	string keyName = "ys";
	string raberu = "貴方の下の名前をひらがなで入力してください";
	string raberu2 = "名前の音声が見つかりませんでした。下の名前をひらがなで入力してください。";

	string raberu1 = "貴方の下の名前をひらがなで入力してください";
	// Use this for initialization
	void Start () {
		sf = new SousaFile ();
		audioSources = GetComponents<AudioSource> ();
		// Assumes at least three AudioSource components on this GameObject. With fewer, this
		// indexing throws IndexOutOfRangeException.
		audio = audioSources [0];  
		audioBGM = audioSources [1];
		audioS = audioSources [2];

		namelist = sf.readCsv ("namelist");
		serihu = sf.readCsv ("serihu");
	
		// Font sizes scale with screen height against a 480-pixel base. On a 960-pixel screen, 30
		// becomes 60.
		skn.textField.fontSize = (int)(30f * (Screen.height / kijyunn));
		skn.button.fontSize = (int)(30f * (Screen.height / kijyunn));
		skn.label.fontSize = (int)(18f * (Screen.height / kijyunn));
		
		skn2.button.fontSize = (int)(30f * (Screen.height / kijyunn));
		
		skn3.button.fontSize = (int)(30f * (Screen.height / kijyunn));

		sw = Screen.width;
		sh = Screen.height;
		// The integer Random.Range excludes 4, so this picks BGM1, BGM2 or BGM3.
		string bgmnum = UnityEngine.Random.Range (1, 4).ToString ();
		acb = sf.readMp3 ("BGM" + bgmnum );
		audioBGM.clip = acb;
		audioBGM.Play ();
		isbgm = true;

		// A stored non-empty name turns off syokai. Otherwise syokai gives the text field focus on
		// the first OnGUI pass.
		text = PreviewLabs.PlayerPrefs.GetString (keyName);
		if (text != null) {
			if (!text.Equals ("")) {
				syokai = false;
			}
		} else {
			text = "";
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	// Update is called once per frame
	void OnGUI () {
		GUI.skin = skn;
		//ラベル
		GUI.Label (getIti (sw, sh , pad, pad, kosuu, 1 , 1), raberu);
		GUI.SetNextControlName("MyTextField");
		//テキスト書き込みエリア
		Rect textf = getIti (sw, sh , pad, pad, kosuu, 2 , 1);
		text = GUI.TextField (textf, text);
		
		//実行ボタン
		if (GUI.Button (getIti (sw, sh , pad, pad, kosuu, 3 , 1), "名前を呼ぶ")) {
			// Lookup runs only when the text differs from the last found name (null until one is
			// found), so repeat presses replay the loaded clip.
			if (!text.Equals (namae)) {
				bangou = sf.lookup (text, namelist, 0, 1);
				if (bangou.Equals ("")) {
					raberu = raberu2;
					return;
				} else {
					raberu = raberu1;
					namae = text;
					acn = sf.readMp3 (bangou);
					audio.clip = acn;
				}
			}
			audio.Play ();
		}
		//セリフ再生ボタン
		if (GUI.Button (getIti (sw, sh , pad, pad, kosuu, 4 , 1), "セリフ再生")) {
			string[] temp = sf.randup (serihu);
			acs = sf.readMp3 (temp [0]);
			audioS.clip = acs;
			audioS.Play ();
		}
		//自動再生ボタン
		if (!isjidou) {
			GUI.skin = skn2;
			strsai = "自働再生";
		} else {
			GUI.skin = skn3;
			strsai = "再生停止";
		}
		if (GUI.Button (getIti (sw, sh , pad, pad, kosuu, 5 , 1), strsai)) {

			// Stopping clears isjidou and cancels the pending Invoke, so a new start runs one chain.
			if (isjidou) {
				isjidou = false;
				CancelInvoke ();
			} else {
				jidousaisei ();
			}
		}
		//再生停止ボタン
		if (!isbgm) {
			GUI.skin = skn2;
			strbgm = "BGM再生";
		} else {
			GUI.skin = skn3;
			strbgm = "BGM停止";
		}
		if (GUI.Button (getIti (sw, sh , pad, pad, kosuu, 6 , 1), strbgm)) {
			if (isbgm) {
				audioBGM.Pause ();
				isbgm = false;
			} else {
				string bgmnum = UnityEngine.Random.Range (1, 4).ToString ();
				acb = sf.readMp3 ("BGM" + bgmnum);
				audioBGM.clip = acb;
				audioBGM.Play ();
				isbgm = true;
			}
		}

		if( syokai ){
			syokai = false;
			GUI.FocusControl ("MyTextField");
		}
	}

	/// <summary>
	/// 位置を都合よく決めてくれる
	/// </summary>
	/// <returns>The iti.</returns>
	/// <param name="w">画面の横</param>
	/// <param name="h">画面の横縦</param>
	/// <param name="wpad">Wpad</param>
	/// <param name="hpad">Hpad</param>
	/// <param name="count">個数</param>
	/// <param name="no">位置</param>
	/// <param name="size">サイズ</param>
	Rect getIti( float w , float h, float wpad, float hpad, float count, float no, float size ){
		// Splits h into count equal rows, and no is 1-based. With h 480, count 7, no 3, size 1 and
		// pads of 3, a row is 68.57, so y is 137.14 + 3 = 140.14, the height is 65.57 and the
		// width is w − 6.
		float kakunoH = h / count;
		float yoko = kakunoH*size;
		float pos = kakunoH * (no - 1);
		return new Rect (wpad, pos + hpad, w-wpad*2, yoko-hpad);
	}

	void saisei(){
		audioSources = GetComponents<AudioSource> ();
		audio = audioSources [0];
		audioBGM = audioSources [1];

		acn = sf.readMp3 ("2");
		acb = sf.readMp3 ("1");
		audioBGM.clip = acb;
		audioBGM.Play ();
		Invoke ("saisei2", audioBGM.clip.length);

	}
	void saisei2(){
		acb = sf.readMp3 ("7");
		audioBGM.clip = acb;
		audioBGM.Play ();
	}

	/// <summary>
	/// 自動再生の始動
	/// </summary>
	void jidousaisei(){
		if (!text.Equals (namae)) {
			bangou = sf.lookup (text, namelist, 0, 1);
			if (bangou.Equals ("")) {
				raberu = raberu2;
				return;
			} else {
				raberu = raberu1;
				namae = text;
				acn = sf.readMp3 (bangou);
				audio.clip = acn;
			}
		}
		isjidou = true;
		jidounamae ();
	}
	void jidounamae(){
		if (isjidou) {
			audio.Play ();
			// The next line plays one second after the name clip ends. audio.clip must already be
			// set, which jidousaisei ensures before the first call.
			Invoke ("jidouserihu", audio.clip.length + 1.0f);
		}
	}
	void jidouserihu(){
		if (isjidou) {
			string[] temp = sf.randup (serihu);
			acs = sf.readMp3 (temp [0]);
			audioS.clip = acs;
			audioS.Play ();
			// This local sw hides the screen-width field. Range(1, 10) gives 1 to 9, so 7, 8 or 9
			// (one time in three) chains another line, and otherwise the name plays again.
			int sw = UnityEngine.Random.Range (1, 10);
			if (sw > 6) {
				Invoke ("jidouserihu", audioS.clip.length +0.5f);
			} else {
				Invoke ("jidounamae", audioS.clip.length +1.5f);
			}

		}

	}
	/// <summary>
	/// acc is passed by value, so only ass.clip keeps the loaded clip; the caller's variable is
	/// unchanged.
	/// </summary>
	void henkou(string str,AudioClip acc, AudioSource ass){
		acc = sf.readMp3 (str);
		ass.clip = acc;
	}


	/// <summary>
	/// シャットダウンする直前に呼ばれるイベント 
	/// </summary>
	public void OnApplicationQuit(){
		PreviewLabs.PlayerPrefs.SetString (keyName, text);
		PreviewLabs.PlayerPrefs.Flush ();
	}
	/// <summary>
	/// アプリケーションが閉じられる直前 終了
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	void OnApplicationPause(bool pauseStatus)
	{
		// On pause the name is saved and the screen returns to the system sleep setting. On resume
		// the screen is kept awake again.
		if (pauseStatus) {
			PreviewLabs.PlayerPrefs.SetString (keyName, text);
			PreviewLabs.PlayerPrefs.Flush ();
			Screen.sleepTimeout = SleepTimeout.SystemSetting; // or whatever default you want
		} else {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
}
