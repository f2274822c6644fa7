/*
 * Holds the Bingo game's shared static state and the player data it keeps in PlayerPrefs. Tool
 * counts live in one Hashtable that is loaded on first use, keyed by the strings from
 * ToolsTypeToKey, and written back as JSON. Per-level jackpot data works the same way, and a
 * level's entry is seeded from the GameData/GameLevelData config the first time that level is
 * read. Level readers such as titlePath and DaJiangNumber look up
 * PlayerGlobalData.gameNowPlayLevel on every access, so they follow whichever level is current.
 * CreateNumbersForRange draws distinct numbers from a static pool that persists between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BingoTime
{
    public class PlayerDataMannager
    {
        /// <summary>
        /// Numbers not yet handed out by CreateNumbersForRange. It is shared by every range and
        /// every call, and it is refilled for a range only when that range runs short.
        /// </summary>
        static List<int> canUseNumbers = new List<int>();

        public static GamePlayModel gamePlayModel = GamePlayModel.VdioBingo;
        public static GameState gameState = GameState.Init;
        public static Vector3 localToWroldRate = Vector3.one; //场景大小和定义game坐标大小的比例
        public static float gameStartFlyObjUseTime = 1f;
        public static float colseUIUseTime = 1f;
        public static float openUIUseTime = 1f;
        public static float UICloseAlpha = 0.5f;
        public static Color ToolsOnGirdColor = new Color(0.7f, 0.7f, 0.7f, 0.4f);
        public static Color AplachZero = new Color(1f, 1f, 1f, 0f);

        public static int costBuyTime10 = 1000;
        public static int costBuyTime20 = 2000;

        public static int TatalBetNumber = 0; //投注总次数
        public static int CardCount = 0; //卡片使用张数
        public static int PerBitCardCount = 0;
        public static int[] CardToCanUseTime = new int[] { 60, 70, 80, 90 }; //第一张60，第二 70秒，第三的80秒

        public static int getBingoCountForNowBureau = 0;
        public static bool UserIsGetBigJiangDiao = false;
        public static int allCardGetBingoCount = 0;
        public static int getAllBingoCount = 0;
        public static float VidoBingoShowNumberSpeed = 4;

        public static float VdioBingoCanuseTime = 45;
        
        

        public static int getCoinForNowBureau = 0;
        public static int getXpForNowBureau = 0;
        public static int getBoxForNowBureau = 0;
        public static int getZhuanShiForNowBureau = 0;

        /// <summary>
        /// Clears the per-round counters before a round and starts CardCount at 2. Fields such as
        /// getAllBingoCount, getBingoCountForNowBureau and PerBitCardCount keep their values.
        /// </summary>
        public static void ResetOnGameStart()
        {
            CardCount = 2;
            TatalBetNumber = 0;
            gameState = GameState.Init;
            UserIsGetBigJiangDiao = false;
            allCardGetBingoCount = 0;
            getCoinForNowBureau = 0;
            getXpForNowBureau = 0;
            getBoxForNowBureau = 0;
            getZhuanShiForNowBureau = 0;
        }

        public static int bigJiangAddPerSecode  //大奖池时间增加
        {
            get
            {
                // Each read returns a new random value. Unity's integer Random.Range excludes its
                // upper bound, so results run from 10 to 199.
                return UnityEngine.Random.Range(10, 200);
            }
        }

        public static string PlayerGameToolsDataKey = "PlayerGameToolsData";
        private static Hashtable ToolsData = null;
        public static Hashtable allToolsData { get { return ToolsData; } }

        /// <summary>
        /// Maps a tool type to its key in the saved tools JSON. Any type not listed here,
        /// ItemType.None included, becomes "NULL". Changing a key string means counts saved under
        /// the old key are no longer read.
        /// </summary>
        public static string ToolsTypeToKey(ItemType type)
        {
            string key = "NULL";
            switch (type)
            {
                case ItemType.Xp:
                    key = "AddXp";
                    break;
                case ItemType.Coin:
                    key = "AddCoin";
                    break;
                case ItemType.AddTime:
                    key = "AddTime";
                    break;
                case ItemType.Bingo:
                    key = "Bingo";
                    break;
                case ItemType.Box:
                    key = "Box";
                    break;
                case ItemType.AutoSelect1:
                    key = "AutoSelect1";
                    break;
                case ItemType.AutoSelect2:
                    key = "AutoSelect2";
                    break;
                case ItemType.AutoSelect3:
                    key = "AutoSelect3";
                    break;
                case ItemType.AutoSelect4:
                    key = "AutoSelect4";
                    break;
            }
            return key;
        }

        public static ItemType ToolsKeyToType(string key)
        {
            // Inverse of ToolsTypeToKey. Any key it does not recognise, including "NULL", gives
            // ItemType.None.
            switch (key)
            {
                case "AddXp":
                    return ItemType.Xp;
                case "AddCoin":
                    return ItemType.Coin;
                case "AddTime":
                    return ItemType.AddTime;
                case "Bingo":
                    return ItemType.Bingo;
                case "Box":
                    return ItemType.Box;
                case "AutoSelect1":
                    return ItemType.AutoSelect1;
                case "AutoSelect2":
                    return ItemType.AutoSelect2;
                case "AutoSelect3":
                    return ItemType.AutoSelect3;
                case "AutoSelect4":
                    return ItemType.AutoSelect4;
            }
            return ItemType.None;
        }

        static Hashtable InitToolsData()
        {
            // If saved JSON exists, it is parsed and returned unchanged. Otherwise every tool
            // starts at 2 and "NULL" holds -1, so ItemType.None reads as -1 and ChangeToolsCount
            // leaves it alone. The defaults are not written to PlayerPrefs here; that happens on
            // the first saving call.
            Hashtable returnObj = new Hashtable();
            string strToolsData = PlayerGameToolsData;
            if (!string.IsNullOrEmpty(strToolsData))
            {
                returnObj = MiniJsonExtensions.HashtableFromJson(strToolsData);

                return returnObj;
            }
            returnObj[ToolsTypeToKey(ItemType.Coin)] = 2;
            returnObj[ToolsTypeToKey(ItemType.Xp)] = 2;
            returnObj[ToolsTypeToKey(ItemType.Bingo)] = 2;
            returnObj[ToolsTypeToKey(ItemType.Box)] = 2;
            returnObj[ToolsTypeToKey(ItemType.AddTime)] = 2;
            returnObj[ToolsTypeToKey(ItemType.AutoSelect1)] = 2;
            returnObj[ToolsTypeToKey(ItemType.AutoSelect2)] = 2;
            returnObj[ToolsTypeToKey(ItemType.AutoSelect3)] = 2;
            returnObj[ToolsTypeToKey(ItemType.AutoSelect4)] = 2;
            returnObj["NULL"] = -1;
            return returnObj;
        }

        public static int GetToolsCount(ItemType type)
        {
            // Loads the table on first use. A key missing from loaded JSON gives null, which
            // Convert.ToInt32 turns into 0.
            if (ToolsData == null)
            {
                ToolsData = InitToolsData();
            }
            return Convert.ToInt32(ToolsData[ToolsTypeToKey(type)]);
        }

        public static void ChangeToolsCount(ItemType type, int count, bool isSave = true)
        {
            // Adds count (negative to spend) and clamps the result at 0; for example, holding 2
            // and passing -5 stores 0. A stored -1 marks the type as not countable, so it is left
            // unchanged. With isSave false the change stays in memory until SaveToolsData or a
            // later saving call.
            int nowCount = GetToolsCount(type);
            if (nowCount == -1)
            {
                return;
            }
            nowCount += count;
            nowCount = nowCount < 0 ? 0 : nowCount;

            ToolsData[ToolsTypeToKey(type)] = nowCount;
            if (isSave)
            {
                PlayerGameToolsData = ToolsData.ToJson();
            }
            
        }

        public static void SaveToolsData()
        {
            // Writes the in-memory tools table to PlayerPrefs, building it first if nothing has
            // loaded it yet.
            if (ToolsData == null)
            {
                ToolsData = InitToolsData();
            }
            PlayerGameToolsData = ToolsData.ToJson();
        }

        //获取所有道具数量
        static string PlayerGameToolsData
        {
            get
            {
                return PlayerPrefs.GetString(PlayerGameToolsDataKey, string.Empty);
            }
            set
            {
                PlayerPrefs.SetString(PlayerGameToolsDataKey, value);
            }
        }

        static string systemyCallNumberSpeedLevelKey = "systemyCallNumberSpeedLevel";
        public static int systemyCallNumberSpeedLevel  //1级为非常慢，5级为最大
        {
            // Defaults to 2 when nothing has been saved.
            get { return PlayerPrefs.GetInt(systemyCallNumberSpeedLevelKey, 2); }
            set { PlayerPrefs.SetInt(systemyCallNumberSpeedLevelKey, value); }
        }

        public static float callNumberSpeedToTime //PlayerDataMannager.systemyCallNumberSpeedLevel  叫号速度和时间的转换
        {
            // Converts the stored speed level into seconds: Speed1 gives 6, Speed2 gives 5, Speed3
            // gives 4 and Speed4 gives 3. A stored value matching none of these gives 1. The level
            // is read again from PlayerPrefs for each comparison.
            get
            {
                if(systemyCallNumberSpeedLevel == (int)SpeedLevel.Speed1)
                { return 6; }
                if (systemyCallNumberSpeedLevel == (int)SpeedLevel.Speed2)
                { return 5; }
                if (systemyCallNumberSpeedLevel == (int)SpeedLevel.Speed3)
                { return 4; }
                if (systemyCallNumberSpeedLevel == (int)SpeedLevel.Speed4)
                { return 3; }
                return 1;
            }
        }

        static string vdioBingoIsAutoSelectNumberKey = "vdioBingoIsAutoSelectNumberKey";
        public static int bingoSpeedIsAutoSelectNumber //Bingo加速,自动开启加速 1表示开启 0表示关闭
        {
            // Uses the key held in bingoSpeedIsAutoSelectNumberKey, declared just below, and reads
            // 0 when nothing has been saved.
            get { return PlayerPrefs.GetInt(bingoSpeedIsAutoSelectNumberKey, 0); }
            set { PlayerPrefs.SetInt(bingoSpeedIsAutoSelectNumberKey, value); }
        }

        static string bingoSpeedIsAutoSelectNumberKey = "bingoSpeedIsAutoSelectNumberKey";
        public static float bingoSpeedAutoChangeNumberSpeedTime //AutoSpeedTime
        {
            // Returns 2 for each of the four named speed levels and 1 for any other value, reading
            // the level from PlayerPrefs again for each check.
            get
            {
                if (systemyCallNumberSpeedLevel == (int)SpeedLevel.Speed1)
                { return 2; }
                if (systemyCallNumberSpeedLevel == (int)SpeedLevel.Speed2)
                { return 2; }
                if (systemyCallNumberSpeedLevel == (int)SpeedLevel.Speed3)
                { return 2; }
                if (systemyCallNumberSpeedLevel == (int)SpeedLevel.Speed4)
                { return 2; }
                return 1;
            }
        }

        //vdiobingo是否自动选卡
        public static int vdioBingoIsAutoSelectNumber
        {
            get { return PlayerPrefs.GetInt(vdioBingoIsAutoSelectNumberKey, 0); }
            set { PlayerPrefs.SetInt(vdioBingoIsAutoSelectNumberKey, value); }
        }

        static string bingoPlayerLastCardCountKey = "bingoPlayerLastCardCountKey";
        public static int playerLastCardCount
        {
            // Card count remembered between sessions; it reads 2 when nothing has been saved.
            get { return PlayerPrefs.GetInt(bingoPlayerLastCardCountKey, 2); }
            set { PlayerPrefs.SetInt(bingoPlayerLastCardCountKey, value); }
        }

        //通关数据
        static Hashtable s_GameData = null;
        static Hashtable s_GameBigJiangData = null;
        public static string gameDataBigJiangDatakey = "gameDataBigJiangData";

        //获取第几关 改关卡的游戏数据
        static string gameDataBigJiangData
        {
            get
            {
                return PlayerPrefs.GetString(gameDataBigJiangDatakey, string.Empty);
            }
            set
            {
                PlayerPrefs.SetString(gameDataBigJiangDatakey, value);
            }
        }

        //根据等级获取游戏数据
        static Hashtable GetGameDataByGameLevel(int Level)
        {
            // Keys in the level config are the level number as a string. The whole
            // GameData/GameLevelData JSON is parsed once and cached in s_GameData. After that, a
            // level missing from the cache gives null without a reload. If the asset is missing or
            // empty the cache stays null, so the next call tries to load it again.
            string key = Level.ToString();
            if (s_GameData != null)
            {
                if (s_GameData.ContainsKey(key))
                {
                    return s_GameData[key] as Hashtable;
                }
                return null;
            }
            TextAsset textAsset = SingleObject<ResourceManager>.instance.LoadAsset<TextAsset>(string.Empty, "GameData/GameLevelData");
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
            {
                return null;
            }
            s_GameData = MiniJsonExtensions.HashtableFromJson(textAsset.text);
            if (s_GameData.ContainsKey(key))
            {
                return s_GameData[key] as Hashtable;
            }
            return null;
        }
        //标头图片
        public static string titlePath
        {
            get
            {
                Hashtable gameLevelData = GetGameDataByGameLevel(PlayerGlobalData.gameNowPlayLevel);
                // A value that is not a string comes back as null through the as cast.
                return gameLevelData["title"] as string;
            }
        }

        //底层一层图片
        public static string backGroundPath
        {
            get
            {
                Hashtable gameLevelData = GetGameDataByGameLevel(PlayerGlobalData.gameNowPlayLevel);
                return gameLevelData["background"] as string;
            }
        }

        public static int[] yaZhuLevel
        {
            get
            {
                // Each read builds a new int array from the current level's "yazhulevel" JSON
                // array, converting every element with Convert.ToInt32.
                Hashtable gameLevelData = GetGameDataByGameLevel(PlayerGlobalData.gameNowPlayLevel);
                ArrayList array = gameLevelData["yazhulevel"] as ArrayList;
                int[] returnArray = new int[array.Count];
                for (int i = 0; i < array.Count; i++)
                {
                    returnArray[i] = Convert.ToInt32(array[i]);
                }
                return returnArray;
            }
        }

        //获得大奖池数值
        public static int DaJiangNumber
        {
            // Reads the saved jackpot for the current level. The setter changes the cached level
            // table in place and then saves the whole s_GameBigJiangData table as JSON, so all
            // levels are written together.
            get { Hashtable table = GetBigJingData(PlayerGlobalData.gameNowPlayLevel); return Convert.ToInt32(table["jackpot"]); }
            set
            {
                Hashtable table = GetBigJingData(PlayerGlobalData.gameNowPlayLevel);
                table["jackpot"] = value;
                gameDataBigJiangData = s_GameBigJiangData.ToJson();
            }
        }


        //玩家开始游戏时候的大奖池数量
        public static int PlayerStartDajingNumber
        {
            // Read from a fresh default table built from the level config on every access. It
            // therefore reports the configured starting jackpot, not the saved, changing one.
            get { Hashtable table = GetBigJiangDefleudData(PlayerGlobalData.gameNowPlayLevel); return Convert.ToInt32(table["jackpot"]); }
        }

        //获得钻石数量
        public static int playerGameDiamonCount
        {
            // Works like DaJiangNumber under the "diamoncount" key, which is 0 for a newly seeded
            // level.
            get { Hashtable table = GetBigJingData(PlayerGlobalData.gameNowPlayLevel); return Convert.ToInt32(table["diamoncount"]); }
            set
            {
                Hashtable table = GetBigJingData(PlayerGlobalData.gameNowPlayLevel);
                table["diamoncount"] = value;
                gameDataBigJiangData = s_GameBigJiangData.ToJson();
            }
        }

        //玩家的推币机底层
        public static int PlayerGameCoinForDiamon
        {
            // Works like DaJiangNumber under the "boundspool" key; a new level's value comes from
            // the level config.
            get { Hashtable table = GetBigJingData(PlayerGlobalData.gameNowPlayLevel); return Convert.ToInt32(table["boundspool"]); }
            set
            {
                Hashtable table = GetBigJingData(PlayerGlobalData.gameNowPlayLevel);
                table["boundspool"] = value;
                gameDataBigJiangData = s_GameBigJiangData.ToJson();
            }
        }

        //玩家的推币机初始化值
        public static int PlayerStartGameCoinForDiamon
        {
            // Configured starting "boundspool" value, read from a fresh default table like
            // PlayerStartDajingNumber.
            get { Hashtable table = GetBigJiangDefleudData(PlayerGlobalData.gameNowPlayLevel); return Convert.ToInt32(table["boundspool"]); }
        }

        //玩家获得钻石的有效时间
        public static string PlayerGetFirstGetGameDiamonTime
        {
            // Empty string for a newly seeded level; a saved value that is not a string reads as
            // null.
            get { Hashtable table = GetBigJingData(PlayerGlobalData.gameNowPlayLevel); return table["firstgetdiamontime"] as string; }
            set
            {
                Hashtable table = GetBigJingData(PlayerGlobalData.gameNowPlayLevel);
                table["firstgetdiamontime"] = value;
                gameDataBigJiangData = s_GameBigJiangData.ToJson();
            }
        }

        static Hashtable GetBigJingData(int level)
        {
            // Returns the saved table for a level and creates it when needed. With the cache
            // loaded, a known level is returned directly. An unknown level is seeded from
            // GetBigJiangDefleudData, and the whole cache is saved at once. With no cache, it is
            // parsed from PlayerPrefs (or started empty) and the method calls itself once, this
            // time taking the cached branch. The caller gets the cached instance itself, which is
            // why setters can edit it and then serialise s_GameBigJiangData.
            string levelKey = level.ToString();
            if (s_GameBigJiangData != null)
            {
                if (s_GameBigJiangData.ContainsKey(levelKey))
                {
                    return s_GameBigJiangData[levelKey] as Hashtable;
                }
                s_GameBigJiangData[levelKey] = GetBigJiangDefleudData(level);
                gameDataBigJiangData = s_GameBigJiangData.ToJson();
                return s_GameBigJiangData[levelKey] as Hashtable;
            }
            if (string.IsNullOrEmpty(gameDataBigJiangData))
            {
                s_GameBigJiangData = new Hashtable();
                return GetBigJingData(level);
            }
            s_GameBigJiangData = MiniJsonExtensions.HashtableFromJson(gameDataBigJiangData);
            return GetBigJingData(level);
        }

        //初始化值
        static Hashtable GetBigJiangDefleudData(int level)
        {
            // Builds a new starting table: jackpot and boundspool are copied from the level
            // config, the diamond count is 0 and the time is empty. Returns null if the level has
            // no config.
            Hashtable gameLevelData = GetGameDataByGameLevel(level);
            if (gameLevelData == null)
            {
                return null;
            }
            return new Hashtable
            {
                { "jackpot", gameLevelData["jackpot"] },
                { "boundspool", gameLevelData["boundspool"] },
                { "diamoncount", 0 },
                { "firstgetdiamontime", string.Empty },
            };
        }

        public static List<int> CreateNumbersForRange(int min, int max, int count, bool isfrehCanuseNuber = false)
        {
            // Returns up to count distinct numbers from min (inclusive) to max (exclusive). Each
            // number handed out is removed from the shared pool, so later calls on the same range
            // avoid repeats until the range is used up. isfrehCanuseNuber empties the pool for
            // every range first.
            List<int> returnList = new List<int>();

            List<int> canUseList = new List<int>();
            if (isfrehCanuseNuber)
            {
                canUseNumbers.Clear();
            }

            for (int i = 0; i < canUseNumbers.Count; i++)
            {
                if (canUseNumbers[i] >= min && canUseNumbers[i] < max)
                {
                    canUseList.Add(canUseNumbers[i]);
                }
            }

            // Too few numbers are left in this range, so the leftovers are taken and the pool is
            // refilled with the full range. For example, with min 1, max 76 and count 5 and only
            // 4, 9 and 20 left, those three go into the result, the pool gets 1 to 75 again, and
            // two more are drawn from it.
            if (canUseList.Count < count) //可用ID不够了
            {
                for (int i = 0; i < canUseList.Count; i++)
                {
                    returnList.Add(canUseList[i]);
                    canUseNumbers.Remove(canUseList[i]);
                }
                for (int i = min; i < max; i++)
                {
                    canUseNumbers.Add(i);
                }

                canUseNumbers.Sort((a, b) =>
                {
                    return a.CompareTo(b);
                });
                canUseList.Clear();

                for (int i = 0; i < canUseNumbers.Count; i++)
                {
                    if (canUseNumbers[i] >= min && canUseNumbers[i] < max)
                    {
                        canUseList.Add(canUseNumbers[i]);
                    }
                }
            }
            // The candidate list is passed to CommonTools.RandomConfuseList, and numbers are then
            // taken from the front of it.
            CommonTools.RandomConfuseList(canUseList);
            for (int i = 0; i < canUseList.Count; i++)
            {
                // Stops once count numbers are collected. If the range holds fewer than count
                // numbers, the result is shorter than count.
                if (returnList.Count == count)
                {
                    break;
                }
                int addOjb = canUseList[i];
                // The refill put the leftover numbers back among the candidates, so this check
                // keeps 4, 9 and 20 from the example above from appearing twice.
                if (returnList.IndexOf(addOjb) == -1)
                {
                    returnList.Add(addOjb);
                    canUseNumbers.Remove(addOjb);
                }
            }
            return returnList;
        }
    }
}
