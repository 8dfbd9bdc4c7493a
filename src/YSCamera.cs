/*
 * Handles per-frame mouse and Return input for the reading screen. A left click or Return resumes
 * after a movie and advances the script through od.ysp, while a right click toggles a mode where
 * the background can be dragged and zoomed. All input is ignored while od.isMenue or od.isSentaku
 * is set. On quit it saves shared variables unless the menu's exit has already done so.
 */
using UnityEngine;
using UnityEngine.UI;

public class YSCamera : MonoBehaviour {
    ObjectDatas od;
    private float xsize = 1;
    private float ysize = 1;
    private float fsize = 1;

    float cxx;
    float cyy;

    void Start() {
        od = ObjectDatas.Instance;

        // Both canvas fields point at the same Canvas.
        od.cv = GameObject.Find("CanvasYSC").GetComponent<Canvas>();
        od.cvinput = GameObject.Find("CanvasYSC").GetComponent<Canvas>();
    }

    void Update() {
        if (od.isMenue||od.isSentaku) {
            return;
        }

        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return)) {
            if (od.isHaikei) {
                JyunjyoModosu();
            }

            if (!od.cv.enabled && !od.isMovie) {//ムービーが終わってから次に
                od.vp.Stop();//ムービーストップ？
                od.cv.enabled = true;//ボタンで次への突破口
                od.ysp.Click();
            }
        }

        //マウス右で背景をスクロールモード
        if (Input.GetMouseButtonDown(1)) {
            // The press position is the anchor that HaikeiScal measures the drag from.
            cxx = Input.mousePosition.x;
            cyy = Input.mousePosition.y;

            od.cv.enabled = true;
            if (od.isHaikei) {//背景モードなら戻してクリック可能に
                JyunjyoModosu();
            } else {//背景モードでなければ背景マウスコントロールモードに
                od.isHaikei = true;
                od.haikeikuro.GetComponent<RectTransform>().SetAsLastSibling();
                od.haikei.GetComponent<RectTransform>().SetAsLastSibling();
            }
        }


        //背景を拡大縮小ドラッグで移動
        if (od.isHaikei) {
            HaikeiScal();
        }
    }

    void OnApplicationQuit() {
        Debug.Log("OnApplicationQuit");
        // The menu's exit button sets od.isSyuuryou after saving, so this check avoids a second
        // save.
        if (!od.isSyuuryou) {
            od.yshen.SaveComHen();
        }
    }

    public void HaikeiScal() {//背景を拡大縮小ドラッグで移動
        // Scroll change is scaled by frame time and 20. The scale stays at 0.1 or more, so the
        // background never vanishes or flips.
        float defScrol = Input.mouseScrollDelta.y * Time.deltaTime * 20.0f;
        fsize += defScrol;
        if (fsize < 0.1f) {
            fsize = 0.1f;
        }

        Vector3 newScale = new Vector3(fsize, fsize, 1);
        od.haikei.transform.localScale = newScale;


        // The position is set absolutely from the anchor at 1.5 times the mouse offset, not added
        // up frame by frame. An anchor x of 400 and a mouse x of 300 give h = 150, so the
        // background moves opposite to the mouse.
        float h = (cxx - Input.mousePosition.x) * 1.5f;
        float k = (cyy - Input.mousePosition.y) * 1.5f;
        Vector2 newPos = new Vector2(h, k);
        od.haikei.GetComponent<RectTransform>().anchoredPosition = newPos;
    }

    void JyunjyoModosu() {//背景戻してクリック可
        od.isHaikei = false;
        // Each SetAsFirstSibling pushes its object to the back, so savePanel, called last, ends
        // furthest back.
        od.haikei.GetComponent<RectTransform>().SetAsFirstSibling();
        od.haikeikuro.GetComponent<RectTransform>().SetAsFirstSibling();

        od.sentakuPanel.GetComponent<RectTransform>().SetAsFirstSibling();
        od.sentakuPanelt.GetComponent<RectTransform>().SetAsFirstSibling();
        od.inputPanel.GetComponent<RectTransform>().SetAsFirstSibling();
        od.menuePanel.GetComponent<RectTransform>().SetAsFirstSibling();
        od.savePanel.GetComponent<RectTransform>().SetAsFirstSibling();
    }
}
