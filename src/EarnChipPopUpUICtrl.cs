/*
 * Drives the free-coin pop-up. The earn button scales the panel in, refreshes the app icons
 * through AppInstallManager and sets up the video button. Tapping an app icon opens its store page
 * and arms a check that runs when the game regains focus; that check pays m_InstallAppReward for
 * each newly detected install. The video section switches between the loading, watch and no-video
 * views from the ad manager's load state. Update polls that state, and a scheduled CheckButton
 * call gives up on slow loads. PlayerGlobalData.IsPlayerInstallReward is shared with the static
 * GetInStallReward.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EarnChipPopUpUICtrl : MonoBehaviour
{
    private Button m_EarnButton;

    private Transform m_EarnTip;
    private Transform m_EarnTipContent;

    private GameObject m_NoVido;
    private Button m_WatchVidoBtn;
    private GameObject m_LoadingVideo;  // 视频预加载loading图片
    private Text m_WatchVideoTimes;
    private Transform m_AppList;
    private Transform m_NoInstall;
    private float m_ShowUiUseTime = 0.5f;

    /// <summary>
    /// Entry i of both arrays and child i of the app grid refer to the same app, so the three must
    /// keep the same order and length.
    /// </summary>
    private static string[] m_PackageNames = new string[] { "com.cyrevan.bingohappy", "com.cyrevan.vegasslots", "com.cyrevan.bingoarena" };
    private static string[] m_DowloadPath = new string[] { "market://details?id=com.cyrevan.bingohappy&q=bingo", "market://details?id=com.cyrevan.vegasslots&q=vegas%20slots", "market://details?id=com.cyrevan.bingoarena&q=bingo%20games" };
    /// <summary>
    /// Coins per newly installed app; two new installs in one check pay 2000.
    /// </summary>
    private static int m_InstallAppReward = 1000;

    /// <summary>
    /// Set when a store page is opened, so that the next focus gain runs one install check.
    /// </summary>
    private bool m_NeedCheckAppReward = false;
    /// <summary>
    /// Holds the last seen ad load state; Update compares against it so the button is redrawn only
    /// when that state changes.
    /// </summary>
    private bool m_CurrentAudioLoadState = false;
    private int m_WatchVidoReward = 1;
    /// <summary>
    /// Switched on by UpdateWatchVidoButton and off by CheckButton when no ad has loaded, which
    /// stops the per-frame polling.
    /// </summary>
    private bool m_IsCheckButtonState = false;


    public static EarnChipPopUpUICtrl instance = null;

    private static string nowWatchVdioTimeskey = "nowWatchVdioTimes";
    private static int nowWatchVdioTimes
    {
        get { return PlayerPrefs.GetInt(nowWatchVdioTimeskey, 0); }
        set { PlayerPrefs.SetInt(nowWatchVdioTimeskey, value); }
    }

    /// <summary>
    /// 最后一次观看时间
    /// </summary>
    private static string lastWatchVdioTimekey = "lastWatchVdioTime";
    /// <summary>
    /// Returns the current time when nothing is stored; otherwise it parses the saved ticks.
    /// </summary>
    private static DateTime lastWatchVdioTime
    {
        get
        {
            var str = PlayerPrefs.GetString(lastWatchVdioTimekey, string.Empty);
            if (string.IsNullOrEmpty(str))
            {
                return DateTime.Now;
            }

            return new DateTime(long.Parse(str));
        }
        set
        {
            var str = value.Ticks.ToString();
            PlayerPrefs.SetString(lastWatchVdioTimekey,str);
        }
    }

    void Awake()
    {
        instance = this;
        // Awake depends on the prefab hierarchy matching these child paths exactly.
        m_EarnButton = transform.Find("EarnButton").GetComponent<Button>();
        m_EarnButton.onClick.AddListener(ShowEarnTip);

        m_EarnTip = transform.Find("EarnTip");
        m_EarnTipContent = m_EarnTip.Find("Content");
        m_NoVido = m_EarnTip.Find("Content/Video/NoVideo").gameObject;
        m_LoadingVideo = m_EarnTip.Find("Content/Video/Loading").gameObject;
        m_WatchVideoTimes = m_EarnTip.Find("Content/Video/WatchTimes").GetComponent<Text>();
        m_WatchVidoBtn = m_EarnTip.Find("Content/Video/Watch").GetComponent<Button>();
        m_WatchVidoBtn.onClick.AddListener(WatchVido);

        m_AppList = m_EarnTip.Find("Content/App/Grid");
        m_NoInstall = m_EarnTip.Find("Content/App/NoInstall");
        m_NoInstall.gameObject.SetActive(false);
        m_EarnTip.Find("Content/CloseButton").GetComponent<Button>().onClick.AddListener(OnClickCloseEarnTipBtn);

        InitUI();
    }

    private void InitUI()
    {
        for (var i = 0; i < m_AppList.childCount; i++)
        {
            // Copies the loop variable so that each listener captures its own index rather than
            // the final value of i.
            var index = i;
            m_AppList.GetChild(i).GetComponent<Button>().onClick.AddListener(()=>OnClickAppIcon(index));
        }
        m_NoVido.SetActive(false);
    }

    void OnDestroy()
    {
        instance = null;
    }


    // 初始化观看广告按钮状态
    private void InitWatchVdioButton(int watchTimes,bool isCanWatch)//根据视屏加载情况去，设置
    {
        var isAvailable = true;
        m_WatchVideoTimes.text = watchTimes + "/10";
        if (watchTimes >= 10)
        {
            m_NoVido.SetActive(true);
            m_WatchVidoBtn.gameObject.SetActive(false);
            m_LoadingVideo.SetActive(false);
            m_WatchVideoTimes.gameObject.SetActive(false);
        }
        else
        {
            m_NoVido.SetActive(false);
            m_WatchVidoBtn.gameObject.SetActive(isCanWatch == isAvailable);
            m_LoadingVideo.SetActive(isCanWatch != isAvailable);
            m_WatchVideoTimes.gameObject.SetActive(isCanWatch == isAvailable);
        }
    }

    private void OnClickAppIcon(int index)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.click);
        // Records that the player went to the store from this pop-up, which gates the install
        // bonus in both reward methods.
        PlayerGlobalData.IsPlayerInstallReward = true;
        Application.OpenURL(m_DowloadPath[index]);
        m_NeedCheckAppReward = true;
    }

    private void OnApplicationFocus(bool focus)
    {
        // The focus loss when the store page opens keeps the flag; the next focus gain consumes it
        // and runs the check.
        if (!m_NeedCheckAppReward)
            return;

        if (focus)
        {
            m_NeedCheckAppReward = false;
            GetInStallRewardAndInit();
        }
    }

    public void GetInStallRewardAndInit()
    {

        var rewardCount = 0;
        var appCount = 0;
        // Install state is queried only on Android. Elsewhere both counts stay zero, so no bonus
        // is paid and the no-install label appears.
        if (Application.platform == RuntimePlatform.Android)
        {
            var items = AppInstallManager.instance.GetAppInstallState(m_PackageNames);
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i].isReward)
                    rewardCount++;
                if (items[i].state == AppItemState.None)
                    appCount++;
                // An icon stays visible only while its app can still earn a bonus, that is, while
                // it is in the None state.
                m_AppList.GetChild(i).gameObject.SetActive(items[i].state == AppItemState.None);
            }
        }

        // A payout needs both a newly detected install and the store-visit flag. Clearing the flag
        // means one payout covers every app found in this check.
        if (rewardCount > 0 && PlayerGlobalData.IsPlayerInstallReward)
        {
            PlayerGlobalData.IsPlayerInstallReward = false;
            ShowRewardCoinUICtrl.ShowRewardCoin(rewardCount * m_InstallAppReward);
        }

        // Shown when no app is in the None state; this method never hides it again.
        if (appCount == 0)
            m_NoInstall.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs the same check and payout without touching the pop-up's UI, so it needs no instance.
    /// </summary>
    public static void GetInStallReward()
    {

        var rewardCount = 0;
        var appCount = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            var items = AppInstallManager.instance.GetAppInstallState(m_PackageNames);
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i].isReward)
                    rewardCount++;
                if (items[i].state == AppItemState.None)
                    appCount++;
            }
        }

        if (rewardCount > 0 && PlayerGlobalData.IsPlayerInstallReward)
        {
            PlayerGlobalData.IsPlayerInstallReward = false;
            ShowRewardCoinUICtrl.ShowRewardCoin(rewardCount * m_InstallAppReward);
        }
    }

    public void ShowEarnTip()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.click);
        m_EarnTip.gameObject.SetActive(true);
        // Starts from zero scale so that iTween grows the content to full size over
        // m_ShowUiUseTime seconds.
        m_EarnTipContent.localScale = Vector3.zero;
        iTween.ScaleTo(m_EarnTipContent.gameObject, Vector3.one, m_ShowUiUseTime);

        InitEarnTipUI();
        // An ad is requested only when none is ready; LoadVideoAD also refreshes the button.
        if (!VideoAdIsLoadOk())
        {
            LoadVideoAD();
        }
    }

    private void InitEarnTipUI()
    {
        GetInStallRewardAndInit();

        UpdateWatchVidoButton();
    }

    void Update()
    {
        // Polls the ad manager every frame while checking is on, and redraws only when the load
        // state flips.
        if(!m_IsCheckButtonState)return;
        if (VideoAdIsLoadOk() != m_CurrentAudioLoadState)
        {
            m_CurrentAudioLoadState = VideoAdIsLoadOk();
            UpdateWatchVidoButton();
        }
    }

    /// <summary>
    /// 更新用户观看视频按钮的状态
    /// </summary>
    private void UpdateWatchVidoButton()
    {
        var isAvailable = true;
        m_LoadingVideo.SetActive(!VideoAdIsLoadOk());
        m_WatchVidoBtn.gameObject.SetActive(VideoAdIsLoadOk() == isAvailable);
        m_NoVido.SetActive(false);
        // Unscheduling first means repeated calls restart the single CheckButton timer instead of
        // stacking several.
        SingleObject<SchudleManger>.instance.UnSchudle(CheckButton);
        SingleObject<SchudleManger>.instance.Schudle(CheckButton, 6, false);
        m_IsCheckButtonState = true;
    }

    private bool VideoAdIsLoadOk()
    {
        return SingleObject<AdsSuperManager>.instance.VideoAdIsLoadOk();
    }

    private void LoadVideoAD()
    {
        SingleObject<AdsSuperManager>.instance.LoadVideoAD(null);
        UpdateWatchVidoButton();
    }

    private void PlayVideoAD(UnityEngine.Events.UnityAction<bool> callBack)
    {
        SingleObject<AdsSuperManager>.instance.PlayVideoAD(callBack);
    }

    private void CheckButton()
    {
        if (m_NoVido == null) return;
        // If no ad has loaded when the timer fires, this shows the no-video image and stops the
        // polling in Update.
        if (!VideoAdIsLoadOk())
        {
            m_IsCheckButtonState = false;
            m_NoVido.SetActive(true);
            m_LoadingVideo.SetActive(false);
        }
    }

    private void WatchVido()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.click);

        PlayVideoAD((isReward) =>
        {
            if (isReward)
            {
                // Random.Range with int arguments excludes the upper bound, so the payout is 20 to
                // 49 coins.
                ShowRewardCoinUICtrl.ShowRewardCoin(UnityEngine.Random.Range(20, 50));
            }
        });
        // Requests the next ad half a second after playback is started.
        DelayDoThing(()=> {
            LoadVideoAD();
        }, 0.5f);
    }

    private void OnClickCloseEarnTipBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.click);
        iTween.ScaleTo(m_EarnTipContent.gameObject, Vector3.zero, m_ShowUiUseTime);
        // Deactivates the panel after 0.5 seconds, the same length as the shrink tween in
        // m_ShowUiUseTime.
        DelayDoThing(() => { m_EarnTip.gameObject.SetActive(false); }, 0.5f);
    }

    private void DelayDoThing(UnityEngine.Events.UnityAction action, float delayTime)
    {
        // The coroutine runs on this component, so it stops if this GameObject is deactivated or
        // destroyed before the delay ends.
        StartCoroutine(DoTing(action, delayTime));
    }

    IEnumerator DoTing(UnityEngine.Events.UnityAction action, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (action != null)
            action();
    }
}
