/*
 * Evaluates one conditional script line against the shared variables in ObjectDatas and either
 * lets the script carry on or moves od.line forward to the matching "？えんど" line. Bunki is the
 * entry point: it picks a branch by which full-width sign the line contains, reads variables
 * through od.yshen and od.hen, and calls toBnnkiEnd when a test fails. The "？せんたく" and "？たいとる"
 * forms instead fill and raise a choice panel from the lines just after od.line. They also set
 * od.isSentaku, od.isText and od.lineTmp for code elsewhere to act on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class YSBunki{

    ObjectDatas od;
    /// <summary>
    /// Nesting depth of "？けっか" lines met by toBnnkiEnd; it is a field rather than a local, so its
    /// count is shared across calls.
    /// </summary>
    int ifCounter = 0;

    public YSBunki() {
        od = ObjectDatas.Instance;
    }

    /// <summary>
    /// Carrying on means simply returning; failing means toBnnkiEnd has moved od.line. Example:
    /// with od.hen["ばしょ"] = "いえ", "？ばしょ＝いえ" carries on and "？ばしょ＝そと" jumps.
    /// </summary>
    public void Bunki(string instr) {
        //"＝" イコール 条件
        //"＄" ドルマーク 代入
        //"｜" 縦線 変数結合
        //"＋"　プラス 変数計算足す言葉結合
        //"ー" マイナス 変数計算引く
        //"＊" かける 変数計算かける
        //"／" わる 変数計算割る
        //"？" クエスチョンマーク 条件
        //"！" びっくりマーク 条件文否定



        //"＊" かける 条件 else条件
        //"＜" 大なり 数字 と 数字
        //"＞" 小なり 数字 と 数字
        //"！" びっくりマーク 条件分　else条件


        string[] buff = instr.Split('＝');

        //"＝" 文
        if (buff.Length == 2) {
            // Only a line with exactly one '＝' lands here; a line with two or more goes to the
            // sign checks below, where buff[0] is still the text before the first '＝'.
            switch (buff[0]) {
                case "？せんたく":
                    Sentaku(buff[1]);
                    break;
                case "？たいとる":
                    Taitoru(buff[1]);
                    break;
                default:
                    // Only '？' is removed, so the rest of the left side must match a variable name
                    // exactly, and the test is plain string equality.
                    string henName = buff[0].Replace("？","");
                    if (od.yshen.isHen(henName)) {
                        if (od.hen[henName] == buff[1]) {//あいていれば続行否定
                        } else {
                            toBnnkiEnd();
                        }
                    } else {
                        toBnnkiEnd();
                        // The message shows the line number and the right-hand value, not the
                        // missing name.
                        od.uiDebug.text = od.line + buff[1] + "：変数に値が設定されていません";
                    }
                    break;
            }
        } else {
            //"＊" 文
            if (instr.Contains("＊")) {
                // The sign checks are not exclusive: after a jump, control still falls into any
                // later check whose sign the line contains, and each of those can call toBnnkiEnd
                // again.
                buff = instr.Split('＊');
                string henName = buff[0].Replace("？","");

                // A line with more than one '＊' splits into three or more parts and is neither
                // tested nor jumped over here.
                if (buff.Length == 2) {
                    // Contains tests for a substring, so a stored value of "あいう" lets "？x＊い" carry
                    // on.
                    if (od.yshen.isHen(henName) && od.hen[henName].Contains(buff[1])) {//あいていれば続行肯定
                        return;
                    }
                    toBnnkiEnd();
                }
            }

            //"＜" 文
            if (instr.Contains("＜")) {
                buff = instr.Split('＜');
                string henName = buff[0].Replace("？","");

                if (od.yshen.isHen(henName)) {
                    // Mode 1 is passed to Coms.IsNumberH with the stored value first and the
                    // literal second; a true result lets the script carry on.
                    if (Coms.IsNumberH(od.hen[henName], buff[1], 1)) {//あいていれば続行
                        return;
                    } else {
                        toBnnkiEnd();
                    }
                } else {
                    toBnnkiEnd();
                    return;
                }
            }

            //"＞" 文
            if (instr.Contains("＞")) {
                buff = instr.Split('＞');
                string henName = buff[0].Replace("？","");

                if (od.yshen.isHen(henName)) {
                    // Same as the '＜' case, with mode 2.
                    if (Coms.IsNumberH(od.hen[henName], buff[1], 2)) {//あいていれば続行
                        return;
                    } else {
                        toBnnkiEnd();
                    }
                } else {
                    toBnnkiEnd();
                    return;
                }
            }

            //"！" 文
            if (instr.Contains("！")) {
                buff = instr.Split('！');
                string henName = buff[0].Replace("？","");

                if (od.yshen.isHen(henName)) {
                    // Carries on when Coms.IsNumberH in mode 3 is true or when the stored value
                    // differs from the literal; only an exact match jumps.
                    if (Coms.IsNumberH(od.hen[henName], buff[1],3)) {//IFそのままで処理
                        return;
                    }else if (od.hen[henName] != buff[1]) {//IFそのままで処理
                        return;
                    } else {
                        toBnnkiEnd();
                    }
                } else {
                    toBnnkiEnd();
                    return;
                }
            }
            //"＄" 文
            if (instr.Contains("＄")) {　//変数の有無をチェック
                // Strips the "？＄" pair from buff[0], which here is whatever the latest split left.
                // When that name is already a variable the block is skipped, so the block runs
                // only for an undefined name.
                string henName = buff[0].Replace("？＄","");
                if (od.yshen.isHen(henName)) {
                    toBnnkiEnd();
                } 
            }
        }
    }

    //条件処理ないの次の五反転場所に移動
    void toBnnkiEnd() {
        // Scans forward from the line after od.line, and j stops at the last line. Each "？けっか"
        // raises the depth and each "？えんど" at depth zero ends the scan, so nested blocks are
        // skipped whole. Example: "？けっか" at +1 and "？えんど" at +3 and +5 move od.line by 5. With no
        // match, od.line stays where it is.
        for (int i = od.line, j = 1; j < od.text.Length - i; j++) {
            if (od.text[i + j].StartsWith("？けっか")) {　//条件分　中の条件も取っている
                ifCounter++;
            }
            if (od.text[i + j].StartsWith("？えんど")) {
                if (ifCounter == 0) {
                    // od.line is left on the "？えんど" line itself.
                    od.line += j;
                    j = od.text.Length;
                } else {
                    ifCounter--;
                }
            }
        }
    }

    void Sentaku(string str) {
        if (!od.isSentaku) {
            // The last sibling draws on top of its siblings in Unity UI.
            od.sentakuPanel.GetComponent<RectTransform>().SetAsLastSibling();
            od.isSentaku = true;
            od.isText = true;
            // Gives keyboard and pad focus to the first option.
            EventSystem.current.SetSelectedGameObject(od.sentakuT1.gameObject);

            if (str == "2") {
                od.sentakuT1.text = od.text[od.line + 1];
                od.sentakuT2.text = od.text[od.line + 2];
                od.sentakuT3.text = "";
                od.sentakuT4.text = "";
                od.sentakuT5.text = "";
                // Unused options are hidden together with their "b" objects, so only two show.
                od.sentaku3.gameObject.SetActive(false);
                od.sentaku4.gameObject.SetActive(false);
                od.sentaku5.gameObject.SetActive(false);
                od.sentaku3b.gameObject.SetActive(false);
                od.sentaku4b.gameObject.SetActive(false);
                od.sentaku5b.gameObject.SetActive(false);
                od.lineTmp = 2;
            } else if (str == "3") {
                od.sentakuT1.text = od.text[od.line + 1];
                od.sentakuT2.text = od.text[od.line + 2];
                od.sentakuT3.text = od.text[od.line + 3];
                od.sentakuT4.text = "";
                od.sentakuT5.text = "";
                od.sentaku3.gameObject.SetActive(true);
                od.sentaku4.gameObject.SetActive(false);
                od.sentaku5.gameObject.SetActive(false);
                od.sentaku3b.gameObject.SetActive(true);
                od.sentaku4b.gameObject.SetActive(false);
                od.sentaku5b.gameObject.SetActive(false);
                od.lineTmp = 3;
            } else if (str == "4") {
                od.sentakuT1.text = od.text[od.line + 1];
                od.sentakuT2.text = od.text[od.line + 2];
                od.sentakuT3.text = od.text[od.line + 3];
                od.sentakuT4.text = od.text[od.line + 4];
                od.sentakuT5.text = "";
                od.sentaku3.gameObject.SetActive(true);
                od.sentaku4.gameObject.SetActive(true);
                od.sentaku5.gameObject.SetActive(false);
                od.sentaku3b.gameObject.SetActive(true);
                od.sentaku4b.gameObject.SetActive(true);
                od.sentaku5b.gameObject.SetActive(false);
                od.lineTmp = 4;
            } else if (str == "5") {
                od.sentakuT1.text = od.text[od.line + 1];
                od.sentakuT2.text = od.text[od.line + 2];
                od.sentakuT3.text = od.text[od.line + 3];
                od.sentakuT4.text = od.text[od.line + 4];
                od.sentakuT5.text = od.text[od.line + 5];
                od.sentaku3.gameObject.SetActive(true);
                od.sentaku4.gameObject.SetActive(true);
                od.sentaku5.gameObject.SetActive(true);
                od.sentaku3b.gameObject.SetActive(true);
                od.sentaku4b.gameObject.SetActive(true);
                od.sentaku5b.gameObject.SetActive(true);
                od.lineTmp = 5;
            }
        }
    }


    /// <summary>
    /// Follows the same flow as Sentaku with the "t" objects, and it also raises both background
    /// objects. It shares od.isSentaku with Sentaku, so while either panel is open the other does
    /// nothing. There are no "b" objects to toggle here.
    /// </summary>
    void Taitoru(string str) {
        if (!od.isSentaku) {
            od.sentakuPanelt.GetComponent<RectTransform>().SetAsLastSibling();

            od.haikeikuro.GetComponent<RectTransform>().SetAsLastSibling();
            od.haikei.GetComponent<RectTransform>().SetAsLastSibling();
            // If these share a parent, raising sentakuPanelt again after the backgrounds keeps it
            // drawn above them.
            od.sentakuPanelt.GetComponent<RectTransform>().SetAsLastSibling();
            od.isSentaku = true;
            od.isText = true;
            EventSystem.current.SetSelectedGameObject(od.sentakuT1t.gameObject);

            if (str == "2") {
                od.sentakuT1t.text = od.text[od.line + 1];
                od.sentakuT2t.text = od.text[od.line + 2];
                od.sentakuT3t.text = "";
                od.sentakuT4t.text = "";
                od.sentakuT5t.text = "";
                od.sentaku3t.gameObject.SetActive(false);
                od.sentaku4t.gameObject.SetActive(false);
                od.sentaku5t.gameObject.SetActive(false);
                od.lineTmp = 2;
            } else if (str == "3") {
                od.sentakuT1t.text = od.text[od.line + 1];
                od.sentakuT2t.text = od.text[od.line + 2];
                od.sentakuT3t.text = od.text[od.line + 3];
                od.sentakuT4t.text = "";
                od.sentakuT5t.text = "";
                od.sentaku3t.gameObject.SetActive(true);
                od.sentaku4t.gameObject.SetActive(false);
                od.sentaku5t.gameObject.SetActive(false);
                od.lineTmp = 3;
            } else if (str == "4") {
                od.sentakuT1t.text = od.text[od.line + 1];
                od.sentakuT2t.text = od.text[od.line + 2];
                od.sentakuT3t.text = od.text[od.line + 3];
                od.sentakuT4t.text = od.text[od.line + 4];
                od.sentakuT5t.text = "";
                od.sentaku3t.gameObject.SetActive(true);
                od.sentaku4t.gameObject.SetActive(true);
                od.sentaku5t.gameObject.SetActive(false);
                od.lineTmp = 4;
            } else if (str == "5") {
                od.sentakuT1t.text = od.text[od.line + 1];
                od.sentakuT2t.text = od.text[od.line + 2];
                od.sentakuT3t.text = od.text[od.line + 3];
                od.sentakuT4t.text = od.text[od.line + 4];
                od.sentakuT5t.text = od.text[od.line + 5];
                od.sentaku3t.gameObject.SetActive(true);
                od.sentaku4t.gameObject.SetActive(true);
                od.sentaku5t.gameObject.SetActive(true);
                od.lineTmp = 5;
            }
        }
    }
}
