/*
 * Wires the settings menu: Start looks up the sliders and four buttons by object name and routes
 * each button to MyOnClick with its own index. Index 1 copies slider values into the audio
 * volumes, od.faoto and od.ftype. Index 2 closes the menu, and 3 saves shared variables and quits.
 * Index 4 reloads the script file and restarts it from the top.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class YSMenue : MonoBehaviour {
    ObjectDatas od;

    Button btTekiou;
    Button btTojiru;
    Button btnEnd;
    Button btnTi;

    void Start() {
        od = ObjectDatas.Instance;

        od.sf = new SousaFile();

        // GameObject.Find returns only active objects, so each of these must exist and be active
        // when Start runs.
        od.slBGM = GameObject.Find("SliderB").GetComponent<Slider>();
        od.slKouka = GameObject.Find("SliderK").GetComponent<Slider>();
        od.slOnsei = GameObject.Find("SliderO").GetComponent<Slider>();
        od.slAuto = GameObject.Find("SliderA").GetComponent<Slider>();
        od.slType = GameObject.Find("SliderR").GetComponent<Slider>();



        btTekiou = GameObject.Find("ButtonT").GetComponent<Button>();
        btTojiru = GameObject.Find("ButtonC").GetComponent<Button>();
        btnEnd = GameObject.Find("ButtonEnd").GetComponent<Button>();
        btnTi = GameObject.Find("ButtonTa").GetComponent<Button>();



        // Each lambda binds a constant, so the index alone tells MyOnClick which button was
        // pressed.
        btTekiou.onClick.AddListener(() => MyOnClick(1));//適応ボタン押した時の関数登録
        btTojiru.onClick.AddListener(() => MyOnClick(2));//閉じるボタン
        btnEnd.onClick.AddListener(() => MyOnClick(3));//終了ボタン
        btnTi.onClick.AddListener(() => MyOnClick(4));//ちきんびりーボタン
    }

    void MyOnClick(int index) {
        switch (index) {
            case 1://適応
                // Applies the values to the running session only; they reach storage when
                // SaveComHen runs.
                od.ysoto.otoBGM.volume = od.slBGM.value;
                od.ysoto.otoKouka.volume = od.slKouka.value;
                od.ysoto.otoOnsei.volume = od.slOnsei.value;
                od.faoto = od.slAuto.value;
                od.ftype = od.slType.value;
                break;
            case 2://閉じる
                od.menuePanel.GetComponent<RectTransform>().SetAsFirstSibling();
                EventSystem.current.SetSelectedGameObject(od.hantei.gameObject);
                od.isMenue = false;
                break;
            case 3://終了
                // The flag is set before saving, so YSCamera.OnApplicationQuit does not save a
                // second time.
                od.isSyuuryou = true;
                od.yshen.SaveComHen();
                Application.Quit();
                break;
            case 4://頭から
                od.text = od.sf.readOutText(od.textPass);

                if (od.isCustom) {
                    od.text = od.sf.ReplaceStrings(od.text, od.kasutamu);
                }
                // Labels are rebuilt after any replacement, so their line indexes match the text
                // now loaded.
                od.yshen.setRabeFull();
                od.line = 0;
                od.isSub = false;

                od.nowtext = od.textPass;

                od.menuePanel.GetComponent<RectTransform>().SetAsFirstSibling();
                od.isMenue = false;

                od.sentakuPanel.GetComponent<RectTransform>().SetAsFirstSibling();
                od.isSentaku = false;

                od.ysp.yst.Click("％くりあ");
                od.ysp.ysm.Meirei("＃りせっと");
                od.ysp.yst.Click("％かいじょ");
                od.ysoto.Saisei("＆すとっぷ");
                od.ysp.ysm.Meirei("＃かいぺーじ");
                od.ysp.Click();




                EventSystem.current.SetSelectedGameObject(od.hantei.gameObject);
                break;
            default:
                break;
        }
    }

    void SaveCom() {
    }

    void Update0() {
    }
}
