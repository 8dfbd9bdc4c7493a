/*
 * Interprets one script command line at a time for a text-display engine, splitting it on the
 * full-width equals sign and dispatching on the key before it. The commands change the message box
 * and font, switch between adventure and novel layouts, jump within the script or load another
 * text file, and set script variables through od.yshen.setHen with "＄name＝value" strings. They
 * also load CSV tables into variables, keep an integer flag list, and open input and load panels.
 * All shared state lives on the ObjectDatas singleton held in od. Many commands also store their
 * full line in od.saveMeirei, so the latest setting for each slot is kept.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class YSMirei
{
    /// <summary>
    /// Cached ObjectDatas singleton; every command reads and writes engine state through it.
    /// </summary>
    private ObjectDatas od;

    /// <summary>
    /// Image of the "TextBox" object; only BoxColor recolors it.
    /// </summary>
    private Image tbox;

    // ジャンプ用の記録
    public int jump;

    // ノベルモード＆改ページ使用時
    public bool isnext;

    // らんだむ
    private int randamu;

    // 経過時間初期化
    private int inttimaer;
    //テキストファイル再帰読込禁止用
    private string nowText = "";

    /// <summary>
    /// Needs an active GameObject named "TextBox" with an Image at construction time, because
    /// GameObject.Find returns null otherwise and GetComponent would then throw.
    /// </summary>
    public YSMirei()
    {
        od = ObjectDatas.Instance;
        tbox = GameObject.Find("TextBox").GetComponent<Image>();
    }

    /// <summary>
    /// An instruction that splits into exactly two parts goes to the parameter switch; every other
    /// count goes to the parameterless switch keyed on the first part. For example, "＃かいぺーじ＝3"
    /// calls Kaippe("3"), but plain "＃かいぺーじ" only clears the text. A value that itself holds
    /// another ＝ gives three parts, so it lands in the parameterless branch. Unknown keys fall to
    /// default and do nothing.
    /// </summary>
    public void Meirei(string instr)
    {
        string[] strArray = instr.Split('＝');

        if (strArray.Length == 2)
        {
            string key = strArray[0];
            switch (key)
            {
                case "＃からー":
                    // 枠の色 #FF0000
                    BoxColor(od.yshen.getHenMeirei(strArray[1]));
                    // Stores the whole instruction line, overwriting any earlier entry in this
                    // slot.
                    od.saveMeirei[od.M_BOX_COLOR] = instr;
                    break;

                case "＃ふぉんとからー":
                    // テキストの色を変える
                    TextColor(od.yshen.getHenMeirei(strArray[1]));
                    od.saveMeirei[od.M_FONT_COLOR] = instr;
                    break;

                case "＃ふぉんとさいず":
                    // sizeだけコマンドを実装しておく
                    int val;
                    // A value that does not parse as an integer changes nothing and is not stored
                    // in saveMeirei.
                    if (int.TryParse(od.yshen.getHenMeirei(strArray[1]), out val))
                    {
                        od.uimesse.fontSize = val;
                        od.saveMeirei[od.M_FONT_SIZE] = instr;
                    }
                    break;
                case "＃じゃんぷ":
                    int ival;
                    // The numeric form parses the raw value without getHenMeirei. When the target
                    // equals the public jump field, the jump is skipped and od.line is left as it
                    // was.
                    if (int.TryParse(strArray[1], out ival)) // "20": 数値
                    {
                        if (jump == ival) // 再起になる場合
                        {
                            break;
                        }
                        od.line = ival;
                    }
                    else // "＊ラベル１": 変数、ラベル検索
                    {
                        // The label form asks getRabe for a line; a result of 0 is treated as not
                        // found, so od.line stays unchanged.
                        int cmp = od.yshen.getRabe(strArray[1]);
                        if (cmp != 0)
                        {
                            od.line = cmp;
                        }
                    }
                    break;
                case "＃ねくすと":
                    TextNext(strArray[1]);
                    isnext = true;
                    break;
                case "＃さぶ":
                    // The current text name and line go into preText and preline before od.nowtext
                    // is overwritten and TextNext resets od.line to 0. Moving these two saves
                    // after TextNext would store the new file instead of the caller.
                    od.isSub = true;
                    od.preText = od.nowtext;
                    od.nowtext = od.yshen.getHenMeirei(strArray[1]);
                    od.preline = od.line;
                    isnext = true;
                    TextNext(strArray[1]);
                    break;
                case "％さいず":
                    break;
                case "＃うぇいと":
                    break;
                case "＃かいぺーじ":
                    // 文章を改ページする
                    Kaippe(strArray[1]);
                    od.saveMeirei[od.M_KAI_PAGE] = instr;
                    break;
                case "＃らんだむ":
                    int vall = 0;
                    if (int.TryParse(od.yshen.getHenMeirei(strArray[1]), out vall))
                    {
                        // Random.Range with int arguments excludes its maximum, so passing vall +
                        // 1 gives 1 to vall inclusive, e.g. "6" gives 1 to 6. If parsing fails,
                        // the previous randamu value is still written to ＄らんだむ.
                        randamu = Random.Range(1, vall + 1);
                    }
                    od.yshen.setHen("＄らんだむ＝" + randamu.ToString());
                    break;
                case "＃にゅうりょく":
                    // Keeps the prompt, moves the input panel to the last sibling so it draws on
                    // top, sets isSentaku and gives keyboard focus to the input field.
                    od.strInput = strArray[1];
                    od.inputPanel.GetComponent<RectTransform>().SetAsLastSibling();
                    od.isSentaku = true;
                    EventSystem.current.SetSelectedGameObject(od.fieInput.gameObject);
                    break;
                case "＃しゃっふる":
                    // Each numbered shuffle command builds a fresh generator in its own slot (sr0
                    // to sr4) and reports its counter and reint with that slot index. int.Parse
                    // throws FormatException on a non-numeric size. The parameterless form of the
                    // same key later draws from this generator.
                    od.yshen.sr0 = new YSHen.ShuffleRandom();
                    od.yshen.sr0.iniShuffle(int.Parse(strArray[1]));
                    od.yshen.SetShulleOD(od.yshen.sr0.counter, od.yshen.sr0.reint, 0);
                    break;
                case "＃しゃっふる１":
                    od.yshen.sr1 = new YSHen.ShuffleRandom();
                    od.yshen.sr1.iniShuffle(int.Parse(strArray[1]));
                    od.yshen.SetShulleOD(od.yshen.sr1.counter, od.yshen.sr1.reint, 1);
                    break;
                case "＃しゃっふる２":
                    od.yshen.sr2 = new YSHen.ShuffleRandom();
                    od.yshen.sr2.iniShuffle(int.Parse(strArray[1]));
                    od.yshen.SetShulleOD(od.yshen.sr2.counter, od.yshen.sr2.reint, 2);
                    break;
                case "＃しゃっふる３":
                    od.yshen.sr3 = new YSHen.ShuffleRandom();
                    od.yshen.sr3.iniShuffle(int.Parse(strArray[1]));
                    od.yshen.SetShulleOD(od.yshen.sr3.counter, od.yshen.sr3.reint, 3);
                    break;
                case "＃しゃっふる４":
                    od.yshen.sr4 = new YSHen.ShuffleRandom();
                    od.yshen.sr4.iniShuffle(int.Parse(strArray[1]));
                    od.yshen.SetShulleOD(od.yshen.sr4.counter, od.yshen.sr4.reint, 4);
                    break;
                case "＃ぼたん":
                    // Shows the custom button and keeps the resolved value in strCustomBtn.
                    od.saveMeirei[od.M_CUSTOM_BTN] = instr;
                    od.btnC.gameObject.SetActive(true);
                    od.strCustomBtn = od.yshen.getHenMeirei(strArray[1]);
                    break;
                case "＃めっせーじ":
                    od.txtMe.text = od.yshen.getHenMeirei(strArray[1]);
                    od.saveMeirei[od.M_MESSE_TXT] = instr;
                    break;
                case "＃めっせーじからー":
                    MesseColor(od.yshen.getHenMeirei(strArray[1]));
                    od.saveMeirei[od.M_MESSE_COLOR] = instr;
                    break;
                case "＃でーたべーす０":
                    // The table from the CSV file replaces db0; among the five tables only this
                    // command stores its line in saveMeirei.
                    od.db0 = CSVLoadList(od.yshen.getHenMeirei(strArray[1]));
                    od.saveMeirei[od.M_DB] = instr;
                    break;
                case "＃でーたろーど０":
                    // Copies one row of the loaded table into ＄れつ variables; see CSVLoadData.
                    CSVLoadData(od.db0, 0, od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃でーたべーす１":
                    od.db1 = CSVLoadList(od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃でーたろーど１":
                    CSVLoadData(od.db1, 1, od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃でーたべーす２":
                    od.db2 = CSVLoadList(od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃でーたろーど２":
                    CSVLoadData(od.db2, 2, od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃でーたべーす３":
                    od.db3 = CSVLoadList(od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃でーたろーど３":
                    CSVLoadData(od.db3, 3, od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃でーたべーす４":
                    od.db4 = CSVLoadList(od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃でーたろーど４":
                    CSVLoadData(od.db4, 4, od.yshen.getHenMeirei(strArray[1]));
                    break;
                case "＃へんすうさくじょ":
                    od.yshen.RemoveHen(strArray[1]);
                    break;
                case "＃ふらぐついか":
                    // int.Parse throws FormatException when the resolved value is not an integer.
                    FlgListAdd(int.Parse(od.yshen.getHenMeirei(strArray[1])));
                    break;
                case "＃ふらぐさくじょ":
                    FlgListDel(int.Parse(od.yshen.getHenMeirei(strArray[1])));
                    break;
                case "＃ふらぐかくにん":
                    // Items in the comma list that are not integers are dropped. ＄ふらぐりすと becomes 1
                    // when every listed flag is in od.intFlgList, else 0. For example "3,5"
                    // against flags {1,3,5} gives 1, and an empty or all non-numeric list also
                    // gives 1.
                    int[] superset = ConvertCsvToIntArraySafe(strArray[1]);
                    if (IsSubset(superset, od.intFlgList))
                    {
                        od.yshen.setHen("＄ふらぐりすと＝1");
                    }
                    else
                    {
                        od.yshen.setHen("＄ふらぐりすと＝0");
                    }
                    break;
                default:
                    break;
            }
        }
        else // parameterがない命令
        {
            string key = strArray[0];
            switch (key)
            {
                case "＃あどべんちゃー":
                    // 文章
                    Adoben();
                    // Both layout commands share the M_NOVEL_AVG slot, so only the most recent
                    // mode is kept.
                    od.saveMeirei[od.M_NOVEL_AVG] = instr;
                    break;

                case "＃のべる":
                    // 小説
                    noberu();
                    od.saveMeirei[od.M_NOVEL_AVG] = instr;
                    break;

                case "＃かいぺーじ":
                    // 文章を改ページする
                    // 文章を空文字列にするだけ
                    od.uimesse.text = "";
                    od.ysp.kcounter = 10;
                    break;
                case "＃＃":
                    // 文章を改ページする
                    // 文章を空文字列にするだけ
                    od.uimesse.text = "";
                    od.ysp.kcounter = 10;
                    break;
                case "＃しゅうりょう":
                    od.isSyuuryou = true;
                    // Variables are saved before Application.Quit, which has no effect when
                    // running inside the Unity editor.
                    od.yshen.SaveComHen();     //終了時の変数を保存
                    od.isText = true;
                    Application.Quit();
                    break;
                case "＃ろーど":
                    // Turns the save panel into a load list (isSave false, labels "Load") and
                    // raises it above its siblings.
                    od.isSave = false;
                    od.isText = true;
                    od.isTitleLoad = true;
                    od.txtSLB.text = "Load";
                    od.txtSLT.text = "Load List";
                    od.savePanel.GetComponent<RectTransform>().SetAsLastSibling();
                    break;
                case "＃たいまー":
                    // Start time is truncated to whole seconds since startup. With a start at 12.7
                    // s and ＃ていし at 30.2 s, ＄けいか is 30 - 12 = 18. Without a prior ＃たいまー, inttimaer
                    // is 0, so the result is the whole time since startup.
                    inttimaer = (int)Time.time;
                    break;

                case "＃ていし":
                    od.yshen.setHen("＄けいか＝" + ((int)Time.time - inttimaer).ToString());
                    break;
                case "＃かいぎょう":
                    od.isKaigyou = true;
                    break;
                case "＃なまえ":
                    od.isName = true;
                    break;

                case "＃りせっと":
                    od.yshen.HenANDMage();
                    break;
                case "＃せーぶふか":
                    od.btnSave.gameObject.SetActive(false);
                    od.btnLoad.gameObject.SetActive(false);
                    break;
                case "＃せーぶかのう":
                    od.btnSave.gameObject.SetActive(true);
                    od.btnLoad.gameObject.SetActive(true);
                    break;
                case "＃しゃっふる":
                    // Draws the next value from the generator built by the parameterized ＃しゃっふる
                    // and records its counter in intShuCounter slot 0; the numbered keys below use
                    // slots 1 to 4.
                    od.yshen.setHen("＄しゃっふる＝" + od.yshen.sr0.GetShulle().ToString());
                    od.intShuCounter[0] = od.yshen.sr0.counter;
                    break;
                case "＃しゃっふる１":
                    od.yshen.setHen("＄しゃっふる１＝" + od.yshen.sr1.GetShulle().ToString());
                    od.intShuCounter[1] = od.yshen.sr1.counter;
                    break;
                case "＃しゃっふる２":
                    od.yshen.setHen("＄しゃっふる２＝" + od.yshen.sr2.GetShulle().ToString());
                    od.intShuCounter[2] = od.yshen.sr2.counter;
                    break;
                case "＃しゃっふる３":
                    od.yshen.setHen("＄しゃっふる３＝" + od.yshen.sr3.GetShulle().ToString());
                    od.intShuCounter[3] = od.yshen.sr3.counter;
                    break;
                case "＃しゃっふる４":
                    od.yshen.setHen("＄しゃっふる４＝" + od.yshen.sr4.GetShulle().ToString());
                    od.intShuCounter[4] = od.yshen.sr4.counter;
                    break;
                case "＃せーぶでーたさくじょ":
                    // Clears every PlayerPrefs key, then resets each entry of henDateVal to "No
                    // Data".
                    PlayerPrefs.DeleteAll();
                    for (int i = 0; i < od.henDateVal.Length; i++)
                    {
                        od.henDateVal[i] = "No Data";
                    }
                    break;
                case "＃ぼたんひひょうじ":
                    od.btnC.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }
    }

    #region チャット命令

    /// <summary>
    /// 枠色を指定する
    /// </summary>
    private void BoxColor(string str)
    {
        // ColorUtility.TryParseHtmlString accepts forms such as #RGB, #RRGGBB and #RRGGBBAA, plus
        // color names. On failure the box color stays as it was and a message is appended to the
        // debug text.
        string colour = str;
        Color myColor = new Color();
        // 色判断をおこなう
        if (ColorUtility.TryParseHtmlString(colour, out myColor))
        {
            tbox.color = myColor;
        }
        else
        {
            od.uiDebug.text += "色変更失敗　＝#（半角）＋16進数の形式で入力してください。例　からー＝#0F1234FF";
        }
    }

    private void MesseColor(string str)
    {
        // Same parsing as BoxColor, applied to the message text txtMe.
        string colour = str;
        Color myColor = new Color();
        // 色判断をおこなう
        if (ColorUtility.TryParseHtmlString(colour, out myColor))
        {
            od.txtMe.color = myColor;
        }
        else
        {
            od.uiDebug.text += "色変更失敗　＝#（半角）＋16進数の形式で入力してください。例　からー＝#0F1234FF";
        }
    }

    /// <summary>
    /// テキストの色を指定する
    /// </summary>
    private void TextColor(string str)
    {
        // Same parsing as BoxColor, applied to the main message text uimesse.
        string colour = str;
        Color myColor = new Color();
        // 色判断をおこなう
        if (ColorUtility.TryParseHtmlString(colour, out myColor))
        {
            od.uimesse.color = myColor;
        }
        else
        {
            od.uiDebug.text += "色変更失敗　＝#（半角）＋16進数の形式で入力してください。例　からー＝#0F1234FF";
        }
    }

    /// <summary>
    /// テキストやマップ、その他もろもろを変化させる
    /// </summary>
    private void TextNext(string str)
    {
        // The resolved file name is compared with the private nowText field; a match only writes
        // the debug message. od.nowtext is set before the read, so it changes even if the read
        // fails. Custom replacement runs only when isCustom is set. od.line is reset to 0 and
        // setRabeFull runs only after od.text holds the new content. If readOutText throws,
        // od.text and od.line keep their old values and the stack trace is appended to the debug
        // text.
        string textver = od.yshen.getHenMeirei(str);
        if (nowText == textver)
        {
            od.uiDebug.text = "テキストファイルは再帰読み込みできません。";
        }
        else
        {
            od.nowtext = textver;
            try
            {
                od.text = od.sf.readOutText(textver);

                if (od.isCustom)
                {
                    od.text = od.sf.ReplaceStrings(od.text, od.kasutamu);
                }
                od.line = 0;
                od.yshen.setRabeFull();
            }
            catch (System.Exception e)
            {
                od.uiDebug.text += "Text File not find!" + ":" + ":";
                od.uiDebug.text += e.StackTrace;
            }
        }
    }
    #endregion
    #region other
    /// <summary>
    /// アドベンチャーモードに変更するとき
    /// 会話をメインにする
    /// adventure
    /// </summary>
    private void Adoben()
    {
        //改ページをセット
        od.kaipe = 1;

        RectTransform r1 = od.uimesse.GetComponent<RectTransform>();
        Coms.SetTakasa(r1, 230);
        Coms.SetXY(r1, 1.23f, -200);

        RectTransform r2 = od.box.GetComponent<RectTransform>();
        Coms.SetTakasa(r2, 240);
        Coms.SetXY(r2, 1.23f, -190);

        od.isNovel = false;     //小説モードフラグをオフ
    }

    /// <summary>
    /// noverl小説文。
    /// stand絵も考慮し、150*6=900が文章一列のMAX
    /// 下記のように改ページすると文章が変化する。
    /// TEXT改ページ１＝544
    /// 読む準備＝360
    /// 受け取った。＝550
    /// </summary>
    private void noberu()
    {
        //改ページをセット
        od.kaipe = 4;

        RectTransform r1 = od.uimesse.GetComponent<RectTransform>();
        Coms.SetTakasa(r1, 510);
        Coms.SetXY(r1, 1.23f, 6);

        RectTransform r2 = od.box.GetComponent<RectTransform>();
        Coms.SetTakasa(r2, 558);
        Coms.SetXY(r2, 0.23f, 7);

        od.isNovel = true;     //小説モードフラグをオン
    }

    /// <summary>
    /// 改ページ制御
    /// </summary>
    private void Kaippe(string str)
    {
        // Values that Coms.IsNumber rejects fall back to 1. kcounter is set to 10 in both cases.
        if (Coms.IsNumber(str))
        {
            od.kaipe = int.Parse(str);
        }
        else
        {
            od.kaipe = 1;
        }

        od.ysp.kcounter = 10;
    }

    private void Matu(string instr)
    {
    }

    #region CSV Load

    /// <summary>
    /// CSVファイルを読み込む
    /// </summary>
    private string[,] CSVLoadList(string filepas)
    {
        // Returns the 2D string table produced by od.sf.readCsvExternal for the resolved path.
        return od.sf.readCsvExternal(filepas);
    }

    /// <summary>
    /// 変数にデータをセットする
    /// </summary>
    private void CSVLoadData(string[,] datastr, int inint, string dataNo)
    {
        try
        {
            // dataNo is the row index into the first dimension. Each column i of that row is
            // written to a ＄れつ variable named from the table slot followed by the 1-based column
            // number, both passed through Coms.ConvertToFullWidthDigits. For slot 2, the first
            // column gives the digits "2" and "1". Any failure (non-numeric dataNo, row out of
            // range, no table loaded) appends a message naming dataNo. Columns already written
            // before the failure remain set.
            int num = int.Parse(dataNo);
            for (int i = 0; i < datastr.GetLength(1); i++)
            {
                // 代入　＝　＄れつ２１＝うんた
                string asign = "＄れつ" + Coms.ConvertToFullWidthDigits(inint.ToString() + Coms.ConvertToFullWidthDigits((i + 1).ToString())) + "＝";
                od.yshen.setHen(asign + datastr[num, i]);
            }
        }
        catch
        {
            od.uiDebug.text += (dataNo).ToString() + "行目　CSVデータ不具合　カンマの数を確認してください";
        }
    }

    #endregion

    /// <summary>
    /// 指定したフラグをリストに追加
    /// </summary>
    private void FlgListAdd(int inint)
    {
        // Builds a copy that is one element longer with the new flag last. Duplicates are not
        // checked, so adding 3 twice stores it twice.
        int[] transint = new int[od.intFlgList.Length + 1];

        for (int i = 0; i < od.intFlgList.Length; i++)
        {
            transint[i] = od.intFlgList[i];
        }
        transint[od.intFlgList.Length] = inint;
        od.intFlgList = transint;
    }
    /// <summary>
    /// フラグのリストに入っているか？
    /// </summary>
    private bool IsFlgListCheck(int inint)
    {
        // True when any element of the flag list equals inint.
        return System.Array.Exists(od.intFlgList, num => num == inint);
    }

    /// <summary>
    /// 指定したフラグをリストから削除
    /// </summary>
    private void FlgListDel(int inint)
    {
        // The first pass counts the elements to keep and the second copies them, so every
        // occurrence is removed; {3,5,3} minus 3 gives {5}. A flag that is not present yields an
        // equal new array.
        int cnt = 0;
        foreach (int num in od.intFlgList)
        {
            if (num != inint)
            {
                cnt += 1;
            }
        }

        int[] transint = new int[cnt];
        cnt = 0;
        foreach (int num in od.intFlgList)
        {
            if (num != inint)
            {
                transint[cnt++] = num;
            }
        }

        od.intFlgList = transint;
    }
    /// <summary>
    /// subsetのすべてがsupersetに含まれているかどうかを判定する
    /// </summary>
    /// <returns>subsetのすべてがsupersetに含まれていたらtrue</returns>
    private bool IsSubset(int[] subset, int[] superset)
    {
        // 高速検索のためにsupersetをHashSetに変換
        var map = new System.Collections.Generic.HashSet<int>(superset);
        foreach (var n in subset)
        {
            // subsetの要素がsupersetの中に含まれていなかったらfalseを返す
            if (map.Contains(n) == false) return false;
        }
        // すべてsuperset内で見つかった場合はtrueを返す
        return true;
    }
    /// <summary>
    /// カンマ区切りの文字列をint配列に変換する（数字ではない要素は除く）
    /// </summary>
    private int[] ConvertCsvToIntArraySafe(string csv)
    {
        // Each piece is trimmed before parsing and pieces that do not parse are dropped, so "1,
        // x,3" gives {1,3} and an empty string gives an empty array.
        return csv
            .Split(',')
            .Select(s =>
            {
                if (!int.TryParse(s.Trim(), out var v)) return (int?)null;
                return v;
            })
            .Where(x => x.HasValue)
            .Select(x => x.Value)
            .ToArray();
    }
    #endregion
}
