/*
 * Drives the slot machine's bottom control bar: it finds its buttons and labels by child path,
 * wires them to bet, spin, auto-spin, pay-table and double-game actions, and keeps the bet, win
 * and jackpot labels in step with the shared PriteSlotPlayerDataMannager state. Bet changes move
 * an index into yazhuBetLevel, and UpdateUI writes the matching per-line bet back into perBit for
 * the machine to use. Events from ClassSlotMachineCtrl.instance are hooked in Start and unhooked
 * in OnDestroy, and they switch controls on and off as spins and auto-spins begin and end. Update
 * grows the shown jackpot once a second, and FlyFreeSpin animates copies of free-spin icons into
 * the free-spin counter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class ClassSlostBottomUICtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several bars exist, the one whose Awake ran last is the one reached
    /// through this field.
    /// </summary>
    public static ClassSlostBottomUICtrl instance = null;

    Button m_EarnCoinsBtn;
    Button m_PlayTableBtn;
    Button m_AddBetBtn;
    Button m_ReduceBetBtn;
    Button m_SpinBtn;
    protected Button m_AutoSpinBtn;
    Button m_DoubleGameBtn;
    Button m_MaxBetBtn;

    protected GameObject m_StopAutoSpin;

    Text m_AutoTimesText;
    GameObject m_FreeSpinTimes;
    Text m_FreeSpinText;

    Text m_PerBetText;
    Text m_TotalBetText;
    Text m_PlayerWinText;
    Text m_JackpotCount;

    /// <summary>
    /// Duration in seconds of the fly animation in FlyFreeSpin; the cleanup there is scheduled
    /// after the same delay, so the clones are removed once their tween should be over.
    /// </summary>
    float flyObjUseTime = 1;

    /// <summary>
    /// World anchor that flown free-spin icons head for; it is only valid after Awake has run.
    /// </summary>
    public Transform freeSpinTime { get { return m_FreeSpinTimes.transform; } }

    private void Awake()
    {
        instance = this;
        // Every lookup depends on the exact child hierarchy under "Content"; if a path is missing,
        // Find returns null and the GetComponent call throws.
        m_EarnCoinsBtn = transform.Find("Content/EarnCoins").GetComponent<Button>();
        m_PlayTableBtn = transform.Find("Content/PlayTable").GetComponent<Button>();
        m_AddBetBtn = transform.Find("Content/AddBet").GetComponent<Button>();
        m_ReduceBetBtn = transform.Find("Content/ReduceBet").GetComponent<Button>();
        m_SpinBtn = transform.Find("Content/Spin").GetComponent<Button>();
        m_AutoSpinBtn = transform.Find("Content/AutoSpin").GetComponent<Button>();
        m_DoubleGameBtn = transform.Find("Content/Double").GetComponent<Button>();
        m_MaxBetBtn = transform.Find("Content/MaxBet").GetComponent<Button>();

        m_FreeSpinTimes = transform.Find("Content/FreeSpin").gameObject;

        m_StopAutoSpin = transform.Find("Content/StopAutoSpin").gameObject;
        // The stop button is only kept as a GameObject because its visibility is toggled against
        // the auto-spin button, so its click is wired here directly.
        m_StopAutoSpin.transform.GetComponent<Button>().onClick.AddListener(OnClickStopAutoSpin);

        m_PerBetText = transform.Find("Content/PerBet").GetComponent<Text>();
        m_TotalBetText = transform.Find("Content/TotalBet").GetComponent<Text>();
        m_PlayerWinText = transform.Find("Content/PlayerWin").GetComponent<Text>();
        m_AutoTimesText = transform.Find("Content/StopAutoSpin/Times").GetComponent<Text>();
        m_FreeSpinText = transform.Find("Content/FreeSpin/Times").GetComponent<Text>();
        m_JackpotCount = transform.Find("Content/Jackpot").GetComponent<Text>();

        m_EarnCoinsBtn.onClick.AddListener(OnClickEarnCoinBtn);
        m_PlayTableBtn.onClick.AddListener(OnClickPlayTableBtn);
        m_AddBetBtn.onClick.AddListener(OnClickAddBetBtn);
        m_ReduceBetBtn.onClick.AddListener(OnClickReduceBtn);
        m_SpinBtn.onClick.AddListener(OnClickSpinBtn);
        // The spin button must also carry a HoldEventListener; a long press starts auto-spin
        // through OnSpinHold while a short click still goes to OnClickSpinBtn.
        m_SpinBtn.GetComponent<HoldEventListener>().onHoldTimeEnough.AddListener(OnSpinHold);
        m_AutoSpinBtn.onClick.AddListener(OnClickAutoSpinBtn);
        m_DoubleGameBtn.onClick.AddListener(OnClickDoubleGameBtn);
        m_MaxBetBtn.onClick.AddListener(OnClickMaxBetBtn);
    }

    private void Start()
    {
        // InitUI picks the starting bet level and writes perBit, so it runs before the machine
        // events are hooked.
        InitUI();
        AddSlotsMachineEvent();
    }

    private void OnDestroy()
    {
        RemoveSlotsMachineEvent();
    }

    void AddSlotsMachineEvent()
    {
        // With no machine instance at Start nothing is subscribed, and the bar will not react to
        // spins at all.
        if (ClassSlotMachineCtrl.instance == null)
            return;

        ClassSlotMachineCtrl.instance.onAutoSpinStart.AddListener(OnAutoSpinStart);
        ClassSlotMachineCtrl.instance.onAutoSpinFinish.AddListener(OnAutoSpinFinish);
        ClassSlotMachineCtrl.instance.onAutoSpinReSpin.AddListener(OnAutoSpinReSpin);
        ClassSlotMachineCtrl.instance.onSlotsStartSpin.AddListener(OnSlotsStartSpin);
        ClassSlotMachineCtrl.instance.onSLotsFinishSpin.AddListener(OnSlotsFinishSpin);
        ClassSlotMachineCtrl.instance.onSLotFreeFinish.AddListener(OnSlotFreeSpinFinish);
        ClassSlotMachineCtrl.instance.onSlotFressSatart.AddListener(OnSlotFreeSpinStart);
        ClassSlotMachineCtrl.instance.onSlotScrollFinish.AddListener(OnSlotFreeScrollFinsh);
    }

    /// <summary>
    /// Mirrors AddSlotsMachineEvent listener by listener so the destroyed bar stays out of the
    /// machine's events.
    /// </summary>
    void RemoveSlotsMachineEvent()
    {
        if (ClassSlotMachineCtrl.instance == null)
            return;

        ClassSlotMachineCtrl.instance.onAutoSpinStart.RemoveListener(OnAutoSpinStart);
        ClassSlotMachineCtrl.instance.onAutoSpinFinish.RemoveListener(OnAutoSpinFinish);
        ClassSlotMachineCtrl.instance.onAutoSpinReSpin.RemoveListener(OnAutoSpinReSpin);
        ClassSlotMachineCtrl.instance.onSlotsStartSpin.RemoveListener(OnSlotsStartSpin);
        ClassSlotMachineCtrl.instance.onSLotsFinishSpin.RemoveListener(OnSlotsFinishSpin);
        ClassSlotMachineCtrl.instance.onSLotFreeFinish.RemoveListener(OnSlotFreeSpinFinish);
        ClassSlotMachineCtrl.instance.onSlotFressSatart.RemoveListener(OnSlotFreeSpinStart);
        ClassSlotMachineCtrl.instance.onSlotScrollFinish.RemoveListener(OnSlotFreeScrollFinsh);
    }

    void OnAutoSpinStart()
    {
        Interactable(false);
        // Spin is disabled again explicitly because Interactable is virtual and an override might
        // leave the spin button on.
        m_SpinBtn.interactable = false;
        m_AutoSpinBtn.gameObject.SetActive(false);
        m_StopAutoSpin.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the max-bet flag for auto mode and swaps the stop button back for the auto-spin
    /// button.
    /// </summary>
    protected virtual void OnAutoSpinFinish()
    {
        PriteSlotPlayerDataMannager.autoIsMaxBet = false;

        // Bet and spin controls come back only while a game is in progress; in the NoStart state
        // they stay disabled.
        if (PriteSlotPlayerDataMannager.gameState != GameState.NoStart)
        {
            Interactable(true);
        }

        m_AutoSpinBtn.gameObject.SetActive(true);
        m_StopAutoSpin.gameObject.SetActive(false);
    }

    void OnAutoSpinReSpin()
    {
        // Refreshes the remaining auto-spin count on the stop button after each automatic re-spin,
        // and the free-spin count too while the machine is in free-spin mode.
        m_AutoTimesText.text = PriteSlotPlayerDataMannager.autoSpinTime.ToString();

        if (PriteSlotPlayerDataMannager.slotsMachineState == MachineState.FreeSpin)
        {
            m_FreeSpinText.text = PriteSlotPlayerDataMannager.slotFreeSpinTime.ToString();
        }

    }

    void OnSlotsStartSpin()
    {
        // In a manual spin the auto-spin button is greyed too; during auto-spin it is already
        // hidden behind the stop button.
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameAutoState.NomalSpin)
        {
            m_AutoSpinBtn.interactable = false;
            m_AutoSpinBtn.GetComponent<Image>().color = Color.grey;
        }

        Interactable(false);
        // Double-up is always locked at spin start; OnSlotsFinishSpin unlocks it only when this
        // round won something.
        m_DoubleGameBtn.interactable = false;
    }

    void OnSlotsFinishSpin()
    {
        // Controls are re-enabled only after a manual spin; in auto mode they stay locked until
        // OnAutoSpinFinish.
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameAutoState.NomalSpin)
        {
            Interactable(true);
            m_AutoSpinBtn.interactable = true;
            m_AutoSpinBtn.GetComponent<Image>().color = Color.white;
        }

        if (PriteSlotPlayerDataMannager.playerNowBreauWinCount > 0)
        {
            m_DoubleGameBtn.interactable = true;
            m_DoubleGameBtn.GetComponent<Animation>().Play();
        }

        ShowWinText();
    }

    void OnSlotFreeScrollFinsh()
    {
        ShowWinText();
    }

    /// <summary>
    /// Formats the current round's win with comma groups of three; in diamond mode the coin amount
    /// is first divided by coinToDiamonTimes.
    /// </summary>
    void ShowWinText()
    {
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerNowBreauWinCount, ',', 3);
        }

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            // The whole diamond amount is floored and formatted, then GetMoneyFloatUnit appends
            // text built from the unfloored quotient with 1 as its second argument.
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt((PriteSlotPlayerDataMannager.playerNowBreauWinCount) / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',', 3)
                + PlayerGlobalData.GetMoneyFloatUnit((PriteSlotPlayerDataMannager.playerNowBreauWinCount) / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1);
        }
    }

    void OnSlotFreeSpinFinish()
    {

    }

    void OnSlotFreeSpinStart()
    {

    }

    /// <summary>
    /// Toggles the spin and three bet buttons together and tints them white when active and grey
    /// when not, so disabled buttons look disabled.
    /// </summary>
    protected virtual void Interactable(bool isTrue)
    {
        m_SpinBtn.interactable = isTrue;
        m_AddBetBtn.interactable = isTrue;
        m_ReduceBetBtn.interactable = isTrue;
        m_MaxBetBtn.interactable = isTrue;
        m_SpinBtn.GetComponent<Image>().color = isTrue ? Color.white : Color.grey;
        m_AddBetBtn.GetComponent<Image>().color = isTrue ? Color.white : Color.grey;
        m_ReduceBetBtn.GetComponent<Image>().color = isTrue ? Color.white : Color.grey;
        m_MaxBetBtn.GetComponent<Image>().color = isTrue ? Color.white : Color.grey;
    }

    /// <summary>
    /// Index into PriteSlotPlayerDataMannager.yazhuBetLevel; UpdateUI reads it directly, so it must
    /// stay between 0 and Length - 1.
    /// </summary>
    int m_NowPerBetLevel = 0;
    public void InitUI()
    {
        m_DoubleGameBtn.interactable = false;
        ///initial yazhu level
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            // The starting level comes from the player's funds divided by 600; for example 60000
            // coins passes 100 to GetYaZhuBetLevel. Diamonds are first converted to coins with
            // coinToDiamonTimes.
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel((Mathf.FloorToInt(PlayerGlobalData.PlayerCoinCount / 600)));
        }

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount * PriteSlotPlayerDataMannager.coinToDiamonTimes / 600f));
        }

        // A level the player chose earlier (anything but -1) replaces the one computed from funds.
        if (PlayerGlobalData.lastYaZhuLevel != -1)
        {
            m_NowPerBetLevel = PlayerGlobalData.lastYaZhuLevel;
        }

        m_PlayerWinText.text = "0";

        // A jackpot of 0 counts as unset and is seeded with a random value between
        // GetJackPotStart() and twice that value.
        if (PriteSlotPlayerDataMannager.playerJackPotCoinCount == 0)
        {
            PriteSlotPlayerDataMannager.playerJackPotCoinCount = Random.Range(PriteSlotPlayerDataMannager.GetJackPotStart(), PriteSlotPlayerDataMannager.GetJackPotStart() * 2);
        }
        m_JackpotCount.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerJackPotCoinCount, ',', 3);
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Writes the chosen per-line bet into shared state, so the machine's next spin uses
        // whatever level is shown here.
        PriteSlotPlayerDataMannager.perBit = PriteSlotPlayerDataMannager.yazhuBetLevel[m_NowPerBetLevel];

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PerBetText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',', 3)
                + PlayerGlobalData.GetMoneyFloatUnit(PriteSlotPlayerDataMannager.perBit / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1);
            // Total bet is perBit times perBitTimes; for example perBit 100 and perBitTimes 25
            // show 2,500 in coin mode.
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit *
                PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes),
                ',', 3) + PlayerGlobalData.GetMoneyFloatUnit((PriteSlotPlayerDataMannager.perBit *
                PriteSlotPlayerDataMannager.perBitTimes) / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1);
        }

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PerBetText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.perBit, ',', 3);
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.perBit *
            PriteSlotPlayerDataMannager.perBitTimes, ',', 3);
        }

        // Bet buttons are re-enabled by limit only in manual mode, so Add locks at the top level
        // and Reduce at level 0.
        if (PriteSlotPlayerDataMannager.gameOpretionSate== GameAutoState.NomalSpin)
        {
            m_AddBetBtn.interactable = m_NowPerBetLevel < (PriteSlotPlayerDataMannager.yazhuBetLevel.Length - 1);
            m_ReduceBetBtn.interactable = m_NowPerBetLevel > 0;
        }

    }

    void OnClickEarnCoinBtn()
    {

    }

    void OnClickPlayTableBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        SingleObject<UIManager>.instance.OpenUI(UIType.ClassSlotsPayOutUI);
    }

    /// <summary>
    /// Raises the level by one and stops at the top; the result is saved to lastYaZhuLevel so
    /// InitUI reuses it next time.
    /// </summary>
    void OnClickAddBetBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.bet_raise);
        if (m_NowPerBetLevel < (PriteSlotPlayerDataMannager.yazhuBetLevel.Length - 1))
        {
            m_NowPerBetLevel++;
        }
        PlayerGlobalData.lastYaZhuLevel = m_NowPerBetLevel;
        UpdateUI();
    }

    /// <summary>
    /// Lowers the level by one and stops at 0, saving the choice the same way as OnClickAddBetBtn.
    /// </summary>
    void OnClickReduceBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.bet_low);
        if (m_NowPerBetLevel > 0)
        {
            m_NowPerBetLevel--;
        }
        PlayerGlobalData.lastYaZhuLevel = m_NowPerBetLevel;
        UpdateUI();
    }

    /// <summary>
    /// Starts auto-spin with a count of 100000 only from manual mode; in any other state the click
    /// just plays the sound.
    /// </summary>
    void OnClickAutoSpinBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameAutoState.NomalSpin)
        {
            ClassSlotMachineCtrl.instance.StartAutoSpin(100000);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Unlike OnClickAutoSpinBtn, a long press starts auto-spin without checking the current
    /// gameOpretionSate.
    /// </summary>
    void OnSpinHold()
    {
        ClassSlotMachineCtrl.instance.StartAutoSpin(100000);

        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_start_atuospin);
    }

    void OnClickStopAutoSpin()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        ClassSlotMachineCtrl.instance.StopAutoSpin();
    }

    /// <summary>
    /// A spin is started only while a game is running, no same-count reward is being shown and the
    /// machine is not in free-spin mode.
    /// </summary>
    protected virtual void OnClickSpinBtn()
    {
        if (PriteSlotPlayerDataMannager.gameState != GameState.NoStart &&
            PriteSlotPlayerDataMannager.gameState != GameState.ShowOtherSaemCountReward
            && PriteSlotPlayerDataMannager.slotsMachineState != MachineState.FreeSpin)
        {
            ClassSlotMachineCtrl.instance.StartScrollLine();
        }

    }

    void OnClickDoubleGameBtn()
    {
        // The button is disabled before the double-game UI opens, so a second click cannot open it
        // again; it is unlocked only after a later winning spin.
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        m_DoubleGameBtn.interactable = false;
        SingleObject<UIManager>.instance.OpenUI(UIType.DoubleGameUI);
    }

    void OnClickMaxBetBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.bet_max);
        SetMaxBet();
    }

    /// <summary>
    /// Selects a bet level from the player's funds compared against each level's total bet (level
    /// times perBitTimes), converting diamonds to coins in diamond mode.
    /// </summary>
    public void SetMaxBet()
    {
        // The result is used as an index into yazhuBetLevel; -1, returned when no level fits the
        // player's funds, falls back to the lowest level below.
        m_NowPerBetLevel = PriteSlotPlayerDataMannager.yazhuBetLevel.Max((a, b) =>
        {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            {
                return PlayerGlobalData.PlayerDiamonCount * PriteSlotPlayerDataMannager.coinToDiamonTimes > b * PriteSlotPlayerDataMannager.perBitTimes;
            }
            return PlayerGlobalData.PlayerCoinCount > b * PriteSlotPlayerDataMannager.perBitTimes;
        });
        if (m_NowPerBetLevel == -1)
        {
            m_NowPerBetLevel = 0;
        }
        UpdateUI();
    }
    //按钮面板
    //金币增加
    float m_TempUseTime = 0;
    /// <summary>
    /// Accumulates frame time and acts once it passes one second, then resets to 0, dropping any
    /// excess time.
    /// </summary>
    private void Update()
    {
        m_TempUseTime += Time.deltaTime;
        if (m_TempUseTime > 1)
        {
            m_TempUseTime = 0;
            // Jackpot grows by the total bet times a random factor from 0.5 to 5; with perBit 100
            // and perBitTimes 25 that adds between 1250 and 12500 per tick.
            PriteSlotPlayerDataMannager.playerJackPotCoinCount += (int)(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * Random.Range(0.5f, 5f));
            m_JackpotCount.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerJackPotCoinCount, ',', 3);
        }
    }

    /// <summary>
    /// Clones each free-spin icon and tweens it toward the free-spin counter while shrinking it to
    /// half size; after flyObjUseTime the clones are destroyed and the optional callback runs.
    /// </summary>
    public void FlyFreeSpin(SlotItemCtrl[] freeIcons, UnityAction callback = null)
    {
        GameObject[] temps = new GameObject[freeIcons.Length];

        for (int i = 0; i < freeIcons.Length; i++)
        {
            temps[i] = Instantiate(freeIcons[i].gameObject);
            // Parents the clone under the bar so it draws on this canvas, then copies the source
            // icon's world position so the flight starts where the icon is.
            temps[i].transform.SetParent(transform, false);
            temps[i].transform.position = freeIcons[i].transform.position;
            iTween.LinerScaleTo(temps[i], new Vector3(0.5f, 0.5f, 0.5f), flyObjUseTime);
            iTween.LinerMoveTo(temps[i], m_FreeSpinTimes.transform.position, flyObjUseTime);
        }

        // The delayed action captures temps; the clones exist only until this runs, and the
        // callback fires after they are destroyed.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            if (temps == null)
                return;

            for (int i = 0; i < temps.Length; i++)
            {
                Destroy(temps[i]);
            }

            if (callback != null)
            {
                callback();
            }
        }, flyObjUseTime);

    }
}
