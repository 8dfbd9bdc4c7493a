/*
 * Drives the ten-slot save and load panel, turning the live state in ObjectDatas into a YSSaveData
 * snapshot and back. Slot buttons only record the chosen index; the apply button then saves or
 * loads that slot, depending on od.isSave. Both apply and close end by hiding the panel through
 * Tojiru. Saving copies the CG lists, the variable and label dictionaries as parallel arrays, the
 * script position, images, background, BGM, replayable commands and shuffle state, and stores them
 * with SaveKanri under od.SAVE_HEN plus the slot number. Loading restores this state, rebuilds the
 * screen by replaying '％' and '＃' instructions, reloads the script and calls od.ysp.Click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class YSSave : MonoBehaviour
{
    private ObjectDatas od;
    private Text txtT;

    private Button btTekiou, btTojiru;
    Button[] btnSL = new Button[10];
    Text[] txtSL = new Text[10];
    /// <summary>
    /// -1 means no slot is chosen. MyOnClick refuses to save or load until a slot button sets it,
    /// and Tojiru resets it.
    /// </summary>
    int saveIndex = -1;

    void Start()
    {
        od = ObjectDatas.Instance;
        btTekiou = GameObject.Find("ButtonTT").GetComponent<Button>();
        btTojiru = GameObject.Find("ButtonCC").GetComponent<Button>();
        od.txtSLT = GameObject.Find("TextSL").GetComponent<Text>();
        od.txtSLB = GameObject.Find("TextTBT").GetComponent<Text>();
        btTekiou.onClick.AddListener(() => { MyOnClick(1); });
        btTojiru.onClick.AddListener(() => { MyOnClick(2); });

        // Slots are found by the names 'Save1' to 'Save10' and 'ST1' to 'ST10', and labelled from
        // od.henDateVal, which must hold at least ten entries.
        for (int i = 0; i < 10; i++)
        {
            btnSL[i] = GameObject.Find("Save" + (i + 1)).GetComponent<Button>();
            txtSL[i] = GameObject.Find("ST" + (i + 1)).GetComponent<Text>();
            txtSL[i].text = od.henDateVal[i];
            // A per-iteration copy is captured because the for variable i is shared across
            // iterations; without the copy, every listener would read 10.
            int count = i;
            btnSL[i].onClick.AddListener(() => { SLOnClick(count); });
        }
    }

    private void SLOnClick(int index)
    {
        saveIndex = index;
    }
    private bool SaveJikkou(int index)
    {
        // The message box text is stored in saveMeirei so that a load during a choice can put it
        // back.
        od.saveMeirei[od.M_BOX_TEXT] = od.uimesse.text;
        try
        {
            YSSaveData ysd = new YSSaveData();
            // Only the references are copied into the arrays, so the CG objects themselves stay
            // shared with od.cg and od.cgt.
            YSSaveData.CG[] scg = new YSSaveData.CG[od.cg.Count];
            YSSaveData.CG[] scgt;
            for (int i = 0; i < od.cg.Count; i++)
            {
                scg[i] = od.cg[i];
            }
            scgt = new YSSaveData.CG[od.cgt.Count];
            for (int i = 0; i < od.cgt.Count; i++)
            {
                scgt[i] = od.cgt[i];
            }
            ysd.saveCG = scg;
            ysd.saveCGT = scgt;

            od.yshen.HenToHenComMage();
            ysd.henKey = new string[od.hen.Keys.Count];
            ysd.henVal = new string[od.hen.Values.Count];
            // A Dictionary lists Keys and Values in the same order, so index i of henKey and index
            // i of henVal form one pair. ToDictiotnary relies on this.
            od.hen.Values.CopyTo(ysd.henVal, 0);
            od.hen.Keys.CopyTo(ysd.henKey, 0);

            ysd.henRabeVal = new string[od.rabe.Keys.Count];
            ysd.hrnRabeKey = new string[od.rabe.Values.Count];
            od.rabe.Values.CopyTo(ysd.henRabeVal, 0);
            od.rabe.Keys.CopyTo(ysd.hrnRabeKey, 0);

            ysd.preline = od.preline;
            ysd.line = od.line;
            ysd.lineTmp = od.line;
            ysd.saveHaikei = od.saveHaikei;
            ysd.isSub = od.isSub;
            ysd.preText = od.preText;
            ysd.nowtext = od.nowtext;

            ysd.imgc = new string[od.img.Length];
            ysd.imgpass = new string[od.img.Length];
            for (int i = 0; i < od.img.Length; i++)
            {
                ysd.imgc[i] = Coms.ToStringColor(od.img[i].color);
                ysd.imgpass[i] = od.imgpass[i];
            }

            // This replaces the od.saveHaikei value assigned above, so the stored background is
            // od.haikeipass.
            ysd.saveHaikei = od.haikeipass;
            ysd.saveHaikeiM = od.saveHaikeiM;
            // On load, this flag decides whether saveBgm is replayed.
            ysd.isBGMPlaying = od.ysoto.otoBGM.isPlaying;
            ysd.saveBgm = od.saveBgm;

            ysd.mode = od.yst.number;
            ysd.saveMeirei = od.saveMeirei;

            ysd.intShuCounter = od.intShuCounter;
            ysd.intShuffle = od.intShuffle;

            ysd.intFlgList = od.intFlgList;

            Save(ysd, index);
            return true;
        }
        catch
        {
            // Any failure is logged and returns false, so MyOnClick shows 'Save failed' and keeps
            // the panel open.
            Debug.Log("セーブ失敗");
            return false;
        }
    }
    private void LoadJikkou(int index)
    {
        try
        {
            od.yshen.HenToHenComMage();
            YSSaveData ysd = Load(index);
            ToDictiotnary(ysd.henKey, ysd.henVal, od.hen);

            od.yshen.HenComToHenMage();
            ToDictiotnary(ysd.hrnRabeKey, ysd.henRabeVal, od.rabe);

            od.preline = ysd.preline;
            // ClickMesse advances od.line past a displayed text line before it stops, so the saved
            // line is one past the line on screen. Stepping back by one lets the Click below show
            // that line again; for example, a saved 12 resumes at 11.
            od.line = ysd.line - 1;
            od.lineTmp = ysd.line;
            od.saveBgm = ysd.saveBgm;
            od.saveHaikei = ysd.saveHaikei;
            od.saveHaikeiM = ysd.saveHaikeiM;
            od.isSub = ysd.isSub;
            od.preText = ysd.preText;
            od.nowtext = ysd.nowtext;

            od.intShuffle = ysd.intShuffle;
            od.intShuCounter = ysd.intShuCounter;
            od.intFlgList = ysd.intFlgList;

            // Five ShuffleRandom instances are rebuilt from the saved counters and orders. Saved
            // arrays with fewer than five entries throw, which ends the load in the catch.
            od.yshen.sr0 = new YSHen.ShuffleRandom();
            od.yshen.sr0.LoadShulle(od.intShuCounter[0], od.intShuffle[0]);
            od.yshen.sr1 = new YSHen.ShuffleRandom();
            od.yshen.sr1.LoadShulle(od.intShuCounter[1], od.intShuffle[1]);
            od.yshen.sr2 = new YSHen.ShuffleRandom();
            od.yshen.sr2.LoadShulle(od.intShuCounter[2], od.intShuffle[2]);
            od.yshen.sr3 = new YSHen.ShuffleRandom();
            od.yshen.sr3.LoadShulle(od.intShuCounter[3], od.intShuffle[3]);
            od.yshen.sr4 = new YSHen.ShuffleRandom();
            od.yshen.sr4.LoadShulle(od.intShuCounter[4], od.intShuffle[4]);

            // Only the overlap is copied. With 8 current CGs and 5 saved ones, entries 0 to 4 are
            // replaced and entries 5 to 7 are kept.
            int len = od.cg.Count;
            if (od.cg.Count > ysd.saveCG.Length)
            {
                len = ysd.saveCG.Length;
            }
            for (int i = 0; i < len; i++)
            {
                od.cg[i] = ysd.saveCG[i];
            }
            od.yst.Click("％くりあ");
            // ysd.mode holds od.yst.number from the time of saving.
            if (ysd.mode == 1)
            {
                od.yst.Click("％もーど＝2");
            }
            else
            {
                od.yst.Click("％もーど＝3");
            }

            // For each saved image path, the first CG with the same pass is shown by its name.
            // Setting j to the length ends the inner search, and a null path skips that image.
            for (int i = 0; i < ysd.imgpass.Length; i++)
            {
                for (int j = 0; j < ysd.saveCG.Length; j++)
                {
                    if (ysd.imgpass[i] == null)
                    {
                        j = ysd.saveCG.Length;
                    }
                    else if (ysd.imgpass[i].Equals(ysd.saveCG[j].pass))
                    {
                        od.yst.Click("％" + ysd.saveCG[j].name);
                        j = ysd.saveCG.Length;
                    }
                }
            }
            // The background is found by the same pass match, and only the first hit is shown.
            for (int i = 0; i < ysd.saveCG.Length; i++)
            {
                if (ysd.saveHaikei.Equals(ysd.saveCG[i].pass))
                {
                    od.yst.Click("％" + ysd.saveCG[i].name);
                    i = ysd.saveCG.Length;
                }
            }
            if (!ysd.saveHaikeiM.Equals(""))
            {
                od.yst.Click("％まばたき＝" + ysd.saveHaikeiM);
            }

            // BGM is stopped first, so loading a slot saved without music leaves none playing.
            od.ysoto.Saisei("＆すとっぷ");
            if (ysd.isBGMPlaying)
            {
                od.ysoto.Saisei(ysd.saveBgm);
            }

            // Only entries starting with '＃' or '％' are replayed; others, such as the stored box
            // text, are skipped.
            for (int i = 0; i < ysd.saveMeirei.Length; i++)
            {
                if (ysd.saveMeirei[i] != null && ysd.saveMeirei[i] != "")
                {
                    if (ysd.saveMeirei[i].StartsWith("＃"))//命令
                    {
                        od.ysp.ysm.Meirei(ysd.saveMeirei[i]);
                    }
                    else if (ysd.saveMeirei[i].StartsWith("％"))
                    {
                        od.yst.Click(ysd.saveMeirei[i]);
                    }
                }
            }

            // The script is read from the saved file name, and the custom replacements are applied
            // again when od.isCustom is set, before Click continues from od.line.
            od.text = od.sf.readOutText(od.nowtext);
            if (od.isCustom)
            {
                od.text = od.sf.ReplaceStrings(od.text, od.kasutamu);
            }
            od.ysp.ysm.Meirei("＃かいぺーじ");
            od.ysp.Click();

            if (od.isSentaku)
            {
                // During a choice, the box text saved with the slot replaces whatever Click wrote.
                od.uimesse.text = ysd.saveMeirei[od.M_BOX_TEXT];
            }
        }
        catch
        {
            // Errors are only logged, and the caller still reports 'Load completed'.
            Debug.Log("ロード失敗");
        }

    }

    /// <summary>
    /// Writes the pairs into dic, overwriting matching keys and keeping all others. Arrays of
    /// different lengths leave dic unchanged.
    /// </summary>
    public void ToDictiotnary(string[] keys, string[] vals, Dictionary<string, string> dic)
    {
        if (keys.GetLength(0) == vals.GetLength(0))
        {
            for (int i = 0; i < keys.GetLength(0); i++)
            {
                dic[keys[i]] = vals[i];
            }
        }
    }
    public void ToStringDic(string[] keys, string[] vals, Dictionary<string, string> dic)
    {
        keys = new string[dic.Keys.Count];
        vals = new string[dic.Values.Count];
        dic.Values.CopyTo(vals, 0);
        dic.Keys.CopyTo(keys, 0);
    }
    private void Save(YSSaveData data, int index)
    {
        SaveKanri.Save(od.SAVE_HEN + index, data);
        // PlayerPrefs.Save writes pending PlayerPrefs changes to disk right after the slot is
        // stored.
        PlayerPrefs.Save();
    }
    private YSSaveData Load(int index)
    {
        // Returns null for an empty slot, which MyOnClick checks before resetting anything.
        YSSaveData save = SaveKanri.Load<YSSaveData>(od.SAVE_HEN + index);
        if (save != null)
        {
            return save;
        }
        return null;
    }
    private void Tojiru()
    {
        // SetAsFirstSibling moves the panel to the start of its parent's children, so it is drawn
        // behind its siblings. Focus then returns to od.hantei.
        od.savePanel.GetComponent<RectTransform>().SetAsFirstSibling();
        od.isMenue = false;
        saveIndex = -1;
        EventSystem.current.SetSelectedGameObject(od.hantei.gameObject);
    }

    /// <summary>
    /// index is 1 for the apply button and 2 for close, and od.isSave decides whether apply saves
    /// or loads.
    /// </summary>
    private void MyOnClick(int index)
    {
        if (od.isSave)
        {
            if (index == 1)
            { //セーブする
                if (saveIndex == -1)
                {
                    od.txtSLT.text = "Please select a slot!";
                    return;
                }
                if (!SaveJikkou(saveIndex))
                {
                    od.txtSLT.text = "Save failed";
                    return;
                }
                // One timestamp is written both to the slot label and to od.henDateVal, which
                // Start reads to label the slots.
                var now = DateTime.Now;
                txtSL[saveIndex].text = now.ToString("yyyy/MM/dd HH:mm:ss");
                od.henDateVal[saveIndex] = now.ToString("yyyy/MM/dd HH:mm:ss");
                od.txtSLT.text = "Save completed";
                Tojiru();
            }
            else
            {
                Tojiru();
            }
        }
        else
        {
            if (index == 1)
            {
                //ロードする
                if (saveIndex == -1)
                {
                    od.txtSLT.text = "Please select a slot!";
                    return;
                }
                // An empty slot is reported before anything is reset.
                if (Load(saveIndex) == null)
                {
                    od.txtSLT.text = "No Data";
                    return;
                }

                // Before loading, the choice and input panels are sent back, and '％かいじょ' and
                // '＃りせっと' reset the screen and commands, so LoadJikkou rebuilds from a cleared
                // state.
                if (od.isSentaku)
                {
                    od.sentakuPanel.GetComponent<RectTransform>().SetAsFirstSibling();
                    od.sentakuPanelt.GetComponent<RectTransform>().SetAsFirstSibling();
                    od.isSentaku = false;
                }
                od.inputPanel.GetComponent<RectTransform>().SetAsFirstSibling();
                od.ysp.yst.Click("％かいじょ");
                od.ysp.ysm.Meirei("＃りせっと");
                LoadJikkou(saveIndex);
                od.txtSLT.text = "Load completed";

                Tojiru();
            }
            else
            {
                Tojiru();
                // Closing a load panel that was opened from the title starts the script with one
                // Click.
                if (od.isTitleLoad)
                {
                    od.ysp.Click();
                    od.isTitleLoad = false;
                }
            }
        }
    }

    private void CGSave()
    {
        string[] list = new string[od.img.Length];
    }
}

/// <summary>
/// A serializable snapshot written by SaveJikkou and read by LoadJikkou, in which each key array
/// and its value array match index for index.
/// </summary>
[Serializable]
public class YSSaveData
{

    [Serializable]
    public class CG
    {
        public string name;
        public string pass;
        /// <summary>
        /// A CG defaults to type 2, position offset 0 and scale 1.
        /// </summary>
        public int type = 2;
        public int postion;
        public float x = 0;
        public float y = 0;
        public float scale = 1;
    }

    public int line, lineTmp, preline;
    public string saveHaikei;
    public string saveHaikeiM = "";
    public string saveBgm;
    public string preText, nowtext;

    public bool isSub;
    public bool isBGMPlaying;

    public bool isNovel;
    public string[] henKey;
    public string[] henVal;

    public string[] hrnRabeKey;
    public string[] henRabeVal;

    public string[] saveMeirei;

    public string saveBL;

    public CG[] saveCG;
    public CG[] saveCGT;
    public string[] imgc, imgpass;

    public int mode;
    public int[] intShuCounter;
    public int[] intFlgList;
    /// <summary>
    /// Holds one shuffle order per ShuffleRandom. LoadJikkou reads indices 0 to 4 of this array and
    /// of intShuCounter.
    /// </summary>
    public int[][] intShuffle;
}
