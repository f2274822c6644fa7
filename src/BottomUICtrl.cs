/*
 * Drives the bottom control bar of a slot machine screen. Awake finds its buttons and labels under
 * "Content" and wires the click handlers. Start fills the labels and subscribes to
 * SlotsMachineCtrl events, so button states and labels follow spin, auto-spin and free-spin
 * progress. The bet is an index into PriteSlotPlayerDataMannager.yazhuBetLevel, and UpdateUI
 * writes the chosen entry into the shared perBit. Amounts are kept in coins and are divided by
 * coinToDiamonTimes for display when the payout type is diamonds. Update raises the shared jackpot
 * count about once a second.
 */
using UnityEngine;
using UnityEngine.UI;
using DragonLianji.Game;

public class BottomUICtrl : MonoBehaviour {


    /// <summary>
    /// Each control is found by child path in Awake, so every path must exist under this transform
    /// or Awake throws before any listener is added.
    /// </summary>
    private Button m_EarnCoinsBtn;
    private Button m_PlayTableBtn;
    private Button m_AddBetBtn;
    private Button m_ReduceBetBtn;
    private Button m_SpinBtn;
    protected Button m_AutoSpinBtn;
    private Button m_DoubleGameBtn;
    /// <summary>
    /// Panel shown during auto spin. Its own Button stops auto spin, and its "Times" child shows
    /// the remaining count.
    /// </summary>
    protected GameObject m_AutoTimes;
    private Text m_AutoTimesText;
    /// <summary>
    /// Free-spin counter panel. It is toggled by the free-spin start and finish events and is the
    /// target that FlyFreeSpin moves icon clones to.
    /// </summary>
    private GameObject m_FreeSpinTimes;
    private Text m_FreeSpinText;
    private Text m_PerBetText;
    private Text m_TotalBetText;
    private Text m_PlayerWinText;
    private Text m_JackpotCount;

    /// <summary>
    /// Index into yazhuBetLevel. UpdateUI indexes the array with it, so every value stored here
    /// must lie in 0..Length-1.
    /// </summary>
    private int m_NowPerBetLevel;
    /// <summary>
    /// Seconds accumulated toward the next jackpot tick in Update.
    /// </summary>
    private float m_TempUseTime = 0f;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened bar is the one other code reaches.
    /// </summary>
    public static BottomUICtrl instance = null;

    public Transform freeSpinTime
    {
        get
        {
            return m_FreeSpinTimes.transform;
        }
    }

    private void Awake()
    {
        instance = this;
        m_EarnCoinsBtn = transform.Find("Content/EarnCoins").GetComponent<Button>();
        m_PlayTableBtn = transform.Find("Content/PlayTable").GetComponent<Button>();
        m_AddBetBtn = transform.Find("Content/AddBet").GetComponent<Button>();
        m_ReduceBetBtn = transform.Find("Content/ReduceBet").GetComponent<Button>();
        m_SpinBtn = transform.Find("Content/Spin").GetComponent<Button>();
        m_AutoSpinBtn = transform.Find("Content/AutoSpin").GetComponent<Button>();
        m_DoubleGameBtn = transform.Find("Content/Double").GetComponent<Button>();
        m_FreeSpinTimes = transform.Find("Content/FreeSpin").gameObject;
        m_AutoTimes = transform.Find("Content/AutoSpinTimes").gameObject;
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
        m_SpinBtn.GetComponent<HoldEventListener>().onHoldTimeEnough.AddListener(OnSpinHold);
    }

    /// <summary>
    /// InitUI runs before the subscriptions. SlotsMachineCtrl.instance must already be set here, or
    /// adding the listeners throws.
    /// </summary>
    void Start()
    {
        InitUI();
        AddSlotsMachineEvent();
    }

    private void OnDestroy()
    {
        RemoveSlotsMachineEvent();
    }

    private void AddSlotsMachineEvent()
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
    /// Skips removal when the slots machine instance is null, so destroying this bar after the
    /// machine does not throw.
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

    /// <summary>
    /// While auto spin runs, the spin and bet buttons are disabled and the spin button is swapped
    /// for the auto-spin stop button.
    /// </summary>
    private void OnAutoSpinStart()
    {
        Interactable(false);
        m_SpinBtn.gameObject.SetActive(false);
        m_AutoSpinBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Controls are re-enabled only when gameState is not None. The button swap back to Spin
    /// happens in every case.
    /// </summary>
    protected virtual void OnAutoSpinFinish()
    {
        PriteSlotPlayerDataMannager.autoIsMaxBet = false;
        if (PriteSlotPlayerDataMannager.gameState != GameState.None)
        {
            Interactable(true);
        }
        m_SpinBtn.gameObject.SetActive(true);
        m_AutoSpinBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called on each auto respin to refresh the remaining count. The free-spin counter is
    /// refreshed only while the machine is in the Free state.
    /// </summary>
    private void OnAutoSpinReSpin()
    {
        m_AutoTimesText.text = PriteSlotPlayerDataMannager.autoSpinTime.ToString();
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.Free)
        {
            m_FreeSpinText.text = PriteSlotPlayerDataMannager.slotFreeSpinTime.ToString();
        }
    }

    /// <summary>
    /// The auto-spin button is disabled only in Normal operation. Outside Normal its state is left
    /// as it was.
    /// </summary>
    private void OnSlotsStartSpin()
    {
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionSate.Normal)
        {
            m_AutoSpinBtn.interactable = false;
        }
        Interactable(false);
        m_DoubleGameBtn.interactable = false;
    }

    /// <summary>
    /// Spin and bet controls return only in Normal operation. A positive current win enables the
    /// double game and plays its animation. In diamond mode, a win of 2500 with coinToDiamonTimes
    /// 100 shows the integer part 25, followed by whatever GetMoneyFloatUnit appends for the same
    /// quotient.
    /// </summary>
    private void OnSlotsFinishSpin()
    {
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionSate.Normal)
        {
            Interactable(true);
            m_AutoSpinBtn.interactable = true;
        }

        if (PriteSlotPlayerDataMannager.playerNowBreauWinCount > 0)
        {
            m_DoubleGameBtn.interactable = true;
            m_DoubleGameBtn.GetComponent<Animation>().Play();
        }

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerNowBreauWinCount, ',');
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',') + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1);
        }
    }

    /// <summary>
    /// Repeats the win-label formatting of OnSlotsFinishSpin when a scroll finishes, without
    /// touching any button.
    /// </summary>
    private void OnSlotFreeScrollFinsh()
    {
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerNowBreauWinCount, ',');
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',') + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1);
        }
    }

    private void OnSlotFreeSpinFinish()
    {
        m_FreeSpinTimes.SetActive(false);
    }

    private void OnSlotFreeSpinStart()
    {
        m_FreeSpinTimes.SetActive(true);
    }

    /// <summary>
    /// Covers only spin, add-bet and reduce-bet. Callers set the auto-spin and double buttons
    /// separately.
    /// </summary>
    protected virtual void Interactable(bool isTrue)
    {
        m_SpinBtn.interactable = isTrue;
        m_AddBetBtn.interactable = isTrue;
        m_ReduceBetBtn.interactable = isTrue;
    }

    /// <summary>
    /// The starting bet level comes from the balance divided by 600. For example, 60000 coins
    /// passes 100 to GetYaZhuBetLevel, and diamonds are first converted with coinToDiamonTimes. A
    /// saved lastYaZhuLevel other than -1 overrides that choice.
    /// </summary>
    public void InitUI()
    {
        m_DoubleGameBtn.interactable = false;
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerCoinCount / 600));
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount * PriteSlotPlayerDataMannager.coinToDiamonTimes / 600));
        }

        if (PlayerGlobalData.lastYaZhuLevel != -1)
        {
            m_NowPerBetLevel = PlayerGlobalData.lastYaZhuLevel;
        }

        m_PlayerWinText.text = "0";
        // A zero jackpot is seeded with a random value between GetJackPotStart() and twice that.
        if (PriteSlotPlayerDataMannager.playerJackPotCoinCount == 0)
        {
            PriteSlotPlayerDataMannager.playerJackPotCoinCount = Random.Range(PriteSlotPlayerDataMannager.GetJackPotStart(), PriteSlotPlayerDataMannager.GetJackPotStart() * 2);
        }
        m_JackpotCount.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerJackPotCoinCount, ',');
        UpdateUI();
    }

    /// <summary>
    /// Stores the selected table entry as perBit. The total bet is perBit times perBitTimes, so
    /// perBit 50 with perBitTimes 20 gives a total of 1000 before formatting.
    /// </summary>
    public void UpdateUI()
    {
        PriteSlotPlayerDataMannager.perBit = PriteSlotPlayerDataMannager.yazhuBetLevel[m_NowPerBetLevel];
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PerBetText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',') + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.perBit / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1);
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',') + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PerBetText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.perBit, ',');
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes, ',');
        }
        // Bet button limits are set only in Normal operation. Otherwise a refresh during a spin
        // would override the disabled state set by Interactable(false).
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionSate.Normal)
        {
            m_AddBetBtn.interactable = m_NowPerBetLevel < PriteSlotPlayerDataMannager.yazhuBetLevel.Length - 1;
            m_ReduceBetBtn.interactable = m_NowPerBetLevel > 0;
        }
    }

    /// <summary>
    /// Clicking the earn-coins button has no effect.
    /// </summary>
    private void OnClickEarnCoinBtn()
    {
    }

    private void OnClickPlayTableBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        SingleObject<UIManager>.instance.OpenUI(UIType.PrivateSlotPayTableUI);
    }

    /// <summary>
    /// The level is clamped at the top of the table and is saved to lastYaZhuLevel even when it did
    /// not change, so the next InitUI restores it.
    /// </summary>
    private void OnClickAddBetBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        if (m_NowPerBetLevel < PriteSlotPlayerDataMannager.yazhuBetLevel.Length - 1)
        {
            m_NowPerBetLevel++;
        }
        PlayerGlobalData.lastYaZhuLevel = m_NowPerBetLevel;
        UpdateUI();
    }

    /// <summary>
    /// Mirrors OnClickAddBetBtn, clamping at level 0.
    /// </summary>
    private void OnClickReduceBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        if (m_NowPerBetLevel > 0)
        {
            m_NowPerBetLevel--;
        }
        PlayerGlobalData.lastYaZhuLevel = m_NowPerBetLevel;
        UpdateUI();
    }

    private void OnClickAutoSpinBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        SlotsMachineCtrl.instance.StopAutoSpin();
    }

    /// <summary>
    /// A long press starts auto spin with a count of 100000.
    /// </summary>
    private void OnSpinHold()
    {
        SlotsMachineCtrl.instance.StartAutoSpin(100000);
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_start_atuospin);
    }

    private void OnClickStopAutoSpin()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        SlotsMachineCtrl.instance.StopAutoSpin();
    }

    /// <summary>
    /// Spin is ignored while gameState is None or ShowOtherSaemCountReward, or while the machine is
    /// in the Free state.
    /// </summary>
    protected virtual void OnClickSpinBtn()
    {
        if (PriteSlotPlayerDataMannager.gameState != GameState.None && PriteSlotPlayerDataMannager.gameState != GameState.ShowOtherSaemCountReward && PriteSlotPlayerDataMannager.slotsMachineState != SlotsMachineState.Free)
        {
            SlotsMachineCtrl.instance.StartScrollLine();
        }
    }

    /// <summary>
    /// The button is disabled on click so the double game cannot be opened twice. It is re-enabled
    /// only by a later spin that finishes with a win.
    /// </summary>
    private void OnClickDoubleGameBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        m_DoubleGameBtn.interactable = false;
        SingleObject<UIManager>.instance.OpenUI(UIType.DoubleGameUI);
    }

    /// <summary>
    /// Uses balance/30 instead of 600, so it picks a higher level than InitUI. For example, 60000
    /// coins passes 2000. The coin result is computed first and then replaced in diamond mode.
    /// Unlike the bet buttons, it does not save lastYaZhuLevel.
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

    /// <summary>
    /// Once more than a second has built up, the timer resets to 0 and drops the excess. The
    /// jackpot then grows by the total bet times a random factor from 0.5 to 5, truncated to int. A
    /// total bet of 1000 adds between 500 and 5000 per tick.
    /// </summary>
    void Update()
    {
        m_TempUseTime += Time.deltaTime;
        if (m_TempUseTime > 1)
        {
            m_TempUseTime = 0;
            PriteSlotPlayerDataMannager.playerJackPotCoinCount += (int)(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * Random.Range(0.5f, 5));
            m_JackpotCount.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerJackPotCoinCount, ',');
        }
    }

    /// <summary>
    /// Duration in seconds of the icon tweens, and also the delay before the clones are removed.
    /// </summary>
    float flyObjUseTime = 1f;

    /// <summary>
    /// Clones each icon under this bar at the icon's world position, then tweens it to half scale
    /// toward the free-spin counter. The same delay later destroys the clones and invokes the
    /// optional callback. An empty array still runs the callback after the delay.
    /// </summary>
    public void FlyFreeSpin(SlotItemCtrl[] freeIcons, UnityEngine.Events.UnityAction callback = null)
    {
        GameObject[] temps = new GameObject[freeIcons.Length];
        for (int i = 0; i < freeIcons.Length; i++)
        {
            temps[i] = Instantiate(freeIcons[i].gameObject);
            temps[i].transform.SetParent(transform, false);
            temps[i].transform.position = freeIcons[i].transform.position;
            iTween.LinerScaleTo(temps[i], new Vector3(.5f, .5f, .5f), flyObjUseTime);
            iTween.LinerMoveTo(temps[i], m_FreeSpinTimes.transform.position, flyObjUseTime);
        }

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            if (temps == null)
            {
                return;
            }
            for (int i = 0; i < temps.Length; i++)
            {
                Destroy(temps[i]);
            }
            callback?.Invoke();
        }, flyObjUseTime);
    }
}
