/*
 * Runs the lobby scene's startup. Awake starts ad loading, records the first install time and
 * enables the escape-back action, and Start shows the lobby top bar and then the entry sequence.
 * The static isShowLoadUI makes only the first entry in each process show the loading screen;
 * later entries fade the canvas in instead. Both paths end in DoStartThing, which after 0.3 s
 * fires onFishLoading, shows an interstitial unless ads were removed, and opens the rating,
 * install-reward and guide steps.
 */
using UnityEngine;
using UnityEngine.Events;

public class VideoPukerDating : MonoBehaviour
{
    public static VideoPukerDating instance;
    private static bool isShowLoadUI = true;
    public UnityAction onFishLoading;
    private void Awake()
    {
        instance = this;
        InitGame();

        if (string.IsNullOrEmpty(PlayerGlobalData.playerInstallAppTime))
        {
            // Saved as DateTime tick text and written only while empty, so it keeps the time of
            // the first launch.
            string nowTime = System.DateTime.Now.Ticks.ToString();
            PlayerGlobalData.playerInstallAppTime = nowTime;
        }
        SingleObject<GamePlayPosManager>.instance.canUseEscapeBack = true;
    }

    private void LoadAd()
    {
        if (!SingleObject<GoogleAdsController>.instance.currentVidoAdIsLoadOk)
        {
            SingleObject<GoogleAdsController>.instance.LoadVidoAd();
        }
        // On the first entry the interstitial request waits 0.5 s; later entries make it at once.
        if (isShowLoadUI)
        {
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                LoadInterAd();
            }, 0.5f);
        }else
        {
            LoadInterAd();
        }
    }

    private void InitGame()
    {
        
        LoadAd();

        UnityInAppPurchManager tempInfo = SingleObject<UnityInAppPurchManager>.instance;
    }

    private void CheckShowLoading()
    {
        float showTime = 15.0f;
        if (!Application.isMobilePlatform)
        {
            showTime = 1.0f;
        }

        if (isShowLoadUI)
        {
            isShowLoadUI = false;
            PlayerGlobalData.playTimes++;
            // The readiness check passes when ads were removed or an interstitial from either ad
            // controller is loaded, and the final callback runs DoStartThing.
            LoadUICtrl.ShowLoading(showTime, () =>
            {
                if (PlayerGlobalData.playerBuyRemoveAd == 0 )
                {
                    return InterAdIsLoad();
                }
                return true;
            }, () =>
            {
                DoStartThing();
            });
        }
        else
        {
            // Starts fully transparent and fades the CanvasGroup to 1 over 0.5 s.
            GetComponent<CanvasGroup>().alpha = 0;
            ColorAnimation.OnlyCanvasGroup(gameObject, 1, 0.5f);
            DoStartThing();
        }
    }

    private void DoStartThing()
    {
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            if (onFishLoading != null)
            {
                onFishLoading();
            }
            if (PlayerGlobalData.playerBuyRemoveAd == 0)
            {
                ShowInterAd();
            }
            CheckAndOpenGameRate();
            EarnChipPopUpUICtrl.GetInStallReward();//安装奖励
            VideoPukerDatingUICtrl.instance.StartTouristGuide();// 开启新手引导
        }, 0.3f);

        SingleObject<GamePlayPosManager>.instance.onAnglePress.AddListener(OpenQuit);
    }

    private void CheckAndOpenGameRate()
    {
        // Opens the prompt only after at least 50 plays and only while gameRateState is 0.
        if (PlayerGlobalData.PlayerNowPlayThisGameTimes < 50)
        {
            return;
        }
        if (PlayerGlobalData.gameRateState == 1 ||
            PlayerGlobalData.gameRateState == 2)
        {
            return;
        }

        if (PlayerGlobalData.gameRateState == 0)
        {
            SingleObject<UIManager>.instance.OpenUI(UIType.GameRateUI2);
        }
    }

    private void Start()
    {
        VideoTopBarCtr.instance.ShowDating();
        CheckShowLoading();
    }

    private void OnDestroy()
    {
        SingleObject<GamePlayPosManager>.instance.onAnglePress.RemoveListener(OpenQuit);
    }

    private void OpenQuit()
    {
        SingleObject<UIManager>.instance.OpenUI(UIType.QuitUI);
    }

    private bool InterAdIsLoad()
    {
        return SingleObject<GoogleAdsController>.instance.currentIntersIsLoadOk || SingleObject<ChartBoostSdkCtrl>.instance.InterstitialAdIsLoad;
    }

    private void LoadInterAd()
    {
        if (!SingleObject<GoogleAdsController>.instance.currentIntersIsLoadOk)
        {
            SingleObject<GoogleAdsController>.instance.RequestInterstitial();
        }

        if (!SingleObject<ChartBoostSdkCtrl>.instance.InterstitialAdIsLoad)
        {
            SingleObject<ChartBoostSdkCtrl>.instance.LoadInterstitialAd();
        }
    }

    private void ShowInterAd()
    {
        // ChartBoostSdkCtrl is tried first and GoogleAdsController only when it has nothing
        // loaded; if neither is ready, nothing is shown.
        if (SingleObject<ChartBoostSdkCtrl>.instance.InterstitialAdIsLoad)
        {
            SingleObject<ChartBoostSdkCtrl>.instance.ShowInterstitialAd();
        }
        else if (SingleObject<GoogleAdsController>.instance.currentIntersIsLoadOk)
        {
            SingleObject<GoogleAdsController>.instance.ShowInterstitial();
        }

    }
}
