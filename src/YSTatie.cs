/*
 * Reads script commands of the form "％name＝value" (full-width percent and equals signs) and uses
 * them to drive a visual-novel screen: character portraits in numbered slots, a background with a
 * fade transition, event pictures, a deepest background layer, and an overlay image that can
 * blink, flash once or fade in. Click is the only entry point for commands: it splits the text,
 * runs a named command, or treats the text as a picture name to register or show. Registered
 * pictures live in od.cg on the shared ObjectDatas singleton. Lines between one starting with "％％"
 * and "％％えんど" are queued in od.cgt and merged into od.cg at the end. YSTatie has no base class, so
 * every coroutine is started and stopped on od.
 */
using UnityEngine; 
using UnityEngine.UI; 
using System.Collections; 
using System.Collections.Generic;
using UnityEngine.EventSystems;


public class YSTatie
{
	private ObjectDatas od;
	/// <summary>
	/// True after a line starting with "％％" until "％％えんど". While it is set, a "key＝number" line
	/// changes x, y, type or scale on every entry queued in od.cgt.
	/// </summary>
	private bool isBlock;
	/// <summary>
	/// Same array as od.img. Index i holds 1-based position i+1, which is the numbering used by
	/// postion, Act and NameTo.
	/// </summary>
	private Image[] img;
	private Image imgh;
	private Image imgb;
	private Image imgKasane;
	private Image imgKuro;
	private Sprite empty;
	/// <summary>
	/// act is full white and lights a portrait, back is half grey and dims one, and touka has zero
	/// alpha and hides one.
	/// </summary>
	private Color act;
	private Color back;
	private Color touka;
	/// <summary>
	/// 0-based index of the next slot Tatie fills. It is reset to number whenever the slots are
	/// cleared.
	/// </summary>
	private int tcounter;
	/// <summary>
	/// First slot to fill, set by TatieNumber. With mode "2" it is 1, so filling starts at position
	/// 2 (offset X2) and the centre position 1 is skipped.
	/// </summary>
	public int number;
	/// <summary>
	/// Background sprite held back until Sceneblackout swaps it in while the screen is fully
	/// covered.
	/// </summary>
	private Sprite spriteH;
	/// <summary>
	/// While true, Hyouji ignores type-1 portraits. ％いべんと sets it and ％えんど clears it.
	/// </summary>
	private bool isEvent = false;
	private float X1;		//立ち絵の真ん中のX座標づらし量
	/// <summary>
	/// Horizontal offsets for positions 2 and 3, recomputed from X2k and X3k by TatieKankaku.
	/// </summary>
	private float X2 = -210;
	private float X3 = 220;
	private float Y1;		//立ち絵の真ん中のY座標づらし量
	/// <summary>
	/// Seconds between blinks, picked once each time MabatakiHaikei starts.
	/// </summary>
	private float fmabataki;
	/// <summary>
	/// KsananeKaijyo clears this flag to end the blink loop and to cancel a pending Saburi flash.
	/// </summary>
	private bool isMabataki = false;
	private Coroutine routine;
	private Coroutine routineKasane;
	/// <summary>
	/// Fade-in step counter from 0 to 90. Setting it to 90 ends LoopKsane.
	/// </summary>
	private int intKasane;
	/// <summary>
	/// Alpha added per step: 90 steps × 0.011111 ≈ 1.0.
	/// </summary>
	private float fkasane = 0.011111f;
	public class CGold
	{
		public string name;
		public string pass;
		public int postion;
		public float x;
		public float y;
		public int type = 1;
		public float scale = 1.0f;
	}
	/// <summary>
	/// Base offsets for positions 2 and 3. Because TatieKankaku always multiplies these, sending
	/// ％かんかく more than once does not compound.
	/// </summary>
	private float X2k = -210;
	private float X3k = 220;
	/// <summary>
	/// The transition panel's colour. Only its RGB comes from ％ふぇーどからー, because Sceneblackout
	/// animates the alpha.
	/// </summary>
	private Color PanelColor = Color.black;

	
	/// <summary>
	/// Clears both CG lists and gives od.img and od.imgpass the same length as od.tatie. number is
	/// still 0 here, so filling starts at slot index 0.
	/// </summary>
	public YSTatie()
	{
		od = ObjectDatas.Instance;
		od.cg = new List<YSSaveData.CG>();
		od.cgt = new List<YSSaveData.CG>();
		od.img = new UnityEngine.UI.Image[od.tatie.Length];
		img = od.img;
		od.imgpass = new string[od.tatie.Length];
		for (int i = 0; i < od.tatie.Length; i++)
		{
			img[i] = od.tatie[i].GetComponent<Image>();
		}
		imgh = od.haikei.GetComponent<Image>();
		imgKasane = od.haikeikasane.GetComponent<Image>();
		imgKuro = od.haikeikuro.GetComponent<Image>();
		imgb = od.box.GetComponent<Image>();
		act = new Color(1, 1, 1, 1);
		back = new Color(0.5f, 0.5f, 0.5f, 1);
		touka = new Color(1, 1, 1, 0);
		empty = (Sprite)Resources.Load<Sprite>("Gazo/empty");
		tcounter = number;
	}

	public void Click(string instr)
	{
		// A value that itself contains '＝' produces more than two parts and goes to the branch for
		// commands that take no value.
		var parm=instr.Split('＝');
        float x;
		// Inside a block, only numeric values reach the field setters. The same x is written to
		// every queued entry.
		if (parm.Length == 2 && float.TryParse(parm[1],out x) && isBlock)
        {
            switch (parm[0])
            {
                case "％ｙ":
					for (int i = 0; i < od.cgt.Count; i++)
					{
						od.cgt[i].y = x;
					}
                    break;
                case "％ｘ":
					for (int i = 0; i < od.cgt.Count; i++)
					{
						od.cgt[i].x = x;
					}
                    break;
                case "％たいぷ":
					for (int i = 0; i < od.cgt.Count; i++)
					{
						od.cgt[i].type = (int)x;
					} 
                    break;
                case "％さいず":
					for (int i = 0; i < od.cgt.Count; i++)
					{
						od.cgt[i].scale = x;
					}
                    break;
            }
            return;
        }

		if (parm.Length == 2 &&  !isBlock)
		{
			switch (parm[0])
			{
				case "％かさね":
					Kasane((NameToPass(parm[1])));
					// ％かさね, ％まばたき and ％かいじょ all store under M_MABATAKI, so only the latest of the
					// three is kept.
					od.saveMeirei[od.M_MABATAKI] = instr;
					return;
				case "％まばたき":			//背景のまばたき
					Mabataki(NameToPass(parm[1]));
					od.saveMeirei[od.M_MABATAKI] = instr;
					return;
				case "％はいけい":
					HaikeiOku(NameToPass(parm[1]));
					od.saveMeirei[od.M_HAIKEI] = instr;
					return;
				case "％いべんと":
					Ibento(parm[1]);
					return;
				case "％もーど":
					TatieNumber(parm[1]);
					return;
				case "％さぶりみなる":
					Saburi(NameToPass(parm[1]));
					return;
				case "％みぎ":
					NameTo(parm[1],3);
					return;
				case "％ひだり":
					NameTo(parm[1],2);
					return;
				case "％なか":
					NameTo(parm[1],1);
					return;
				case "％かんかく":
					TatieKankaku(parm[1]);
					od.saveMeirei[od.M_KANKAKU] = instr;
					return;
				case "％ふぇーどからー":
					SeniColor(parm[1]);
					od.saveMeirei[od.M_FEEDO_COLOR] = instr;
					return;
				case "％かさねとうか":
					KasaneTouka(parm[1]);
					od.saveMeirei[od.M_KASANE_TOUKA] = instr;
					return;
			}
		}
		else if (parm.Length != 2)
		{
			switch (parm[0])
			{
				case "％えんど":
					end();
					return;
				case "％くりあ":			//立ち絵を消す
					AllTouka();
					tcounter = number;
					return;
				case "％ばっく":			//立ち絵を暗くする
					AllBack();
					return;
				case "％ふろんと":
					AllAct();
					return;
				case "％かいじょ":
					KsananeKaijyo();
					od.saveMeirei[od.M_MABATAKI] = instr;
					return;
				case "％ふぇーど":
					SeniKuro();
					return;
			}
		}
		// Merge step: each queued entry replaces any registered entry with the same name and is
		// then appended to od.cg.
		if (parm[0].StartsWith("％％えんど"))
        {
			isBlock = false;
			for (int i = 0; i < od.cgt.Count; i++)
			{
				for (int j = 0; j < od.cg.Count; j++)
				{
					if (od.cg[j].name.Equals(od.cgt[i].name))
					{
						od.cg.RemoveAt(j);
					}
				}
				od.cg.Add(od.cgt[i]);
			}
			od.cgt.Clear();
			return;
		}
		// Every '％' is removed, so "％％太郎" and "％太郎" refer to the same entry.
		string name = parm[0].Replace("％", "");
		isBlock = parm[0].StartsWith("％％");
		bool isKakunin = false;
		bool isChange = false;
		// An existing entry whose file differs takes the new file, and isChange makes Hyouji
		// reload that portrait in its current position.
		for (int i = 0; i < od.cg.Count; i++)
		{
			if (name.Equals(od.cg[i].name))
			{
				isKakunin = true;
				if (parm.Length == 2 && !od.cg[i].pass.Equals(parm[1]))
				{
					od.cg[i].pass = parm[1];
					isChange = true;
				}
			}
		}
		// A new name with a value, outside a block, is registered and shown at once.
		if (!isKakunin && !isBlock && parm.Length == 2)
		{
			YSSaveData.CG cg = new YSSaveData.CG();
			cg.name = name;
			cg.pass = parm[1];
			od.cg.Add(cg);
			Hyouji(name,false);
			return;
		}
		if(!isBlock)
		{
			Hyouji(name, isChange);
			return;
		}
		// Inside a block, a new line is queued rather than shown. Without a value only an error
		// message is written, and the block stays open.
		YSSaveData.CG cgt = new YSSaveData.CG();
		cgt.name = name;
		if (parm.Length < 2)
        {
			od.uiDebug.text = "％画像名＝画像ファイル名の形式になっていません";
			return;
        }
		cgt.pass = parm[1];
		od.cgt.Add(cgt);
	}
	/// <summary>
	/// Handles every registered entry with this name. Type 2 goes to the background, type 1 to the
	/// portrait slots, and types 3 and 4 do nothing.
	/// </summary>
	private void Hyouji(string name,bool isChange)
	{
		for (int i=0; i< od.cg.Count;i++)
		{
			if (name.Equals(od.cg[i].name))		//登録された立ち絵の名前とCG名が一致した場合
			{
				switch (od.cg[i].type)		//立ち絵の表示タイプによる場合分け
				{
					case 2:				//背景登録の場合
						// Remembered so setParaHaikei can apply this entry's x, y and scale when
						// the background is actually drawn.
						od.iSeni = i;
                        Haikei(od.cg[i].pass);
						break;
					case 1:						//立ち絵登録の場合
						if (isEvent)
						{
							break;
						}
						// Position 0 means not on screen. Tatie advances tcounter when the picture
						// loads, so the stored position is the 1-based slot just filled.
						if (od.cg[i].postion == 0)		//立ち絵画面に誰もいない場合
						{
							if (Tatie(od.cg[i].pass))					//一番左の立ち絵になる
							{
								od.cg[i].postion = tcounter;			//今立っている場所を登録する
								setParaTatie(od.cg[i], od.tatie[tcounter - 1], tcounter);
							}
						}
						else
						{
							if (isChange)
							{
								ActCGChange(od.cg[i].postion, od.cg[i].pass);
							}
							else
							{
								Act(od.cg[i].postion);					//登録されているキャラの立ち場所を明るくする
							}
						}
						break;	
					case 3:				//キャラ消失の場合
					case 4:
						break;
				}
			}
		}
	}
	/// <summary>
	/// x is 1-based: every slot is dimmed, then only slot x is lit.
	/// </summary>
	private void Act(int x)			//指定された画像を明るくする
	{
		AllBack();
		img[x - 1].color = act;
	}
	private void AllAct()
	{
		for (int i = 0; i <img.Length; i++)
		{
			img[i].color = act;
		}
	}
	/// <summary>
	/// Replaces the picture in 1-based slot x and lights it. If the file cannot be read, all slots
	/// stay dimmed and a message is appended.
	/// </summary>
	private void ActCGChange(int x, string pass)		//明るくしてイメージチェンジ
	{
		AllBack();
		try
		{
			Texture2D texture = od.sf.readOutImage("/" + od.imagePass + "/" + pass + od.taciKakucho, od.isNaibu);
			img[x - 1].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			img[x - 1].color = act;
			od.imgpass[x - 1] = pass;
		}
		catch
		{
			od.uiDebug.text += od.line.ToString() + pass + "：画像がありません。";
		}
	}
	private void Back()
	{

	}
	private void AllBack()	//全体を暗くする
	{
		for (int i = 0; i < img.Length; i++)
		{
			img[i].color = back;
		}
	}
	private void AllTouka0()                //立ち絵透明
    {
		for (int i = 0; i < img.Length; i++)
		{
			img[i].color = touka;
		}
		for (int i=0;i< od.cg.Count;i++)
        {
			od.cg[i].postion = 0;
        }
	}
	/// <summary>
	/// Clears the slots by giving them the empty sprite at full colour. All entries return to
	/// position 0 and every path is recorded as "empty".
	/// </summary>
	private void AllTouka()                //立ち絵透明
	{
		for (int i = 0; i < img.Length; i++)
		{
			img[i].sprite = empty;
			img[i].color = act;
		}
		for (int i = 0; i < od.cg.Count; i++)
		{
			od.cg[i].postion = 0;
		}
		for (int i = 0; i < od.imgpass.Length; i++)
		{
			od.imgpass[i] = "empty";
		}

	}
	/// <summary>
	/// Loads a portrait into slot tcounter and advances it. With three slots and number 0, a fourth
	/// new portrait clears all slots and lands in position 1 again. On failure tcounter is not
	/// advanced, so Hyouji leaves postion at 0, but the dimming or clearing has already happened.
	/// </summary>
	private bool Tatie(string pass)             //立ち絵表示
	{
		if (tcounter == od.tatie.Length)
		{
			AllTouka();
			tcounter = number;
		}
		else
		{
			AllBack();
		}
		try
		{
			 Texture2D texture = od.sf.readOutImage("/" + od.imagePass + "/" + pass + od.taciKakucho, od.isNaibu);
			od.imgpass[tcounter] = pass;
			img[tcounter].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			img[tcounter].color = act;
			tcounter++;
			return true;
		}
		catch
		{
			od.uiDebug.text = od.line.ToString() + pass + "：立ち絵画像がありません。";
			return false;
		}
	}
	private void Haikei(string pass)				//背景画像表示
	{
		try
		{
			Texture2D texture = od.sf.readOutImage("/" + od.imagePass + "/" + pass + od.haiKakucho, od.isNaibu);
			od.haikeipass = pass;
			// The picture is drawn at once when no transition is pending (isSeni true) or in auto
			// mode. Otherwise it waits in spriteH for ％ふぇーど.
			if (od.isSeni||od.isAuto)
			{
				imgh.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
				setParaHaikei(od.cg[od.iSeni], od.haikei);
			}
			else
            {
				spriteH= Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			}
		}
		catch
		{
			od.uiDebug.text = od.line.ToString() + pass + "：背景画像がありません。";
		}


	}
	/// <summary>
	/// Draws the event picture on the background image, clears the portraits and hides the box.
	/// isEvent then blocks portraits until ％えんど.
	/// </summary>
	private void Ibento(string pass)
	{
		Debug.Log("Ibento");
		try
		{
			Texture2D texture = od.sf.readOutImage("/" + od.imagePass + "/" + pass + od.ibeKakucho, od.isNaibu);
			imgh.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			AllTouka();
			imgb.color = touka;
			isEvent = true;
		}
		catch
		{
			od.uiDebug.text = od.line.ToString() + pass + "：イベント画像がありません。";
		}
	}
	/// <summary>
	/// Shows the box again and unblocks portraits. The background keeps the event picture until
	/// another one is drawn.
	/// </summary>
	private void end()
	{
		isEvent = false;		//立ち絵をオンにする
		imgb.color = act;
	}
	public bool isTatie(string name)
	{
		for (int i = 0; i < od.cg.Count; i++)
		{
			if (name.Equals(od.cg[i].name))								//登録された立ち絵の名前とCG名が一致した場合
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns the shared registered entry. For an unknown name it returns a new entry with only
	/// the name set, and that entry is not added to od.cg.
	/// </summary>
	public YSSaveData.CG getCG(string name)
	{
		if (od.cg.Count != 0)
		{
			for (int i = 0; i < od.cg.Count; i++)
			{
				if (name.Equals(od.cg[i].name))
				{
					return od.cg[i];
				}
			}
		}
		YSSaveData.CG cg=new YSSaveData.CG();	
		cg.name = name;
		return cg;
	}

	/// <summary>
	/// Final position is the entry's offset plus the slot offset. For example, cg.x 10 in position
	/// 3 with X3 220 gives an anchored x of 230, and y is cg.y + Y1.
	/// </summary>
	private void setParaTatie(YSSaveData.CG cg1, GameObject go1, int p1)
	{
		float panel = X1;
		switch (p1)
		{
			case 2:
				panel = X2;
				break;
			case 3:
				panel = X3;
				break;
			case 1:
				panel = X1;
				break;
		}
		Vector3 yoyuyu = new Vector3(cg1.scale, cg1.scale, 1.0f);
		go1.transform.localScale = yoyuyu;
		Vector2 zazaza = new Vector2(cg1.x+panel, cg1.y+Y1);
		go1.GetComponent<RectTransform>().anchoredPosition = zazaza;
	}

	private void resetParaTatie(int x)
	{
		switch (x)
		{
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
		}
	}

	private void setParaHaikei(YSSaveData.CG cg1,GameObject go1)
	{
		Vector3 yoyuyu = new Vector3(cg1.scale, cg1.scale, 1.0f);
		go1.transform.localScale = yoyuyu;
		Vector2 zazaza = new Vector2(cg1.x, cg1.y);
		go1.GetComponent<RectTransform>().anchoredPosition = zazaza;
	}
	/// <summary>
	/// "2" starts filling at slot index 1; any other value starts at 0. Both choices clear every
	/// slot.
	/// </summary>
	private void TatieNumber(string str)           //立ち絵表示の番号
    {
		if (str.Equals("2"))
		{
			AllTouka();
			number = 1;
			tcounter = 1;
		}
		else
		{
			number = 0;
			tcounter = 0;
			AllTouka();
		}
	}

	/// <summary>
	/// The running blink loop is stopped first, so only one loop toggles imgKasane. If loading
	/// fails, the old loop is already stopped and no new one starts.
	/// </summary>
	private void Mabataki(string pass)     //まばたき用
    {
		try
		{
			if (routine != null)
			{
				od.StopCoroutine(routine);
			}
			Texture2D texture = od.sf.readOutImage("/" + od.imagePass + "/" + pass + od.haiKakucho, od.isNaibu);
			imgKasane.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			routine = od.StartCoroutine(MabatakiHaikei());
			od.saveHaikeiM = pass;
        }
        catch
        {
			od.uiDebug.text = od.line.ToString() + pass + "：まばたき用のパス、ファイル名が正しくありません";
        }
	}
	/// <summary>
	/// Each cycle waits fmabataki seconds, shows the overlay for 0.1 s, then hides it. After
	/// isMabataki is cleared, the loop ends at its next check.
	/// </summary>
	private IEnumerator MabatakiHaikei()                 //まばたきしているようにする方法
	{
		isMabataki = true;
		fmabataki = Random.Range(2f, 9f);
		imgKasane.color = touka;
		while (isMabataki)
		{
			yield return new WaitForSeconds(fmabataki);
			if (isMabataki)
            {
				imgKasane.color = act;
			}
			yield return new WaitForSeconds(0.1f);
			imgKasane.color = touka;
		}
	}
	/// <summary>
	/// One flash of the overlay after 2 s. The coroutine is not kept, so only clearing isMabataki
	/// can stop the flash.
	/// </summary>
	private void Saburi(string pass)
    {
		try
		{
			Texture2D texture = od.sf.readOutImage("/" + od.imagePass + "/" + pass + od.haiKakucho, od.isNaibu);
			imgKasane.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			od.StartCoroutine(SaburiHaikei());
		}
		catch
		{
			od.uiDebug.text = od.line.ToString() + pass + "：さぶりみなるのファイルが見つかりません";
		}
	}
	private IEnumerator SaburiHaikei()
	{
		isMabataki = true;
		yield return new WaitForSeconds(2f);
		if (isMabataki)
		{
			imgKasane.color = act;
		}
		yield return new WaitForSeconds(0.1f);
		imgKasane.color = touka;
	}
	/// <summary>
	/// Resets the fade to step 0 and restarts LoopKsane even if the picture failed to load.
	/// </summary>
	private void Kasane(string pass)
	{
		try
		{
			Texture2D texture = od.sf.readOutImage("/" + od.imagePass + "/" + pass + od.haiKakucho, od.isNaibu);
			imgKasane.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			intKasane = 0;
			od.fColor = 0;
		}
		catch
		{
			od.uiDebug.text += od.line.ToString() + pass + "：かさね画像がありません。";
		}
		// The fade loop starts even when the picture failed to load. A running one is stopped first,
		// so only one loop drives the fade.
		if (routineKasane != null)
		{
			od.StopCoroutine(routineKasane);
		}
		routineKasane = od.StartCoroutine(LoopKsane());
	}
	/// <summary>
	/// One step every 0.3333 s, so 90 steps fade in over about 30 s.
	/// </summary>
	private IEnumerator LoopKsane()
	{
		while (intKasane < 90)
		{
			KasaneArufa();
			yield return new WaitForSeconds(0.3333f);
		}
	}
	private void KasaneArufa()
	{
		// Example: at intKasane 44, 45 × 0.011111 ≈ 0.5, so with od.fTouka 1 the alpha is about
		// 0.5. od.fTouka scales the whole fade.
		od.fColor = (intKasane + 1) * fkasane;
		Color c = new Color(1f, 1f, 1f, od.fColor * od.fTouka);
		imgKasane.color = c;
		intKasane++;
	}
	/// <summary>
	/// Hides the overlay and ends both the fade loop (through intKasane) and the blink loop
	/// (through isMabataki).
	/// </summary>
	private void KsananeKaijyo()
	{
		imgKasane.color = touka;
		intKasane = 90;
		od.fColor = 0;
		isMabataki = false;
		od.saveHaikeiM = "";
	}
	/// <summary>
	/// The new multiplier takes effect at the fade's next step.
	/// </summary>
	private void KasaneTouka(string instr)
    {
		if (Coms.IsFloat(instr))
        {
			od.fTouka = float.Parse(instr);
        }
    }
	/// <summary>
	/// Puts a registered picture into the 1-based position posti and applies the same offsets as
	/// setParaTatie. It changes neither the entry's postion nor tcounter.
	/// </summary>
	private void NameTo(string instr,int posti)
    {
		for (int i = 0; i < od.cg.Count; i++)
		{
			if (instr.Equals(od.cg[i].name))                                //登録された立ち絵の名前とCG名が一致した場合
			{
				ActCGChange(posti, od.cg[i].pass);
				float panel = X1;
				switch (posti)
				{
					case 2:
						panel = X2;
						break;
					case 3:
						panel = X3;
						break;
					case 1:
						panel = X1;
						break;
				}
				// Same arithmetic as setParaTatie, applied to the slot object for posti.
				Vector3 yoyuyu = new Vector3(od.cg[i].scale, od.cg[i].scale, 1.0f);
				od.tatie[posti-1].transform.localScale = yoyuyu;
				Vector2 zazaza = new Vector2(od.cg[i].x + panel, od.cg[i].y + Y1);
				(od.tatie[posti - 1].GetComponent<RectTransform>()).anchoredPosition = zazaza;
				return;
			}
		}
		od.uiDebug.text += od.line.ToString() + instr + ";画像が設定されていません;";
	}
	/// <summary>
	/// Draws onto imgKuro, the deepest layer, and first resets its material and colour so the
	/// picture shows as is.
	/// </summary>
	private void HaikeiOku(string pass)                 //背景画像表示
	{
		try
		{
			Texture2D texture = od.sf.readOutImage("/" + od.imagePass + "/" + pass + od.haiKakucho, od.isNaibu);
			imgKuro.material = imgKuro.defaultMaterial;
			imgKuro.color = Color.white;
			imgKuro.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
		}
		catch
		{
			od.uiDebug.text += od.line.ToString() + pass + "：最奥の背景のファイルが見つかりません";
		}


	}
	/// <summary>
	/// A registered name resolves to its file; any other text is used as the file name itself.
	/// </summary>
	private string NameToPass(string instr)
    {
		for (int i = 0; i < od.cg.Count; i++)
		{
			if (instr.Equals(od.cg[i].name))                                //登録された立ち絵の名前とCG名が一致した場合
			{
				return od.cg[i].pass;
			}
		}
		return instr;
	}
	/// <summary>
	/// Example: a 1.5 gives X2 -315 and X3 330. Position 1 keeps X1.
	/// </summary>
	private void TatieKankaku(string str)
	{
		float a;
		if (float.TryParse(str, out a))
		{
			X2 = X2k * a;
			X3 = X3k * a;
		}
	}
	private void SeniColor(string str)
	{
		PanelColor = Coms.StrToColor(str);
	}
	/// <summary>
	/// In auto mode no transition runs; Haikei has already drawn the background directly. Setting
	/// isSeni to false marks a transition as pending.
	/// </summary>
	private void SeniKuro()
	{
		if(od.isAuto)
        {
			return;
        }
		od.fSeniSpeed = 0.05f;
		od.isSeni = false;
		blackout();
	}
	public void blackout()
	{
		od.StartCoroutine(Sceneblackout());
	}
	/// <summary>
	/// od.isSeni serves as the stop flag for both loops. Alpha rises by 0.1 every od.fSeniSpeed
	/// seconds, which takes about 10 steps to cover the screen.
	/// </summary>
	private IEnumerator Sceneblackout()
	{
		PanelColor.a = 0.0f;

		while (!od.isSeni)
		{
			PanelColor.a += 0.1f;
			od.seni.color = PanelColor;
			if (PanelColor.a >= 1)
			{
				od.isSeni = true;
			}
			yield return new WaitForSeconds(od.fSeniSpeed);
		}
		// While the screen is covered, the held background and the parameters of the last type-2
		// entry are applied. Both depend on Haikei having run first.
		od.isSeni = false;
		setParaHaikei(od.cg[od.iSeni], od.haikei);
		imgh.sprite = spriteH;

		while (!od.isSeni)
		{
			PanelColor.a -= 0.1f;
			od.seni.color = PanelColor;
			if (PanelColor.a <= 0)
			{
				od.isSeni = true;
			}
			yield return new WaitForSeconds(od.fSeniSpeed);
		}
		// The second loop leaves od.isSeni true, so later backgrounds draw immediately until the
		// next ％ふぇーど.
		PanelColor.a = 0.0f;
		od.seni.color = PanelColor;
	}

}
