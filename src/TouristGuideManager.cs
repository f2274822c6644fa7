/*
 * The tutorial ("tourist guide"). TouristGuide opens the guide pop-up for one index unless that
 * guide is done, and hands the pop-up's TouristGuideUICtrl the screen that asked (it gets
 * StartGuide/EndGuide), the pop-up's asset and the index. Each guide's state is kept in
 * PlayerPrefs by index (1 = done). Marking jumpTouristGuideIndex done skips the whole tutorial:
 * every guide then counts as done. Guide index n opens the prefab "Prefabs/TouristGuide/n".
 */
using System.Collections.Generic;
using UnityEngine;

public static class TouristGuideManager
{
    /// <summary>
    /// The index marked done when the player skips the tutorial; no guide uses it.
    /// </summary>
    public const int jumpTouristGuideIndex = 1;

    private const string GuideStateKey = "TouristGuideState";
    private const string GuidePrefabPath = "Prefabs/TouristGuide/";

    private static Dictionary<int, GameAsset> s_GuideAssets = new Dictionary<int, GameAsset>();

    public static void TouristGuide(int guideIndex, ITouristGuide guide)
    {
        if (GetTouristGuideState(guideIndex) == (int)TouristGuideState.HasUse)
        {
            return;
        }
        GameAsset asset = GetGuideAsset(guideIndex);
        SingleObject<UIManager>.instance.OpenUI(asset, null, (GameObject obj) =>
        {
            TouristGuideUICtrl ctrl = obj.GetComponent<TouristGuideUICtrl>();
            if (ctrl == null)
            {
                Debug.LogWarning("TouristGuideManager: guide " + guideIndex + " has no TouristGuideUICtrl");
                return;
            }
            ctrl.touristGuideUI = guide;
            ctrl.myToutistUIAsset = asset;
            ctrl.nowTouristGuideIndex = guideIndex;
        });
    }

    public static int GetTouristGuideState(int guideIndex)
    {
        if (guideIndex != jumpTouristGuideIndex && PlayerPrefs.GetInt(GuideStateKey + jumpTouristGuideIndex, 0) == (int)TouristGuideState.HasUse)
        {
            return (int)TouristGuideState.HasUse;
        }
        return PlayerPrefs.GetInt(GuideStateKey + guideIndex, 0);
    }

    public static void SetTouristGuideState(int guideIndex, int state)
    {
        PlayerPrefs.SetInt(GuideStateKey + guideIndex, state);
    }

    private static GameAsset GetGuideAsset(int guideIndex)
    {
        GameAsset asset;
        if (!s_GuideAssets.TryGetValue(guideIndex, out asset))
        {
            asset = new GameAsset("TouristGuide", GuidePrefabPath + guideIndex);
            s_GuideAssets.Add(guideIndex, asset);
        }
        return asset;
    }
}
