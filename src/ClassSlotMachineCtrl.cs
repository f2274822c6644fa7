/*
 * Runs a reel-based slot machine screen in Unity. Awake finds the child templates, and Start
 * builds one SlotLineCtrl reel per column, with matching background and mask images, then hands
 * symbol choice to a ClassSlotRewardClat. A spin runs in this order: StartScrollLine,
 * CheckCanScorll, DoScrollBeforThing (charge the bet and reset), DoScorllStartAnimation,
 * RealScorll, DoScrollFinishThing, CheckCanRewardAndDoThing, and finally
 * DoFinishScrollOtherThingIsOver. Each delay between steps is a SchudleManger callback, not a
 * coroutine. Game, spin, auto-spin and free-spin state lives in the static
 * PriteSlotPlayerDataMannager and PlayerGlobalData, UnityEvents report each phase, and virtual
 * hooks let subclasses change setup, spin gating, payout and cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Tapjoy;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Slot screen controller; Awake stores it in the static instance field, so only the most recently
/// awoken machine is reachable that way.
/// </summary>
public class ClassSlotMachineCtrl : MonoBehaviour, ITouristGuide
{
    /// <summary>
    /// 所有的线
    /// </summary>
	protected Transform m_AllLineParnet;
    /// <summary>
    /// Inactive template reel cloned by CreateGameObject; it stays disabled so only the clones
    /// show.
    /// </summary>
    protected GameObject m_LineTemp;
    private Transform m_AllineBackGround;
    private Transform m_AllLineBackGroundTemp;
    private Transform m_AllineMask;
    /// <summary>
    /// Created in StartGame; it supplies each reel's scroll step count and the symbol a reel shows
    /// at a given step, and DoScorllReset resets it before every spin.
    /// </summary>
    protected ClassSlotRewardClat m_RwardClat;
    /// <summary>
    /// Reels in creation order; list index i equals the reel's posIndex and is the column index
    /// that GetCanRewardLines reads from the payline table.
    /// </summary>
    protected List<SlotLineCtrl> m_AllLines = new List<SlotLineCtrl>();
    /// <summary>
    /// Added to every payline vertex so drawn lines sit 0.1 units along negative z, off the plane
    /// of the symbols.
    /// </summary>
    private Vector3 m_lineRenderAddPos = new Vector3(0.0f, 0.0f, -0.1f);
    private Image m_Background;
    //上边的框
    private Image m_Kuang;
    //获得的槽子
    private Transform m_RewardLineParent;
    /// <summary>
    /// Template LineRenderer object cloned by DrawLine; clones go under m_RewardLineParent, which
    /// CleranRewardLine empties.
    /// </summary>
    private Transform m_RewardLineTemp;
    /// <summary>
    /// onAutoSpinFinish fires when auto play is stopped by StopAutoSpin, runs out of spins, or is
    /// refused by CheckCanScorll; onAutoSpinReSpin fires in DoScrollBeforThing after each auto spin
    /// is charged.
    /// </summary>
    public UnityEvent onAutoSpinStart = new UnityEvent();
    public UnityEvent onAutoSpinFinish = new UnityEvent();
    public UnityEvent onAutoSpinReSpin = new UnityEvent();
    /// <summary>
    /// onSlotScrollFinish fires once the win is computed and before any payout; onSLotsFinishSpin
    /// fires at the very end unless a small game is running; onSLotFreeFinish fires when the
    /// free-spin count reaches zero.
    /// </summary>
    public UnityEvent onSlotsStartSpin = new UnityEvent();
    public UnityEvent onSLotsFinishSpin = new UnityEvent();
    public UnityEvent onSLotFreeFinish = new UnityEvent();
    public UnityEvent onSlotFressSatart = new UnityEvent();
    public UnityEvent onSlotScrollFinish = new UnityEvent();
    //slot滚动的时间
    protected float m_ScorllTime = 1f;
    /// <summary>
    /// m_ScorllStepCount goes to InitRewadClat; m_ScorllTime above is the base delay before the
    /// first reel stops, and RealScorll adds 0.2 s for each reel that moves.
    /// </summary>
    protected int m_ScorllStepCount = 10;
    public static ClassSlotMachineCtrl instance = null;
    /// <summary>
    /// Reels in this list are skipped by both the start animation and RealScorll, so they keep
    /// their symbols and add no stop delay.
    /// </summary>
    protected List<SlotLineCtrl> m_LockLines = new List<SlotLineCtrl>();
    public bool testIsRunIng = false;
    /// <summary>
    /// The prefab must contain AllLines/Line, LineBack with at least one child, and Kuang with an
    /// Image, because these are dereferenced at once. LineMask and LineParent/TempParent are
    /// checked for null later.
    /// </summary>
    private void Awake()
    {
        instance = this;
        m_AllLineParnet = transform.Find("AllLines");
        m_LineTemp = transform.Find("AllLines/Line").gameObject;
        // Hidden so the template itself never shows as a reel.
        m_LineTemp.SetActive(false);

        m_AllineBackGround = transform.Find("LineBack");
        m_AllLineBackGroundTemp = m_AllineBackGround.GetChild(0);
        m_AllLineBackGroundTemp.gameObject.SetActive(false);

        m_AllineMask = transform.Find("LineMask");

        m_RewardLineParent = transform.Find("LineParent/TempParent");
        m_RewardLineTemp = transform.Find("LineParent/Linetemp");


        m_Kuang = transform.Find("Kuang").GetComponent<Image>();

        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.class_background, true);

        // Turns off GamePlayPosManager's escape-back flag; leaving this screen goes through
        // onClickBackHome instead.
        SingleObject<GamePlayPosManager>.instance.canUseEscapeBack = false;

        // Runs after every lookup above, so overrides can use the found references.
        ChildAwake();
    }
    protected virtual void ChildAwake()
    {
    }
    protected virtual void ChildStart()
    {
    }
    // Use this for initialization
    void Start()
    {

        // World-space size of one local unit on each axis; with no rotation and a lossy scale of
        // 0.01 this is (0.01, 0.01, 0.01).
        PriteSlotPlayerDataMannager.localToWroldRate = transform.TransformPoint(Vector3.one) - transform.TransformPoint(Vector3.zero);

        PriteSlotPlayerDataMannager.GetClassSlotsLevelIconReward();


        PriteSlotPlayerDataMannager.GameStartSet();
        UIType.ClassSlotsPayOutUI.prefabName = PriteSlotPlayerDataMannager.GetPayOutTablePrefabPath();

        // Idle is set before StartGame builds the reels, which it does from
        // PriteSlotPlayerDataMannager's column and icon counts.
        PriteSlotPlayerDataMannager.gameState = GameState.Idle;

        StartGame();
        // Recorded only while still 0, so an earlier nonzero starting balance is kept when the
        // screen is entered again.
        if(PriteSlotPlayerDataMannager.playerStartCoinCount==0)
        {
            PriteSlotPlayerDataMannager.playerStartCoinCount = PlayerGlobalData.PlayerCoinCount;
        }
        // The frame sprite path is LevelSpritePath plus the game index plus "/kuang";
        // SetNativeSize then resizes the Image to the sprite's pixel size.
        m_Kuang.sprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex() + "/kuang");
        m_Kuang.SetNativeSize();

        // The top-bar back button and GamePlayPosManager.onAnglePress both route to
        // onClickBackHome; OnDestroy removes both listeners.
        TopBarCtrl.instance.onClickBackHome.AddListener(onClickBackHome);
        SingleObject<GamePlayPosManager>.instance.onAnglePress.AddListener(onClickBackHome);

        ChildStart();

        // Registers this screen as guide step 30; EndGuide answers by starting a spin.
        TouristGuideManager.TouristGuide(30,this);
    }
    /// <summary>
    /// Clones the reel template once per column, naming the clones line0, line1 and so on. Each
    /// clone gets its row count and column index, plus two callbacks: random symbols at creation
    /// and calculator-driven symbols while scrolling. Example: linecounts 5 and itemCount 3 give
    /// five three-row reels, five backgrounds and five masks.
    /// </summary>
    protected virtual void CreateGameObject(int linecounts, int itemCount = 4)
    {
        for (int i = 0; i < linecounts; ++i)
        {
            GameObject go = GameObject.Instantiate(m_LineTemp);
            go.SetActive(true);
            go.name = "line" + i;
            go.transform.SetParent(m_AllLineParnet, false);
            SlotLineCtrl ctrl = go.GetComponent<SlotLineCtrl>();
            // Adds the controller when the template lacks one, so every reel has a SlotLineCtrl.
            if (ctrl == null)
            {
                ctrl = go.AddComponent<SlotLineCtrl>();
            }
            ctrl.itemCount = itemCount;
            ctrl.posIndex = i;
            ctrl.onCreateChildItem = OnCreateChildItem;
            ctrl.onUpdateChildItem = OnUpdateChildItem;
            m_AllLines.Add(ctrl);
        }
        CreateLineBackGround(linecounts);
        CreateLineMask(linecounts);
    }
    /// <summary>
    /// If the level's "/line" sprite is missing, no backgrounds are created at all. Otherwise the
    /// sprite is set on the hidden template, so every clone inherits it, and the clones are
    /// activated one by one.
    /// </summary>
    private void CreateLineBackGround(int linecounts)
    {
        Sprite sp = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex() + "/line");
        if (sp == null)
        {
            return;
        }
        m_AllLineBackGroundTemp.GetComponent<Image>().sprite = sp;
        for (int i = 0; i < linecounts; ++i)
        {
            GameObject go = GameObject.Instantiate(m_AllLineBackGroundTemp.gameObject);
            go.SetActive(true);
            go.name = "lineBack" + i;
            go.transform.SetParent(m_AllineBackGround, false);
        }
    }
    /// <summary>
    /// LineMask is optional. The clones are made before the source "mask" is hidden, so they keep
    /// the active state the prefab gave the source; the source is then switched off and only the
    /// clones remain visible.
    /// </summary>
    private void CreateLineMask(int linecounts)
    {
        if (m_AllineMask == null)
        {
            return;
        }
        GameObject mask = m_AllineMask.Find("mask").gameObject;
        Sprite sp = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex() + "/mask");
        mask.GetComponent<Image>().sprite = sp;
        for (int i = 0; i < linecounts; ++i)
        {
            GameObject go = GameObject.Instantiate(mask);
            go.name = "mask" + i;
            go.transform.SetParent(m_AllineMask, false);
        }
        mask.SetActive(false);
    }

    /// <summary>
    /// 返回键返回
    /// </summary>
    protected virtual void onClickBackHome()
    {
        // With maps collected, a confirmation box shows the count, so 3 maps reads "3/10". Yes
        // clears the count, opens the dating screen and closes; No changes nothing. With no maps,
        // the screen leaves at once.
        if (PriteSlotPlayerDataMannager.playerNowGetMapCount > 0)
        {
            string des = "   You will lose " + PriteSlotPlayerDataMannager.playerNowGetMapCount + "/10 treasure maps which you have collected. \n\n   Are you sure ?";
            MessageBoxCtrl.OpenQueryBox(MessageBoxType.SlotQuit, "DONE PLAYING?", des, (isYes) =>
               {
                   if (isYes)
                   {
                       PriteSlotPlayerDataMannager.playerNowGetMapCount = 0;
                        SingleObject<GameTypeMannager>.instance.OpenDating(null);
                        CloseUI();
                    }
               }, true);
        }
        else
        {
            SingleObject<GameTypeMannager>.instance.OpenDating(null);
            CloseUI();
        }
    }
    /// <summary>
    /// Undoes the two subscriptions made in Start and calls ClearAll on the shared SchudleManger,
    /// where every delayed spin step of this class is queued. MyOnDestroy runs last for subclass
    /// cleanup.
    /// </summary>
    private void OnDestroy()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.class_background, true, true);

        TopBarCtrl.instance.onClickBackHome.RemoveListener(onClickBackHome);
        SingleObject<GamePlayPosManager>.instance.onAnglePress.RemoveListener(onClickBackHome);


        SingleObject<SchudleManger>.instance.ClearAll();
        MyOnDestroy();
    }
    protected virtual void MyOnDestroy()
    {

    }
    /// <summary>
    /// 开始游戏逻辑
    /// </summary>
    public virtual void StartGame()
    {

        // Builds the reels first, because InitRewadClat needs the filled reel list. After 0.1 s
        // the HorizontalLayoutGroup is disabled: it places the reels once and then stops re-laying
        // them out while they animate.
        CreateGameObject(PriteSlotPlayerDataMannager.nowSlotColumnCount, PriteSlotPlayerDataMannager.nowSlotIconCount);
        m_RwardClat = new ClassSlotRewardClat();
        m_RwardClat.InitRewadClat(m_AllLines, m_ScorllStepCount);

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            m_AllLineParnet.GetComponent<HorizontalLayoutGroup>().enabled = false;
        }, 0.1f);
    }

    /// <summary>
    /// Initial faces are random and ignore the reel and the position.
    /// </summary>
    private SlotItemType OnCreateChildItem(SlotLineCtrl line, int posIndex)
    {
        return ClassSlotRewardClat.GetRandomSlotItemType(true);
    }
    /// <summary>
    /// Reads the reel's current step and asks the calculator which symbol belongs there, so the
    /// final faces come from the scroll data prepared for this spin.
    /// </summary>
    private SlotItemType OnUpdateChildItem(SlotLineCtrl line, int posIndex)
    {
        int step = line.GetNowSusPlusStep();
        return m_RwardClat.GetSlotItemType(line,step);
    }


    /// <summary>
    /// Sets auto mode and the remaining count, then spins at once; each finished spin lowers the
    /// count in DoFinishScrollOtherThingIsOver.
    /// </summary>
    public virtual void StartAutoSpin(int times)
    {
        PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Auto;
        PriteSlotPlayerDataMannager.autoSpinTime = times;
        onAutoSpinStart.Invoke();
        StartScrollLine();
    }
    /// <summary>
    /// The running spin is not interrupted; because the mode is back to Player, the finishing step
    /// queues no further spin.
    /// </summary>
    public void StopAutoSpin()
    {
        PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Player;
        PriteSlotPlayerDataMannager.autoSpinTime = 0;
        onAutoSpinFinish.Invoke();
    }

    /// <summary>
    /// 点击了开始按钮
    /// </summary>
    public void StartScrollLine()
    {
        // With no reels built, nothing happens.
        if (m_AllLines == null || m_AllLines.Count < 1)
        {
            return;
        }
        // On refusal in auto mode, auto play ends with onAutoSpinFinish; in player mode the
        // refusal only opens the shop, from inside CheckCanScorll.
        if (CheckCanScorll())
        {
            DoScrollBeforThing();
            // The start animation plays first, and RealScorll runs 1 s later through
            // DoScorllStartAnimation.
            DoScorllStartAnimation(RealScorll);
            onSlotsStartSpin.Invoke();
        }
        else
        {
            if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
            {
                PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Player;
                onAutoSpinFinish.Invoke();
            }
        }
    }
    /// <summary>
    /// Only the normal state (SlotsMachineState.None) costs anything; free spins and other states
    /// always pass. Coin cost is perBit*perBitTimes, and diamond cost is that divided by
    /// coinToDiamonTimes. Example: perBit 100, perBitTimes 5 and coinToDiamonTimes 50 mean 500
    /// coins or 10 diamonds. Too little opens the shop on tab 1 for coins or tab 2 for diamonds.
    /// </summary>
    protected virtual bool CheckCanScorll()
    {
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.None)
        {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
            {
                if (PlayerGlobalData.PlayerCoinCount < PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)
                {
                    SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) =>
                    {
                        BuyCoinAndDiamonShopUICtrl ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                        ctrl.SetType(1);
                    });
                    return false;
                }
            }
            else if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            {
                if (PlayerGlobalData.PlayerDiamonCount < PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes)
                {
                    SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) =>
                    {
                        BuyCoinAndDiamonShopUICtrl ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                        ctrl.SetType(2);
                    });
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Deducts exactly the amounts CheckCanScorll tested, so the two formulas must change together.
    /// It then refreshes the top bar, resets the reels and adds one XP per spin, and
    /// ShowPlayerLevelUp compares that XP with levelUpNeedSpinTimes.
    /// </summary>
    protected virtual void DoScrollBeforThing()
    {
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.None)
        {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            {
                PlayerGlobalData.PlayerDiamonCount -= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes;
            }
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
            {
                int costMoney = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
                PlayerGlobalData.PlayerCoinCount -= costMoney;
            }
        }
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
        {
            onAutoSpinReSpin.Invoke();
        }
        TopBarCtrl.instance.InitTopBarData();
        DoScorllReset();
        PlayerGlobalData.PlayerXpNumber++;
    }


    /// <summary>
    /// Removes the previous paylines and stops every reel's win animation (a null list means all
    /// reels). It then resets the calculator and the shared spin data and zeroes both win totals
    /// for the new spin.
    /// </summary>
    protected virtual void DoScorllReset()
    {
        CleranRewardLine();
        StopRewardIconAnimation();
        m_RwardClat.ReScrollLine();
        PriteSlotPlayerDataMannager.ReScroll();
        PriteSlotPlayerDataMannager.playerNowSingleWinCount = 0;
        PriteSlotPlayerDataMannager.playerNowBreauWinCount = 0;
    }
    /// <summary>
    /// 真正的滚动
    /// </summary>
    protected virtual void RealScorll()
    {
        // Each unlocked reel adds 0.2 s to its stop time. With m_ScorllTime 1 and five free reels,
        // the reels stop at 1.2, 1.4, 1.6, 1.8 and 2.0 s, and the finish step runs at 2.5 s.
        PriteSlotPlayerDataMannager.gameState = GameState.Scrolling;

        float maxWaitTime = m_ScorllTime;
        PlaySpinSound();
        for (int i = 0; i < m_AllLines.Count; ++i)
        {
            if (m_LockLines.IndexOf(m_AllLines[i]) != -1)//这行是被锁定的
            {
                continue;
            }
            // Copies i because a C# for-loop variable is shared across iterations; without the
            // copy, every scheduled lambda would see the final index.
            int temp = i;
            maxWaitTime += 0.2f;
            // The reel moves the step count the calculator prepared for it and stops at
            // maxWaitTime; at that same moment the lambda below plays its bounce-back and the
            // reel-stop sound.
            m_AllLines[i].ScrollItem(m_RwardClat.GetScorllData(m_AllLines[i]).perMoveStep, maxWaitTime);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                m_AllLines[temp].PlayBackAnimation();
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop, false);
            }, maxWaitTime);
        }
        // Counted when the spin starts; lastGetRwardSpinTime, lastGetBigRewardTime and
        // playerLastLevelUpSpin are stamped with this counter.
        PriteSlotPlayerDataMannager.playerNowSpinTime++;
        SingleObject<SchudleManger>.instance.Schudle(()=>
        {
            DoScrollFinishThing();
        }, maxWaitTime+0.5f);
    }
    /// <summary>
    /// Level 1 uses spin1, levels 2 and 4 use spin2, levels 3 and 5 use spin3, and any level above
    /// 5 uses spin6; below 1 no name is chosen.
    /// </summary>
    protected virtual void PlaySpinSound()
    {
        string sound = String.Empty;
        if (PlayerGlobalData.gameNowPlayLevel==1)
        {
            sound = SoundType.spin1;
        }
        if(PlayerGlobalData.gameNowPlayLevel==2 || PlayerGlobalData.gameNowPlayLevel==4)
        {
            sound = SoundType.spin2;
        }
        if (PlayerGlobalData.gameNowPlayLevel == 3 || PlayerGlobalData.gameNowPlayLevel ==5)
        {
            sound = SoundType.spin3;
        }
        if (PlayerGlobalData.gameNowPlayLevel>5)
        {
            sound = SoundType.spin6;
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(sound, false);
    }
    /// <summary>
    /// 执行开始滚动动画
    /// </summary>
    /// <param name="callback"></param>
    protected virtual void DoScorllStartAnimation(UnityAction callback)
    {
        // The callback waits a fixed 1 s whatever the reel count, and locked reels skip the start
        // animation.
        for (int i = 0; i < m_AllLines.Count; ++i)
        {
            if (m_LockLines.IndexOf(m_AllLines[i]) != -1)
            {
                continue;
            }
            m_AllLines[i].PlayStartSpinAnimation();
        }
        SingleObject<SchudleManger>.instance.Schudle(callback, 1f);
    }

    /// <summary>
    /// 滚动结束了身上的事情
    /// </summary>
    protected virtual void DoScrollFinishThing()
    {
        // The ads hook runs first; reward evaluation then waits for the level-up check, which adds
        // 4 s when a level-up screen opens.
        SingleObject<AdsSuperManager>.instance.OnSlotOverBackShowAds();
        ShowPlayerLevelUp(() =>
        {
            CheckCanRewardAndDoThing();
        });
    }
    /// <summary>
    /// 检查是否有奖励和执行奖励的方法
    /// </summary>
    protected virtual void CheckCanRewardAndDoThing()
    {
        // GetReward returns a multiplier and fills rewards with every symbol on a winning row; the
        // win is multiplier*perBit. The big-win limit is perBit*perBitTimes*bigJiangBitTime, so
        // with 100, 5 and 10 it is 5000, and a multiplier of 60 (6000) stamps
        // lastGetBigRewardTime. onSlotScrollFinish fires in both branches, before payout or
        // finishing.
        List<SlotItemCtrl> rewards = new List<SlotItemCtrl>();
        int reward = GetReward(rewards);

        PriteSlotPlayerDataMannager.gameState = GameState.ShowReward;
        if (reward > 0)
        {
            PriteSlotPlayerDataMannager.lastGetRwardSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            PriteSlotPlayerDataMannager.playerNowSingleWinCount = reward * PriteSlotPlayerDataMannager.perBit;
            if (PriteSlotPlayerDataMannager.playerNowSingleWinCount >= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime)
            {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }
            PriteSlotPlayerDataMannager.playerNowBreauWinCount += PriteSlotPlayerDataMannager.playerNowSingleWinCount;
            onSlotScrollFinish.Invoke();
            DoGetRwardThing(rewards);
        }
        else
        {
            onSlotScrollFinish.Invoke();
            DoFinishScrollOtherThingIsOver();
        }

    }
    
    /// <summary>
    /// Checks horizontal rows: for each row index it takes one symbol per reel and looks that type
    /// sequence up in the config. Each row with data adds all of its symbols and its reward, so
    /// three rows across five reels mean three lookups of five types each. Pass no list to get only
    /// the number.
    /// </summary>
    protected virtual int GetReward(List<SlotItemCtrl> rewardItems = null)
    {
        int reward = 0;
        //横着查找
        for (int index = 0; index < PriteSlotPlayerDataMannager.nowSlotIconCount; index++)
        {
            List<SlotItemCtrl> ctrls = GetSloteItemList(index);
            Hashtable itemcs = ClassSlotConfigDataTools.GetRewardItemData(SlotItemCtrlListToSlotItemTypes(ctrls));
            if (itemcs == null)//这个位置的slot没有奖励
            {
                continue;
            }
            if (rewardItems != null)
            {
                rewardItems.AddRange(ctrls);
            }
            reward += ClassSlotConfigDataTools.ReadIconReward(itemcs);
        }
        return reward;
    }
    /// <summary>
    /// Base hook returns the reward unchanged; subclasses can add special-symbol payouts.
    /// </summary>
    protected virtual int GetSpecilReward(int nowReward,List<SlotItemType> types, List<SlotItemCtrl> rewardItems = null)
    {
        return nowReward;
    }
    /// <summary>
    /// Null or empty types give null, not an empty list. Otherwise every row of every reel is
    /// scanned, row by row, with the same match rule GetOtherRewardIconOnTheLine uses.
    /// </summary>
    protected virtual List<SlotItemCtrl> FindSpecilType(List<SlotItemType> types, bool isUseDic = false, Dictionary<SlotItemType, List<SlotItemType>> dic = null)
    {
        if (types == null || types.Count == 0)
        {
            return null;
        }
        List<SlotItemCtrl> ctrls = new List<SlotItemCtrl>();
        for (int index = 0; index < PriteSlotPlayerDataMannager.nowSlotIconCount; index++)
        {
            List<SlotItemCtrl> iconCtrls = GetSloteItemList(index);
            for (int itd = 0; itd < iconCtrls.Count; ++itd)
            {
                if (GetOtherRewardIconOnTheLineIsFind(iconCtrls[itd].itemType, types, isUseDic, dic))
                {
                    ctrls.Add(iconCtrls[itd]);
                }
            }
        }
        return ctrls;
    }

    /// <summary>
    /// Payline version: reads the level's substitute-symbol map, finds paylines with at least three
    /// matching symbols from the left, and looks up only the matched prefix with
    /// GetRewardItemData2. Every found line is drawn, even one whose lookup gives no data; an early
    /// return of 0 draws nothing.
    /// </summary>
    protected virtual int GetRward2(List<SlotItemCtrl> rewardItems = null)
    {
        int reward = 0;
        Hashtable hasstable = PriteSlotPlayerDataMannager.GetNowLevelConfig();
        Dictionary<SlotItemType, List<SlotItemType>> dic = ClassSlotConfigDataTools.ReadSuperIconData(hasstable);
        List<RewardItem> rewardLines = GetCanRewardLines(dic);
        if (rewardLines.Count == 0)
        {
            return 0;
        }
        for (int index = 0; index < rewardLines.Count; ++index)
        {
            // Only the matched prefix counts; a sameCount of 4 sends the first four symbols of the
            // five.
            List<SlotItemCtrl> ctrls = rewardLines[index].items.GetRange(0, rewardLines[index].sameCount);
            Hashtable itemcs = ClassSlotConfigDataTools.GetRewardItemData2(SlotItemToItemType(ctrls));
            if (itemcs == null)//这个位置的slot没有奖励
            {
                continue;
            }
            if (rewardItems != null)
            {
                rewardItems.AddRange(ctrls);
            }
            reward += ClassSlotConfigDataTools.ReadIconReward(itemcs);
        }
        ShowAllRewardLines(rewardLines);

        return reward;
    }
    protected List<SlotItemType> SlotItemToItemType(List<SlotItemCtrl> items)
    {
        List<SlotItemType> types = new List<SlotItemType>();
        for (int i = 0; i < items.Count; ++i)
        {
            types.Add(items[i].itemType);
        }
        return types;
    }
    /// <summary>
    /// Each row of the line table is one payline, and entry [k, i] is the row on reel i, so exactly
    /// five reels and five table columns are read. Matching runs left to right. If the map lists
    /// the next symbol under the running type, the running type becomes that symbol; otherwise
    /// equality or IsSuperEqual continues, and the first mismatch stops. A A B gives 2 and no line;
    /// A A A B gives 3 with type A.
    /// </summary>
    protected virtual List<RewardItem> GetCanRewardLines(Dictionary<SlotItemType, List<SlotItemType>> dic)
    {
        List<RewardItem> rewardLines = new List<RewardItem>();
        for (int k = 0; k < PriteSlotPlayerDataMannager.line.GetLength(0); k++)
        {
            List<SlotItemCtrl> currentCtrls = new List<SlotItemCtrl>();
            SlotItemType beginType = SlotItemType.None;
            int sameCount = 1;
            for (int i = 0; i < 5; ++i)
            {
                int index = PriteSlotPlayerDataMannager.line[k, i];
                SlotItemCtrl ctrl = m_AllLines[i].GetSlotItemByPos(index);
                currentCtrls.Add(ctrl);
            }
            beginType = currentCtrls[0].itemType;

            for (int j = 1; j < currentCtrls.Count; ++j)
            {
                SlotItemCtrl preCredCtrl = currentCtrls[j];
                if (dic.ContainsKey(beginType))
                {
                    List<SlotItemType> tempTypes = dic[beginType];
                    if (tempTypes.IndexOf(currentCtrls[j].itemType) != -1)
                    {
                        beginType = preCredCtrl.itemType;
                        sameCount++;
                        continue;
                    }
                }
                if (beginType == preCredCtrl.itemType || CommonTools.IsSuperEqual(beginType, preCredCtrl.itemType, dic))
                {
                    sameCount++;
                }
                else
                {
                    break;
                }
            }
            if (sameCount >= 3)
            {
                RewardItem rewardData = new RewardItem(k, beginType);
                rewardData.sameCount = sameCount;
                // items holds all five symbols even when fewer matched; sameCount marks the
                // matched prefix.
                rewardData.items = currentCtrls;
                rewardLines.Add(rewardData);
            }
        }
        return rewardLines;
    }
    /// <summary>
    /// For each payline, collects every symbol that matches any listed type, contiguous or not. The
    /// line's type is the first match found, sameCount is left unset, and paylines with no match
    /// are left out.
    /// </summary>
    public List<RewardItem> GetOtherRewardIconOnTheLine(List<SlotItemType> types, bool isUseDic = false, Dictionary<SlotItemType, List<SlotItemType>> dic = null)
    {
        List<RewardItem> rewardLines = new List<RewardItem>();
        for (int k = 0; k < PriteSlotPlayerDataMannager.line.GetLength(0); k++)
        {
            List<SlotItemCtrl> currentCtrls = new List<SlotItemCtrl>();
            for (int i = 0; i < 5; ++i)
            {
                int index = PriteSlotPlayerDataMannager.line[k, i];
                SlotItemCtrl ctrl = m_AllLines[i].GetSlotItemByPos(index);
                currentCtrls.Add(ctrl);
            }
            RewardItem rItem = null;
            for (int i = 0; i < currentCtrls.Count; ++i)
            {
                SlotItemCtrl preCredCtrl = currentCtrls[i];
                if (GetOtherRewardIconOnTheLineIsFind(preCredCtrl.itemType, types, isUseDic, dic))
                {
                    if (rItem == null)
                    {
                        rItem = new RewardItem(k, preCredCtrl.itemType);
                        rItem.items = new List<SlotItemCtrl>();
                        rItem.items.Add(preCredCtrl);
                    }
                    else
                    {
                        rItem.items.Add(preCredCtrl);
                    }
                }
            }
            if (rItem != null)
            {
                rewardLines.Add(rItem);
            }
        }
        return rewardLines;
    }
    /// <summary>
    /// With the flag set, matching uses CommonTools.IsSuperEqualAngle with the map; without it,
    /// types must be equal. An empty type list matches nothing.
    /// </summary>
    private bool GetOtherRewardIconOnTheLineIsFind(SlotItemType src, List<SlotItemType> types, bool isuseDic, Dictionary<SlotItemType, List<SlotItemType>> dic)
    {
        if (isuseDic)
        {
            for (int i = 0; i < types.Count; ++i)
            {
                if (CommonTools.IsSuperEqualAngle(src, types[i], dic))
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            for (int i = 0; i < types.Count; ++i)
            {
                if (src == types[i])
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// The argument is a row position, not a reel; the result holds one symbol per reel, in reel
    /// order.
    /// </summary>
    protected List<SlotItemCtrl> GetSloteItemList(int lineIndex)
    {
        List<SlotItemCtrl> ctrls = new List<SlotItemCtrl>();
        for (int index = 0; index < m_AllLines.Count; index++)
        {
            SlotItemCtrl tempCtrl = m_AllLines[index].GetSlotItemByPos(lineIndex);
            ctrls.Add(tempCtrl);
        }
        return ctrls;
    }
    /// <summary>
    /// A null list gives an empty type list.
    /// </summary>
    protected List<SlotItemType> SlotItemCtrlListToSlotItemTypes(List<SlotItemCtrl> ctrls)
    {
        List<SlotItemType> types = new List<SlotItemType>();
        if (ctrls == null)
        {
            return types;
        }
        for (int i = 0; i < ctrls.Count; ++i)
        {
            types.Add(ctrls[i].itemType);
        }
        return types;
    }


    /// <summary>
    /// Runs after the big-win check, which waits 3 s for a big win. Then coins fly, the counter
    /// rolls up and the winning symbols animate; auto mode waits 2 s before finishing so the win
    /// stays visible, and manual mode finishes at once.
    /// </summary>
    private void DoGetRwardThing(List<SlotItemCtrl> rewardItems)
    {
        CheckShowBigWin(() =>
        {
            FlyCoin();
            lerpAddCoin();
            PlayRewardIconAnimation(rewardItems);
            if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
            {
                SingleObject<SchudleManger>.instance.Schudle(DoFinishScrollOtherThingIsOver, 2f);
            }
            else
            {
                DoFinishScrollOtherThingIsOver();
            }
        });
    }
    protected void PlayRewardIconAnimation(List<SlotItemCtrl> rewardItems)
    {
        for (int i = 0; i < rewardItems.Count; ++i)
        {
            rewardItems[i].PlayWinAnimation();
        }
    }
    /// <summary>
    /// With no list, every reel stops its win animations.
    /// </summary>
    protected void StopRewardIconAnimation(List<SlotItemCtrl> rewardItems = null)
    {
        if (rewardItems != null)
        {
            for (int i = 0; i < rewardItems.Count; ++i)
            {
                rewardItems[i].StopWinAnimation();
            }
        }
        else
        {
            for (int line = 0; line < m_AllLines.Count; ++line)
            {
                m_AllLines[line].StopWinAnimation();
            }
        }

    }

    /// <summary>
    /// Uses the same limit as CheckCanRewardAndDoThing. A big win plays its sound and effect and
    /// calls back after 3 s; otherwise the small-win sound plays and the callback runs at once. A
    /// null callback is allowed.
    /// </summary>
    protected virtual void CheckShowBigWin(UnityAction callback)
    {
        if (PriteSlotPlayerDataMannager.playerNowSingleWinCount >= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime)
        {
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.class_bigwin, false);
            ClassSlotToolsUICtrl.instance.ShowBigWinEffect();
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (callback != null)
                {
                    callback.Invoke();
                }
            }, 3f);
        }
        else
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.smallwin, false);
            if (callback != null)
            {
                callback.Invoke();
            }
        }

    }

    /// <summary>
    /// When XP reaches the threshold, the spin is stamped, XP drops to 0 and the level-up UI opens.
    /// The level rises only inside that UI's open callback, and the chain continues 4 s later. With
    /// levelUpNeedSpinTimes 20, every twentieth spin since the last reset triggers it.
    /// </summary>
    private void ShowPlayerLevelUp(UnityAction callback)
    {
        TopBarCtrl.instance.InitTopBarData();
        if (PlayerGlobalData.PlayerXpNumber >= PlayerGlobalData.levelUpNeedSpinTimes)
        {

            PriteSlotPlayerDataMannager.playerLastLevelUpSpin = PriteSlotPlayerDataMannager.playerNowSpinTime;
            PlayerGlobalData.PlayerXpNumber = 0;
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimePayerUpLevel, null, (obj) =>
            {
                PlayerGlobalData.PlayerCurrentLevel++;
                PlayerLeveUpUICtrl ctrl = obj.GetComponent<PlayerLeveUpUICtrl>();
                ctrl.ShowPlayerLevelUp(PlayerGlobalData.GetLevelUpReward(PlayerGlobalData.PlayerCurrentLevel), PlayerGlobalData.PlayerCurrentLevel);
                SingleObject<SchudleManger>.instance.Schudle(()=>
                {
                    TopBarCtrl.instance.InitTopBarData();
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                },4f);
                
            });
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }
    /// <summary>
    /// Coin count is ceil(win / bet) + 2, capped at 7. With a bet of 500, a win of 1200 gives 3 + 2
    /// = 5 coins, and a win of 5000 gives 12, cut to 7. A given count replaces the win; coins fly
    /// to the coin or diamond slot of the top bar.
    /// </summary>
    protected void FlyCoin(int count = -1)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_fly, false);
        int flycount = Mathf.CeilToInt((PriteSlotPlayerDataMannager.playerNowSingleWinCount * 1f) / (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)) + 2;
        if (count != -1)
        {
            flycount = Mathf.CeilToInt((count * 1f) / (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)) + 2;
        }
        flycount = flycount > 7 ? 7 : flycount;
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            ClassSlotToolsUICtrl.instance.FlyCoin(flycount, TopBarCtrl.instance.coinPos.position);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            ClassSlotToolsUICtrl.instance.FlyCoin(flycount, TopBarCtrl.instance.zhuanShiPos.position);
        }
    }
    /// <summary>
    /// Diamond payouts divide the win by coinToDiamonTimes, the same rate the spin cost uses.
    /// </summary>
    protected void lerpAddCoin()
    {
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            TopBarCtrl.instance.LerpAddCoin(PriteSlotPlayerDataMannager.playerNowSingleWinCount);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            TopBarCtrl.instance.LerpAddZhuanShi(PriteSlotPlayerDataMannager.playerNowSingleWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes);
        }
    }




    /// <summary>
    /// 处理最后的事情
    /// </summary>
    public virtual void DoFinishScrollOtherThingIsOver()
    {
        // While a small game runs, this returns with no event and no counter change, so auto play
        // pauses until it is called again. Free spins count down first, so when the last one ends,
        // the next auto spin sees the normal state and is charged. With autoSpinTime 3 the count
        // goes 2, 1, 0, so three spins run.
        if (PriteSlotPlayerDataMannager.gameState == GameState.SmallGame)
        {
            return;
        }
        onSLotsFinishSpin.Invoke();
        PriteSlotPlayerDataMannager.gameState = GameState.Idle;
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.Free)
        {
            PriteSlotPlayerDataMannager.slotFreeSpinTime--;
            if (PriteSlotPlayerDataMannager.slotFreeSpinTime < 1)
            {
                PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.None;
                onSLotFreeFinish.Invoke();
            }
        }
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
        {
            PriteSlotPlayerDataMannager.autoSpinTime--;
            if (PriteSlotPlayerDataMannager.autoSpinTime < 1)
            {
                PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Player;
                onAutoSpinFinish.Invoke();
            }
            else
            {
                StartScrollLine();
            }
        }
    }

    /// <summary>
    /// Scans the first five reels, all rows, and returns every GoldMap symbol.
    /// </summary>
    private List<SlotItemCtrl> GetAllMapSlotItem()
    {
        List<SlotItemCtrl> ctrls = new List<SlotItemCtrl>();
        for (int lines = 0; lines < 5; ++lines)
        {
            for (int posindex = 0; posindex < PriteSlotPlayerDataMannager.nowSlotIconCount; ++posindex)
            {
                SlotItemCtrl ctrl = m_AllLines[lines].GetSlotItemByPos(posindex);
                if (ctrl.itemType == SlotItemType.GoldMap)
                {
                    ctrls.Add(ctrl);
                }
            }
        }
        return ctrls;
    }

    /// <summary>
    /// 显示所有的奖励线
    /// </summary>
    /// <param name="rewardLines"></param>
    /// <param name="callback"></param>
    protected virtual void ShowAllRewardLines(List<RewardItem> rewardLines, UnityAction callback = null)
    {
        // An empty or null list returns before the callback, so the callback runs only when lines
        // are drawn. In auto mode it waits 2 s so the lines stay visible.
        if (rewardLines == null || rewardLines.Count == 0)
        {
            return;
        }
        int spintimeforlastreward = PriteSlotPlayerDataMannager.playerNowSpinTime;
        CleranRewardLine();
        foreach (RewardItem item in rewardLines)
        {
            DrawLine(item.items);
        }

        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
        {
            SingleObject<SchudleManger>.instance.Schudle(callback, 2f);
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }
    /// <summary>
    /// Uses n + 2 vertices: the n symbol centres plus two end points half a symbol width outside
    /// the first and last symbol. Three symbols give five points: left edge, three centres, right
    /// edge. The list needs at least one symbol.
    /// </summary>
    protected virtual GameObject DrawLine(List<SlotItemCtrl> rewardline)
    {
        GameObject itemline = GameObject.Instantiate(m_RewardLineTemp.gameObject);
        itemline.SetActive(true);
        itemline.transform.SetParent(m_RewardLineParent, false);
        LineRenderer renderer = itemline.GetComponent<LineRenderer>();
        renderer.SetVertexCount(rewardline.Count + 2);
        Vector3[] positions = new Vector3[rewardline.Count + 2];
        for (int i = 0; i < rewardline.Count; ++i)
        {
            positions[i + 1] = rewardline[i].transform.position + m_lineRenderAddPos;
        }
        positions[0] = rewardline[0].transform.position - new Vector3(PriteSlotPlayerDataMannager.slotItemWidth / 2f, 0, 0) + m_lineRenderAddPos;
        positions[rewardline.Count + 1] = rewardline[rewardline.Count - 1].transform.position + new Vector3(PriteSlotPlayerDataMannager.slotItemWidth / 2f, 0, 0) + m_lineRenderAddPos;
        renderer.SetPositions(positions);

        return itemline;
    }
    /// <summary>
    /// Collects the children first and then destroys each one. Destroy takes effect at the end of
    /// the frame, so lines drawn in the same frame sit beside the old ones until then.
    /// </summary>
    protected virtual void CleranRewardLine()
    {
        if (m_RewardLineParent == null)
        {
            return;
        }
        List<GameObject> oldLines = new List<GameObject>();
        for (int i = 0; i < m_RewardLineParent.childCount; ++i)
        {
            oldLines.Add(m_RewardLineParent.GetChild(i).gameObject);
        }
        foreach (GameObject go in oldLines)
        {
            GameObject.Destroy(go);
        }
        oldLines = null;
    }
    public void StartGuide(int index)
    {

    }

    /// <summary>
    /// Finishing any guide step starts a spin.
    /// </summary>
    public void EndGuide(int index)
    {
        StartScrollLine();
    }
    #region -------------TestCode-----------
    /// <summary>
    /// Closes the main game UI, drops the level's loaded sprites, then unloads unused assets and
    /// forces a garbage collection to free that memory.
    /// </summary>
    public virtual void CloseUI()
    {
        SingleObject<UIManager>.instance.Close(UIType.GameMain);
        PriteSlotPlayerDataMannager.ClearnLoadSprites();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    /// <summary>
    /// Simulates spins with no animation, one per frame. Each one pays the bet, adds SlotTest's
    /// multiplier times perBit, and stamps the same counters as a real spin. The loop stops at the
    /// spin limit or once the balance is no longer above one bet, so 1000 coins at a 500 bet stop
    /// after a first losing spin.
    /// </summary>
    protected virtual IEnumerator TestSpin(int times, int startCoin)
    {
        Debug.LogWarning("start Test times:" + times);
        int nowTimes = 0;
        List<int> tempTest = new List<int>();
        while (nowTimes < times && startCoin > PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)
        {
            nowTimes++;
            startCoin -= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
            int winCoin = m_RwardClat.SlotTest() * PriteSlotPlayerDataMannager.perBit;
            startCoin += winCoin;
            PriteSlotPlayerDataMannager.playerNowSpinTime++;
            if (winCoin >= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime)
            {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }
            if (winCoin > 0)
            {
                PriteSlotPlayerDataMannager.lastGetRwardSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }
            // Once the balance passes coinAddFlage, the flag is set and stays true for the rest of
            // the run.
            if (startCoin > PriteSlotPlayerDataMannager.coinAddFlage)
            {
                PriteSlotPlayerDataMannager.nowPlayerIsPassCoinAddFlage = true;
            }
            tempTest.Add(startCoin);

            DrawChartLine.instance.DrawLine(tempTest, 0.8f, 0.5f, transform.position);
            Debug.LogWarning("[times:" + nowTimes + "] [coin:" + startCoin + "] [winCoin:" + winCoin + "]");
            yield return null;
        }
        Debug.LogWarning("finish Test");
    }
    /// <summary>
    /// Note the argument order (startCoin, times), reversed from TestSpin. PlayerPrefs.DeleteAll
    /// wipes all saved preferences before the run starts.
    /// </summary>
    public virtual void StartTest(int startCoin, int times)
    {
        PriteSlotPlayerDataMannager.GameStartSet();
        PlayerPrefs.DeleteAll();
        StartCoroutine(TestSpin(times, startCoin));
    }
    #endregion
}
