/*
 * Keeps persistent slot odds in PlayerPrefs. A running system balance is compared with five
 * thresholds to pick a SystemWinState, and a player state cycles through Add, Stand and Reduce
 * after set numbers of forced changes. InitSlotsConfig must run first so that s_Outlevel is loaded
 * or built; AddSystemWinCoin then updates the balance and state. playerNowWinProbability blends
 * the two states' chances.
 */
using System;
using System.Text;
using UnityEngine;

public class SlotsConfig 
{
    public enum SystemWinState
    {
        BigOut,   //大背水
        Out,      //背水状态
        Stand,    //系统待涨
        Win,      //系统待跌
        BigWin, //大放水
        None
    }

    public enum PlayerCoinWinState
    {
        Add,    //待涨状态
        Stand,  //稳定
        Reduce, //待跌状态
    }

    /// <summary>
    /// Five ascending thresholds indexed like SystemWinState, from BigOut to BigWin; null until
    /// ReadSlotsSysOutLevel runs.
    /// </summary>
    private static int[] s_Outlevel = null;
    private static SystemWinState s_SystemWinState = SystemWinState.None;

    //---Static param
    private static TimeSpan changePlayerCoinWinStateIntervalTime = new TimeSpan(0, 3, 0);
    /// <summary>
    /// Forced changes needed to leave each PlayerCoinWinState, indexed by the enum: Add 2, Stand 3,
    /// Reduce 15.
    /// </summary>
    private static int[] playerChnageStateTimeInterval = new int[] { 2,3,15};
    

    //static Key
    private static string slotSystemWinCountKey = "slotSystemWinCount";
    private static string playerCoinWinStateKey = "slotplayerCoinWinStateKey";
    private static string playerCoinWinStateLastChangeTimeKey = "playerCoinWinStateLastChangeTime";
    private static string slotsSystemOutLelvelkey = "slotsSystemOutLelvel";
    private static string playerChangeCoinWinStateTimesKey = "slotplayerChangeCoinWinStateTimes";


    #region static

    /// <summary>
    /// first初始化调用
    /// </summary>
    /// <param name="coint">Player根据下注的额度，调用</param>
    public static void ResetOutLevel(int coint)
    {
        int lastData = coint;
        s_Outlevel = new int[5];

        //Add Rate to oufLevel
        for (int i = 0; i < 2; i++)
        {
            // Example: coint 100 gives -1000, -500, 0, 500, 1000, mirrored around the zero in the
            // middle.
            s_Outlevel[i] = -lastData * (10 - i*5);
            s_Outlevel[4 - i] = lastData * (10 - i*5);
        }
        s_Outlevel[2] = 0;
    }

    public static SystemWinState systemWinState
    {
        get
        {
            return s_SystemWinState;
        }
    }

    private static void ResetSystemWinStat()
    {
        SystemWinState state = SystemWinState.None;
        // Picks the highest index whose threshold is at or below the balance. With coint 100, -300
        // gives Out, 600 gives Win and 1200 gives BigWin. A balance of exactly 0 is forced to
        // Stand, and one below every threshold leaves None, which becomes BigOut.
        for (int i = 0; i < s_Outlevel.Length; i++)
        {
            if (slotSystemWinCount < 0)
            {
                if (s_Outlevel[i] <= slotSystemWinCount)
                    state = (SystemWinState)i;
            }
            if (slotSystemWinCount > 0)
            {
                if (s_Outlevel[i] <= slotSystemWinCount)
                    state = (SystemWinState)i;
            }
            if (slotSystemWinCount == 0)
            {
                state = SystemWinState.Stand;
            }
        }
        if (state == SystemWinState.None)
            state = SystemWinState.BigOut;
        s_SystemWinState = state;
    }

    //从系统读取，如果没有则重新生成
    private static void ReadSlotsSysOutLevel()
    {
        // A missing saved value rebuilds the thresholds from the current coin count and saves
        // them; otherwise the saved string is parsed.
        if (string.IsNullOrEmpty(slotsSystemOutLevelData))
        {
            ResetOutLevel(PlayerGlobalData.PlayerCoinCount);
            slotsSystemOutLevelData = EnCodeIntArray(s_Outlevel);
        }else{
            s_Outlevel = DecodeIntArray(slotsSystemOutLevelData);
        }
    }

    private static string EnCodeIntArray(int[] array)
    {
        // Joins values with slashes, as in -1000/-500/0/500/1000, and drops the trailing slash. A
        // null or empty array gives an empty string.
        string ret = string.Empty;
        if (array == null || array.Length < 1)
            return ret;
        foreach (var param in array)
        {
            ret += param.ToString() + "/";
        }
        ret = ret.Substring(0, ret.Length - 1);
        return ret;
    }

    private static int[] DecodeIntArray(string data)
    {
        if (string.IsNullOrEmpty(data))
            return null;
        string[] items = data.Split('/');
        int[] ret = new int[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            // int.Parse throws on any malformed piece.
            ret[i] = int.Parse(items[i]);
        }
        return ret;
    }

    public static void AddSystemWinCoin(int cout)
    {
        // The tax is floor(perBit * perBitTimes * (1 - rewardRate)), taken from each credit. For
        // example, 10, 5 and 0.5 give 25, so cout 100 adds 75.
        int gameTax = Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit* PriteSlotPlayerDataMannager.perBitTimes * (1 - PriteSlotPlayerDataMannager.rewardRate));
        slotSystemWinCount = slotSystemWinCount + ( cout - gameTax);
        ResetSystemWinStat();
    }

    public static void ForceChangePlayerCoinWinState()
    {
        var nowState = playerCoinWinState;
        // Once the saved counter reaches the current state's threshold, it resets and the state
        // cycles Add, Stand, Reduce, then back to Add.
        playerChangeCoinWinStateTimes = playerChangeCoinWinStateTimes + 1;
        if (playerChangeCoinWinStateTimes >= playerChnageStateTimeInterval[(int)nowState])
        {
            playerChangeCoinWinStateTimes = 0;
            int next = (int)nowState;
            next += 1;
            if (next > 2)
                next = 0;
            playerCoinWinState = (PlayerCoinWinState)next;
        }
    }

    //---Static Func

    public static void ReSetOutLevel()
    {
        slotsSystemOutLevelData = string.Empty;
        ReadSlotsSysOutLevel();
    }

    public static void InitSlotsConfig()
    {
        ReadSlotsSysOutLevel();
        ResetSystemWinStat();
        // A saved Reduce state is lifted to Add on start, which also stamps the change time.
        if (playerCoinWinState == PlayerCoinWinState.Reduce)
        {
            playerCoinWinState = PlayerCoinWinState.Add;
        }
    }

    #endregion

    #region WinProbability

    //Rate设置
    public static float playerNowWinProbability
    {
        get { return GetNowWinProbability(); }
    }

    //玩家根据金币变化的概率
    private static float GetWinProbabilityByPlayerCoinWinState()
    {
        switch (playerCoinWinState)
        {
            case PlayerCoinWinState.Add:
                return 0.8f;
            case PlayerCoinWinState.Stand:
                return 0.5f;
            case PlayerCoinWinState.Reduce:
                return 0.2f;
        }
        // Only reached if the saved int is none of the three states.
        return 1;
    }

    //系统根据背板的胜率
    private static float GetWinProbabilityBySystemWinState()
    {
        float ret = 1;
        switch (systemWinState)
        {
            case SystemWinState.BigOut:
                ret = 0f;
                break;
            case SystemWinState.Out:
                // In Out the balance lies between s_Outlevel[1] and 0, so the chance falls below
                // 0.5. With coint 100, -250 / -500 gives 0.25.
                ret = slotSystemWinCount * 1f / s_Outlevel[1];
                ret = 0.5f * (1- ret);
                break;
            case SystemWinState.Stand:
                ret = 0.5f;
                break;
            case SystemWinState.Win:
                // In Win the balance lies between s_Outlevel[3] and s_Outlevel[4], giving 0.75 up
                // to below 1. With coint 100, 600 / 1000 gives 0.8.
                ret = slotSystemWinCount * 1f / s_Outlevel[4];
                ret = 0.5f * (1 + ret);
                break;
            case SystemWinState.BigWin:
                ret = 1f;
                break;
        }
        return ret;
    }

    //Rate设置
    private static float GetNowWinProbability()
    {
        float ret = 1;
        float plc = 0 ;
        float plsys = 0;

        plc = GetWinProbabilityByPlayerCoinWinState();
        plsys = GetWinProbabilityBySystemWinState();
        // The player state weighs 0.7 and the system state 0.3: Add with BigOut gives 0.56.
        ret = plc *0.7f + plsys * 0.3f;
        return ret;
    }

    #endregion

    #region  static property

    /// <summary>
    /// 背板的系统信用记录
    /// </summary>
    public static int slotSystemWinCount
    {
        // Each read and write goes through PlayerPrefs, and a missing key reads as 0.
        get { return PlayerPrefs.GetInt(slotSystemWinCountKey, 0);}
        set { PlayerPrefs.SetInt(slotSystemWinCountKey, value);}
    }

    /// <summary>
    /// 记录玩家变化阶段时间
    /// </summary>
    public static int playerChangeCoinWinStateTimes
    {
        get { return PlayerPrefs.GetInt(playerChangeCoinWinStateTimesKey, 0); }
        set { PlayerPrefs.SetInt(playerChangeCoinWinStateTimesKey, value); }
    }

    /// <summary>
    /// 玩家的赢分状态
    /// </summary>
    public static PlayerCoinWinState playerCoinWinState
    {
        get {
            int value = PlayerPrefs.GetInt(playerCoinWinStateKey, 0);
            return (PlayerCoinWinState)value; }
        // Every assignment, even of the same state, records DateTime.Now.
        set { playerCoinWinStateLastChangeTime = DateTime.Now; PlayerPrefs.SetInt(playerCoinWinStateKey, (int)value); }
    }

    public static DateTime playerCoinWinStateLastChangeTime
    {
        get { 
            // Stored as a string of ticks; a missing key reads as the current time.
            string lastChangeTimeStr = PlayerPrefs.GetString(playerCoinWinStateLastChangeTimeKey, DateTime.Now.Ticks.ToString());
            return new DateTime(long.Parse(lastChangeTimeStr));
        }
        set { PlayerPrefs.SetString(playerCoinWinStateLastChangeTimeKey, value.Ticks.ToString()); }
    }

    static string slotsSystemOutLevelData
    {
        get { return PlayerPrefs.GetString(slotsSystemOutLelvelkey, string.Empty);}
        set { PlayerPrefs.SetString(slotsSystemOutLelvelkey, value);}
    }
    #endregion
}
