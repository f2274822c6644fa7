/*
 * Runs the fixed guide step 4 as a yes/no prompt: Start wires the TexBox/Yes and TexBox/No
 * buttons, starts step 4 and plays the opening animation. Yes ends step 4 and marks it done. No
 * ends the guide with index -1 and marks TouristGuideManager.jumpTouristGuideIndex done instead.
 */
using UnityEngine.Events;

using UnityEngine;
using UnityEngine.UI;

public class StartTipTouristyUICtrl : TouristGuideUICtrl
{
    // Start is called before the first frame update
    void Start()
    {
        transform.Find("TexBox/Yes").GetComponent<Button>().onClick.AddListener(OnClickYse);
        transform.Find("TexBox/No").GetComponent<Button>().onClick.AddListener(OnClickNo);
        if (touristGuideUI != null)
        {
            touristGuideUI.StartGuide(4);
        }
        GetComponent<Animation>().ReserverPlay();
    }

    void OnClickYse()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        if (touristGuideUI != null)
        {
            touristGuideUI.EndGuide(4);
        }
        CloseUI(); 
        TouristGuideManager.SetTouristGuideState(4, 1);
    }

    void OnClickNo()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        if (touristGuideUI != null)
        {
            touristGuideUI.EndGuide(-1);
        }
        CloseUI();
        TouristGuideManager.SetTouristGuideState(TouristGuideManager.jumpTouristGuideIndex, 1);
    }

    void CloseUI()
    {
        // Both answers close through here: the closing animation plays and UIManager closes the
        // asset after a 0.5-second wait.
        GetComponent<Animation>().OrderPlay();
        SingleObject<SchudleManger>.instance.Schudle(() => {
            SingleObject<UIManager>.instance.Close(myToutistUIAsset);
        }, 0.5f);
    }
}
