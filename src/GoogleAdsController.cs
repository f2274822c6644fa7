/*
 * Stand-in for the game's wrapper over the Google Mobile Ads SDK, which is not part of this build
 * (no ad network). Requests are recorded, but no ad ever loads: both "is loaded" flags stay false
 * and showing an interstitial shows nothing.
 */
using UnityEngine;

public class GoogleAdsController : SingleObject<GoogleAdsController>
{
    public bool currentVidoAdIsLoadOk;
    public bool currentIntersIsLoadOk;

    private bool m_VidoAdRequested;
    private bool m_InterstitialRequested;

    public void LoadVidoAd()
    {
        m_VidoAdRequested = true;
    }

    public void RequestInterstitial()
    {
        m_InterstitialRequested = true;
    }

    public void ShowInterstitial()
    {
        Debug.Log("GoogleAdsController: no interstitial loaded, nothing shown");
    }
}
