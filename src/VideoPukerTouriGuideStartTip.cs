/*
 * Shows the guide's opening tip. Start hides Yes and No, saves the text on the Text child and
 * clears it, reports the VideoPuker step as started, and after 0.5 s types the saved text back in,
 * showing the buttons when typing ends. Yes ends the VideoPuker step and marks it done, while No
 * ends with -1 and marks the jump index done. Both play the Animation through OrderPlay and close
 * the UI 0.5 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VideoPukerTouriGuideStartTip : TouristGuideUICtrl
{
    private string tempString = string.Empty;

    private Button _yes;
    private Button _no;
    private Text _tipText;

    void Start()
    {
        _yes = transform.Find("TexBox/Yes").GetComponent<Button>();
        _yes.onClick.AddListener(OnClickYse);
        _no = transform.Find("TexBox/No").GetComponent<Button>();
        _no.onClick.AddListener(OnClickNo);

        _yes.gameObject.SetActive(false);
        _no.gameObject.SetActive(false);
        _tipText = transform.Find("TexBox/Text").GetComponent<Text>();

        tempString = _tipText.text;
        _tipText.text = string.Empty;

        if (touristGuideUI != null)
        {
            touristGuideUI.StartGuide((int)VideoTouristGuideTipText.VideoPuker);
        }
        AnimationExtent.ReserverPlay(GetComponent<Animation>());
        SingleObject<SchudleManger>.instance.Schudle(StartPrintText, 0.5f);
    }

    private void StartPrintText()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.typeWriter);
        TextPrint.TextLerp(_tipText.gameObject, tempString, 2, () =>
        {
            _yes.gameObject.SetActive(true);
            _no.gameObject.SetActive(true);
        });
    }

    private void OnClickYse()
    {
        if (touristGuideUI != null)
        {
            touristGuideUI.EndGuide((int)VideoTouristGuideTipText.VideoPuker);
        }
        CloseUI();
        TouristGuideManager.SetTouristGuideState((int)VideoTouristGuideTipText.VideoPuker, 1);
    }

    private void OnClickNo()
    {
        if (touristGuideUI != null)
        {
            // In VideoPukerDatingUICtrl.EndGuide, -1 matches neither step, so no follow-up guide
            // starts.
            touristGuideUI.EndGuide(-1);
        }
        CloseUI();
        TouristGuideManager.SetTouristGuideState(TouristGuideManager.jumpTouristGuideIndex, 1);
    }

    private void CloseUI()
    {
        AnimationExtent.OrderPlay(GetComponent<Animation>());
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            SingleObject<UIManager>.instance.Close(myToutistUIAsset);
        }, 0.5f);
    }
}
