/*
 * Drives the slot machine's bottom bar: the bet, spin, auto-spin, double-game, pay table and
 * win/jackpot displays. Awake caches every control under "Content" and wires the click handlers.
 * Start sets up the bet level and jackpot and subscribes to SlotsMachineCtrl.instance events, so
 * that instance must exist by then, and OnDestroy unsubscribes. Spin and auto-spin events switch
 * the buttons on and off. The chosen bet level is written into the shared static perBit through
 * UpdateUI. Update grows the jackpot about once a second from the current total bet.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivateBottomUICtrl : MonoBehaviour
{

    /// <summary>
    /// Set in Awake so other objects can reach the bar; the last one to wake wins.
    /// </summary>
    public static PrivateBottomUICtrl instance = null;

    private Button m_EarnCoinsBtn;
    private Button m_PlayTableBtn;
    private Button m_AddBetBtn;
    private Button m_ReduceBetBtn;
    private Button m_SpinBtn;
    protected Button m_AutoSpinBtn;
    private Button m_DoubleGameBtn;

    protected GameObject m_AutoTimes;
    private Text m_AutoTimesText;
    private GameObject m_FreeSpinTimes;
    private Text m_FreeSpinText;
    private Text m_PerBetText;
    private Text m_TotalBetText;
    private Text m_PlayerWinText;
    private Text m_JackpotCount;

    /// <summary>
    /// Index into PriteSlotPlayerDataMannager.yazhuBetLevel; UpdateUI reads that array with it, so
    /// it must stay between 0 and Length - 1.
    /// </summary>
    private int m_NowPerBetLevel;

    /// <summary>
    /// Seconds accumulated since the last jackpot increase in Update.
    /// </summary>
    private float m_TempUseTime;

    /// <summary>
    /// Exposes the free-spin counter object's transform.
    /// </summary>
    public Transform freeSpinTime
    {
        get { return m_FreeSpinTimes.transform; }
    }

    void Awake()
    {
        instance = this;

        m_EarnCoinsBtn = transform.Find("Content/EarnCoins").GetComponent<Button>();//左侧信息栏
        m_PlayTableBtn = transform.Find("Content/PlayTable").GetComponent<Button>();//游戏玩法表
        m_AddBetBtn = transform.Find("Content/AddBet").GetComponent<Button>();//增加桌台费
        m_ReduceBetBtn = transform.Find("Content/ReduceBet").GetComponent<Button>();//减少桌台费
        m_SpinBtn = transform.Find("Content/Spin").GetComponent<Button>();//转轮按钮
        m_AutoSpinBtn = transform.Find("Content/AutoSpin").GetComponent<Button>();//自动转轮
        m_DoubleGameBtn = transform.Find("Content/Double").GetComponent<Button>();//双倍转轮

        m_FreeSpinTimes = transform.Find("Content/FreeSpin").gameObject;
        m_AutoTimes = transform.Find("Content/AutoSpinTimes").gameObject;
        // The auto-spin counter is itself a button, so tapping it during auto-spin stops it.
        m_AutoTimes.transform.GetComponent<Button>().onClick.AddListener(OnClickStopAutoSpin);
        m_PerBetText = transform.Find("Content/PerBet").GetComponent<Text>();
        m_TotalBetText = transform.Find("Content/TotalBet").GetComponent<Text>();
        m_PlayerWinText = transform.Find("Content/PlayerWin").GetComponent<Text>();
        m_AutoTimesText = transform.Find("Content/AutoSpinTimes/Times").GetComponent<Text>();
        m_FreeSpinText = transform.Find("Content/FreeSpin/Times").GetComponent<Text>();
        m_JackpotCount = transform.Find("Content/Jackpot").GetComponent<Text>();

        m_EarnCoinsBtn.onClick.AddListener(OnClickEarnCoinBtn);
        m_PlayTableBtn.onClick.AddListener(OnClickPlayTableBtn);
        m_AddBetBtn.onClick.AddListener(OnClickAddBetBtn);
        m_ReduceBetBtn.onClick.AddListener(OnClickReduceBtn);
        m_SpinBtn.onClick.AddListener(OnClickSpinBtn);
        m_AutoSpinBtn.onClick.AddListener(OnClickAutoSpinBtn);
        m_DoubleGameBtn.onClick.AddListener(OnClickDoubleGameBtn);
    }

    // Use this for initialization
    void Start()
    {
        InitUI();
        AddSlotsMachineEvent();
    }

    void OnDestroy()
    {
        RemoveSlotsMachineEvent();
    }

    private void AddSlotsMachineEvent()//添加自动转轮与转轮时间
    {
        SlotsMachineCtrl.instance.onAutoSpinStart.AddListener(OnAutoSpinStart);
        SlotsMachineCtrl.instance.onAutoSpinFinish.AddListener(OnAutoSpinFinish);
        SlotsMachineCtrl.instance.onAutoSpinReSpin.AddListener(OnAutoSpinReSpin);
        SlotsMachineCtrl.instance.onSlotsStartSpin.AddListener(OnSlotsStartSpin);
        SlotsMachineCtrl.instance.onSLotsFinishSpin.AddListener(OnSlotsFinishSpin);
        SlotsMachineCtrl.instance.onSLotFreeFinish.AddListener(OnSlotFreeSpinFinish);
        SlotsMachineCtrl.instance.onSlotFressSatart.AddListener(OnSlotFreeSpinStart);
        SlotsMachineCtrl.instance.onSlotScrollFinish.AddListener(OnSlotFreeScrollFinsh);
    }

    /// <summary>
    /// The machine instance may already be gone when this bar is destroyed, in which case there is
    /// nothing to unsubscribe from.
    /// </summary>
    private void RemoveSlotsMachineEvent()
    {
        if (SlotsMachineCtrl.instance == null)
        {
            return;
        }
        SlotsMachineCtrl.instance.onAutoSpinStart.RemoveListener(OnAutoSpinStart);
        SlotsMachineCtrl.instance.onAutoSpinFinish.RemoveListener(OnAutoSpinFinish);
        SlotsMachineCtrl.instance.onAutoSpinReSpin.RemoveListener(OnAutoSpinReSpin);
        SlotsMachineCtrl.instance.onSlotsStartSpin.RemoveListener(OnSlotsStartSpin);
        SlotsMachineCtrl.instance.onSLotsFinishSpin.RemoveListener(OnSlotsFinishSpin);
        SlotsMachineCtrl.instance.onSLotFreeFinish.RemoveListener(OnSlotFreeSpinFinish);
        SlotsMachineCtrl.instance.onSlotFressSatart.RemoveListener(OnSlotFreeSpinStart);
        SlotsMachineCtrl.instance.onSlotScrollFinish.RemoveListener(OnSlotFreeScrollFinsh);
    }

    void OnAutoSpinStart()//自动转开始
    {
        Interactable(false);

        m_AutoTimes.SetActive(true);
        // Stays disabled until OnAutoSpinFinish, so a second auto-spin cannot be started while one
        // is running.
        m_AutoSpinBtn.interactable = false;
    }

    protected virtual void OnAutoSpinFinish()
    {
        // Clears the auto max-bet flag so the next auto-spin starts without it.
        PriteSlotPlayerDataMannager.autoIsMaxBet = false;
        // While every item is lit up, the spin and bet buttons stay locked even though auto-spin
        // has ended.
        if (PriteSlotPlayerDataMannager.gameState != GameState.LightAllItem)
        {
            Interactable(true);
        }

        m_AutoTimes.SetActive(false);
        m_AutoSpinBtn.interactable = true;
    }

    void OnAutoSpinReSpin()
    {
        m_AutoTimesText.text = PriteSlotPlayerDataMannager.autoSpinTime.ToString();
        // The free-spin counter is refreshed only in the FreeNormal machine state; in other states
        // its text is left as it was.
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.FreeNormal)
        {
            m_FreeSpinText.text = PriteSlotPlayerDataMannager.slotFreeSpinTime.ToString();
        }
    }

    void OnSlotsStartSpin()//点击开始转动下方所有按钮不能交互
    {
        // The auto-spin button is locked only for a base spin; in other operation states it keeps
        // its current state.
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.BaseSpin)
        {
            m_AutoSpinBtn.interactable = false;
        }
        Interactable(false);
        // Locked here and re-enabled in OnSlotsFinishSpin only if the spin paid something.
        m_DoubleGameBtn.interactable = false;
    }

    void OnSlotsFinishSpin()//拉杆转动结束师
    {
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.BaseSpin)//当拉杆转动结束时，按钮可以正常点击
        {
            Interactable(true);
            m_AutoSpinBtn.interactable = true;
        }

        // A zero win leaves the double button disabled from OnSlotsStartSpin; a positive win
        // enables it and plays its Animation component.
        if (PriteSlotPlayerDataMannager.playerNowBreauWinCount > 0)//可以双倍游戏时，播放动画闪烁
        {
            m_DoubleGameBtn.interactable = true;
            m_DoubleGameBtn.GetComponent<Animation>().Play();
        }

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)//当拉杆转动结束时，将玩家获得金币显示在UI
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerNowBreauWinCount);
        }
        // In diamond mode the coin win is divided by coinToDiamonTimes. The floored whole part
        // goes to GetMonoyString, and the unfloored quotient goes to GetMoneyFloatUnit for the
        // suffix.
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes))
                + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes);
        }
    }

    void OnSlotFreeScrollFinsh()//当免费转动开始后，UI显示取与转动时相同
    {
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerNowBreauWinCount);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes))
                + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes);
        }
    }

    void OnSlotFreeSpinFinish()//免费转动模式结束
    {
        m_FreeSpinTimes.SetActive(false);
    }

    void OnSlotFreeSpinStart()//免费转动开始
    {
        m_FreeSpinTimes.SetActive(true);
    }

    /// <summary>
    /// Sets spin, add-bet and reduce-bet to the same value without the bet-level bounds that
    /// UpdateUI applies; the double and auto-spin buttons are handled by the callers.
    /// </summary>
    protected virtual void Interactable(bool isTrue)
    {
        m_SpinBtn.interactable = isTrue;
        m_AddBetBtn.interactable = isTrue;
        m_ReduceBetBtn.interactable = isTrue;
    }

    /// <summary>
    /// Picks the starting bet level, resets the win display, seeds the jackpot if it is zero, then
    /// calls UpdateUI to publish perBit.
    /// </summary>
    public void InitUI()
    {
        m_DoubleGameBtn.interactable = false;

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            // The coin balance divided by 600 and floored is passed to GetYaZhuBetLevel, and its
            // result becomes the level; for example 6000 coins passes 10.
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerCoinCount / 600));//随着金币数量，玩家可选择的下注额就越多
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            // Diamonds are first converted to coins by multiplying by coinToDiamonTimes, then go
            // through the same divide-by-600 rule as coins.
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount * PriteSlotPlayerDataMannager.coinToDiamonTimes / 600f));
        }

        // A saved level from an earlier bet change takes precedence over the balance-based level;
        // -1 means none is saved.
        if (PlayerGlobalData.lastYaZhuLevel != -1)
        {
            m_NowPerBetLevel = PlayerGlobalData.lastYaZhuLevel;////保存玩家下注额级别，以便下一次进入时不必重新选择
        }
        m_PlayerWinText.text = "0";//当玩家进入时，显示赢的钱币为0

        if (PriteSlotPlayerDataMannager.playerJackPotCoinCount == 0)//玩家jackpot游戏中jackpot数量要初始化
        {
            // Seeds the jackpot with a random value between GetJackPotStart and twice that value,
            // so it is never shown as zero.
            PriteSlotPlayerDataMannager.playerJackPotCoinCount = Random.Range(PriteSlotPlayerDataMannager.GetJackPotStart(), PriteSlotPlayerDataMannager.GetJackPotStart() * 2);
        }
        m_JackpotCount.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerJackPotCoinCount);

        UpdateUI();
    }

    public void UpdateUI()//记录玩家下注额，并更新游戏
    {
        // Writes the bet for the current level into the shared perBit, which the jackpot growth in
        // Update and other users of the data manager read.
        PriteSlotPlayerDataMannager.perBit = PriteSlotPlayerDataMannager.yazhuBetLevel[m_NowPerBetLevel];
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PerBetText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit / PriteSlotPlayerDataMannager.coinToDiamonTimes))
                + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.perBit / PriteSlotPlayerDataMannager.coinToDiamonTimes);
            // The total bet is perBit times perBitTimes, shown in diamonds by dividing by
            // coinToDiamonTimes; in coin mode perBit 100 with perBitTimes 20 shows 2000.
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes))
                + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PerBetText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.perBit);
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes);
        }

        // Outside a base spin the bet buttons keep whatever state Interactable last gave them.
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.BaseSpin)//当基本转动游戏时
        {
            // With five levels, level 4 disables add and level 0 disables reduce.
            m_AddBetBtn.interactable = m_NowPerBetLevel < PriteSlotPlayerDataMannager.yazhuBetLevel.Length - 1;//当玩家下注额在可选范围内,增加按钮可以点击
            m_ReduceBetBtn.interactable = m_NowPerBetLevel > 0;//当玩家下注额在可选范围内，减少按钮可以点击
        }
    }

    void OnClickEarnCoinBtn()//点击赚金币
    {
    }

    void OnClickPlayTableBtn()//点击游戏玩法表
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        SingleObject<UIManager>.instance.OpenUI(UIType.PrivateSlotPayTableUI);
    }

    void OnClickAddBetBtn()//增加下注额
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        if (m_NowPerBetLevel < PriteSlotPlayerDataMannager.yazhuBetLevel.Length - 1)
        {
            m_NowPerBetLevel++;
        }

        // Saved even when the level did not change at a bound, so InitUI restores it the next time
        // the bar starts.
        PlayerGlobalData.lastYaZhuLevel = m_NowPerBetLevel;

        UpdateUI();
    }

    void OnClickReduceBtn()//减少下注额
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        if (m_NowPerBetLevel > 0)
        {
            m_NowPerBetLevel--;
        }

        PlayerGlobalData.lastYaZhuLevel = m_NowPerBetLevel;

        UpdateUI();
    }

    void OnClickAutoSpinBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        PrivateToolsUICtrl.instance.ShowAutoSpinSelect();
    }

    void OnClickStopAutoSpin()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        SlotsMachineCtrl.instance.StopAutoSpin();
    }

    protected virtual void OnClickSpinBtn()
    {
        // Spinning is ignored while all items are lit, while another same-count reward is shown,
        // or during normal free spins.
        if (PriteSlotPlayerDataMannager.gameState != GameState.LightAllItem
            && PriteSlotPlayerDataMannager.gameState != GameState.ShowOtherSaemCountReward
            && PriteSlotPlayerDataMannager.slotsMachineState != SlotsMachineState.FreeNormal)
        {
            SlotsMachineCtrl.instance.StartScrollLine();
        }
    }

    void OnClickDoubleGameBtn()//双倍游戏被点击
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        m_DoubleGameBtn.interactable = false;
        SingleObject<UIManager>.instance.OpenUI(UIType.DoubleGameUI);
    }

    /// <summary>
    /// Like InitUI's balance rule but divides by 30 instead of 600, so the chosen level is higher;
    /// for example 6000 coins passes 200. The coin result is computed first and replaced in diamond
    /// mode. lastYaZhuLevel is not updated here.
    /// </summary>
    public void SetMaxBet()
    {
        m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerCoinCount / 30));
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount * PriteSlotPlayerDataMannager.coinToDiamonTimes / 30));
        }
        UpdateUI();
    }

    void Update()//jackpot的数量每秒在原有的基础上随机增长
    {
        m_TempUseTime += Time.deltaTime;
        // Resetting to 0 instead of subtracting 1 drops the overshoot, so increases come slightly
        // more than a second apart.
        if (m_TempUseTime > 1.0f)
        {
            m_TempUseTime = 0;
            // Adds between 0.5 and 5 times the total bet, truncated; with a total bet of 2000 that
            // is between 1000 and 10000.
            PriteSlotPlayerDataMannager.playerJackPotCoinCount += (int)(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * Random.Range(0.5f, 5.0f));
            m_JackpotCount.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerJackPotCoinCount);
        }
    }
}
