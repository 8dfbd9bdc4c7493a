/*
 * Keeps the script's variables and labels in ObjectDatas. od.hen holds every variable as a string,
 * od.henCom holds those set with "＄＄" or loaded, and od.rabe maps label names to line indexes.
 * setHen parses assignment lines and hands arithmetic and joining to MojiKeisan and Mojirenketu.
 * SaveComHen first syncs od.hen into od.henCom, then writes them with volumes and settings through
 * SaveKanri; LoadComHen reads them back, with defaults when nothing is stored. ShuffleRandom deals
 * out a shuffled 1..n sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YSHen{

    ObjectDatas od;

    public ShuffleRandom sr0;
    public ShuffleRandom sr1;
    public ShuffleRandom sr2;
    public ShuffleRandom sr3;
    public ShuffleRandom sr4;

    public YSHen() {
        od = ObjectDatas.Instance;

        // Constructing this replaces both dictionaries with empty ones, dropping any variables
        // already held.
        od.hen = new Dictionary<string, string>();
        od.henCom = new Dictionary<string, string>();
    }

    public void setHen(string name){
        //代入の種類
        //＄名前＝中身
        //＄名前＄名前
        //＄名前＋名前
        //＄名前ー名前
        //＄名前＊名前
        //＄名前／名前
        //＄名前｜名前
        //絶対に＄は使わないものとして対策は別途でする

        string[] str = name.Replace("＄","").Split('＝');
        // Every '＄' is removed before splitting, so "＄＄" and "＄" forms parse alike, and exactly
        // one '＝' means assignment. Example: with od.hen["b"] = "3", "＄a＝b" stores "3" in a, while
        // a value that names no variable is stored as written.
        if (str.Length == 2) {
            od.hen[str[0]] = getHenMeirei(str[1]);
            // For "＄＄" lines the literal right side is kept in both dictionaries, without the
            // variable lookup above, so "＄＄x＝5" gives "5" in each.
            if (name.IndexOf("＄＄") != -1) {//別途セーブの変数
                od.henCom[str[0]] = str[1];
                od.hen[str[0]] = str[1];
            }
        } else {
            // The operator checks are not exclusive, so a line containing several signs runs each
            // matching one in this order; each uses only the first two parts of its split.
            if (name.Contains("＋")){
                string[] str2 = name.Replace("＄","").Split('＋');
                MojiKeisan(str2[0],str2[1],1);
            }
            if (name.Contains("ー")){
                string[] str2 = name.Replace("＄","").Split('ー');
                MojiKeisan(str2[0],str2[1],2);
            }
            if (name.Contains("＊")){
                string[] str2 = name.Replace("＄","").Split('＊');
                MojiKeisan(str2[0],str2[1],3);
            }
            if (name.Contains("／")){
                string[] str2 = name.Replace("＄","").Split('／');
                MojiKeisan(str2[0],str2[1],4);
            }
            if (name.Contains("｜")){
                string[] str2 = name.Replace("＄","").Split('｜');
                Mojirenketu(str2[0],str2[1]);
            }
        }
    }

    /// <summary>
    /// Appends in2's value when in2 is a variable, and in2 as written otherwise. With a = "あ" and b
    /// = "い", "＄a｜b" gives "あい", and "＄a｜c" gives "あc" when c is undefined.
    /// </summary>
    void Mojirenketu(string in1, string in2) {
        if (od.yshen.isHen(in1) && od.yshen.isHen(in2)) {
            od.hen[in1] = od.hen[in1] + od.hen[in2];
        } else if (od.yshen.isHen(in1)) {
            od.hen[in1] = od.hen[in1] + in2;
        } else {
            od.uiDebug.text = od.line + ":変数が宣言されていません";
        }
    }

    //計算
    void MojiKeisan(string in1, string in2, int opi) {
        // Results are whole numbers stored back as strings, and division truncates toward zero.
        // With x = "7", "＄x／2" gives "3" and "＄x＋3" gives "10".
        int num1 = 0;
        int num2 = -1;
        int num3 = -1;

        if (od.yshen.isHen(in1)) {
            if (od.yshen.isHen(in2) || Coms.IsNumber(in2)) {
                // A literal number on the right is tried before a variable of the same name.
                if (Coms.IsNumber(in2) && Coms.IsNumber(od.hen[in1])) {
                    num1 = int.Parse(od.hen[in1]);
                    num2 = int.Parse(in2);

                } else if (Coms.IsNumber(od.hen[in1]) && Coms.IsNumber(od.hen[in2])) {
                    num1 = int.Parse(od.hen[in1]);
                    num2 = int.Parse(od.hen[in2]);
                } else {
                    // A value that is not a number is reported and the variable is left as it is.
                    od.uiDebug.text = od.line + ":変数が数値ではありません";
                    return;
                }

                switch (opi) {
                    case 1:
                        num3 = num1 + num2;
                        break;
                    case 2:
                        num3 = num1 - num2;
                        break;
                    case 3:
                        num3 = num1 * num2;
                        break;
                    case 4:
                        num3 = num1 / num2;
                        break;
                }

                od.hen[in1] = num3.ToString();
                return;
            }
        }
        od.uiDebug.text = od.line + ":変数が宣言されていません";
    }

    //音の再生などの場合
    public void setHenOto(string name) {
        // Stores the right side as written, with no variable lookup; errors are appended to
        // uiDebug rather than replacing it.
        string[] str = name.Replace("＆","").Split('＝');

        if (str.Length == 2) {
            od.hen[str[0]] = str[1];
        } else {
            od.uiDebug.text += od.line + name + "::＄変数名=値の形式になっていません。";
        }
    }

    //らべる
    public void setRabeFull() {
        // Rebuilt from scratch over all of od.text, so it must run again whenever od.text changes;
        // when a label name repeats, the later line wins.
        od.rabe = new Dictionary<string, string>();
        for (int i = 0; i < od.text.Length; i++) {
            if (od.text[i].StartsWith("＃らべる")) {
                setRabe(od.text[i], i);
            }
        }
    }

    public void setRabe(string name, int gyou) {
        string[] str = name.Split('＝');

        if (str.Length == 2) {
            // The label name is the text after '＝', and the value is the zero-based line index as
            // a string.
            od.rabe[str[1]] = gyou.ToString();
        } else {
            od.uiDebug.text += od.line + name + "::" + str[0] + "らべる＝ラベル名の形式になっていません。";
        }
    }

    //置き換えたい名前
    public string getHen(string name) {
        // Example: with hen["b"] = "3", "a＝b" becomes "a＝3"; anything else comes back unchanged.
        string[] str = name.Split('＝');

        string outs = name;
        if (str.Length == 2 && isHen(str[1])) {
            outs = str[0] + "＝" + od.hen[str[1]].ToString();
        }
        return outs;
    }

    public string getHenMeirei(string name) {
        string outs = name;
        if (isHen(name)) {
            outs = od.hen[name].ToString();
        }
        return outs;
    }

    public int getRabe(string name) {
        int outi = 0;
        if (isRabe(name)) {
            int.TryParse(od.rabe[name].ToString(), out outi);
        }
        return outi;
    }

    public void RemoveHen(string name) {
        od.hen.Remove(name);
    }

    public bool isHen(string name) {//置き換えたい名前があるのか
        if (od.hen.ContainsKey(name)) {
            return true;
        }
        return false;
    }

    public bool isRabe(string name) {//置き換えたい名前があるのか
        if (od.rabe.ContainsKey(name)) {
            return true;
        }
        // Unlike isHen, a miss here writes a message to uiDebug.
        od.uiDebug.text = name + "::ラベルがありません。";
        return false;
    }

    public string Keisan(string str) {
        string str2 = str;
        str2.Replace("１","1");
        str2.Replace("２","2");
        str2.Replace("３","3");
        str2.Replace("４","4");
        str2.Replace("６","6");
        str2.Replace("７","7");
        str2.Replace("８","8");
        str2.Replace("０","0");
        str2.Replace("９","9");
        string[] strs = str2.Replace( "＋","+" ).Split('+');
        System.Text.RegularExpressions.Regex.IsMatch(str, @"^[-+]?[0-9]*\.?[0-9]+$");
        return str;
    }

    //ゴソクの変数などの時
    public void SaveComHen() {//別途セーブの変数
        YSSaveCom data = new YSSaveCom();

        //何かしらの変更があるのでセーブ
        HenToHenComMage();

        //加工
        data.henComKey = new string[od.henCom.Count];
        data.henComVal = new string[od.henCom.Count];
        // A Dictionary's Keys and Values enumerate in the same order, so index i of the two arrays
        // forms one pair.
        od.henCom.Values.CopyTo(data.henComVal, 0);
        od.henCom.Keys.CopyTo(data.henComKey, 0);

        //セーブ情報に値入れるほかのセーブ情報無データ含め他    
        data.henDateVal = od.henDateVal;//セーブジャンプ用のデータ
        data.fbgm = od.ysoto.otoBGM.volume;
        data.fkouka = od.ysoto.otoKouka.volume;
        data.fkoe = od.ysoto.otoOnsei.volume;
        data.fauto = od.faoto;
        data.ftype = od.ftype;

        SaveCom(data);
    }


    #region save load
    private void SaveCom(YSSaveCom data) {//ゴソクのCom save
        // PlayerPrefs.Save writes pending PlayerPrefs changes to disk.
        SaveKanri.Save(od.SAVE_COM, data);
        PlayerPrefs.Save();
    }
    #endregion

    #region 変数変換
    public void HenToHenComMage() {//HenからHenCom同じだけを書き込む
        try {
            // Keys are copied to arrays first, so the dictionary can be written inside the loops
            // without changing a collection being enumerated. Only names present in both
            // dictionaries are copied, from hen to henCom, and the nested loop costs the hen count
            // times the henCom count.
            string[] areastr = new string[od.hen.Keys.Count];
            string[] areastr1 = new string[od.henCom.Keys.Count];
            od.henCom.Keys.CopyTo(areastr1, 0);
            od.hen.Keys.CopyTo(areastr, 0);


            for (int i = 0; i < areastr1.Length; i++) {
                for (int j = 0; j < areastr.Length; j++) {
                    if (areastr[j].Equals(areastr1[i])) {
                        od.henCom[areastr[j]] = od.hen[areastr[j]];
                    }
                }
            }
        }
        catch {
            Debug.Log("HenToHenComMage");
            od.uiDebug.text += "errer HenToHenComMage";
        }
    }

    public void HenComToHenMage() {//HenComからHenへ同じ変数名のみ書き換える
        try {
            // Mirror of HenToHenComMage: values flow from henCom into hen for names present in
            // both.
            string[] areastr = new string[od.hen.Keys.Count];
            string[] areastr1 = new string[od.henCom.Keys.Count];
            od.henCom.Keys.CopyTo(areastr1, 0);
            od.hen.Keys.CopyTo(areastr, 0);

            for (int i = 0; i < areastr1.Length; i++) {
                for (int j = 0; j < areastr.Length; j++) {
                    if (areastr[j].Equals(areastr1[i])) {
                        od.hen[areastr[j]] = od.henCom[areastr[j]];
                    }
                }
            }
        }
        catch {
            Debug.Log("HenComToHenMage");
            od.uiDebug.text += "errer HenComToHenMage";
        }
    }

    public void HenANDMage() {//ロード時HenからHenCom同じだけを書き換えるのと同じだけのデータ入れる
        try {
            string[] areastr = new string[od.hen.Keys.Count];
            string[] areastr1 = new string[od.henCom.Keys.Count];
            od.henCom.Keys.CopyTo(areastr1, 0);
            od.hen.Keys.CopyTo(areastr, 0);

            // The old names were copied out above, so after Clear hen holds only the names it
            // shared with henCom, with henCom's values. Example: hen {a, b} and henCom {b, c}
            // leave hen {b}.
            od.hen.Clear();

            for (int i = 0; i < areastr1.Length; i++) {
                for (int j = 0; j < areastr.Length; j++) {
                    if (areastr[j].Equals(areastr1[i])) {
                        od.hen.Add(areastr1[i], od.henCom[areastr1[i]]);
                    }
                }
            }
        }
        catch {
            Debug.Log("HenANDMage");
            od.uiDebug.text += "errer HenANDMage";
        }
    }
    #endregion

    #region load com
    public void LoadComHen() {
        YSSaveCom scom = LoadCom();
        od.henDateVal = scom.henDateVal;
        od.ysoto.otoBGM.volume = scom.fbgm;
        od.ysoto.otoKouka.volume = scom.fkouka;
        od.ysoto.otoOnsei.volume = scom.fkoe;
        od.faoto = scom.fauto;
        od.ftype = scom.ftype;

        // Saved pairs overwrite or add to both dictionaries, and other entries are kept.
        ToHenComhen(scom.henComKey, scom.henComVal, od.hen, od.henCom);
    }

    private YSSaveCom LoadCom() {//保存した変数等をアプリ起動時に呼び出す関数
        YSSaveCom dataa = SaveKanri.Load<YSSaveCom>(od.SAVE_COM);
        if (dataa != null) {
            return dataa;
        } else {//無の時
            // Defaults when nothing is stored: no shared variables, ten "No Data" date slots, full
            // volumes, and 0.05 and 0.03 for faoto and ftype.
            YSSaveCom results = new YSSaveCom();
            results.henComKey = new string[0];
            results.henComVal = new string[0];
            results.henDateVal = new string[10];
            results.fauto = 0.05f;
            results.ftype = 0.03f;
            results.fbgm = 1;
            results.fkoe = 1;
            results.fkouka = 1;
            for (int i = 0; i < results.henDateVal.Length; i++) {
                results.henDateVal[i] = "No Data";
            }
            return results;
        }
    }

    //①キーと値を別々の文字列の配列にしたものを
    //②変数置き場に一文字ずつ一致するものがあるか調べ
    //③あったらそのキーを値をnew で入れていく
    void ToHenComhen(string[] keys, string[] vals, Dictionary<string, string> dic, Dictionary<string, string> dicCom) {
        // Arrays of unequal length load nothing; for one-dimensional arrays GetLength(0) equals
        // Length.
        if (keys.GetLength(0) == vals.GetLength(0)) {
            for (int i = 0; i < keys.Length; i++) {
                dic[keys[i]] = vals[i];
                dicCom[keys[i]] = vals[i];
            }
        }
    }
    #endregion

    #region 乱数
    public class ShuffleRandom {
        public int[] reint;
        public int counter;

        /// <summary>
        /// Fills 1..n, then swaps each slot with a random one at or after it. GetShulle then hands
        /// them out in order and gives 0 when they run out.
        /// </summary>
        public void iniShuffle(int inint) {
            reint = new int[inint];

            for (int i = 0; i < inint; i++) {
                reint[i] = i + 1;
            }

            int buff = 0, buff2 = 0;
            for (int i = 0; i < inint; i++) {
                buff = reint[i];
                // Random.Range with integers excludes the upper bound, so buff2 runs from i to
                // inint - 1.
                buff2 = UnityEngine.Random.Range(i, inint);
                reint[i] = reint[buff2];
                reint[buff2] = buff;
            }
        }
        public int GetShulle() {
            int outi;

            if (reint.Length > counter) {
                outi = reint[counter];
                counter++;
            } else {
                outi = 0;
            }

            return outi;
        }
        public void LoadShulle(int incouter, int[] inreint) {
            // Stores the given array itself, not a copy, so later GetShulle calls read the
            // caller's array.
            reint = inreint;
            counter = incouter;
        }
    }
    public void SetShulleOD(int incouter, int[] inreint, int inNo) {
        // Stores the state in slot inNo of the ObjectDatas arrays, which must already be large
        // enough.
        od.intShuffle[inNo] = inreint;
        od.intShuCounter[inNo] = incouter;
    }
    #endregion   
}
