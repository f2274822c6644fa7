/*
 * Controls the quit dialog: it pops the content in with a scale tween and wires three buttons,
 * which close the dialog, quit the application, or open a store page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 退出界面数据
/// </summary>
public class QuitUICtrl : MonoBehaviour
{
    private Transform m_Content;
    void Start()
    {
        transform.Find("Content/BackGround/ForMark").GetComponent<Button>().onClick.AddListener(OnClickJumpMark);
        transform.Find("Content/No").GetComponent<Button>().onClick.AddListener(OnClickNo);
        transform.Find("Content/Yes").GetComponent<Button>().onClick.AddListener(OnClickYes);
        m_Content = transform.Find("Content");
        m_Content.localScale = Vector3.zero;
        iTween.ScaleTo(m_Content.gameObject,Vector3.one,PlayerGlobalData.openSecodeUiUseTime);
    }

    void OnClickNo()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        iTween.LinerScaleTo(m_Content.gameObject,Vector3.zero,PlayerGlobalData.openSecodeUiUseTime);
        // The close is scheduled for the same duration as the shrink tween, so the dialog is
        // removed only after it has finished shrinking.
        SingleObject<SchudleManger>.instance.Schudle(()=> { SingleObject<UIManager>.instance.Close(UIType.QuitUI); }, PlayerGlobalData.openSecodeUiUseTime);
    }

    void OnClickYes()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        Application.Quit();
    }


    void OnClickJumpMark()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        Application.OpenURL(PlayerGlobalData.appQuitReconmentAppUrl);
    }

    public static void OpenUI()
    {
        SingleObject<UIManager>.instance.OpenUI(UIType.QuitUI); 
    }
}
