/*
 * Stand-in for the game's ad facade over the ad networks, which are not part of this build (no ad
 * SDK, no network). Requests are recorded, but no ad ever arrives: interstitials and rewarded
 * videos always report "not loaded", showing one shows nothing, and a rewarded video that is played
 * anyway reports to its callback that no ad played, so no reward is given. The placement hooks
 * would show an interstitial to players who did not buy ad removal; none is ever loaded.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdsSuperManager : SingleObject<AdsSuperManager>
{
    private bool m_IsInit;
    private bool m_InterAdRequested;
    private bool m_VideoAdRequested;

    public void Init()
    {
        m_IsInit = true;
    }

    public void LoadInterAd()
    {
        m_InterAdRequested = true;
    }

    public bool InterAdIsLoad()
    {
        return false;
    }

    public void ShowInterAd()
    {
        Debug.Log("AdsSuperManager: no interstitial loaded, nothing shown");
    }

    /// <summary>
    /// Requests a rewarded video; onLoad, if given, learns that none could be loaded.
    /// </summary>
    public void LoadVideoAD(UnityAction<bool> onLoad = null)
    {
        m_VideoAdRequested = true;
        if (onLoad != null)
        {
            onLoad(false);
        }
    }

    public bool VideoAdIsLoadOk()
    {
        return false;
    }

    /// <summary>
    /// No video can play: the callback hears false (not watched, no reward).
    /// </summary>
    public void PlayVideoAD(UnityAction<bool> callback)
    {
        Debug.Log("AdsSuperManager: no rewarded video loaded, nothing played");
        if (callback != null)
        {
            callback(false);
        }
    }

    public void OnSlotOverBackShowAds()
    {
        ShowPlacementAd();
    }

    public void FromClickContiuneBtn()
    {
        ShowPlacementAd();
    }

    public void FromVPDealBackShowAds()
    {
        ShowPlacementAd();
    }

    public void FromMultiVPDealBackShowAds()
    {
        ShowPlacementAd();
    }

    public void FromMultiAddVPDealBackShowAds()
    {
        ShowPlacementAd();
    }

    private void ShowPlacementAd()
    {
        if (PlayerGlobalData.playerBuyRemoveAd == 1)
        {
            return;
        }
        if (InterAdIsLoad())
        {
            ShowInterAd();
        }
    }
}
