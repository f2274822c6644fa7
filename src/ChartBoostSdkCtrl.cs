/*
 * Stand-in for the game's wrapper over the Chartboost SDK, which is not part of this build (no ad
 * network). A load request is recorded, but no interstitial ever loads, and showing one shows
 * nothing.
 */
using UnityEngine;

public class ChartBoostSdkCtrl : SingleObject<ChartBoostSdkCtrl>
{
    private bool m_InterstitialRequested;

    public bool InterstitialAdIsLoad
    {
        get { return false; }
    }

    public void LoadInterstitialAd()
    {
        m_InterstitialRequested = true;
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("ChartBoostSdkCtrl: no interstitial loaded, nothing shown");
    }
}
