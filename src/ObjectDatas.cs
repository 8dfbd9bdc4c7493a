using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.EventSystems;

/// <summary>
/// The novel engine's shared data (od). Object references and settings are filled from the
/// scene; Awake reads the first script and starts the engine, Start wires the buttons.
/// </summary>
public class ObjectDatas : Kyouyuu<ObjectDatas> {
	#region シーンのオブジェクト
	public Text uimesse;
	public InputField uiDebug;
	public Text txtMe;
	public new Button hantei;
	public GameObject box;
	public GameObject haikei;
	public GameObject haikeikuro;
	public GameObject haikeikasane;
	public GameObject[] tatie;
	public Image seni;
	public GameObject sentakuPanel;
	public GameObject sentakuPanelt;
	public GameObject inputPanel;
	public GameObject menuePanel;
	public GameObject savePanel;
	public Button sentaku1, sentaku2, sentaku3, sentaku4, sentaku5;
	public Image sentaku3b, sentaku4b, sentaku5b;
	public Text sentakuT1, sentakuT2, sentakuT3, sentakuT4, sentakuT5;
	public Button sentaku1t, sentaku2t, sentaku3t, sentaku4t, sentaku5t;
	public Text sentakuT1t, sentakuT2t, sentakuT3t, sentakuT4t, sentakuT5t;
	public InputField fieInput;
	public Button btnC;
	public Button btnSave;
	public Button btnLoad;
	public Button btnMenue;
	public Text txtSLT;
	public Text txtSLB;
	public Slider slBGM, slKouka, slOnsei, slAuto, slType;
	public Canvas cv;
	public Canvas cvinput;
	public CanvasGroup canvasG;
	public VideoPlayer vp;
	public Image[] img;
	#endregion

	#region 設定
	public string textPass = "/Text/main.txt";
	public string imagePass = "Gazo";
	public string musicPass = "/Oto";
	public string moviePass = "/Movie";
	public string taciKakucho = ".png";
	public string haiKakucho = ".png";
	public string ibeKakucho = ".png";
	public string bgmKakucho = ".wav";
	public string douKakucho = ".mp4";
	public bool isNaibu;
	public bool isCustom;
	public string[] kasutamu = new string[0];
	public bool isDebug;
	public string SAVE_COM = "YSSaveCom";
	public string SAVE_HEN = "YSSaveData";
	// saveMeirei の番号
	public int M_NOVEL_AVG = 0, M_KAI_PAGE = 1, M_BOX_COLOR = 2, M_FONT_COLOR = 3, M_FONT_SIZE = 4,
		M_MESSE_TXT = 5, M_MESSE_COLOR = 6, M_CUSTOM_BTN = 7, M_DB = 8, M_HAIKEI = 9, M_MABATAKI = 10,
		M_KANKAKU = 11, M_FEEDO_COLOR = 12, M_KASANE_TOUKA = 13, M_BOX_TEXT = 14;
	#endregion

	#region 状態
	public SousaFile sf;
	public YSPasa ysp;
	public YSTatie yst;
	public YSHen yshen;
	public YSOto ysoto;
	public string[] text;
	public string nowtext, preText;
	public int line, preline, lineTmp;
	public bool isText, isSub, isSentaku, isMenue, isSave, isTitleLoad, isHaikei, isMovie, isSyuuryou;
	public bool isAuto, isSeni, isKaigyou, isName, isNovel, IsMesseging;
	public string tmpMesse, strInput, strCustomBtn;
	public int kaipe = 1;
	public float ftype, faoto, fSeniSpeed, fColor;
	public float fTouka = 1;
	public Dictionary<string, string> hen, henCom, rabe;
	public string[] henDateVal;
	public List<YSSaveData.CG> cg, cgt;
	public string[] imgpass;
	public int iSeni;
	public string haikeipass = "", saveHaikei, saveHaikeiM = "", saveBgm;
	public string[] saveMeirei = new string[15];
	public int[][] intShuffle = new int[5][];
	public int[] intShuCounter = new int[5];
	public int[] intFlgList = new int[0];
	public string[,] db0, db1, db2, db3, db4;
	#endregion

	new void Awake() {
		if (!CheckInstance()) {
			return;
		}
		sf = new SousaFile();
		text = sf.readOutText(textPass);
		if (isCustom) {
			text = sf.ReplaceStrings(text, kasutamu);
		}
		nowtext = textPass;
		// YSPasa reads ysoto in its constructor, so YSOto comes first.
		ysoto = new YSOto();
		ysp = new YSPasa();
	}

	void Start() {
		// A click while letters are being typed shows the whole page at once.
		hantei.onClick.AddListener(() => {
			if (!MojiOwari()) {
				ysp.Click();
			}
		});
		Button[] sentakus = { sentaku1, sentaku2, sentaku3, sentaku4, sentaku5 };
		Button[] sentakuts = { sentaku1t, sentaku2t, sentaku3t, sentaku4t, sentaku5t };
		for (int i = 0; i < sentakus.Length; i++) {
			int no = i + 1;
			sentakus[i].onClick.AddListener(() => Sentaku(no, sentakuPanel));
			sentakuts[i].onClick.AddListener(() => {
				// The title menu raised the background over the text; it goes back too.
				haikei.GetComponent<RectTransform>().SetAsFirstSibling();
				haikeikuro.GetComponent<RectTransform>().SetAsFirstSibling();
				Sentaku(no, sentakuPanelt);
			});
		}
		// The text is stored as typed, not read as a script line.
		fieInput.onEndEdit.AddListener((str) => {
			hen[strInput] = str;
			Modoru(inputPanel);
		});
		btnC.onClick.AddListener(() => Tsuzuku(() => {
			ysp.ysm.Meirei("＃じゃんぷ＝" + strCustomBtn);
			ysp.Click();
		}));
		uiDebug.onEndEdit.AddListener((str) => ysp.DebugSC());
		btnMenue.onClick.AddListener(() => {
			menuePanel.GetComponent<RectTransform>().SetAsLastSibling();
			isMenue = true;
		});
		btnSave.onClick.AddListener(() => SaveLoad(true));
		btnLoad.onClick.AddListener(() => SaveLoad(false));

		ysp.Click();
	}

	/// <summary>
	/// A choice: けっか gets its number and the option lines are passed over.
	/// </summary>
	void Sentaku(int no, GameObject panel) {
		yshen.setHen("＄けっか＝" + no);
		line += lineTmp;
		Modoru(panel);
	}

	void Modoru(GameObject panel) {
		panel.GetComponent<RectTransform>().SetAsFirstSibling();
		isSentaku = false;
		EventSystem.current.SetSelectedGameObject(hantei.gameObject);
		Tsuzuku(ysp.Click);
	}

	/// <summary>
	/// Ends a letter-by-letter run and shows the whole page; false when none was running.
	/// </summary>
	bool MojiOwari() {
		if (!IsMesseging) {
			return false;
		}
		IsMesseging = false;
		uimesse.text = tmpMesse;
		return true;
	}

	/// <summary>
	/// Goes on once the typing has ended. An ended run stops when it wakes, within one letter's
	/// delay, so a new run must not start before then.
	/// </summary>
	void Tsuzuku(System.Action next) {
		if (MojiOwari()) {
			StartCoroutine(Ato(next));
		} else {
			next();
		}
	}

	IEnumerator Ato(System.Action next) {
		yield return new WaitForSeconds(ftype);
		yield return null;
		next();
	}

	void SaveLoad(bool save) {
		isSave = save;
		txtSLB.text = save ? "Save" : "Load";
		txtSLT.text = save ? "Save List" : "Load List";
		// The slot labels follow henDateVal, which ＃せーぶでーたさくじょ may have cleared.
		for (int i = 0; i < henDateVal.Length; i++) {
			GameObject.Find("ST" + (i + 1)).GetComponent<Text>().text = henDateVal[i];
		}
		savePanel.GetComponent<RectTransform>().SetAsLastSibling();
		isMenue = true;
	}
}
