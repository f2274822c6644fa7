/*
 * Lobby screen setup. On wake it starts loading ads, reads UnityInAppPurchManager.instance,
 * records the first launch time and enables escape handling. On start it plays the lobby sound,
 * then shows the loading screen on the first lobby entry of the run, because the flag is static;
 * later entries fade the lobby in instead. Both paths end in DoStartThing, which may show an
 * interstitial, schedules the rating prompt and install reward, hooks onAnglePress to open the
 * quit UI and checks pending purchases. OnDestroy removes that hook.
 */
using System; 
using UnityEngine;

public class DatingUICtrl : MonoBehaviour
{

    private static bool isShowLoadUI = true;
    /// <summary>
    /// True only for the first DoStartThing of the run, so no interstitial follows the initial
    /// loading screen; later lobby visits may show one.
    /// </summary>
    private static bool cutAdsShow = true;
    public static DatingUICtrl instance;
    private void Awake()
	{
        instance = this;
        InitGame();

		if (string.IsNullOrEmpty(PlayerGlobalData.playerInstallAppTime))
		{
			// 第一次进入游戏
			string durationTime = DateTime.Now.Ticks.ToString();
			// Install time is stored as DateTime ticks text and written only while it is empty.
			PlayerGlobalData.playerInstallAppTime = durationTime;
		}

		// 设置玩家可以返回游戏
		SingleObject<GamePlayPosManager>.instance.canUseEscapeBack = true;
	}

	private void Start()
	{
		SingleObject<SoundManager>.instance.PlaySound(SoundType.datingBackgorund, true, false);
		TopBarCtrl.instance.topBarType = TopBarType.Dating;
		CheckShowLoading();
	}

	/// <summary>
	/// 初始化游戏配置
	/// </summary>
	private void InitGame()
	{
		LoadAd();
		var v_purch = UnityInAppPurchManager.instance;
	}
	/// <summary>
	/// 加载广告
	/// </summary>
	private void LoadAd()
	{
		SingleObject<AdsSuperManager>.instance.LoadVideoAD();
		SingleObject<AdsSuperManager>.instance.LoadInterAd();
	}


	private void CheckShowLoading()
	{

		Debug.Log("CheckShowLoading..... : "+isShowLoadUI);

		// The loading screen gets 6.8 seconds on mobile and 1 second elsewhere.
		float second = 6.8f;

		if (!Application.isMobilePlatform)
		{
			second = 1f;
		}

		if (isShowLoadUI)
		{
			isShowLoadUI = false;

			PlayerGlobalData.playTimes++;

			LoadUICtrl.ShowLoading(second, () =>
			{
				// The readiness check passed to ShowLoading returns true at once for players who
				// bought ad removal; otherwise it returns whether an interstitial is loaded.
				if (PlayerGlobalData.playerBuyRemoveAd == 0)
				{
					return SingleObject<AdsSuperManager>.instance.InterAdIsLoad();
				}
				return true;
			}


			, () =>
			{
				DoStartThing();
			});
		}
		else
		{
			// Later visits skip the loader and fade the CanvasGroup from 0 to 1 over 0.5 seconds.
			var cg = this.GetComponent<CanvasGroup>();
			cg.alpha = 0;
			// 淡入
			ColorAnimation.OnlyCanvasGroup(gameObject, 1, 0.5f, ColorAnimation.LoopType.None);
			DoStartThing();
		}
		

	}

	private void DoStartThing()
	{
		Debug.Log("DoStartThing..... cutAdsShow : " + cutAdsShow);
		if (!cutAdsShow)
		{
			Debug.Log("Maybe Show Ads.....");
			if (PlayerGlobalData.playerBuyRemoveAd == 0)
			{
				SingleObject<AdsSuperManager>.instance.ShowInterAd(); 
			}
		}

		cutAdsShow = false;

		SchudleManger.instance.Schudle(() =>
		{
			CheckAndOpenGameRate();
			EarnChipPopUpUICtrl.instance.GetInStallRewardAndInit();
		}, 0.3f);

		// 监听退出的事件
		SingleObject<GamePlayPosManager>.instance.onAnglePress.AddListener(this.OpenQuit);
		// 检查内购订单
		UnityInAppPurchManager.instance.CheckPurchase();
	}

	private void CheckAndOpenGameRate()
	{
		// The rating prompt needs level 3 or higher, at least 6 hours since install, and a NotYet
		// rating state.
		if (PlayerGlobalData.PlayerCurrentLevel < 3)
		{
			return;
		}

		// 6h first ui
		if (PlayerGlobalData.playerInstallTimeForNow.TotalHours < 6)
		{
			return;
		}
		// 如果给好评了 不再弹出
		if (PlayerGlobalData.gameRateState == EnumRate.Rated1 || PlayerGlobalData.gameRateState == EnumRate.Rated2)
		{
			return;
		}
		if (PlayerGlobalData.gameRateState == EnumRate.NotYet)
		{
			SingleObject<UIManager>.instance.OpenUI(UIType.GameRateUI2, null, null, null);
		}
	}

	private void OnDestroy()
	{
		SingleObject<SoundManager>.instance.PlaySound(SoundType.datingBackgorund, true, true);
		SingleObject<GamePlayPosManager>.instance.onAnglePress.RemoveListener(this.OpenQuit);
	}
	private void OpenQuit()
	{
		SingleObject<UIManager>.instance.OpenUI(UIType.QuitUI, null, null, null);
	}

}
