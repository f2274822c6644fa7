/*
 * Shows two short-lived effects cloned from hidden child templates: a light that flies and
 * shrinks, and a free-spin banner. Each clone is destroyed by a scheduled call when its time runs
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Priate2ToolUI : PrivateToolsUICtrl {

    private GameObject m_TempLight;
    private GameObject m_WinFreeSpin;
    protected override void MyAwake() {
        base.MyAwake();
        // Both templates must exist as children named Light and FreeWin, since Find returns null
        // otherwise and reading gameObject then throws.
        m_TempLight = transform.Find("Light").gameObject;
        m_WinFreeSpin = transform.Find("FreeWin").gameObject;

    }


    public void ShowLightAnimation(Vector3 startPos, Vector3 endpos, float time) {
        GameObject temp = Instantiate(m_TempLight);
        temp.SetActive(true);
        temp.transform.SetParent(transform, false);
        temp.transform.position = startPos;
        iTween.LinerMoveTo(temp, endpos, time);
        iTween.LinerScaleTo(temp, new Vector3(0.3f, 0.3f, 1f), time);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            if(temp != null) {
                Destroy(temp);
            }
        },time);
    }

    public GameObject GetLightTempObj() {
        return m_TempLight;
    }


    /// <summary>
    /// Timeline with time 3, as the slot machine calls it: the banner pops in over 0.3 seconds,
    /// then at 2.1 seconds it moves toward endPos while shrinking for 0.9 seconds, and it is
    /// destroyed at 3 seconds.
    /// </summary>
    public void ShowWinFreeSpin(int count, Vector3 endPos, float time) {
        GameObject temp = Instantiate(m_WinFreeSpin);
        temp.SetActive(true);
        Transform content = temp.transform.GetChild(0);
        temp.transform.SetParent(transform, false);
        content.Find("FreeCount").GetComponent<Text>().text = count+" Free Spins";
        content.localScale = Vector3.zero;
        iTween.LinerScaleTo(content.gameObject, Vector3.one, 0.3f);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            iTween.LinerMoveTo(content.gameObject, endPos, time*0.3f);
            iTween.LinerScaleTo(content.gameObject, new Vector3(0.2f, 0.2f, 1), time * 0.3f);
        }, time*0.7f);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            if (temp != null) {
                Destroy(temp);
            }
        }, time);
    }
}
