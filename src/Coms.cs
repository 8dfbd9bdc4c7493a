/*
 * Static helpers, mostly extension methods on Transform, RectTransform and GameObject. They cover
 * position, scale and rotation setters, loaders for the Sprites and Prefabs folders under
 * Resources, a coroutine-driven timer flag, and string helpers for numbers, colours, digit width
 * and newline splitting. The only shared state is isTime: Jikansa sets it, and the coroutine
 * Jikansa starts clears it after the given delay.
 */
using UnityEngine;
using System.Collections;
using System;

public static class Coms {

	/// <summary>
	/// Despite the name, this adds x and y to the current world position instead of assigning them,
	/// and keeps z. SetXYPlus does the same.
	/// </summary>
	public static void setPositonXY( this Transform transform, float x, float y ) {
		Vector3 vec = new Vector3( transform.position.x+x, transform.position.y+y, transform.position.z );
		transform.position = vec;
	}
	/// <summary>
	/// Sets both x and y of the local scale to one value and keeps z. For example, 2 gives (2, 2,
	/// z).
	/// </summary>
	public static void SetScale( this Transform transform, float x ) {
		Vector3 vec = new Vector3( x, x, transform.localScale.z);
		transform.localScale = vec;
	}
	public static void SetX( this Transform transform, float x ) {
		Vector3 vec = new Vector3( x, transform.position.y, transform.position.z );
		transform.position = vec;
	}
	public static void SetY( this Transform transform, float x ) {
		Vector3 vec = new Vector3( transform.position.x, x, transform.position.z );
		transform.position = vec;
	}
	public static void SetZ( this Transform transform, float x ) {
		Vector3 vec = new Vector3( transform.position.x, transform.position.y, x );
		transform.position = vec;
	}
	public static void SetXYPlus( this Transform transform, float x, float y ) {
		Vector3 vec = new Vector3( transform.position.x+x, transform.position.y+y, transform.position.z );
		transform.position = vec;
	}
	/// <summary>
	/// Multiplies the current local scale, so repeated calls compound. A scale of 1 multiplied by 2
	/// twice becomes 4.
	/// </summary>
	public static void SetXYKakeru( this Transform transform, float x, float y ) {
		Vector3 vec = new Vector3( transform.localScale.x*x, transform.localScale.y*y, transform.localScale.z );
		transform.localScale = vec;
	}
	/// <summary>
	/// Rotate adds x degrees about z to the current rotation, so each call turns the object further
	/// rather than setting an angle.
	/// </summary>
	public static void SetZRP( this Transform transform, float x) {
		Vector3 vec = new Vector3(0, 0, x);
		transform.Rotate (vec);
	}
	public static void SetYRP( this Transform transform, float x) {
		Vector3 vec = new Vector3(0, x, 0);
		transform.Rotate (vec);
	}

	/// <summary>
	/// Each call grows x and y by 10 percent of their current value. Growing and then shrinking
	/// gives 1.1 × 0.9 = 0.99, not the original scale.
	/// </summary>
	public static void SetXYKakudai( this Transform transform) {
		Vector3 vec = new Vector3( transform.localScale.x*1.1f, transform.localScale.y*1.1f, transform.localScale.z );
		transform.localScale = vec;
	}
	public static void SetXYSyukusyou( this Transform transform) {
		Vector3 vec = new Vector3( transform.localScale.x*0.9f, transform.localScale.y*0.9f, transform.localScale.z );
		transform.localScale = vec;
	}
	
	public static void SetSprite( this GameObject go, Sprite sp) {
		go.GetComponent<SpriteRenderer> ().sprite = sp;
	}
	/// <summary>
	/// Paths are relative to a Resources folder. Resources.Load returns null when no asset exists
	/// at the path.
	/// </summary>
	public static Sprite getSprite( string name ){
		return Resources.Load<Sprite>( "Sprites/"+name );
	}
	public static GameObject getPrefab( string name ){
		return (GameObject)Resources.Load( "Prefabs/"+name );
	}
	/// <summary>
	/// Loads every sprite in a sliced sheet and returns the first whose name matches exactly.
	/// Array.Find gives null when none matches.
	/// </summary>
	public static Sprite getSpriteMultiple( string name, string spriteName ){
		Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/" + name);
		return Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(spriteName));
	}
	public static bool isTime;

	/// <summary>
	/// Sets isTime now; the coroutine clears it after time seconds. The coroutine runs on mb, so
	/// disabling or destroying mb first leaves isTime true. Overlapping calls share the one flag,
	/// so an earlier timer can clear it while a later one is still running.
	/// </summary>
	public static void Jikansa(MonoBehaviour mb, float time){
		isTime = true;
		mb.StartCoroutine( JikansaMati(time) );
	}
	static IEnumerator JikansaMati(float time){
		yield return new WaitForSeconds(time);
		Huragu();
	}
	static void Huragu() {
		isTime = false;
	}
	/// <summary>
	/// The integer Random.Range excludes its upper bound, so max+1 lets max itself come up. For
	/// example, (1, 3) yields "1", "2" or "3".
	/// </summary>
	public static string RandNoString( int min , int max ){
		int num = UnityEngine.Random.Range (min, max+1);
		return num.ToString ();
	}



	/// <summary>
	/// Full-width equals signs become ASCII '=' before the split, so "a＝b" and "a=b" both give
	/// ["a", "b"]. A string with no '=' gives a one-element array.
	/// </summary>
	public static string[] getPara(string str){
		string str2 = str.Replace ("＝", "=");
		string[] para = str2.Split ('=');
		return para;
	}

	public static void SetTakasa( this RectTransform transform, float takasa ) {
		Vector2 size = new Vector2 (transform.sizeDelta.x, takasa);
		transform.sizeDelta = size;
	}
	public static void SetHaba( this RectTransform transform, float haba ) {
		Vector2 size = new Vector2 ( haba, transform.sizeDelta.y);
		transform.sizeDelta = size;
	}
	/// <summary>
	/// Unlike the Transform overloads, these RectTransform overloads write localPosition through a
	/// Vector2, so z becomes 0.
	/// </summary>
	public static void SetX( this RectTransform transform, float x ) {
		Vector2 pos = new Vector2 ( x, transform.localPosition.y);
		transform.localPosition = pos;
	}
	public static void SetY( this RectTransform transform, float y ) {
		Vector2 pos = new Vector2 ( transform.localPosition.x, y);
		transform.localPosition = pos;
	}
	public static void SetXY( this RectTransform transform, float x ,float y ) {
		Vector2 pos = new Vector2 ( x, y);
		transform.localPosition = pos;
	}
	/// <summary>
	/// Accepts what ColorUtility parses, such as "#RRGGBB" or a colour name. On failure it returns
	/// Color.clear, whereas StrToColor falls back to black.
	/// </summary>
	public static Color ToColor( string str ){
    Color color;
    if (!ColorUtility.TryParseHtmlString(str, out color))
    {
        return Color.clear; // Return a default color if parsing fails
    }

    return color;
}

	/// <summary>
	/// 色をstringにする
	/// </summary>
	/// <returns>The to string color.</returns>
	/// <param name="color">Color.</param>
	public static string ToStringColor( Color color){
		// Gives six hex digits with no '#' and no alpha. For example, red gives "FF0000".
		return ColorUtility.ToHtmlStringRGB (color);
	}
	/// <summary>
	/// 数値判定
	/// </summary>
	/// <returns><c>true</c>, if number was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool IsNumber( string str){
		int num;
		// int.TryParse rejects decimals and values outside the int range, so "1.5" and
		// "3000000000" both give false.
		bool isNum = int.TryParse (str, out num);
		if (isNum == true) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 数値判定
	/// </summary>
	/// <returns><c>true</c>, if number was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool IsFloat( string str){
		float num;
		bool isNum = float.TryParse (str, out num);
		if (isNum == true) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 数値の比較
	/// </summary>
	/// <returns><c>true</c>, if number h was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	/// <param name="str2">String2.</param>
	public static bool IsNumberH( string str, string str2, int intH){
		bool bo =false;
		int num;
		int num2;
		bool isNum = int.TryParse (str, out num);
		bool isNum2 = int.TryParse (str2, out num2);
		if (isNum == true && isNum2 == true) {
			switch (intH) {
			case 1:
				if (num < num2) {
					bo = true;
				}
				break;
			case 2:
				if (num > num2) {
					bo = true;
				}
				break;
			case 3:
				if (num != num2) {
					bo = true;
				}
				break;
			}
			return bo;
		}
		else {
			return bo;
		}

	}
	/// <summary>
	/// 数値判定
	/// </summary>
	/// <returns><c>true</c>, if number was ised, <c>false</c> otherwise.</returns>
	/// <param name="">.</param>
	/// <param name="str">String.</param>
	public static bool IsNumber( string[] str){
		int num0;
		int num1;
		bool isNum0 = int.TryParse (str[0], out num0);
		bool isNum1 = int.TryParse (str[1], out num1);
		if (isNum0 == true && isNum1==true ) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// stringを数値に。小数点以下切り捨て 失敗した場合０
	/// </summary>
	/// <returns>The number0.</returns>
	/// <param name="str">String.</param>
	public static int ToNumber0( string str){
		int num;
		bool isNum = int.TryParse (str, out num);
		if (isNum == true) {
			return num;
		} else {
			return 0;
		}
	}
	/// <summary>
	/// stringを色に変換　失敗すると黒
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="str">String.</param>
	public static Color StrToColor( string str) {
		string strMoji = str;
		Color color = new Color();
		//strMojiに渡された文字列が変換可能かチェック

		if (ColorUtility.TryParseHtmlString (strMoji, out color)) {
			return color;
		} else {
			return Color.black;
		}
	}
	/// <summary>
	/// 半角数値を全角に変換
	/// </summary>
	/// <returns>The to full width digits.</returns>
	/// <param name="input">Input.</param>
	public static string ConvertToFullWidthDigits( string input ) {
		char[] chars = input.ToCharArray();
		for( int i = 0 ; i < chars.Length ; i++ ) {
			if( '0' <= chars[i] && chars[i] <= '9' ) {
				// Both digit runs are contiguous, so a fixed shift maps each ASCII digit to its
				// full-width form. For example, "a1" becomes "a１".
				chars[i] = (char)(chars[i] + ( '０' - '0' ));
			}
		}
		return new string(chars);
	}
	/// <summary>
	/// 全角数値を半角に変換
	/// </summary>
	/// <returns>The to full width digits.</returns>
	/// <param name="input">Input.</param>
	public static string ConvertToHalfWidthDigits( string input ) {
		char[] chars = input.ToCharArray();
		for( int i = 0 ; i < chars.Length ; i++ ) {
			if( '０' <= chars[i] && chars[i] <= '９' ) {
				chars[i] = (char)(chars[i] - ('０' - '0' ));
			}
		}
		return new string(chars);
	}
	/// <summary>
	/// Removes the until newline.
	/// </summary>
	/// <returns>The until newline.</returns>
	/// <param name="input">Input.</param>
	public static string RemoveUntilNewline(string input){
		// 入力が空か、null の場合はそのまま返す
		if (string.IsNullOrEmpty(input) ) {
			return input;
		}

		// 最初の改行文字を検索
		int index = input.IndexOf('\n');
		// With no '\n' the whole input is dropped, the opposite of KeepUntilNewline. "a\nb\nc"
		// gives "b\nc".
		if (index == -1) {
			return string.Empty; //改行コードがなければ何も返さない
		}
		// 最初の改行の位置から先の文字列を返す
		return input.Substring(index + 1);
	}
	/// <summary>
	/// 最初の改行行のみ返す
	/// </summary>
	/// <returns>The until newline.</returns>
	/// <param name="input">Input.</param>
	public static string KeepUntilNewline(string input){
		// 入力が空か、null か、改行がない場合はそのまま返す
		if (string.IsNullOrEmpty(input) )
		{
			return input;
		}

		// 最初の改行文字を検索
		int index = input.IndexOf('\n');
		// A "\r\n" line end leaves '\r' on the kept line; RemoveCarriageReturn strips it.
		if (index == -1) {
			return input; //改行コードがなければ全て返す
		}
		// 最初の改行の位置までの文字列を返す
		return input.Substring(0,index);
	}
	/// <summary>
	/// Removes every '\r', so "\r\n" line ends become plain '\n'. Null stays null.
	/// </summary>
	public static string RemoveCarriageReturn(string input ){
		if (input == null) {
			return null;
		}
		return input.Replace ("\r", "");
	}
}
