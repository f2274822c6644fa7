/*
 * Handles startup: copies the inspector flags into AppConst, can wipe PlayerPrefs, and can mark
 * the guide as skipped. It sets frame rate and screen sleep on mobile, initialises ads and the
 * four-hour reward, records a scale factor and opens the first game screen.
 */
using UnityEngine;
using Tapjoy;

public class StartMain : MonoBehaviour 
{
    public bool isClearnData = false;
    public bool isOpenLevel = false;
    public bool debugMode = false;
    public bool adIsDebugMode = false;
    public bool appinPurchDebugMode = false;
    public bool isOpenLog = true;
    public bool jumpGreenTourguide = false;

	// Use this for initialization
	void Start () 
    {
        AppConst.IsOpenLevel = isOpenLevel;
        AppConst.DebugMode = debugMode;
        AppConst.AdIsDebugMode = adIsDebugMode;
        AppConst.IsAppinPurchDebugMode = appinPurchDebugMode;
        AppConst.IsOpenLog = isOpenLog;

        if (isClearnData)
        {
            // This runs first among the startup steps, so later writes in this method are not
            // erased.
            PlayerPrefs.DeleteAll();
        }

        if (jumpGreenTourguide)
        {
            TouristGuideManager.SetTouristGuideState(TouristGuideManager.jumpTouristGuideIndex,1);
        }

        if (Application.isMobilePlatform)
        {
            Application.targetFrameRate = 30;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        Application.runInBackground = true;
        SingleObject<AdsSuperManager>.instance.Init();
        SingleObject<RewardManager>.instance.Init();

        // This is the world-space size of one local unit on this transform; with an overall scale
        // of 0.01 and no rotation it is (0.01, 0.01, 0.01).
        PriteSlotPlayerDataMannager.localToWroldRate = transform.TransformPoint(Vector3.one) - transform.TransformPoint(Vector3.zero);
        PlayerGlobalData.localToWorldRate = PriteSlotPlayerDataMannager.localToWroldRate;

        SingleObject<GameTypeMannager>.instance.OpenDating();
    }
}
