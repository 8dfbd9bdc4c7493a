/*
 * Steps through the loaded script in od.text one line at a time, passing each line to a helper
 * chosen by its first character and stopping once a line puts text on screen. The constructor
 * builds the shared helpers (YSTatie, YSHen, YSMirei, YSBunki) and stores them in od. It takes the
 * YSOto already held in od.ysoto, so that must exist first. Click is the re-entry-guarded entry
 * point, and ClickMesse runs the loop and returns from a sub text when it ends. Mojihyouji shows
 * text either at once or one character at a time through Mojiokuri, paging with KaipeSeigyo.
 * DebugSC runs the debug box through the same dispatch.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/**
* 設定ファイルを読む必要があり、Update以外のメソッドを使うので、
* MonoBehaviourの派生クラスにすべと毎度ながらシーンが真っ暗に。。
* それにインスタンスを保持する必要もありそう、
* 　ようは、循環参照をなくす必要がありそう。
*/
public class YSPasa
{
    private ObjectDatas od;
    public YSTatie yst;
    private YSHen ysh;
    public YSMirei ysm;
    private YSBunki ysb;
    private YSOto yso;

    /** テキストが進んでる */
    private bool siyou;
    /** kaipe毎に単語が入る */
    private string[] words;
    /// <summary>
    /// Starts at 10, so the first KaipeSeigyo call clears the box whenever od.kaipe is 10 or less.
    /// </summary>
    public int kcounter = 10;

    // Use this for initialization
    public YSPasa()
    {
        od = ObjectDatas.Instance;
        od.sf = new SousaFile();
        od.line = 0;

        //各コンポーネントのInstance
        od.yst = new YSTatie();
        yst = od.yst;
        od.yshen = new YSHen();
        od.yshen.LoadComHen();
        ysh = od.yshen;
        ysh.setRabeFull();
        ysm = new YSMirei();
        ysb = new YSBunki();
        yso = od.ysoto;
    }

    /**
     * クリック時に呼ぶメソッド
     * 
     */
    public void ClickMesse()
    {
        // od.isText doubles as the stop signal. Any branch that shows text, or a movie started by
        // YSOto, sets it, which ends the loop after the line index is advanced.
        od.isText = false;

        //テキストが終わるまで実行
        while (!od.isText && od.text.Length > od.line)
        {
            // Example: for 'Name「Hi」' where yst knows Name, the character is shown through
            // '％Name'. When od.isName is set, '「Hi」' is displayed without the name.
            if (od.text[od.line].IndexOf("「") != -1)
            {
                var strs = od.text[od.line].Split('「');
                if (yst.isTatie(strs[0]))//「とキャラ名が同じ場合、立てかつ文字を表示
                {
                    yst.Click("％" + strs[0]);
                    if (od.isName)
                    {
                        Mojihyouji(od.text[od.line].Replace(strs[0] + "「", "「"));
                    }
                    else
                    {
                        Mojihyouji(od.text[od.line]);
                    }

                }
                else
                {
                    Mojihyouji(od.text[od.line]);
                }
                od.isText = true;
            }
            else if (od.text[od.line].StartsWith("％"))//番組、背景
            {
                yst.Click(ysh.getHen(od.text[od.line]));
            }
            else if (od.text[od.line].StartsWith("＃"))//命令
            {
                ysm.Meirei(od.text[od.line]);
            }
            else if (od.text[od.line].StartsWith("＄"))//変数・環境設定
            {
                ysh.setHen(od.text[od.line]);
            }
            else if (!od.text[od.line].Equals("") && !od.text[od.line].StartsWith("＿"))
            {
                if (od.text[od.line].StartsWith("＆"))//音系
                {
                    yso.Saisei(od.text[od.line]);
                }
                else if (od.text[od.line].StartsWith("？"))//文岐
                {
                    ysb.Bunki(od.text[od.line]);
                }
                else if (od.text[od.line].StartsWith("＠"))//かすたむ文章
                {

                }
                else//ただの文章
                {
                    od.isText = true;
                    Mojihyouji(od.text[od.line]);
                }

            }
            
            // A command that sets ysm.isnext has already positioned od.line itself. The index is
            // therefore left unchanged this once, and the flag is cleared.
            if (!ysm.isnext)
            {
                od.line++;
            }
            else
            {
                ysm.isnext = false;
            }
        }
        //テキストチェンジの処理
        if (od.text.Length == od.line)
        {
            if (od.isSub) //chandedからもどる
            {
                ysm.Meirei("＃ねくすと＝" + od.preText);
                ysm.isnext = false;
                od.line = od.preline + 1;
                od.nowtext = od.preText;
                od.isSub = false;
                ClickMesse();
            }
        }
    }

    /**
     * MonoBehaviourのUpdateのなかから参照されている
     */
    public void Click()
    {
        //プログラムの制限に引っ掛かるのを防止する。
        if (!siyou)
        {
            // siyou blocks re-entry, so a Click that arrives while ClickMesse is still running is
            // ignored rather than nested.
            siyou = true;
            ClickMesse();
            siyou = false;
        }

    }

    /*
     * デバッグコード
     * 
     */

    /**
     * DEBUGテキストを実行
     */
    public void DebugSC()
    {
        //Textスクリプトを分けて、一行ずつスプリプト実行。
        bool iskai = false;
        // Unlike ClickMesse, every line runs in one pass, and text lines are written straight to
        // od.uimesse without paging or character-by-character typing.
        var strs = od.uiDebug.text.Split('\n');

        for (int i = 0; !iskai && strs.Length > i; i++)
        {
            if (strs[i].IndexOf("「") != -1)
            {
                var strs2 = strs[i].Split('「');
                if (yst.isTatie(strs2[0]))//「とキャラ名が同じ場合、立てかつ文字を表示
                {
                    yst.Click("％" + strs2[0]);
                    od.uimesse.text = strs[i];
                }
                else//NOTFIND
                {
                    // An unknown speaker is reported in the debug box with the current line
                    // number, but its text is still shown.
                    od.uiDebug.text = od.uiDebug.text + od.line + strs2[0] + ".NOT FIND PNG";
                    od.uimesse.text = strs[i];
                }
            }
            else if (strs[i].StartsWith("％"))//番組、背景
            {
                yst.Click(ysh.getHen(strs[i]));
            }
            else if (strs[i].StartsWith("＃"))//命令
            {
                ysm.jump = 0;
                ysm.Meirei(strs[i]);
                // After '＃さいしょ' has run, the screen is cleared and the main text is reloaded from
                // its start.
                if (strs[i].StartsWith("＃さいしょ"))
                {
                    yst.Click("％くりあ");
                    DebugReset();
                    if (od.isDebug)
                    {
                        od.uimesse.text = "テキストを再読み込みしました。クリックしてください。";
                    }
                }
            }
            else if (strs[i].StartsWith("＄"))//変数・環境設定
            {
                ysh.setHen(strs[i]);
            }
            else if (!strs[i].Equals("") && !strs[i].StartsWith("＿"))
            {
                if (strs[i].StartsWith("＆"))//音系
                {
                    yso.Saisei(strs[i]);
                }
                else if (strs[i].StartsWith("？"))//文岐
                {
                    ysb.Bunki(strs[i]);

                }
                else//ただの文章
                {
                    Mojihyouji(strs[i]);
                }

            }

        }
    }

    /**
     * テキストを、最初に戻す。デバッグ用
     */
    private void DebugReset()
    {
        od.text = od.sf.readOutText(od.textPass);
        od.line = 0;
        od.isSub = false;
        od.nowtext = od.textPass;
    }

    /// <summary>
    /// Runs as async void. When the opening delay is taken, ClickMesse has already returned before
    /// typing begins.
    /// </summary>
    private async void Mojihyouji(string str)
    {
        string strtmp = Attomark(str);

        KaipeSeigyo();
        // od.tmpMesse is the full box text that this line will produce once it has been typed.
        od.tmpMesse = od.uimesse.text + strtmp;

        if (od.isAuto)
        {
            od.uimesse.text = od.tmpMesse;
        }
        else
        {
            // While a line is still typing, no new typing is started; only od.tmpMesse changes.
            if (!od.IsMesseging)
            {
                //文章開始時の間
                if (!od.isSeni)
                {
                    // fSeniSpeed is scaled to milliseconds by 11000; for example, 0.1 gives a 1100
                    // ms pause.
                    await System.Threading.Tasks.Task.Delay((int)(od.fSeniSpeed * 11000f));
                }

                od.IsMesseging = true;
                od.StartCoroutine(Mojiokuri(strtmp));
            }
        }

    }

    /// <summary>
    /// Expands '＠＠' to a newline, then replaces '＠key' with od.hen[key] for each key found,
    /// returning early once no '＠' is left. Example: 'A＠nB' with od.hen["n"] = "X" becomes 'AXB'. A
    /// '＠' with no matching key stays in the text.
    /// </summary>
    private string Attomark(string instr)
    {
        if (instr.Contains("＠"))
        {
            string aa = instr.Replace("＠＠", "\n");
            if (aa.Contains("＠"))
            {
                string buf = null;
                foreach (string key in od.hen.Keys)
                {

                    if (aa.Contains("＠" + key))
                    {
                        buf = aa.Replace("＠" + key, od.hen[key]);
                        if (buf.Contains("＠"))
                        {
                            aa = buf;
                        }
                        else
                        {
                            return buf;
                        }
                    }
                }
            }
            return aa;
        }
        return instr;
    }
    /**
     * 一文字ずつ遅らせながら表示させる
     */
    private IEnumerator Mojiokuri(string mess)
    {
        // Splitting into one-character strings lets the loop append one character every od.ftype
        // seconds. If od.IsMesseging is cleared elsewhere, the loop stops before the next
        // character.
        words = mess.Select(x => x.ToString()).ToArray();
        foreach (var word in words)
        {
            if (!od.IsMesseging) break;
            od.uimesse.text += word;
            yield return new WaitForSeconds(od.ftype);
        }
        words = null;
        // Clearing the flag here lets the next Mojihyouji call start typing.
        od.IsMesseging = false;
    }
    /**
     * kaipe：1文章表示が表示されるまでに、何回改ページが行われるか
     * kcounter：改ページが行われた回数。
     */
    public void KaipeSeigyo()
    {

        // Example with od.kaipe 3: the first call (kcounter 10) clears the box and sets 1. The
        // next two calls add a newline and reach 3, and the fourth clears again, so three messages
        // share a page. od.isKaigyou suppresses the added newline.
        if (kcounter < od.kaipe)
        {
            kcounter++;
            if (!od.isKaigyou)
            {
                od.uimesse.text = od.uimesse.text + "\n";
            }
        }
        else
        {
            od.uimesse.text = "";
            kcounter = 1;
        }
    }
}
