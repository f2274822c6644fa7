/*
 * Drives the bottom control bar of a jackpot slot machine screen. Awake caches its buttons and
 * labels by fixed child path and wires the click handlers; Start then picks an initial bet level
 * and subscribes to events on JackpotSlotsMachineCtrl.instance. Those events switch which buttons
 * can be pressed or are visible, and the end of a spin refreshes the win label from
 * PriteSlotPlayerDataMannager. Every bet change goes through UpdateUI, which writes perBit back
 * into that shared data manager before formatting the labels. Update grows the shown jackpot about
 * once per second, and FlyFreeSpin animates copies of free-spin icons toward the free-spin
 * counter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class JackpotBottomUICtrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds whichever instance awoke last; OnDestroy does not reset it.
    /// </summary>
    public static JackpotBottomUICtrl instance = null;
    Button m_EarnCoinsBtn;      //赚取金币按钮
    Button m_PlayTableBtn;      //玩法表按钮
    Button m_AddBetBtn;         //增加下注
    Button m_ReduceBetBtn;      //减少下注
    Button m_SpinBtn;           //单次旋转按钮
    protected Button m_AutoSpinBtn;       //自动旋转按钮
    Button m_DoubleGameBtn;     //双倍游戏按钮
    protected GameObject m_AutoTimes;           //自动旋转
    Text m_AutoTimesText;       //自动旋转次数
    GameObject m_FreeSpinTimes; //免费旋转次数
    Text m_FreeSpinText;        //免费旋转次数文字

    Text m_PerBetText;          // 页面显示用，单次下注额Text
    Text m_TotalBetText;        // 页面显示用，总下注额Text
    Text m_PlayerWinText;       // 玩家赢取的金币数量
    Text m_JackpotCount;        // Jackpot老虎机jackpot数量显示
    /// <summary>
    /// Index into PriteSlotPlayerDataMannager.yazhuBetLevel; the add and reduce handlers keep it
    /// between 0 and Length - 1.
    /// </summary>
    int m_NowPerBetLevel;       // 当前下注级别
    /// <summary>
    /// Collects Time.deltaTime in Update and is set back to 0 once it passes one second.
    /// </summary>
    float m_TempUseTime;        // 用于定时器使用的计时器

    /// <summary>
    /// Length in seconds shared by the scale tween, the move tween and the delayed cleanup in
    /// FlyFreeSpin, so the icon copies are destroyed as they reach the counter.
    /// </summary>
    float flyObjUseTime = 1f;

    /// <summary>
    /// 获取免费次数的位置
    /// </summary>
    public Transform freeSpinTime
    {
        // Gives the free-spin counter's transform, the point that FlyFreeSpin moves icon copies
        // toward.
        get
        {
            return m_FreeSpinTimes.transform;
        }
    }

    /// <summary>
    /// Every path is relative to this object; if a child is missing, Find returns null and the
    /// chained GetComponent call throws here.
    /// </summary>
    void Awake()
    {
        instance = this;
        //获取组件
        m_EarnCoinsBtn = transform.Find("Content/EarnCoins").GetComponent<Button>();
        m_PlayTableBtn = transform.Find("Content/PlayTable").GetComponent<Button>();
        m_AddBetBtn = transform.Find("Content/AddBet").GetComponent<Button>();
        m_ReduceBetBtn = transform.Find("Content/ReduceBet").GetComponent<Button>();
        m_SpinBtn = transform.Find("Content/Spin").GetComponent<Button>();
        m_AutoSpinBtn = transform.Find("Content/AutoSpin").GetComponent<Button>();
        m_DoubleGameBtn = transform.Find("Content/Double").GetComponent<Button>();
        m_FreeSpinTimes = transform.Find("Content/FreeSpin").gameObject;
        m_AutoTimes = transform.Find("Content/AutoSpinTimes").gameObject;
        // Clicking the auto-spin counter stops auto spin, the same as the auto-spin button.
        m_AutoTimes.transform.GetComponent<Button>().onClick.AddListener(OnClickStopAutoSpin);
        m_PerBetText = transform.Find("Content/PerBet").GetComponent<Text>();
        m_TotalBetText = transform.Find("Content/TotalBet").GetComponent<Text>();
        m_PlayerWinText = transform.Find("Content/PlayerWin").GetComponent<Text>();
        m_AutoTimesText = transform.Find("Content/AutoSpinTimes/Times").GetComponent<Text>();
        m_FreeSpinText = transform.Find("Content/FreeSpin/Times").GetComponent<Text>();
        m_JackpotCount = transform.Find("Content/Jackpot").GetComponent<Text>();

        //-----注册按钮事件-------
        m_EarnCoinsBtn.onClick.AddListener(OnClickEarnCoinBtn);
        m_PlayTableBtn.onClick.AddListener(OnClickPlayTableBtn);
        m_AddBetBtn.onClick.AddListener(OnClickAddBetBtn);
        m_ReduceBetBtn.onClick.AddListener(OnClickReduceBtn);
        m_SpinBtn.onClick.AddListener(OnClickSpinBtn);
        m_AutoSpinBtn.onClick.AddListener(OnClickAutoSpinBtn);
        m_DoubleGameBtn.onClick.AddListener(OnClickDoubleGameBtn);
        // The spin button must carry a HoldEventListener: a plain click does one spin through
        // OnClickSpinBtn, while holding it long enough calls OnSpinHold.
        m_SpinBtn.GetComponent<HoldEventListener>().onHoldTimeEnough.AddListener(OnSpinHold);
    }

    void Start()
    {
        // InitUI needs the components cached in Awake, which runs before Start.
        InitUI();
        AddSlotsMachineEvent();
    }

    void OnDestroy()
    {
        RemoveSlotsMachineEvent();
    }

    /// <summary>
    /// 绑定SlotsMachineCtrl相关事件
    /// </summary>
    void AddSlotsMachineEvent()
    {
        JackpotSlotsMachineCtrl.instance.onAutoSpinStart.AddListener(OnAutoSpinStart);
        JackpotSlotsMachineCtrl.instance.onAutoSpinFinish.AddListener(OnAutoSpinFinish);
        JackpotSlotsMachineCtrl.instance.onAutoSpinReSpin.AddListener(OnAutoSpinReSpin);
        JackpotSlotsMachineCtrl.instance.onSlotsStartSpin.AddListener(OnSlotsStartSpin);
        JackpotSlotsMachineCtrl.instance.onSLotsFinishSpin.AddListener(OnSlotsFinishSpin);
        JackpotSlotsMachineCtrl.instance.onSLotFreeFinish.AddListener(OnSlotFreeSpinFinish);
        JackpotSlotsMachineCtrl.instance.onSlotFressSatart.AddListener(OnSlotFreeSpinStart);
        JackpotSlotsMachineCtrl.instance.onSlotScrollFinish.AddListener(OnSlotFreeScrollFinsh);
    }

    /// <summary>
    /// 移除事件绑定
    /// </summary>
    void RemoveSlotsMachineEvent()
    {
        // Unity's == null is also true for a destroyed object, so this skips unsubscribing when
        // the machine controller is already gone, as can happen during scene teardown.
        if (JackpotSlotsMachineCtrl.instance == null)
            return;

        JackpotSlotsMachineCtrl.instance.onAutoSpinStart.RemoveListener(OnAutoSpinStart);
        JackpotSlotsMachineCtrl.instance.onAutoSpinFinish.RemoveListener(OnAutoSpinFinish);
        JackpotSlotsMachineCtrl.instance.onAutoSpinReSpin.RemoveListener(OnAutoSpinReSpin);
        JackpotSlotsMachineCtrl.instance.onSlotsStartSpin.RemoveListener(OnSlotsStartSpin);
        JackpotSlotsMachineCtrl.instance.onSLotsFinishSpin.RemoveListener(OnSlotsFinishSpin);
        JackpotSlotsMachineCtrl.instance.onSLotFreeFinish.RemoveListener(OnSlotFreeSpinFinish);
        JackpotSlotsMachineCtrl.instance.onSlotFressSatart.RemoveListener(OnSlotFreeSpinStart);
        JackpotSlotsMachineCtrl.instance.onSlotScrollFinish.RemoveListener(OnSlotFreeScrollFinsh);
    }

    /// <summary>
    /// Locks the spin and bet buttons and shows the auto-spin button in place of the spin button;
    /// while auto spin runs, that button stops it.
    /// </summary>
    void OnAutoSpinStart()
    {
        Interactable(false);
        m_SpinBtn.gameObject.SetActive(false);
        m_AutoSpinBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears autoIsMaxBet and turns the buttons back on unless a double game is open, so the bet
    /// stays locked during that game.
    /// </summary>
    protected virtual void OnAutoSpinFinish() 
    {
        PriteSlotPlayerDataMannager.autoIsMaxBet = false;
        if (PriteSlotPlayerDataMannager.gameState != GameState.DoubleGame)
        {
            Interactable(true);
        }

        m_SpinBtn.gameObject.SetActive(true);
        m_AutoSpinBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the remaining auto-spin count on each respin; the free-spin label changes only in
    /// the bonus game.
    /// </summary>
    void OnAutoSpinReSpin()
    {
        m_AutoTimesText.text = PriteSlotPlayerDataMannager.autoSpinTime.ToString();
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.BonusGame)
        {
            m_FreeSpinText.text = PriteSlotPlayerDataMannager.slotFreeSpinTime.ToString();
        }
    }

    /// <summary>
    /// In the normal operation state the auto-spin button is also locked, so nothing can start
    /// while the reels turn; the double game button is always locked here.
    /// </summary>
    void OnSlotsStartSpin()
    {
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Noraml)
        {
            m_AutoSpinBtn.interactable = false;
        }
        Interactable(false);
        m_DoubleGameBtn.interactable = false;
    }

    /// <summary>
    /// Buttons come back only in the normal operation state, so during auto spin they stay locked
    /// until OnAutoSpinFinish. A win above 0 offers the double game and plays its animation.
    /// </summary>
    void OnSlotsFinishSpin()
    {
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Noraml)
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
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerNowBreauWinCount, ',', 3);
        }

        // Diamond payout shows the win divided by coinToDiamonTimes: with a win of 2500 and
        // coinToDiamonTimes 100, the grouped whole part is 25, and GetMoneyFloatUnit's text for
        // the same quotient is appended. Other payout types leave the label as it was.
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',', 3) + PlayerGlobalData.GetMoneyFloatUnit((PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes), 1);
        }       
    }

    /// <summary>
    /// Formats the win exactly as OnSlotsFinishSpin does, but leaves button states alone.
    /// </summary>
    void OnSlotFreeScrollFinsh()
    {
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerNowBreauWinCount, ',', 3);
        }

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',', 3) + PlayerGlobalData.GetMoneyFloatUnit((PriteSlotPlayerDataMannager.playerNowBreauWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes), 1);
        }
    }

    void OnSlotFreeSpinFinish()
    {
        m_FreeSpinTimes.SetActive(false);
    }

    void OnSlotFreeSpinStart()
    {
        m_FreeSpinTimes.SetActive(true);
    }

    /// <summary>
    /// Toggles only the spin and bet buttons; callers set the auto-spin and double game buttons
    /// themselves. Derived classes can override it to cover more buttons.
    /// </summary>
    protected virtual void Interactable(bool isTrue) 
    {
        m_SpinBtn.interactable = isTrue;
        m_AddBetBtn.interactable = isTrue;
        m_ReduceBetBtn.interactable = isTrue;

    }

    /// <summary>
    /// The default bet level comes from the balance divided by 600. For example, 60000 coins gives
    /// 100, which GetYaZhuBetLevel turns into a level; diamonds are first multiplied by
    /// coinToDiamonTimes.
    /// </summary>
    public void InitUI()
    {
        m_DoubleGameBtn.interactable = false;
        //根据游戏类型初始化下注
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt((float)(PlayerGlobalData.PlayerCoinCount / 600)));
        }

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount * PriteSlotPlayerDataMannager.coinToDiamonTimes / 600f));
        }

        // A saved level, set by the add and reduce buttons, overrides the level derived from the
        // balance; -1 means none is saved.
        if (PlayerGlobalData.lastYaZhuLevel != -1)
        {
            m_NowPerBetLevel = PlayerGlobalData.lastYaZhuLevel;
        }

        m_PlayerWinText.text = "0";

        // A jackpot of 0 is seeded with a random value between GetJackPotStart() and twice that
        // value; a value left from before is kept.
        if (PriteSlotPlayerDataMannager.playerJackPotCoinCount == 0)
        {
            PriteSlotPlayerDataMannager.playerJackPotCoinCount = Random.Range(PriteSlotPlayerDataMannager.GetJackPotStart(), PriteSlotPlayerDataMannager.GetJackPotStart() * 2);
        }
        m_JackpotCount.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerJackPotCoinCount, ',', 3);
        UpdateUI();
    }

    /// <summary>
    /// 更新UI显示信息
    /// </summary>
    public void UpdateUI()
    {
        // m_NowPerBetLevel must be a valid index here, or this throws IndexOutOfRangeException.
        // perBit is written to the data manager first because the labels below and the jackpot
        // growth in Update read it from there.
        PriteSlotPlayerDataMannager.perBit = PriteSlotPlayerDataMannager.yazhuBetLevel[m_NowPerBetLevel];
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PerBetText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',', 3) + PlayerGlobalData.GetMoneyFloatUnit((PriteSlotPlayerDataMannager.perBit / PriteSlotPlayerDataMannager.coinToDiamonTimes), 1);
            // The total bet is perBit times perBitTimes; for example, 100 times 25 shows 2500
            // coins, or 25 after dividing by a coinToDiamonTimes of 100.
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes), ',', 3) + PlayerGlobalData.GetMoneyFloatUnit((PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes), 1);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PerBetText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.perBit, ',', 3);
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes, ',', 3);
        }

        // Bounds are applied only in the normal state, so during auto spin this cannot re-enable
        // the buttons that Interactable(false) locked. With 5 levels, level 4 disables Add and
        // level 0 disables Reduce.
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Noraml)
        {
            m_AddBetBtn.interactable = (m_NowPerBetLevel < PriteSlotPlayerDataMannager.yazhuBetLevel.Length - 1);
            m_ReduceBetBtn.interactable = (m_NowPerBetLevel > 0);
        }
    }

    /// <summary>
    /// 进行Earn Coins
    /// </summary>
    void OnClickEarnCoinBtn()
    {
    }

    void OnClickPlayTableBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        SingleObject<UIManager>.instance.OpenUI(UIType.PrivateSlotPayTableUI);
    }


    /// <summary>
    /// Steps up one level, staying at the top level if already there, and saves the level so the
    /// next InitUI restores it.
    /// </summary>
    void OnClickAddBetBtn()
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
    /// Steps down one level, staying at 0 if already there, and saves the level like
    /// OnClickAddBetBtn.
    /// </summary>
    void OnClickReduceBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);

        if (m_NowPerBetLevel > 0)
        {
            m_NowPerBetLevel--;
        }

        PlayerGlobalData.lastYaZhuLevel = m_NowPerBetLevel;

        UpdateUI();
    }

    /// <summary>
    /// This button is visible only while auto spin runs (see OnAutoSpinStart), so clicking it stops
    /// auto spin.
    /// </summary>
    void OnClickAutoSpinBtn() 
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        JackpotSlotsMachineCtrl.instance.StopAutoSpin();
    }

    void OnSpinHold() 
    {
        JackpotSlotsMachineCtrl.instance.StartAutoSpin(100000);
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_start_atuospin);
    }

    void OnClickStopAutoSpin() 
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        JackpotSlotsMachineCtrl.instance.StopAutoSpin();
    }

    protected virtual void OnClickSpinBtn()
    {
        // A single spin starts only outside the double game, the ShowOtherSaemCountReward state
        // and the bonus game; in any other case the click is ignored with no sound.
        if (PriteSlotPlayerDataMannager.gameState != GameState.DoubleGame && PriteSlotPlayerDataMannager.gameState != GameState.ShowOtherSaemCountReward && PriteSlotPlayerDataMannager.slotsMachineState!= SlotsMachineState.BonusGame)
        JackpotSlotsMachineCtrl.instance.StartScrollLine();
    }

    void OnClickDoubleGameBtn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        // Locked at once so the double game cannot be opened twice; OnSlotsFinishSpin unlocks it
        // after a later winning spin.
        m_DoubleGameBtn.interactable = false;
        SingleObject<UIManager>.instance.OpenUI(UIType.DoubleGameUI);
    }

    /// <summary>
    /// Works like InitUI's level choice but divides the balance by 30 instead of 600, so it picks a
    /// larger level: 60000 coins gives 2000. Unlike the bet buttons, it does not save the level to
    /// lastYaZhuLevel.
    /// </summary>
    public void SetMaxBet()
    {
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount * PriteSlotPlayerDataMannager.coinToDiamonTimes / 30f));
        else
            m_NowPerBetLevel = PriteSlotPlayerDataMannager.GetYaZhuBetLevel(Mathf.FloorToInt((float)(PlayerGlobalData.PlayerCoinCount / 30)));
        UpdateUI();
    }

    void Update()
    {
        m_TempUseTime += Time.deltaTime;

        // Setting the timer back to 0 drops the time past one second, so each tick runs slightly
        // longer than a second.
        if (m_TempUseTime > 1f)
        {
            m_TempUseTime = 0;

            // Each tick adds perBit times perBitTimes times a random factor from 0.5 to 5,
            // truncated to an int: a 2500 total bet adds 1250 to 12500.
            PriteSlotPlayerDataMannager.playerJackPotCoinCount += (int)(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * Random.Range(0.5f, 5f));
            m_JackpotCount.text = PlayerGlobalData.GetMonoyString(PriteSlotPlayerDataMannager.playerJackPotCoinCount, ',', 3);
        }
    }

    #region 免费游戏滚轮动画

    /// <summary>
    /// Makes one copy of each icon under this bar and puts it at its source's world position, then
    /// shrinks it to half scale while moving it to the free-spin counter. A scheduled job after
    /// flyObjUseTime destroys the copies and then runs the callback. An empty array creates no
    /// copies, but the callback still runs after the delay.
    /// </summary>
    public void FlyFreeSpin(SlotItemCtrl[] freeIcons, UnityAction callback = null)
    {
        GameObject[] temps = new GameObject[freeIcons.Length];

        for (int i = 0; i < freeIcons.Length; i++)
        {
            temps[i] = Instantiate<GameObject>(freeIcons[i].gameObject);
            temps[i].transform.SetParent(transform, false);
            temps[i].transform.position = freeIcons[i].transform.position;
            iTween.LinerScaleTo(temps[i], new Vector3(0.5f, 0.5f, 0.5f), flyObjUseTime);
            iTween.LinerMoveTo(temps[i], m_FreeSpinTimes.transform.position, flyObjUseTime);
        }

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            if (temps == null)
                return;

            for (int i = 0; i < temps.Length; i++)
            {
                Destroy(temps[i]);
            }

            if (callback != null)
                callback();
        }, flyObjUseTime);
    }
    #endregion
}
