/*
 * Wires the two bottom-bar buttons, found by the child names "RemoveAd" and "EarnChips" in Awake,
 * so that each click plays the click sound and then opens a UI. The remove-ads button opens
 * VideoPukerMoreGames and the earn-chips button opens EarnChipsPopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoBottomUICtrl:MonoBehaviour
{
    private Button _removeAdsButton;
    private Button _earnChipButton;
    private void Awake()
    {
        _removeAdsButton = transform.Find("RemoveAd").GetComponent<Button>();
        _earnChipButton = transform.Find("EarnChips").GetComponent<Button>();
        
        _removeAdsButton.onClick.AddListener(OnClickRemoveAdsButton);
        _earnChipButton.onClick.AddListener(OnClickEarnChipsButton);
    }


    private void OnClickRemoveAdsButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        SingleObject<UIManager>.instance.OpenUI(UIType.VideoPukerMoreGames);
    }

    private void OnClickEarnChipsButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        SingleObject<UIManager>.instance.OpenUI(UIType.EarnChipsPopup);
    }


}
