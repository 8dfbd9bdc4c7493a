/*
 * On start, the copy with inNo 0 stores its own CanvasGroup as the shared canvasG on the
 * ObjectDatas instance. Other values of inNo do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasGroupA : MonoBehaviour
{
    ObjectDatas od;
    public int inNo;
    // Start is called before the first frame update
    void Start()
    {
        od = ObjectDatas.Instance;
        switch (inNo) {
            case 0:
                od.canvasG = GetComponent<CanvasGroup>();
                break;
            case 1:
            case 2:
            case 3:
                break;
            default:
                break;
        }
    }
}
