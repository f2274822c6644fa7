/*
 * State and data of the slot machines (pirate, jackpot and classic slots), all static. The round
 * state, counters and win amounts are plain fields that the machines, bottom bars and reward
 * calculators read and write; GameStartSet resets them when a machine opens and ReScroll before
 * each spin. The per-level values (total bet multiple, bet ladder, reels and rows, pay currency,
 * game index) come from GameData/GameLevelData through PlayerGlobalData. The pirate/jackpot pay
 * table, pay lines, free-spin counts, probabilities and intervals are constants here; the eight
 * classic slot variants are read from GameData/ClassSlotConfig, one table per game index. The
 * bonus-pool gems, pool coins and first-gem time are kept per level in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public static class PriteSlotPlayerDataMannager
{
    #region 机台状态
    public static GameState gameState = GameState.Idle;
    public static GameOpretionState gameOpretionSate = GameOpretionState.Player;
    public static SlotsMachineState slotsMachineState = SlotsMachineState.None;
    /// <summary>
    /// 场景大小和定义game坐标大小的比例
    /// </summary>
    public static Vector3 localToWroldRate = Vector3.one;
    public static float slotItemWidth = 0;
    public static bool isReSlotReScroll = false;
    public static bool autoIsMaxBet = false;
    /// <summary>
    /// 剩余自动滚动次数
    /// </summary>
    public static int autoSpinTime = 0;
    /// <summary>
    /// 剩余免费滚动次数
    /// </summary>
    public static int slotFreeSpinTime = 0;
    #endregion

    #region 下注 (per level, from GameLevelData)
    /// <summary>
    /// 每条线的下注额, set by the bottom bars from yazhuBetLevel
    /// </summary>
    public static int perBit = 1;

    /// <summary>
    /// 总下注 = perBit * perBitTimes
    /// </summary>
    public static int perBitTimes
    {
        get { return PlayerGlobalData.GetPerBitTimes(); }
    }

    public static int[] yazhuBetLevel
    {
        get { return PlayerGlobalData.GetYaZhuLevels(); }
    }

    public static GamePayOutType slotsPayOutType
    {
        get
        {
            // A level without "paytype" plays for coins.
            GamePayOutType type = PlayerGlobalData.GetPayOutTypeByLevel();
            return type == GamePayOutType.None ? GamePayOutType.Coin : type;
        }
    }

    /// <summary>
    /// 列数 (reels)
    /// </summary>
    public static int nowSlotColumnCount
    {
        get { return Convert.ToInt32(PlayerGlobalData.GetCloumAndItemCount()[0]); }
    }

    /// <summary>
    /// 每列显示的个数 (rows)
    /// </summary>
    public static int nowSlotIconCount
    {
        get { return Convert.ToInt32(PlayerGlobalData.GetCloumAndItemCount()[1]); }
    }

    public static int nowLevelThemeIndex
    {
        get { return PlayerGlobalData.GetGameIndex(); }
    }

    /// <summary>
    /// 一个钻石换多少金币
    /// </summary>
    public static float coinToDiamonTimes = 100f;

    /// <summary>
    /// 根据玩家的财富(每条线能下的注)选下注等级: the highest bet not above it
    /// </summary>
    public static int GetYaZhuBetLevel(int canBit)
    {
        int[] levels = yazhuBetLevel;
        int index = 0;
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] <= canBit)
            {
                index = i;
            }
        }
        return index;
    }

    public static int GetJackPotStart()
    {
        return perBitTimes * 10000;
    }
    #endregion

    #region 本局数据
    public static int playerNowSpinTime = 0;
    public static int playerNowSingleWinCount = 0;
    /// <summary>
    /// 本轮赢的钱
    /// </summary>
    public static int playerNowBreauWinCount = 0;
    public static int playerStartCoinCount = 0;
    public static int playerJackPotCoinCount = 0;
    public static int playerNowGetMapCount = 0;
    public static int playerNowLightCount = 0;
    public static int playerLevelUpNowProgress = 0;
    public static int playerLastLevelUpSpin = 0;
    public static string playerLastAskPlayerBuySpinTime = string.Empty;

    public static int lastGetRwardSpinTime = 0;
    public static int lastGetBigRewardTime = 0;
    public static int lastGetGoldBoxSpinTimes = 0;
    public static int lastGetMapSpinTimes = 0;
    public static int lastGetBoundDiamonSpinTimes = 0;
    public static int lastPresentBoundGameSpinTime = 0;
    public static int lastPresentScatterSpinTime = 0;

    public static bool nowPlayerIsPassCoinAddFlage = false;

    /// <summary>
    /// 机台打开时重置
    /// </summary>
    public static void GameStartSet()
    {
        gameOpretionSate = GameOpretionState.Player;
        slotsMachineState = SlotsMachineState.None;
        autoSpinTime = 0;
        slotFreeSpinTime = 0;
        autoIsMaxBet = false;
        isReSlotReScroll = false;
        nowPlayerIsPassCoinAddFlage = false;

        playerNowSingleWinCount = 0;
        playerNowBreauWinCount = 0;
        playerNowLightCount = 0;

        playerNowSpinTime = 0;
        playerLevelUpNowProgress = 0;
        playerLastLevelUpSpin = 0;
        lastGetRwardSpinTime = 0;
        lastGetBigRewardTime = 0;
        lastGetGoldBoxSpinTimes = 0;
        lastGetMapSpinTimes = 0;
        lastGetBoundDiamonSpinTimes = 0;
        lastPresentBoundGameSpinTime = 0;
        lastPresentScatterSpinTime = 0;
    }

    /// <summary>
    /// 每次滚动前重置
    /// </summary>
    public static void ReScroll()
    {
        playerNowSingleWinCount = 0;
    }
    #endregion

    #region 奖池 (kept per level)
    private static string s_GameDiamonCountKey = "slotGameDiamonCount";
    private static string s_GameCoinForDiamonKey = "slotGameCoinForDiamon";
    private static string s_FirstGetGameDiamonTimeKey = "slotFirstGetGameDiamonTime";

    public static int playerGameDiamonCount
    {
        get { return Convert.ToInt32(PlayerGlobalData.GetPlayerSaveData(s_GameDiamonCountKey, 0)); }
        set { PlayerGlobalData.SavePlayerData(s_GameDiamonCountKey, value); }
    }

    public static int PlayerGameCoinForDiamon
    {
        get { return Convert.ToInt32(PlayerGlobalData.GetPlayerSaveData(s_GameCoinForDiamonKey, 0)); }
        set { PlayerGlobalData.SavePlayerData(s_GameCoinForDiamonKey, value); }
    }

    /// <summary>
    /// DateTime ticks of the first gem, or empty
    /// </summary>
    public static string PlayerGetFirstGetGameDiamonTime
    {
        get { return PlayerGlobalData.GetPlayerSaveData(s_FirstGetGameDiamonTimeKey, 0) as string; }
        set { PlayerGlobalData.SavePlayerData(s_FirstGetGameDiamonTimeKey, value); }
    }
    #endregion

    #region 概率和间隔
    /// <summary>
    /// 中奖概率, also the share of the bet paid back (SlotsConfig)
    /// </summary>
    public static float rewardRate = 0.8f;
    /// <summary>
    /// 经典老虎机每一行中奖的概率
    /// </summary>
    public static float getRewardRate = 0.3f;
    /// <summary>
    /// 赢的钱达到总下注的多少倍算大奖
    /// </summary>
    public static int bigJiangBitTime = 5;
    public static int getBigJiangIntervarTime = 30;
    public static int getGoldBoxMinIntevarl = 20;
    public static float getGoldBoxProbablitiy = 0.1f;
    public static int getMapMinInterval = 10;
    public static int getJiangMaxIntervalTimes = 10;
    /// <summary>
    /// 金币超过这个数后重新生成中奖倍数
    /// </summary>
    public static int coinAddFlage = 100000;
    /// <summary>
    /// 第n颗奖池钻石出现需要的累计spin次数
    /// </summary>
    public static int[] presentBoundDiamonSpinTimes = new int[] { 20, 50, 90, 140, 200 };
    /// <summary>
    /// 3/4/5个scatter给的免费次数
    /// </summary>
    public static int[] slotFreeSpinTimeLevel = new int[] { 5, 10, 20 };
    public static int perScrollStep = 3;
    public static float drawRewardLineAllUseTime = 1f;
    public static float drawRewardLineInterval = 1f;
    #endregion

    #region 图标和线
    /// <summary>
    /// 随机出现的普通图标个数, the first of sortSlotItemTypes
    /// </summary>
    public static int randomPresentSlotItemTypeCount = 9;

    public static SlotItemType[] sortSlotItemTypes = new SlotItemType[]
    {
        SlotItemType.Icon1, SlotItemType.Icon2, SlotItemType.Icon3,
        SlotItemType.Icon4, SlotItemType.Icon5, SlotItemType.Icon6,
        SlotItemType.Icon7, SlotItemType.Icon8, SlotItemType.Icon9,
    };

    /// <summary>
    /// 3/4/5个相同图标的赔率 (times perBit), one row per icon from Icon1
    /// </summary>
    private static int[,] s_IconRewardTimes = new int[,]
    {
        { 50, 150, 500 },
        { 40, 120, 400 },
        { 30, 100, 300 },
        { 25, 80, 250 },
        { 20, 60, 200 },
        { 15, 50, 150 },
        { 10, 40, 100 },
        { 5, 20, 75 },
        { 2, 10, 50 },
    };

    /// <summary>
    /// 30条中奖线: [line, reel] = row (0 top, 1 middle, 2 bottom)
    /// </summary>
    public static int[,] line = new int[,]
    {
        { 1, 1, 1, 1, 1 },
        { 0, 0, 0, 0, 0 },
        { 2, 2, 2, 2, 2 },
        { 0, 1, 2, 1, 0 },
        { 2, 1, 0, 1, 2 },
        { 0, 0, 1, 2, 2 },
        { 2, 2, 1, 0, 0 },
        { 1, 0, 0, 0, 1 },
        { 1, 2, 2, 2, 1 },
        { 0, 1, 1, 1, 0 },
        { 2, 1, 1, 1, 2 },
        { 1, 0, 1, 2, 1 },
        { 1, 2, 1, 0, 1 },
        { 0, 1, 0, 1, 0 },
        { 2, 1, 2, 1, 2 },
        { 1, 1, 0, 1, 1 },
        { 1, 1, 2, 1, 1 },
        { 0, 0, 2, 0, 0 },
        { 2, 2, 0, 2, 2 },
        { 0, 2, 2, 2, 0 },
        { 2, 0, 0, 0, 2 },
        { 1, 0, 2, 0, 1 },
        { 1, 2, 0, 2, 1 },
        { 0, 2, 0, 2, 0 },
        { 2, 0, 2, 0, 2 },
        { 0, 2, 1, 2, 0 },
        { 2, 0, 1, 0, 2 },
        { 0, 1, 2, 2, 2 },
        { 2, 1, 0, 0, 0 },
        { 1, 0, 1, 0, 1 },
    };

    /// <summary>
    /// sameCount个type连线的赔率; 0 for icons without a pay
    /// </summary>
    public static int GetIconDataByType(SlotItemType type, int sameCount)
    {
        int index = (int)type;
        if (index < 0 || index >= s_IconRewardTimes.GetLength(0) || sameCount < 3)
        {
            return 0;
        }
        if (sameCount > 5)
        {
            sameCount = 5;
        }
        return s_IconRewardTimes[index, sameCount - 3];
    }

    /// <summary>
    /// 赔率最接近times的图标和个数
    /// </summary>
    public static IconItem GetMaxApproximateIconItem(int times)
    {
        IconItem iconItem = null;
        int minMiss = int.MaxValue;
        for (int i = 0; i < randomPresentSlotItemTypeCount; i++)
        {
            for (int count = 3; count <= 5; count++)
            {
                int reward = GetIconDataByType(sortSlotItemTypes[i], count);
                int miss = Mathf.Abs(reward - times);
                if (miss < minMiss)
                {
                    minMiss = miss;
                    iconItem = new IconItem(sortSlotItemTypes[i], count, reward);
                }
            }
        }
        return iconItem;
    }
    #endregion

    #region 资源路径
    public static string LevelSpritePath
    {
        get { return AppConstString.spritePath + "Level/"; }
    }

    public static string CommonSpirtePaht = "Sprite/Common/";

    public static string SpritePath
    {
        get { return AppConstString.spritePath; }
    }

    public static string smallAnimationPath
    {
        get { return AppConstString.prefabPath + "SmallAnimation/"; }
    }

    private static Dictionary<string, Sprite> s_LoadSprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// 图集里的图片: the path's folder is the atlas, its last part the sprite's name
    /// </summary>
    public static Sprite GetSpriteByMylitSprite(string path)
    {
        Sprite sprite = null;
        if (s_LoadSprites.TryGetValue(path, out sprite) && sprite != null)
        {
            return sprite;
        }
        sprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, path);
        if (sprite != null)
        {
            s_LoadSprites[path] = sprite;
        }
        return sprite;
    }

    public static void ClearnLoadSprites()
    {
        s_LoadSprites.Clear();
    }
    #endregion

    #region 经典老虎机配置 (GameData/ClassSlotConfig, keyed by game index)
    private static Hashtable s_ClassSlotConfig = null;
    private static Dictionary<int, List<Hashtable>> s_SortIconRewards = new Dictionary<int, List<Hashtable>>();
    private static Dictionary<int, float[]> s_IconProbalitys = new Dictionary<int, float[]>();

    /// <summary>
    /// 当前经典老虎机的配置: payouttable, mixlineshow, probality, superiocn, iconreward
    /// </summary>
    public static Hashtable GetNowLevelConfig()
    {
        if (s_ClassSlotConfig == null)
        {
            TextAsset text = SingleObject<ResourceManager>.instance.LoadAsset<TextAsset>("GameData", "GameData/ClassSlotConfig");
            s_ClassSlotConfig = text.text.HashtableFromJson();
        }
        return s_ClassSlotConfig[PlayerGlobalData.GetGameIndex().ToString()] as Hashtable;
    }

    /// <summary>
    /// 赔率表, in display order (per icon: 5, 4, 3 of a kind)
    /// </summary>
    public static ArrayList GetClassSlotsLevelIconReward()
    {
        return GetNowLevelConfig()["iconreward"] as ArrayList;
    }

    /// <summary>
    /// 赔率表, highest value first
    /// </summary>
    public static List<Hashtable> GetClassSlotesLevelSrotIconReward()
    {
        int gameIndex = PlayerGlobalData.GetGameIndex();
        List<Hashtable> rewards = null;
        if (!s_SortIconRewards.TryGetValue(gameIndex, out rewards))
        {
            rewards = new List<Hashtable>();
            foreach (object item in GetClassSlotsLevelIconReward())
            {
                rewards.Add(item as Hashtable);
            }
            rewards = rewards.OrderByDescending((Hashtable a) => ClassSlotConfigDataTools.ReadIconReward(a)).ToList();
            s_SortIconRewards.Add(gameIndex, rewards);
        }
        return rewards;
    }

    /// <summary>
    /// 每种图标出现的权重, indexed by (int)SlotItemType
    /// </summary>
    public static float[] GetClassSlotIconProbality()
    {
        int gameIndex = PlayerGlobalData.GetGameIndex();
        float[] probalitys = null;
        if (!s_IconProbalitys.TryGetValue(gameIndex, out probalitys))
        {
            ArrayList list = GetNowLevelConfig()["probality"] as ArrayList;
            probalitys = new float[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                probalitys[i] = Convert.ToSingle(list[i]);
            }
            s_IconProbalitys.Add(gameIndex, probalitys);
        }
        return probalitys;
    }

    public static string GetPayOutTablePrefabPath()
    {
        string path = GetNowLevelConfig()["payouttable"] as string;
        if (string.IsNullOrEmpty(path))
        {
            return AppConstString.classSlotPayOutTablePrefabPath;
        }
        return path;
    }

    /// <summary>
    /// 是否打乱每列的停止显示
    /// </summary>
    public static bool IsMixLineShow()
    {
        Hashtable config = GetNowLevelConfig();
        return config.ContainsKey("mixlineshow") && Convert.ToInt32(config["mixlineshow"]) == 1;
    }
    #endregion

    #region 升级
    /// <summary>
    /// 经验够了就升级并显示升级界面, then calls back with true after it closes; otherwise false at once
    /// </summary>
    public static void CheckPlayerLevelUpAndDoThing(UnityAction<bool> callback)
    {
        if (PlayerGlobalData.PlayerXpNumber < PlayerGlobalData.levelUpNeedSpinTimes)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        PlayerGlobalData.PlayerXpNumber = 0;
        SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimePayerUpLevel, null, (GameObject obj) =>
        {
            PlayerGlobalData.PlayerCurrentLevel++;
            obj.GetComponent<PlayerLeveUpUICtrl>().ShowPlayerLevelUp(PlayerGlobalData.GetLevelUpReward(PlayerGlobalData.PlayerCurrentLevel), PlayerGlobalData.PlayerCurrentLevel);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (callback != null)
                {
                    callback(true);
                }
            }, 4f);
        });
    }
    #endregion
}
