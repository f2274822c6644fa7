/*
 * Holds the static state of a video poker round and reads the per-level rules from a JSON asset.
 * The asset is parsed once into _videoPukerRulers, keyed first by the play-type section from
 * GetLevelConfigIndexByPlayType and then by the game index from PlayerGlobalData. Every rule
 * property calls GetRulersByLevel on each read, so it follows the current play type and level. The
 * payout helpers combine these tables with the bet multiple in nowBreauceTimes, and
 * specilTypeToTimes caches its derived table per level and section.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 视频扑克数据管理器
/// </summary>
public class VideoPukerDataMannager
{
    /// <summary>
    /// 现在游戏状态
    /// </summary>
	public static VideoPukerGameState gameNowState = VideoPukerGameState.None;
    /// <summary>
    /// 现在的押注数
    /// </summary>
    public static int nowBreauceBet = 0;

    /// <summary>
    /// 现在的牌有几倍数
    /// </summary>
    public static int nowBreauceTimes = 0;

    /// <summary>
    /// 当前连倍赢的次数
    /// </summary>
    public static int nowBreauceWinTimes = 0;
    /// <summary>
    /// 当前连倍赢了的钱币
    /// </summary>
    public static int nowBreauceWinDollarCount = 0;

    /// <summary>
    /// 现在赢了是个索引第几次
    /// </summary>
    public static int nowBreauceWinTimesIndex = 0;
    /// <summary>
    /// 当前闯关赢得钱币
    /// </summary>
    public static int nowBreauceDoubleWin = 0;

    /// <summary>
    /// 现在旋转速度（1） 慢 （2） 中 （3） 索引
    /// </summary>
    public static int nowSpinPukerSpeedlevel = 2;

    public static float[] spinPukerSpeedValues = new float[] { 0.5f, 0.3f, 0.1f };
    /// <summary>
    /// 可选择的线个数
    /// </summary>
    public static int[] lineCountValue = new int[] { 5,7,9};

    /// <summary>
    /// 多关卡视频扑克时间倍数
    /// </summary>
    public static int[] mulitSpriteTimeVlaues = new int[] { 1, 2, 4, 8 };

    /// <summary>
    /// Clears only the win streak and its winnings; the bet, the multiple and the other counters
    /// keep their values.
    /// </summary>
    public static void ResStartGame()
    {
        nowBreauceWinTimes = 0;
        nowBreauceWinDollarCount = 0;
    }
    /// <summary>
    /// Cache for specilTypeToTimes, valid while lastLevel and lastConfigIndex match the current
    /// game index and section; the starting -1 makes the first read build it.
    /// </summary>
    private static int [] oldSpecil = null;
    private static int lastLevel = 0;
    private static int lastConfigIndex = -1;
    /// <summary>
    /// 通过当前押注得到几倍
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
	public static int GetRewarTimesByBetTimes(int type)
    {
        // Below a multiple of 5 the base payout scales linearly, so times[type] = 2 with
        // nowBreauceTimes 3 gives 6. From 5 up, the special table is used as it is, without
        // multiplying by nowBreauceTimes.
        if (nowBreauceTimes < 5)
        {
            return pukerTypeToTimes[type] * nowBreauceTimes; 
        }
        else
        {
            return specilTypeToTimes[type];
        }
    }

    /// <summary>
    /// 通过当前的钱币拿到当前对应的索引
    /// </summary>
    /// <returns></returns>
    public static int GetDefeabYaZhuIndex(int times=1)
    {
        // Picks the bet level whose value times the times argument is closest to one twentieth of
        // the player's coins. For example, 2000 coins give 100, so levels {50, 100, 200} pick
        // index 1. Ties keep the earlier index because the test is strict. pukerYazhulevelValues
        // rebuilds its array from the config on every access in this loop.
        int locgap = 1000000;// 有临时数据存储当前差距最小的压注数组索引 
        int locIndex = 0;
        for (int i = 0; i < pukerYazhulevelValues.Length; i++)
        {
            if (Mathf.Abs(PlayerGlobalData.PlayerCoinCount/20 - pukerYazhulevelValues[i]*times) < locgap)
            {
                locIndex = i;
                locgap = Mathf.Abs(PlayerGlobalData.PlayerCoinCount / 20 - pukerYazhulevelValues[i] * times);
            }
        }

        return locIndex;
    }

    /// <summary>
    /// 拿到各种类型的倍数
    /// </summary>
    /// <returns></returns>
    public static int [] pukerTypeToTimes
    {
        get
        {
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());//根据当前level拿到对应的配置
            if (tempHa == null)
            {
                return null;
            }
            // The level's config must contain a "times" list, because ArrListToIntArray reads
            // Count from it.
            return ArrListToIntArray((System.Collections.ArrayList)tempHa["times"]);
        }
    }

    /// <summary>
    /// 拿到5倍时特殊的配置
    /// </summary>
    public static int [] specilTypeToTimes
    {
        get
        {
            // The cache is reused only when both the game index and the play-type section are
            // unchanged.
            if (lastLevel == PlayerGlobalData.GetGameIndex() && lastConfigIndex == GetLevelConfigIndexByPlayType() && oldSpecil !=null)
            {
                return oldSpecil;
            }
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());//根据当前level拿到对应的配置
            
            // Starts from the base table passed through MyClone with a mapping that multiplies by
            // 5.
            int[] locNormal = pukerTypeToTimes.MyClone((arrayIndex) =>
            {
                return arrayIndex * 5;
            });


            int[] locNewType = ArrListToIntArray((System.Collections.ArrayList)tempHa["specil5times"]);

            // Writes the special list from the end backwards. With 10 base entries and
            // specil5times {800, 250}, slot 9 becomes 800 and slot 8 becomes 250, and the other
            // slots keep what MyClone produced.
            for (int i = 0; i < locNewType.Length; i++)
            {
                locNormal[locNormal.Length - (1 + i)] = locNewType[i];
            }

            lastLevel = PlayerGlobalData.GetGameIndex() ;
            lastConfigIndex = GetLevelConfigIndexByPlayType();
            oldSpecil = locNormal;

            return oldSpecil;
        }
    }

    /// <summary>
    /// 拿到各种的押注等级对应的钱币数
    /// </summary>
    /// <returns></returns>
    public static int[] pukerYazhulevelValues
    {
        get
        { 
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());
            if (tempHa==null)
            {
                return null;
            }
            // Multi-sprite play uses the same list passed through MyClone with a mapping that
            // multiplies by 4.
            if (GameTypeMannager.gamePlayType == GamePalyType.MultiSpritePukers)
            {
                return ArrListToIntArray((System.Collections.ArrayList)tempHa["yazhulevel"]).MyClone((arrayIndex) =>
                {
                    return arrayIndex*4;
                });
            }
            return ArrListToIntArray((System.Collections.ArrayList)tempHa["yazhulevel"]);
        }
    }

    /// <summary>
    /// 拿到各种牌型的名字
    /// </summary>
    /// <returns></returns>
    public static string[] pukersTypeTimesNames
    {
        get
        {
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());
            if (tempHa == null)
            {
                return null;
            }
            return ArrListToStringArray((System.Collections.ArrayList)tempHa["timesname"]);
        }
    }
    /// <summary>
    /// 拿到当前杰克之上的牌型
    /// </summary>
    public static int[] jackBetterContantPukers
    {
        get
        {
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());
            if (tempHa == null)
            {
                return null;
            }
            return ArrListToIntArray((System.Collections.ArrayList)tempHa["jacksbetter"]);
        }
    }
    /// <summary>
    /// 拿到当前听用牌
    /// </summary>
    public static int [] nowBreausTingYongPukers
    {
        get
        {
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());
            if (tempHa == null)
            {
                return null;
            }
            return ArrListToIntArray((System.Collections.ArrayList)tempHa["tingyong"]);
        }
    }

    /// <summary>
    /// 显示听用的概率
    /// </summary>
    public static float[ ] showTingYongProbalitiys
    {
        get
        {
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());
            if (tempHa == null)
            {
                return null;
            }
            return ArrListToFloatArray((System.Collections.ArrayList)tempHa["ratety"]);
        }
    }
    /// <summary>
    /// 当前程序的规则方法名称 
    /// </summary>
    public static string rewardMethName
    {
        get
        {
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());
            if (tempHa == null)
            {
                return null;
            }
            return tempHa["rewardmeth_name"] as string;
        }
    }
    /// <summary>
    /// 关卡名字
    /// </summary>
    public static string levelName
    {
        get
        {
            Hashtable tempHa = GetRulersByLevel(PlayerGlobalData.GetGameIndex());
            if (tempHa == null)
            {
                return null;
            }
            return tempHa["levelname"] as string;
        }
    }

    /// <summary>
    /// Counts the levels in the current play-type section, or returns 0 when the section is
    /// missing.
    /// </summary>
    public static int nowLevelCount
    {
        get
        {
            if (_videoPukerRulers == null)
            {
                ReadVideoPukerRulersData();
            }
            string levelIndex = GetLevelConfigIndexByPlayType().ToString();
            if (!_videoPukerRulers.ContainsKey(levelIndex))
            {
                return 0;
            }
            Hashtable tempHa = _videoPukerRulers[levelIndex] as Hashtable;
            
            return tempHa.Count;
        }
    }
    /// <summary>
    /// 根据现在的玩法类型得到对应的配置类型
    /// </summary>
    /// <returns></returns>
    public static int GetLevelConfigIndexByPlayType()
    {
        // Maps the play type to the top-level JSON key: VideoPuker gives "2", MultiPukers "3",
        // MultiSpritePukers "1", and anything else "0".
        if (GameTypeMannager.gamePlayType == GamePalyType.VideoPuker)
        {
            return 2;
        }
        else if (GameTypeMannager.gamePlayType == GamePalyType.MultiPukers)
        {
            return 3;
        }
        else if (GameTypeMannager.gamePlayType == GamePalyType.MultiSpritePukers)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 现在玩的线数
    /// </summary>
    public static int mulitPukerNowPlayerLineCount {
        get {
            // Stored in PlayerPrefs, so it survives restarts; it reads 0 until it is first set.
            return PlayerPrefs.GetInt(AppConstString.mulitPukerNowPlayerLineCountkey, 0);
        }
        set {
            PlayerPrefs.SetInt(AppConstString.mulitPukerNowPlayerLineCountkey, value);
        }
    }

    /// <summary>
    /// Loads the rules on first use, then finds the section for the play type and, inside it, the
    /// entry for level as a string. It returns null when either key is missing, which is why most
    /// getters check for null.
    /// </summary>
    private static Hashtable GetRulersByLevel(int level)
    {
        if (_videoPukerRulers == null)
        {
            ReadVideoPukerRulersData();
        }

        string leveStirng = level.ToString();

        string levelIndex = GetLevelConfigIndexByPlayType().ToString();

        if (!_videoPukerRulers.ContainsKey(levelIndex))
        {
            return null;
        }
        Hashtable tempHa = _videoPukerRulers[levelIndex] as Hashtable;
        if (tempHa.ContainsKey(leveStirng))
        {
            return tempHa[leveStirng] as Hashtable;
        }
        //不存在就返回空
        return null;
    }
    private static Hashtable _videoPukerRulers = null;
    /// <summary>
    /// 读取视频扑克的关卡规则
    /// </summary>
    private static void ReadVideoPukerRulersData()
    {
        string textString = SingleObject<ResourceManager>.instance.LoadAsset<TextAsset>("GameData", "GameData/VideoPukerRuler").text;

        // Parses the whole rules file once; nothing in this class clears _videoPukerRulers
        // afterwards.
        _videoPukerRulers = MiniJsonExtensions.HashtableFromJson(textString);
    }

    private static int[] ArrListToIntArray(ArrayList arrlist)
    {
        int[] providerValues = new int[arrlist.Count];
        for (int i = 0; i < arrlist.Count; i++)
        {
            // Convert.ToInt32 accepts whatever boxed numeric type the JSON parser stored.
            providerValues[i] = Convert.ToInt32(arrlist[i]);
        }
        return providerValues;
    }
    private static string[] ArrListToStringArray(ArrayList arrlist)
    {
        string[] providerValues = new string[arrlist.Count];
        for (int i = 0; i < arrlist.Count; i++)
        {
            // Entries that are not strings become null through the as cast.
            providerValues[i] = arrlist[i] as string;
        }
        return providerValues;
    }

    private static float[] ArrListToFloatArray(ArrayList arrlist)
    {
        float[] providerValues = new float[arrlist.Count];
        for (int i = 0; i < arrlist.Count; i++)
        {
            providerValues[i] = Convert.ToSingle(arrlist[i]) ;
        }
        return providerValues;
    }
}
