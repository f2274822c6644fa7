/*
 * Persists the player's profile, currencies, progress and settings in PlayerPrefs through static
 * properties, each reading and writing one key from the key region, and keeps some per-session
 * values in static fields. Level configuration is loaded once from a JSON text asset into a
 * Hashtable keyed by the level number as a string. The level helpers read from that table and use
 * gameNowPlayLevel as their default level. Formatting helpers turn numbers into grouped or
 * abbreviated money text and a remaining time into a countdown string. Per-level values that must
 * survive restarts go through GetPlayerSaveData and SavePlayerData, which share an in-memory cache
 * of one JSON Hashtable per key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Tapjoy;
using UnityEngine.UI;
/// <summary>
/// 全局数据
/// 
/// </summary>
public class PlayerGlobalData : MonoBehaviour
{
    #region key
    /// <summary>
    /// 玩家拥有的金币
    /// </summary>
    public static string PlayerCoinCountkey = "PlayerCoinCount";
    /// <summary>
    /// 玩家XP
    /// </summary>
    public static string PlayerXpNumberKey ="PlayerXpNumber";
    /// <summary>
    /// 玩家当前等级
    /// </summary>
    public static string PlayerCurrentLevelKey= "PlayerCurrentLevel";
    /// <summary>
    /// 玩家钻石
    /// </summary>
    public static string PlayerDiamonCountKey= "PlayerDiamonCount";
    /// <summary>
    /// 玩家最后领取特殊奖励的时间
    /// </summary>
    public static string PlayerLastGetSpecitBounsTimeKey= "PlayerLastGetSpecitBounsTime";
    /// <summary>
    /// 玩家音效
    /// </summary>
    public static string PlayerSetSoundEffectKey= "PlayerSetSoundEffect";
    /// <summary>
    /// 音乐
    /// </summary>
    public static string PlayerSetBackgroundMusicKey= "PlayerSetBackgroundMusic";
    /// <summary>
    /// 玩家玩得次数
    /// </summary>
    public static string playerPalyTimesKey = "playerPalyBingoTimeTimes";

    public static string PlayerGameRateStateKey = "PlayerGameRateState";//0 未评分，1 已评分，2 不喜欢 3 以后说
    public static string playerGameRateLastKey = "playerGameRateLastKey";

    public static string IsPlayerInstallReawadKey = "IsPlayerInstallReawad";

    public static string PlayerBuyRemoveAdKey = "PlayerBuyRemoveAd";

    public static string playerInstallAppTimeKey = "playerInstallAppTime";

    public static string playerPlayCurrentLevelTimeskey = "playerPlayCurrentLevelTimes";

    public static string playerNowPassGamelevelKey = "playerNowPassGamelevelKey";

    public static string playerHeadPicUseIndexKey = "playerHeadPicUseIndex";//-1 表示更换了头像，获取位置为0

    public static string PlayerNameStringKey = "PlayerNameString";

    public static string PlayerNowPlayGameTimesKey = "PlayerNowPlayThisGameTimes";
    #endregion

    #region 玩家安装时间
    public static string playerInstallAppTime
    {
        // The default is null, so an install time that was never set reads as null rather than as
        // text; a stored value is read as DateTime ticks.
        get { return PlayerPrefs.GetString(playerInstallAppTimeKey, null); }
        set { PlayerPrefs.SetString(playerInstallAppTimeKey, value); }
    }

    public static TimeSpan playerInstallTimeForNow
    {
        get
        {
            // With no recorded install time the elapsed span is zero, and no parse is attempted.
            if (string.IsNullOrEmpty(playerInstallAppTime))
            {
                return new TimeSpan(0, 0, 0);
            }
            // The stored string is parsed as ticks, so it must be written as
            // DateTime.Ticks.ToString(); any other text makes long.Parse throw.
            DateTime installtime = new DateTime(long.Parse(playerInstallAppTime));
            TimeSpan span = DateTime.Now - installtime;
            return span;
        }
    }
    #endregion

    #region 记录次数
    public static int PlayerNowPlayThisGameTimes
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerNowPlayGameTimesKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(PlayerNowPlayGameTimesKey, value);
        }
    }
    #endregion

    #region 记录当前玩得场次获取的钱数
    /// <summary>
    /// Counters for the round in progress; they live only in memory and ResetOnGameStart zeroes
    /// them.
    /// </summary>
    public static int getCoinForNowBureau =0;
    public static int getXpForNowBureau = 0;
    public static int getZhuanShiForNowBureau = 0;


    public static void ResetOnGameStart()
    {
        getCoinForNowBureau = 0;
        getXpForNowBureau = 0;
        getZhuanShiForNowBureau = 0;
    }
    #endregion

    #region 玩家被install渠道用户后是否已经领奖
    public static bool IsPlayerInstallReward
    {
        get
        {
            // Only the stored value 1 counts as rewarded; any other number reads as false.
            int iscommplete= PlayerPrefs.GetInt(IsPlayerInstallReawadKey, 0);
            if (iscommplete == 1)
            {
                return true;
            }
            return false;
        }
        set {
            if (value)
            {
                PlayerPrefs.SetInt(IsPlayerInstallReawadKey, 1);
            }
            else
            {
                 PlayerPrefs.SetInt(IsPlayerInstallReawadKey, 0);
            }
        }
    }
    public static string playerUseHeadPicIndex
    {
        get
        {
            // Defaults to "1" on a fresh install; the value "-1" marks a custom picture saved on
            // disk, which SetHeadPicSprite handles.
            return PlayerPrefs.GetString(PlayerGlobalData.playerHeadPicUseIndexKey, "1");
        }
        set
        {
            PlayerPrefs.SetString(PlayerGlobalData.playerHeadPicUseIndexKey, value);
        }
    }
    #endregion

    #region 玩家购买去广告
    public static int playerBuyRemoveAd 
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerBuyRemoveAdKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(PlayerBuyRemoveAdKey,value);
        }
    }
    #endregion

   
    #region 玩家拥有的金币数量
    public static int playerNowPassGamelevel
    {

        get {
            // Starts at 1 when nothing is stored.
            return  PlayerPrefs.GetInt(playerNowPassGamelevelKey, 1);
        }
        set {
            PlayerPrefs.SetInt(playerNowPassGamelevelKey,value);
        }
    }
    public static int PlayerCoinCount
    {
        // A new player starts with 2000 coins, and with 10 gems from the getter below, because
        // these are the defaults when the key is absent.
        get { return PlayerPrefs.GetInt(PlayerCoinCountkey, 2000); }
        set {
            PlayerPrefs.SetInt(PlayerCoinCountkey,value);
            
        }
    }
    #endregion
    #region 玩家拥有的钻石数量
    public static float PlayerDiamonCount
    {
        get { return PlayerPrefs.GetFloat(PlayerDiamonCountKey, 10); }
        set {
            PlayerPrefs.SetFloat(PlayerDiamonCountKey, value);
        }
    }
    #endregion
    #region 玩家玩得次数
    public static int playTimes
    {
        get
        {
            return PlayerPrefs.GetInt(playerPalyTimesKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(playerPalyTimesKey, value);
        }
    }

    #endregion
    #region 玩家当前等级
	public static int PlayerCurrentLevel {
		get {
			int level = PlayerPrefs.GetInt(PlayerCurrentLevelKey, 1);
			return level;
		}
		set {
			PlayerPrefs.SetInt(PlayerCurrentLevelKey,value);
		}
	}
	public static int PlayerXpNumber
	{
		get { return PlayerPrefs.GetInt(PlayerXpNumberKey, 0); }
		set { PlayerPrefs.SetInt(PlayerXpNumberKey, value); }
	}
    /// <summary>
    /// 获取玩家升级时的奖励
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
	public static int GetLevelUpReward(int level)
	{
        // The reward grows linearly with level; for level 3 it is 100 + 3 * 50 = 250.
        return 100 + level * 50;

	}
    public static float GetLevelProgress(int times = -1)
    {
        // A negative argument, which is the default, means the stored XP is used; for example 5 XP
        // at level 1, which needs 10, gives 0.5.
        if (times < 0)
        {
            return PlayerXpNumber * 1f / levelUpNeedSpinTimes;
        }
        return times * 1f / levelUpNeedSpinTimes;
    }

	/// <summary>
	/// 升级需要的Bingo次数
	/// </summary>
	public static int levelUpNeedSpinTimes {
		get {
			// The threshold depends only on the stored current level; any level not matched by the
			// branches above needs 500.
			if (PlayerCurrentLevel == 1) {
				return 10;
			} else if (PlayerCurrentLevel == 2) {
				return 20;
			} else if (PlayerCurrentLevel == 3) {
				return 100;
			} else if (PlayerCurrentLevel.IsBetween(4, 9)) {
				return 200;
			} else if (PlayerCurrentLevel.IsBetween(10, 19)) {
				return 300;
			} else {
				return 500;
			}
		}
	}
    public static string PlayerName
    {
        get { return PlayerPrefs.GetString(PlayerNameStringKey,string.Empty); }
        set
        {

            // The setter always prepends "VIP ", so reading the name and assigning it back would
            // add a second prefix.
            string name = "VIP " + value;
            PlayerPrefs.SetString(PlayerNameStringKey, name);

        }
    }

    public static string GetPlayerName()
    {

        string name = PlayerName;
        if (string.IsNullOrEmpty(name))
        {
            //获取8位数
            string number = string.Empty;
            // Random.Range with int arguments excludes the upper bound, so each of the eight
            // digits is 1 to 9.
            for (int i = 0; i < 8;i++)
            {
                number += Random.Range(1,10); 
            }
            // This goes through the setter, so the stored name becomes, for example, "VIP
            // 12345678".
            PlayerName = number;
            name = PlayerName;
        }
        //控制在13个字母以下
        if (name.Length<14)
        {
            return name;
        }
        return name.Substring(0,11)+ "...";
        
    }
    #endregion

    #region  玩家最后一个可领取特殊奖励的时间

    private static TimeSpan s_TotalCanGetSpecilBounsTime = TimeSpan.Zero;

    public static int SpecitBounsCount = 6;

    public static TimeSpan TotalCanGetSpecilBounsTime
    {
        get {
            // TimeSpan.Zero means not yet set, so the two-hour total is created on the first read.
            if (s_TotalCanGetSpecilBounsTime == TimeSpan.Zero)
            {
                s_TotalCanGetSpecilBounsTime = new TimeSpan(2, 00, 00);
            }
            return s_TotalCanGetSpecilBounsTime;
        }
    }

    public static string PlayerLastGetSpecitBounsTime
    {
        get {
            // The first read stores the current time, so a countdown based on this value starts
            // from that first read and not from install.
            if (!PlayerPrefs.HasKey(PlayerLastGetSpecitBounsTimeKey))
            {
                string lastTime = DateTime.Now.Ticks.ToString();
                PlayerLastGetSpecitBounsTime = lastTime;
            }
            return PlayerPrefs.GetString(PlayerLastGetSpecitBounsTimeKey,string.Empty); 
        }
        set { PlayerPrefs.SetString(PlayerLastGetSpecitBounsTimeKey, value); }
    }


    #endregion

    #region 常用方法
    /// <summary>
    /// 获取按位数插入分隔符的金额字符串
    /// </summary>
    /// <param name="count"></param>
    /// <param name="splitChar"></param>
    /// <param name="splitCharCount"></param>
    /// <returns></returns>
    public static string GetMonoyString(long count,char splitChar = ',',int splitCharCount = 3)
    {
        // A group size of zero turns off separators.
        if (splitCharCount == 0)
        {
            return count.ToString();
        }
        // Values below 10^splitCharCount are returned unchanged, and this includes all negative
        // numbers.
        if (count < Mathf.Pow(10, splitCharCount))
        {
            return count.ToString();
        }
        string result = count.ToString();
        //余数
        int yushu = result.Length%splitCharCount;
        string temp = yushu ==0?string.Empty:result.Substring(0,yushu)+splitChar;
        result = result.Substring(yushu);
        for (int i = 0; i < result.Length;i++)
        {
            if (i%splitCharCount == 0 && i != 0)
            {
                temp += splitChar;
            }
            temp += result[i];
        }
        return temp;
    } 
    public static  string GetMoneyFloatUnit(float data,int count = 1)
{
    
    // Returns empty when the fraction is below 10^-count, so 12.004 with count 2 gives "".
    if (data- Mathf.FloorToInt(data)< Math.Pow(0.1f, count))
    {
        return string.Empty;
    }
    string text = data.ToString(System.Globalization.CultureInfo.InvariantCulture);
	// Keeps the text from the decimal point on, then cuts it or pads it with zeros to count
	// digits: 12.5 with count 2 becomes ".5" and then ".50".
	int pointIndex = text.IndexOf('.');
	text = pointIndex < 0 ? "." : text.Substring(pointIndex);
    if (text.Length >= count + 1)
    {
        return  text.Substring(0, count + 1);
    }
    while (text.Length != count+1)
    { 
         text += '0';
    }
    return text;
}

    public static  string GetGetMonoyStringByOther(long data,int rate = 100)
{
	// Divides by rate and joins the grouped integer part with two fraction digits; for example,
	// 123456 with rate 100 gives "1,234" + ".56".
	float transdata =  data / (rate*1f);
    return GetMonoyString((int)transdata) + GetMoneyFloatUnit(transdata, 2);
}

    public static string GetBigNumberString(int number,string format = "f2")
    {
        string result =number.ToString();
        // The thousand branch needs strictly more than 1000, so 1000 stays "1000". 1500 gives
        // "1.50k", and for 2500000 the million branch overwrites the result with "2.50M".
        if (number>1000)
        {
            result = (number * 1f / 1000f).ToString(format)+"k";
        }
        if (number >= 1000000)
        {
            result = (number * 1f / 1000000f).ToString(format) + "M";
        }
        return result;
    }

    public static string GetBigNumberString2(int number, string format = "f2")
    {
        string result = string.Empty;
        float realNumber = number;
        // Unlike GetBigNumberString, the integer part is grouped and the fraction is dropped when
        // it is under 0.01: 1500 gives "1" + ".50" + "K", and 2000 gives "2K".
        if (number > 1000)
        {
            result = "K";
            realNumber = number/1000f;
        }
        if (number >= 1000000)
        {
            result = "M";
            realNumber = number/1000000f;
        }
        return GetMonoyString(Mathf.FloorToInt(realNumber))+GetMoneyFloatUnit(realNumber,2)+ result;
    }

    public static string GetShengYuTime(TimeSpan total,DateTime start)
    {
        // The remaining time is the total minus the time elapsed since start, and each of hours,
        // minutes and seconds is padded to two digits; for example, 1 h 5 min 9 s gives
        // "01:05:09". The days component is not part of the text.
        TimeSpan result = total - (DateTime.Now - start);

        return (result.Hours>9?result.Hours.ToString():("0"+result.Hours)) + ":" + (result.Minutes > 9 ? result.Minutes.ToString() : ("0" + result.Minutes))+ ":" +( result.Seconds > 9 ? result.Seconds.ToString() : ("0" + result.Seconds));
    }

    /// <summary>
    /// 设置玩家头像
    /// </summary>
    /// <param name="headIcon"></param>
    public static void SetHeadPicSprite(Image headIcon)
    {
        // The loaded sprite is cached in headPicSprite and reused for every later image, so a new
        // picture shows only after that field is cleared.
        if (headIcon == null)
        {
            return;
        }
        if (headPicSprite!= null)
        {
            headIcon.sprite = headPicSprite;
            return;
        }
        // A built-in picture is loaded synchronously by its index; "-1" instead reads headPic.png
        // from the persistent data path.
        if (playerUseHeadPicIndex!= "-1")
        {
            headPicSprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty,"Sprite/Common/HeadPic/" +playerUseHeadPicIndex);
            headIcon.sprite = headPicSprite;
            return;
        }
        // This load finishes later in the callback. The image keeps its old sprite until then, and
        // keeps it for good if the load returns null.
        SingleObject<WWWResouceMannager>.instance.LoadSprite("file://"+Application.persistentDataPath+"/headPic.png",(Sprite sprite)=> 
        {
            if (sprite != null)
            {
                headIcon.sprite = sprite;
                headPicSprite = sprite;
            }
        });
    }

    /// <summary>
    /// 蹦床地址
    /// </summary>
    public static string appMarketUrl = "market://details?id=com.cyrevan.casino888&q=casino%20games";

    public static string appQuitReconmentAppUrl = "market://details?id=com.cyrevan.bingorun&q=bingo%20games";
    public static Sprite headPicSprite = null;

    //虽然反对这种用法，但还是用一下
	public static Vector3 localToWorldRate = Vector3.one;
	public static float openUIUseTime = 1;//打开界面需要的时间
	public static float openSecodeUiUseTime = 0.3f;//打开界面需要的时间
    public static Color transparent = new Color(1, 1, 1, 0);
    #endregion

    #region 玩家游戏评分
    public static int gameRateState
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerGameRateStateKey,0);
        }
        set { PlayerPrefs.SetInt(PlayerGameRateStateKey, value); }
    }
    /// <summary>
    /// 上次弹评分的等级
    /// </summary>
    public static int gameRateLastLevel
    {
        get { return PlayerPrefs.GetInt(playerGameRateLastKey, 0); }
        set { PlayerPrefs.SetInt(playerGameRateLastKey,value);}
    }
    #endregion

    #region 游戏关卡数据部分，比如每关的时间，每关奖励次数
    static  private Hashtable s_GameLevelData = null;
    /// <summary>
    /// 游戏关卡数据
    /// </summary>
    public static Hashtable gameLevelData
    {
        get
        {
            // The level table is read once from the text asset and kept for the rest of the run;
            // later calls return the cached Hashtable.
            if (s_GameLevelData == null)
            {
                TextAsset text = SingleObject<ResourceManager>.instance.LoadAsset<TextAsset>("GameData","GameData/GameLevelData");
                s_GameLevelData = text.text.HashtableFromJson();
            }
            return s_GameLevelData;
        }
    }
    /// <summary>
    /// 当前游戏的等级
    /// </summary>
    public static int gameNowPlayLevel = 1;
    /// <summary>
    /// 当前游戏的小等级
    /// </summary>
    public static int gameNowPlaySmallLevel = 1;
    /// <summary>
    /// 每一个大等级里面有几个小的等级
    /// </summary>
    public static int bigLevelHaveSmallLevelCount = 10;


    /// <summary>
    /// 根据等级获取关卡数据
    /// </summary>
    public static Hashtable GetLevelDataBylevel(int level = -1)
    {
        // -1 stands for the level now being played, and all the level helpers below use this
        // convention.
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        if (s_GameLevelData != null)
        {
            // Entries are keyed by the level number as a string; a missing level gives null
            // through the as cast.
            return s_GameLevelData[level.ToString()] as Hashtable;

        }
        return gameLevelData[level.ToString()] as Hashtable;
    }

    public static int GetUnlockLevel(int level = -1)
    {
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        // Reads the "unlocklevel" entry with no fallback, so the level must exist in the table.
        return Convert.ToInt32(GetLevelDataBylevel(level)["unlocklevel"]);
    }

    /// <summary>
    /// 获取播放的游戏预制
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static string GetGameMainPrefabPath(int level = -1)
    {
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        Hashtable levelData = GetLevelDataBylevel(level);
        if (levelData == null || !levelData.ContainsKey("gamemainprefab"))
        {
            return string.Empty;
        }
        return levelData["gamemainprefab"] as string;
    }

    /// <summary>
    /// 获取游戏类型
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetGameIndex(int level = -1)
    {
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        Hashtable levelData = GetLevelDataBylevel(level);
        if (levelData == null || !levelData.ContainsKey("gameindex"))
        {
            // Without a "gameindex" entry, the level number itself is used as the game index.
            return level;
        }
        return Convert.ToInt32(levelData["gameindex"]);
    }

    /// <summary>
    /// 获取行数和列数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static ArrayList GetCloumAndItemCount(int level = -1)
    {
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        Hashtable levelData = GetLevelDataBylevel(level);
        if (levelData == null || !levelData.ContainsKey("cloumanditemcount"))
        {
            // Without a "cloumanditemcount" entry, the layout defaults to the list 5, 3.
            return new ArrayList() { 5, 3 };
        }
        return levelData["cloumanditemcount"] as ArrayList;
    }

    public static int GetPerBitTimes(int level = -1)
    {
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        Hashtable levelData = GetLevelDataBylevel(level);
        if (levelData == null || !levelData.ContainsKey("perbittimes"))
        {
            // A missing "perbittimes" entry counts as one.
            return 1;
        }
        return Convert.ToInt32(levelData["perbittimes"]);
    }


    public static int[] GetYaZhuLevels(int level = -1)
    {
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        Hashtable levelData = GetLevelDataBylevel(level);
        // The "yazhulevel" list is converted to ints one element at a time; this method has no
        // fallback for a missing entry.
        ArrayList levels = levelData["yazhulevel"] as ArrayList;
        int[] intLevels = new int[levels.Count];
        for (int i = 0; i < levels.Count; i++)
        {
            intLevels[i] = Convert.ToInt32(levels[i]);
        }
        return intLevels;
    }

    public static GamePalyType GetLevelPlayType(int level = -1)
    {
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        Hashtable levelData = GetLevelDataBylevel(level);
        if (levelData == null)
        {
            return GamePalyType.None;
        }
        else if (levelData.ContainsKey("gametype"))
        {
            // The "gametype" text must match a GamePalyType member name, because Enum.Parse is
            // used.
            return (GamePalyType)Enum.Parse(typeof(GamePalyType), (levelData["gametype"] as string));
        }
        return GamePalyType.None;
    }

    public static GamePayOutType GetPayOutTypeByLevel(int level = -1)
    {
        if (level == -1)
        {
            level = gameNowPlayLevel;
        }
        // The "paytype" entry is a number cast directly to GamePayOutType.
        return (GamePayOutType)Convert.ToInt32(GetLevelDataBylevel(level)["paytype"]);
    }

    /// <summary>
    /// Remembers the last choice for each gameNowPlayLevel, in memory only; -1 means nothing was
    /// chosen for that level during this run.
    /// </summary>
    public static int lastYaZhuLevel
    {
        get {
            if (palyerYaZhuData == null)
            {
                palyerYaZhuData = new Hashtable();
            }
            if (palyerYaZhuData.ContainsKey(gameNowPlayLevel))
            {
                return Convert.ToInt32(palyerYaZhuData[gameNowPlayLevel]);
            }
            return -1;
        }
        set
        {
            if (palyerYaZhuData == null)
            {
                palyerYaZhuData = new Hashtable();
            }
            palyerYaZhuData[gameNowPlayLevel] = value;
        }
    }
    #endregion

    #region 玩家需要存储的数据
    private static Hashtable palyerYaZhuData = null;
    public static int playerPlayerCurrentlevelTimes {
        get
        {
            return PlayerPrefs.GetInt(playerPlayCurrentLevelTimeskey,0);
        }
        set
        {
            PlayerPrefs.SetInt(playerPlayCurrentLevelTimeskey,value);
        }
    }

    /// <summary>
    /// Caches one Hashtable per PlayerPrefs key, and each table maps a level number string to a
    /// value.
    /// </summary>
    private static Dictionary<string,Hashtable> playerNeedSavaData = new Dictionary<string, Hashtable>();

    public static object GetPlayerSaveData(string key,int defulet =0)
    {
        Hashtable result = null;
        string levelKey = gameNowPlayLevel.ToString();
        // On the first use of a key, its JSON is read from PlayerPrefs; an empty or unreadable
        // result starts a new table.
        if (!playerNeedSavaData.TryGetValue(key,out result))
        {
            string value = PlayerPrefs.GetString(key,string.Empty);
            result = value.HashtableFromJson();
            if (result == null)
            {
                result = new Hashtable();
            }
            playerNeedSavaData.Add(key,result);
        }
        // A missing level gets the default written into the cached table, so later reads return
        // that same value even if they pass another default. Only SavePlayerData writes it to
        // PlayerPrefs.
        if (!result.ContainsKey(levelKey))
        {
            result[levelKey] = defulet;
        }
        return result[levelKey];
    }

    public static void SavePlayerData(string key, object value)
    {
        // Reading first ensures the cache entry for the key exists before the update. Equals on
        // boxed values also compares types, so an int 5 doesn't match a long 5 and the write still
        // happens.
        object oldValue = GetPlayerSaveData(key,0);
        if (oldValue.Equals(value))
        {
            return;
        }
        Hashtable result = null;
        string levelKey = gameNowPlayLevel.ToString();
        if (playerNeedSavaData.TryGetValue(key, out result))
        {
            result[levelKey] = value;
            // Every change serializes the whole table for the key, covering all levels, back to
            // JSON.
            PlayerPrefs.SetString(key,result.ToJson());
        }
    }
    #endregion
}
