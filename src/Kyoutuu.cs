/*
 * A Datas singleton that survives scene loads from Start on. When the screen is wider than 780
 * pixels, it sets three on-screen controls, found by name, to a scale of 0.13.
 */
using UnityEngine;

public class Kyoutuu : Datas<Kyoutuu> {

	// Use this for initialization
	void Start () {
		GuiSettings ();
		DontDestroyOnLoad(this);
	}

	// Update is called once per frame
	void Update () {
	}
	void GuiSettings(){
		GameObject[] go = new GameObject[3];
		go [0] = GameObject.Find ("Mobile Joystick");
		go [1] = GameObject.Find ("Jump Button");
		go [2] = GameObject.Find ("Kikku Button");
		if (Screen.width > 780) {
			GuiSize( go , 0.13f );
		}
	}
	void GuiSize( GameObject[] go ,float x ){
		for( int i = 0 ; i < go.Length ; i++ ){
			go [i].transform.localScale = new Vector3 (x, x, 1f);
		}
	}
	public void MenuRitorai(){
	}
	public void MenuModoru(){
	}
	public void MenuSyuppai(){
	}
	public void MenuSeikou(){
	}
}
