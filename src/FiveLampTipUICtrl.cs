/*
 * Pop-up that scales its Content panel in when created; pressing BackGame scales it out, then runs
 * the caller's callback and closes itself through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class FiveLampTipUICtrl : MonoBehaviour
{
    public UnityEngine.Events.UnityAction callback;
    private Transform _content;
    private void Awake()
    {
        _content = transform.Find("Content");
        transform.Find("Content/BackGame").GetComponent<Button>().onClick.AddListener(()=> 
        {
            CloseUI();
        });
        JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.zero, Vector3.one, 0.3f, null);
    }

    private void CloseUI()
    {
        iTween.LinerScaleTo(_content.gameObject, Vector3.zero, 0.3f);
        // The callback and close wait the same 0.3 s as the shrink, so the panel is gone before
        // the next step runs.
        SingleObject<SchudleManger>.instance.Schudle(()=> 
        {
            callback?.Invoke();
            SingleObject<UIManager>.instance.Close(UIType.FiveLampTipUI);
        },0.3f);
    }
}
