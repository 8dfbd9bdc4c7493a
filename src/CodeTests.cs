/*
 * A set of trial routines on one MonoBehaviour. Start fetches the shared DataKanri and ObjectDatas
 * instances and builds a 30-point GUIStyle. The other methods try out copying a dictionary,
 * playing video and audio from paths built on ObjectDatas fields, generating a list of buttons, a
 * timed blink loop and word-by-word text display. Start1, Update0 and Update1 read dk or od, so
 * Start must run before them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;

public class CodeTests : MonoBehaviour {
	DataKanri dk;
	GUIStyle style;
	public Texture gazo;
	ObjectDatas od;
	private string text = "";
	private bool FLML = true;

	private float fme = 5f;
	private float MABATAKI = 10f;
	private bool FLM= true;
    string[] words;
	public Text textLabel;
	public AudioClip sound;
	string talks = "お は よ う 、 今 日 も い い 天 気 だ ね 。";
	// Use this for initialization
	void Start () {
		dk = Kyouyuu<DataKanri>.Instance;
		od = ObjectDatas.Instance;

		style = new GUIStyle();
		style.fontSize = 30;
	}
	void Start1 () {
		Debug.Log ("quite");
		dk.isPDAct = false;
		YSOto yso = new YSOto ();

		Dictionary<string, string> Qhesmap = new Dictionary<string, string>();

		Qhesmap.Add ("1", "いぬ");
		Qhesmap.Add ("2", "ねこ");
		Qhesmap.Add ("3", "うま");

		string[] keys = new string[Qhesmap.Keys.Count];
		Qhesmap.Keys.CopyTo (keys, 0);

		string[] value = new string[Qhesmap.Values.Count];
		Qhesmap.Values.CopyTo (value, 0);

		Qhesmap.Keys.CopyTo (value, 0);

	}
	void Update0(){
		UnityEngine.Video.VideoPlayer video = GetComponent<UnityEngine.Video.VideoPlayer>();
		string cDir = System.IO.Directory.GetCurrentDirectory();//カレントを引っ張ってくる
		// The URL joins the process's current directory, od.moviePass and the file name. No
		// separator is added between the directory and moviePass.
		video.url = cDir+od.moviePass+"/vid1.mp4";
		video.clip = Resources.Load<UnityEngine.Video.VideoClip>("Oto/カメラテスト");
		video.Play();
		od.canvasG.alpha = 0;
	}

	void Update1 () {
		YSOto yso = new YSOto ();
		AudioSource oto = GetComponent<AudioSource> ();
		yso.OtoSaisei (oto , od.musicPass +"/oto1.mp3");
	}
	void Start3 () {
		Transform pa = transform.Find ("PanelSentaku");
		for (int i = 0; i < 5; i++) {
			GameObject button = (GameObject)Instantiate(Resources.Load("ListButton"));
			button.transform.SetParent (pa ,false);
			button.transform.Find ("Text").GetComponent<Text> ().text = i.ToString();

			// Each pass gets a fresh copy of i, so every listener keeps its own index. Capturing i
			// itself would give every button the loop's final value, 5.
			int num = i;
			Button btn = button.GetComponent<Button> ();
			btn.onClick.AddListener (()=>MyOnClick(num));
		}
	}
	void MyOnClick(int index){
		Debug.Log (index);
	}
	void Mabataki(){
		StartCoroutine(loop());
	}

	private IEnumerator loop()
	{
		FLML = true;
		while(FLML)
		{
			yield return new WaitForSeconds(fme);
			//これを繰り返す処理
			onTimer();
		}
	}

	/// <summary>
	/// The first wait uses fme's initial 5 seconds. After that the delay alternates: FLM true
	/// switches to 0.2 s, FLM false switches to MABATAKI, 10 s. Each value is set before loop's
	/// next wait.
	/// </summary>
	void onTimer(){
		if(FLM){
			FLM = false;
			fme = 0.2f;
		}
		else{
			FLM = true;
			fme = MABATAKI;
		}
	}

    IEnumerator Dialogue()
    {
        // talks has a space between every character, so the split yields one character per step.
        // Each character is appended every 0.1 s to whatever textLabel already shows.
        words = talks.Split(' ');

        foreach (string word in words)
        {
            textLabel.text = textLabel.text + word;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
