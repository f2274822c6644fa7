/*
 * Runs a five-reel slot screen from the first spin to its payout. Awake finds child transforms by
 * path, and Start builds one SlotLineCtrl reel per column plus a RewardClat that decides each
 * reel's outcome. A spin goes through StartScrollLine, CheckCanScorll, DoScrollBeforThing (charge
 * the stake and reset), RealScorll (reels stop one after another), DoScrollFinishThing and the
 * level-up check, then CheckCanRewardAndDoThing. With no payline win, the checks fall back to a
 * single special symbol, then to 3+ Scatter or BoundGame symbols on a payline, then to a short
 * idle delay. Delayed steps are queued on SchudleManger and compare a captured spin counter with
 * PriteSlotPlayerDataMannager.playerNowSpinTime, so callbacks left over from an earlier spin drop
 * themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

/// <summary>
/// Implements ITouristGuide, so the tutorial flow can reach StartGuide and EndGuide; EndGuide
/// starts a spin.
/// </summary>
public class SlotsMachineCtrl : MonoBehaviour, ITouristGuide
{



    /// <summary>
    /// Reel clones are parented here. Its HorizontalLayoutGroup places them once and is switched
    /// off in StartGame after a short delay, so later layout passes do not move the reels.
    /// </summary>
    protected Transform m_AllLineParnet;                        //所有的线的父物体                                      
    /// <summary>
    /// Reel template. Awake hides it and CreateGameObject clones it once per column.
    /// </summary>
    protected GameObject m_LineTemp;                                                       //滚动轮模板

    //线条背景
    private Transform m_AllineBackGround;
    /// <summary>
    /// First child of LineBack. It is hidden and then cloned once per reel as a background strip.
    /// </summary>
    private Transform m_AllLineBackGroundTemp;

    /// <summary>
    /// Every drawn payline is cloned under this parent, and CleranRewardLine destroys all of its
    /// children.
    /// </summary>
    private Transform m_RewardLineParent;                   //中奖的线条父物体
    private GameObject m_RewardLineTemp;                    //中奖的线条模板

    /// <summary>
    /// Created in StartGame. It prepares each spin's outcome, supplies symbol types for reel
    /// updates and gives the step size for each reel's scroll.
    /// </summary>
    protected RewardClat m_RwardClat;                          //算分数以及计算奖励的类

    private Image m_Background;
    private Image m_Kuang;

    /// <summary>
    /// Holds one entry per column in creation order. The reward checks index reels 0 to 4 directly,
    /// so they need at least five reels.
    /// </summary>
    protected List<SlotLineCtrl> m_AllLines = new List<SlotLineCtrl>();       //所有的线的物体状态
    //线条添加的额外的坐标空间
    private Vector3 m_lineRenderAddPos = new Vector3(0, 0, -0.1f);

    //常量
    private float m_ScorllTime = 2.0f;                                          //滚动消耗时间
    /// <summary>
    /// RewardClat.InitRewadClat receives this value. m_ScorllTime is the base stop time: reel i
    /// stops at 2.0 + 0.2 * i, so five reels stop at 2.0, 2.2, 2.4, 2.6 and 2.8.
    /// </summary>
    private int ScorllStepCount = 20;                                            //滚动总步长

    public UnityEvent onAutoSpinStart = new UnityEvent();          //自动滚动开开始事件
    public UnityEvent onAutoSpinFinish = new UnityEvent();         //自动滚动结束事件
    public UnityEvent onAutoSpinReSpin = new UnityEvent();         //自动滚动重新滚动那事件
    public UnityEvent onSlotsStartSpin = new UnityEvent();         //手动滚动开始滚动事件

    /// <summary>
    /// Fired together with onSlotScrollFinish at the end of CheckCanRewardAndDoThing, before the
    /// delayed win animations and the free/auto countdown run.
    /// </summary>
    public UnityEvent onSLotsFinishSpin = new UnityEvent();         //滚动轮子停下来的那一刻的事件

    public UnityEvent onSLotFreeFinish = new UnityEvent();         //免费滚动结束那一刻的事件

    public UnityEvent onSlotFressSatart = new UnityEvent();         //但动第一次开始免费的那一刻的时间

    public UnityEvent onSlotScrollFinish = new UnityEvent();         //滚动结束那一刻的事件

    /// <summary>
    /// Awake assigns it, so it points at the most recently awakened controller.
    /// </summary>
    public static SlotsMachineCtrl instance = null;




    /// <summary>
    /// The children AllLines/Line, LineParent/TempParent, LineParent/Linetemp, BackGround and Kuang
    /// must exist, and LineBack needs at least one child. Otherwise the chained .gameObject or
    /// GetChild calls fail.
    /// </summary>
    private void Awake()
    {

        instance = this;
        m_AllLineParnet = transform.Find("AllLines");
        m_LineTemp = transform.Find("AllLines/Line").gameObject;
        // The template is hidden and is not added to m_AllLines. Clones are switched back on one
        // by one.
        m_LineTemp.SetActive(false);

        m_RewardLineParent = transform.Find("LineParent/TempParent");
        m_RewardLineTemp = transform.Find("LineParent/Linetemp").gameObject;

        m_AllineBackGround = transform.Find("LineBack");
        m_AllLineBackGroundTemp = m_AllineBackGround.GetChild(0);
        m_AllLineBackGroundTemp.gameObject.SetActive(false);

        m_Background = transform.Find("BackGround").GetComponent<Image>();
        m_Kuang = transform.Find("Kuang").GetComponent<Image>();

        //游戏一开切换成当前游戏背景
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_bg_pirate, true, false);

        // The escape/back shortcut stays disabled while this screen is built.
        SingleObject<GamePlayPosManager>.instance.canUseEscapeBack = false;

    }

    private void Start()
    {


        // Runs before anything else in Start reads the data manager.
        PriteSlotPlayerDataMannager.GameStartSet();

        // Stores the world-space size of one local unit on each axis. With a uniform root scale of
        // 0.01, the stored value is (0.01, 0.01, 0.01).
        PriteSlotPlayerDataMannager.localToWroldRate = transform.TransformPoint(Vector3.one) - transform.TransformPoint(Vector3.zero);
        PriteSlotPlayerDataMannager.gameState = GameState.Idle;

        // The reels and RewardClat have to exist before the sprite loads below and before any spin
        // can be triggered.
        StartGame();
        // The starting balance is recorded only while it is still 0, so reopening the screen keeps
        // the first value.
        if (PriteSlotPlayerDataMannager.playerStartCoinCount == 0)
        {
            PriteSlotPlayerDataMannager.playerStartCoinCount = PlayerGlobalData.PlayerCoinCount;
        }

        // Background and frame sprites load from LevelSpritePath plus the current game index. The
        // frame then takes the sprite's native size.
        m_Background.overrideSprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex(-1) + "/bg");
        m_Kuang.sprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex(-1) + "/kuang");
        m_Kuang.SetNativeSize();
        // Both the top-bar back button and onAnglePress go to onClickBackHome. OnDestroy removes
        // both listeners.
        TopBarCtrl.instance.onClickBackHome.AddListener(onClickBackHome);
        SingleObject<GamePlayPosManager>.instance.onAnglePress.AddListener(onClickBackHome);

        // Passes this controller to TouristGuideManager together with the argument 31.
        TouristGuideManager.TouristGuide(31, this);

    }

    //创建游戏物体
    protected virtual void CreateGameObject(int linecounts)
    {
        // Each clone is named line0, line1 and so on. SetParent with false keeps the local
        // transform so the layout group can place it. An existing SlotLineCtrl is reused; one is
        // added only if missing.
        for (int index = 0; index < linecounts; index++)
        {
            GameObject go = Instantiate(m_LineTemp) as GameObject;
            go.SetActive(true);
            go.name = "line" + index;
            go.transform.SetParent(m_AllLineParnet, false);
            SlotLineCtrl slotLineCtrl = go.GetComponent<SlotLineCtrl>();
            if (slotLineCtrl == null)
            {
                slotLineCtrl = go.AddComponent<SlotLineCtrl>();
            }
            // Every reel gets nowSlotIconCount items and its column index. New symbols come from
            // OnCreateChildItem and refreshed ones from OnUpdateChildItem.
            slotLineCtrl.itemCount = PriteSlotPlayerDataMannager.nowSlotIconCount;
            slotLineCtrl.posIndex = index;
            slotLineCtrl.onCreateChildItem = OnCreateChildItem;
            slotLineCtrl.onUpdateChildItem = OnUpdateChildItem;
            m_AllLines.Add(slotLineCtrl);
        }
        // Adds one background strip per reel, using the same count.
        CreateLineBackGround(linecounts);

    }

    private void CreateLineBackGround(int linecounts)
    {
        // The sprite is set on the template before cloning, so every clone copies it.
        Sprite line = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex(-1) + "/line");
        m_AllLineBackGroundTemp.GetComponent<Image>().sprite = line;
        for (int index = 0; index < linecounts; index++)
        {
            GameObject go = Instantiate(m_AllLineBackGroundTemp.gameObject) as GameObject;
            go.SetActive(true);
            go.name = "lineBack" + index;
            go.transform.SetParent(m_AllineBackGround, false);
        }

    }

    //点击返回大厅按钮之后
    protected virtual void onClickBackHome()
    {
        // The player is asked only when some treasure maps are held. With 4 maps the text reads
        // "4/10". Confirming clears the count before leaving; declining stays on this screen.
        if (PriteSlotPlayerDataMannager.playerNowGetMapCount > 0)
        {
            string Message = "   You will lose "+ PriteSlotPlayerDataMannager.playerNowGetMapCount + "/10 treasure maps which you have collected. \n\n   Are you sure ?";
            MessageBoxCtrl.OpenQueryBox(MessageBoxType.SlotQuit, "DONE PLAYING?", Message, isYes => {
                if (isYes)
                {
                    PriteSlotPlayerDataMannager.playerNowGetMapCount = 0;
                    SingleObject<GameTypeMannager>.instance.OpenDating();
                    CloseUI();
                }
            });

          
           
        }
        else
        {
            SingleObject<GameTypeMannager>.instance.OpenDating();
            CloseUI();
        }
    }

    private void OnDestroy()
    {
        // Called with true as the third argument, where Awake passes false.
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_bg_pirate, true, true);

        TopBarCtrl.instance.onClickBackHome.RemoveListener(onClickBackHome);
        SingleObject<GamePlayPosManager>.instance.onAnglePress.RemoveListener(onClickBackHome);

        // Clears the same SchudleManger that all pending reel, reward and level-up callbacks were
        // queued on. Subclass cleanup runs after that in MyOnDestroy.
        SingleObject<SchudleManger>.instance.ClearAll();
        MyOnDestroy();
    }
    //子类过度方法
    protected virtual void MyOnDestroy()
    {

    }
    /// <summary>
    /// 游戏开始处理的事情
    /// </summary>
    public virtual void StartGame()
    {
        // Reels have to exist first, because InitRewadClat receives m_AllLines.
        CreateGameObject(PriteSlotPlayerDataMannager.nowSlotColumnCount);
        m_RwardClat = new RewardClat();
        m_RwardClat.InitRewadClat(m_AllLines, ScorllStepCount);
        // The layout group is disabled after a 0.1 delay, which leaves it one pass to place the
        // columns first.
        SingleObject<SchudleManger>.instance.Schudle(() => {
            m_AllLineParnet.GetComponent<HorizontalLayoutGroup>().enabled = false;
        },0.1f);
    }

    private SlotItemType OnCreateChildItem(SlotLineCtrl line, int posIndex)
    {
        // A reel's first symbols are picked at random by the static RewardClat helper. line and
        // posIndex are not used.
        return RewardClat.GetRandomSlotItemType();
    }

    private SlotItemType OnUpdateChildItem(SlotLineCtrl line, int posIndex)
    {
        // Symbols shown while a reel scrolls come from m_RwardClat. It holds the outcome prepared
        // in DoScorllReset through m_RwardClat.StartScrollLine.
        return m_RwardClat.GetSlotItemType(line);
    }
    /// <summary>
    /// 开始自动滚动
    /// </summary>
    /// <param name="times">自动滚动的次数</param>
    public virtual void StartAutoSpin(int times)
    {
        // autoSpinTime goes down by one in DoFinishScrollOtherThingIsOver after each finished
        // spin. times = 3 gives three spins as long as the stake can be paid. The first spin
        // starts at once.
        PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Auto;
        PriteSlotPlayerDataMannager.autoSpinTime = times;
        onAutoSpinStart.Invoke();
        StartScrollLine();
    }
    /// <summary>
    /// 停止自动滚动
    /// </summary>
    public void StopAutoSpin()
    {
        // A spin already running is not stopped. Zeroing the count and switching to Player only
        // keeps DoFinishScrollOtherThingIsOver from starting another one.
        PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Player;
        PriteSlotPlayerDataMannager.autoSpinTime = 0;
        onAutoSpinFinish.Invoke();
    }
    /// <summary>
    /// 开始滚动
    /// 判定条件给值  初始化值  扣除费用 判定滚动轮状态
    /// </summary>
    public void StartScrollLine()
    {
        // With no reels built, nothing happens: no charge and no event.
        if (m_AllLines == null || m_AllLines.Count < 1) return;

        // Order matters: DoScrollBeforThing charges and resets the result, then RealScorll moves
        // the reels, then listeners hear about the start.
        if (CheckCanScorll())
        {
            DoScrollBeforThing();

            RealScorll();

            onSlotsStartSpin.Invoke();
        }
        else
        {

            // If an automatic spin cannot be paid for, auto mode drops back to Player and
            // onAutoSpinFinish fires.
            if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
            {
                PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Player;
                onAutoSpinFinish.Invoke();
            }
        }
    }

    protected virtual bool CheckCanScorll()
    {
        // Only paid spins in the None state are checked; free spins skip the check. The stake is
        // perBit * perBitTimes coins, or that amount divided by coinToDiamonTimes in diamonds. For
        // example, perBit 10 and perBitTimes 5 cost 50 coins, or 5 diamonds with a rate of 10.
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.None)
        {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin && PlayerGlobalData.PlayerCoinCount < (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes))
            {
                // The shop opens on its coin page (SetType 1), and the spin is refused.
                SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) =>
                {
                    BuyCoinAndDiamonShopUICtrl ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                    ctrl.SetType(1);

                });
                return false;
            }
            else if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon && (PlayerGlobalData.PlayerDiamonCount < (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes)))
            {
                // Same as above, but the shop opens on its diamond page (SetType 2).
                SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) =>
                {
                    BuyCoinAndDiamonShopUICtrl ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                    ctrl.SetType(2);

                });
                return false;
            }

        }

        return true;
    }

    protected virtual void DoScrollBeforThing()
    {
        // Deducts exactly the stake that CheckCanScorll tested, and only outside free spins.
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.None)
        {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
                PlayerGlobalData.PlayerDiamonCount -= (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes);
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
                PlayerGlobalData.PlayerCoinCount -= (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes);
        }

        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
        {
            // Fires on every automatic spin, including the first one started by StartAutoSpin.
            onAutoSpinReSpin.Invoke();
        }

        TopBarCtrl.instance.InitTopBarData();
        DoScorllReset();

        // XP counts spins, free ones included. ShowPlayerLevelUp compares it with
        // levelUpNeedSpinTimes.
        PlayerGlobalData.PlayerXpNumber++;


    }

    /// <summary>
    /// 滚动轮重置
    /// </summary>
    protected virtual void DoScorllReset()
    {
        // The outcome is prepared before any reel moves. Old payline drawings and win animations
        // are cleared, and the per-spin win total is reset so RewardPlayCoin starts from 0.
        m_RwardClat.StartScrollLine();
        PriteSlotPlayerDataMannager.ReScroll();
        CleranRewardLine();
        PriteSlotPlayerDataMannager.playerNowBreauWinCount = 0;
    }
    /// <summary>
    /// 滚动
    /// </summary>
    protected virtual void RealScorll()
    {
        //把当前游戏状态变更
        PriteSlotPlayerDataMannager.gameState = GameState.Scrolling;

        // After the loop this holds the last reel's stop time, which the finish step is scheduled
        // from.
        float fullTime = 0.0f;

        for (int index = 0; index < m_AllLines.Count; index++)
        {
            // A C# for loop shares one index variable across iterations, so the lambda below needs
            // this copy. Without it, every callback would see index == m_AllLines.Count.
            int temp = index;
            //给所有轮子设置滚动速度
            fullTime = m_ScorllTime + index * 0.2f;
            // Each reel gets its own per-move step from RewardClat and a longer run time than the
            // reel to its left.
            m_AllLines[index].ScrollItem(m_RwardClat.GetScorllData(m_AllLines[index]).perMoveStep, fullTime);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                //当轮子滚动到我们想要的位置的时候 停下来 并且播放弹动动画
                m_AllLines[temp].PlayBackAnimation();
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop, false, false);
            }, fullTime);
        }
        // Increased before any reward display. Display callbacks captured the old value, so they
        // notice the mismatch and stop.
        PriteSlotPlayerDataMannager.playerNowSpinTime++;
        //在滚动完成之后 0.5后 调用滚动完成事件
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // Runs 0.5 after the last reel stops. With five reels, that is 2.8 + 0.5 = 3.3 after
            // the spin starts.
            DoScrollFinishThing();

        }, fullTime + 0.5f);
    }

    /// <summary>
    /// 滚动轮完成
    /// </summary>
    protected virtual void DoScrollFinishThing()
    {

        //如果按钮广告是开着的 那么 就弹出按钮广告
        SingleObject<AdsSuperManager>.instance.OnSlotOverBackShowAds();


        // Rewards are only checked inside the level-up callback, so a level-up popup delays them
        // by its 4-second wait.
        ShowPlayerLevelUp(() =>
        {
            //播放下一个动画
            CheckCanRewardAndDoThing();
        });
    }
    /// <summary>
    /// 检查是否有满足结算条件的线如果有的话  进行下一步操作  没有对其他情况进行检测
    /// </summary>
    protected virtual void CheckCanRewardAndDoThing()
    {
        // Paylines are scored from the symbols that are showing now, with the state set to
        // ShowReward. A win records this spin number, pays, animates the top bar, flies coins and
        // shows lines. With no win, the special-symbol checks run instead.
        List<RewardItem> tempRewardItems = GetCanRewardLines();
        PriteSlotPlayerDataMannager.gameState = GameState.ShowReward;
        if (tempRewardItems.Count > 0)
        {
            PriteSlotPlayerDataMannager.lastGetRwardSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            //进行金币运算
            RewardPlayCoin(tempRewardItems);
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
                TopBarCtrl.instance.LerpAddCoin(PriteSlotPlayerDataMannager.playerNowSingleWinCount, 1f);
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
                TopBarCtrl.instance.LerpAddZhuanShi(PriteSlotPlayerDataMannager.playerNowSingleWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1f);
            FlyCoin();
            //播放中奖条件
            ShowWinEeffect(tempRewardItems, PriteSlotPlayerDataMannager.playerNowSpinTime);

            // Marks a big reward when one spin pays at least the stake times bigJiangBitTime. For
            // example, stake 50 and multiplier 20 give a threshold of 1000.
            if (PriteSlotPlayerDataMannager.playerNowSingleWinCount >= (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime))
            {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }



        }
        else
        {
            //其他处理
            CheckOtherReward();
        }


        // Both events fire right away, even though the payline display and the free/auto countdown
        // run later through scheduled callbacks.
        onSLotsFinishSpin.Invoke();

        onSlotScrollFinish.Invoke();
    }

    //显示赢得效果
    protected virtual void ShowWinEeffect(List<RewardItem> rewardLines, int nowSpinTimes)
    {
        // Chains three steps: all lines shown at once, then an optional big-win pause, then the
        // free/auto countdown. If the display guard fires, the chain stops and the countdown never
        // runs for that spin.
        ShowRewradLines(rewardLines, true, nowSpinTimes, true, () =>
        {
            CheckShowBigWin(() =>
            {
                DoFinishScrollOtherThingIsOver();
            });

        });


    }


    /// <summary>
    /// 根据奖励线条的显示顺序进行
    /// </summary>
    /// <param name="rewardLines"></param>
    private void SortRewardLine(List<RewardItem> rewardLines)
    {

        // Orders paylines by the sum of their five row indices in the line table, lowest first. A
        // line on rows 0,0,0,0,0 (sum 0) comes before one on 1,1,1,1,1 (sum 5).
        rewardLines.Sort(new Comparison<RewardItem>((a, b) =>
        {
            int countA = 0;
            int countB = 0;
            for (int index = 0; index < 5; index++)
            {
                countA += PriteSlotPlayerDataMannager.line[a.lineIndex, index];
                countB += PriteSlotPlayerDataMannager.line[b.lineIndex, index];
            }

            return countA.CompareTo(countB);
        }));

    }

    /// <summary>
    /// 自动模式下 因为是播放中奖线条 所以需要再次播放 但是进行了二次判定  如果这个时候返回了 那么就不继续了
    /// </summary>
    /// <param name="rewardLines"></param>
    protected void SecendShowRewaldLine(List<RewardItem> rewardLines, int nowSpinTimes)
    {

        // Clears drawings and animations, then shows the lines again. The callback calls this
        // method again, so it keeps looping until a guard in ShowRewradLines or
        // ShowAngleRewardLine sees scrolling or a newer spin. isShowAll is true only in Auto mode.
        CleranRewardLine();



        ShowRewradLines(rewardLines, false, nowSpinTimes, PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto, () => {
            SecendShowRewaldLine(rewardLines, nowSpinTimes);
        });
    }


    /// <summary>
    /// 当达到了那么显示大奖
    /// </summary>
    /// <param name="callback"></param>
    protected virtual void CheckShowBigWin(UnityAction callback)
    {
        // A big win needs at least 10 times the stake: with a stake of 50, one spin must pay 500
        // or more. The callback then waits 3; otherwise it runs at once.
        if (PriteSlotPlayerDataMannager.playerNowSingleWinCount >= (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * 10))
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_big_win, false, false);
            PrivateToolsUICtrl.instance.ShowBigWinEffect();
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            },3);
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

    /// <summary>
    /// 五中一必中线后处理事情
    /// </summary>
    /// <param name="callback"></param>
    private void  ShowFiveKindEffect(UnityAction callback)
    {
        // Plays the five-of-a-kind sound and effect, then runs the callback after 3.
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_of5akind, false, false);
        PrivateToolsUICtrl.instance.ShowFiveKindEffect();
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {

            if (callback != null)
            {
                callback();
            }
        }, 3);
    }
    private void ShowPlayerLevelUp(UnityAction callback)
    {
        // XP counts spins. When it reaches levelUpNeedSpinTimes it goes back to 0, the spin is
        // recorded, and the level-up UI opens. The level is raised inside the open callback, so
        // the reward is looked up for the new level. The continuation waits 4; without a level-up
        // it runs at once.
        TopBarCtrl.instance.InitTopBarData();

        if (PlayerGlobalData.PlayerXpNumber >= PlayerGlobalData.levelUpNeedSpinTimes)
        {
            PriteSlotPlayerDataMannager.playerLastLevelUpSpin = PriteSlotPlayerDataMannager.playerNowSpinTime;

            PlayerGlobalData.PlayerXpNumber = 0;

            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimePayerUpLevel,null,(obj)=> {
                PlayerGlobalData.PlayerCurrentLevel++;
                obj.GetComponent<PlayerLeveUpUICtrl>().ShowPlayerLevelUp(PlayerGlobalData.GetLevelUpReward(PlayerGlobalData.PlayerCurrentLevel), PlayerGlobalData.PlayerCurrentLevel);
                SingleObject<SchudleManger>.instance.Schudle(()=> {
                    TopBarCtrl.instance.InitTopBarData();
                    if (callback != null) { callback(); }
                },4.0f);
              
            }, null);



        }
        else
        {

            if (callback != null) { callback(); }

        }

    }
    private void CheckAndOpenGameRate()
    {
        // Below level 3, or with rating state 1 or 2, nothing happens. State 0 opens GameRateUI2;
        // any other value does nothing.
        if (PlayerGlobalData.PlayerCurrentLevel < 3) return;
        if (PlayerGlobalData.gameRateState == 1 || PlayerGlobalData.gameRateState == 2)
        {
            return;
        }
        else if (PlayerGlobalData.gameRateState == 0)
        {

            SingleObject<UIManager>.instance.OpenUI(UIType.GameRateUI2, null, null, null);
        }


    }



    protected void FlyCoin()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_fly, false, false);
        // Number of flying coins = ceil(win / stake) + 2, capped at 7. Win 120 with stake 50 gives
        // ceil(2.4) + 2 = 5; win 500 gives 12, capped to 7.
        int numbet = Mathf.CeilToInt(PriteSlotPlayerDataMannager.playerNowSingleWinCount * 1f / (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes))+2;
        numbet = numbet > 7 ? 7 : numbet;
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {

            // Coins fly toward the top bar's coin counter in coin mode, or toward its diamond
            // counter in diamond mode.
            PrivateToolsUICtrl.instance.FlyCoin(numbet, TopBarCtrl.instance.coinPos.position);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {

            PrivateToolsUICtrl.instance.FlyCoin(numbet, TopBarCtrl.instance.zhuanShiPos.position);
        }


    }

    /// <summary>
    /// 显示其他东西的结束事件
    /// </summary>
    public virtual void DoFinishScrollOtherThingIsOver()
    {
        // Nothing happens while gameState is SmallGame, so the state stays as it is and no
        // countdown or next spin runs.
        if (PriteSlotPlayerDataMannager.gameState == GameState.SmallGame) return;

        PriteSlotPlayerDataMannager.gameState = GameState.Idle;

        // Each finished free spin lowers the free count. At 0 the machine goes back to None before
        // the next spin starts, so CheckCanScorll charges that spin again.
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.Free)
        {
            PriteSlotPlayerDataMannager.slotFreeSpinTime--;
            if (PriteSlotPlayerDataMannager.slotFreeSpinTime < 1)
            {
                PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.None;
                onSLotFreeFinish.Invoke();
            }
        }

        // Each finished automatic spin lowers the auto count. At 0 it drops back to Player;
        // otherwise the next spin starts right away through StartScrollLine.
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
    /// 播放获胜动画
    /// </summary>
    /// <param name="rewardline"></param>
    protected virtual void PlayWinAnimation(RewardItem rewardline)
    {
        // Normal lines animate only their first sameCount positions and count wilds (EveryThing).
        // Scatter and BoundGame lines check all five positions and animate only exact matches.
        // sameCount 3 on a normal line animates items 0 to 2.
        int sameCount = rewardline.sameCount;
        bool willSetEveryThingType = true;
        if (rewardline.slotType == SlotItemType.BoundGame || rewardline.slotType == SlotItemType.Scatter)
        {
            sameCount = 5;
            willSetEveryThingType = false;
        }

        for (int index = 0; index < sameCount; index++)
        {
            //如果是相同的  进行属性初始化
            if (rewardline.items[index].itemType == rewardline.slotType || (rewardline.items[index].itemType == SlotItemType.EveryThing && willSetEveryThingType))
            {
                rewardline.items[index].PlayWinAnimation();
            }


        }
    }
    /// <summary>
    /// 停止获奖动画
    /// 
    /// </summary>
    /// <param name="rewardline"></param>
    protected virtual void StopWinAnimation(List<SlotItemCtrl> rewardline)
    {
        for (int index = 0; index < rewardline.Count; index++)
        {
            rewardline[index].StopWinAnimation();
        }
    }
    /// <summary>
    /// 停止所有的获奖动画
    /// 遍历所有所有线上的item 然后执行停止获奖动画
    /// </summary>
    protected virtual void StopAllWinAnimation()
    {
        // Stops win animations on every reel, not only the ones on paylines. CleranRewardLine uses
        // it.
        for (int index = 0; index < m_AllLines.Count; index++)
        {
            m_AllLines[index].StopWinAnimation();
        }
    }

    /// <summary>
    /// 给奖励线条里面的数据进行金币结算
    /// </summary>
    /// <param name="rewardLines"></param>
    protected virtual void RewardPlayCoin(List<RewardItem> rewardLines)
    {
        //如果获奖的线条是null 
        if (rewardLines == null || rewardLines.Count < 1) return;


        int tempAddGold = 0;
        for (int index = 0; index < rewardLines.Count; index++)
        {
            //得到相同数值的Item的个数 获取当前线条赢得钱
            tempAddGold += PriteSlotPlayerDataMannager.GetIconDataByType(rewardLines[index].slotType, rewardLines[index].sameCount) * PriteSlotPlayerDataMannager.perBit;

        }
        // The spin total adds up across calls and is reset only in DoScorllReset. The single-win
        // value is replaced each time.
        PriteSlotPlayerDataMannager.playerNowBreauWinCount += tempAddGold;
        PriteSlotPlayerDataMannager.playerNowSingleWinCount = tempAddGold;

    }

    /// <summary>
    /// 检查其他的奖励 并且必须是没有奖励的情况下
    /// </summary>
    protected virtual void CheckOtherReward()
    {
        //这个是为了检测 中奖出是gold或者gem或者box的Item的 物体
        SlotItemType tempItemType = SlotItemType.None;
        // Scans reels 0 to 4 and rows 0 to 2, reel by reel. The first GoldBox, GoldMap or
        // BoundsDiamon found is the only one handled. Special symbols come first, then 3+ Scatter
        // or BoundGame paylines, then ChildCheckOther, then the plain finish.
        SlotItemCtrl templIroTemp = null;
        for (int indexLine = 0; indexLine < 5; indexLine++)
        {
            bool isfind = false;
            for (int indexRow = 0; indexRow < 3; indexRow++)
            {
                //取得Item
                SlotItemCtrl tempItem = m_AllLines[indexLine].GetSlotItemByPos(indexRow);

                //如果 是特殊的 那么马上退出
                if (tempItem.itemType == SlotItemType.GoldBox || tempItem.itemType == SlotItemType.GoldMap || tempItem.itemType == SlotItemType.BoundsDiamon)
                {
                    isfind = true;
                    tempItemType = tempItem.itemType;
                    templIroTemp = tempItem;
                    break;
                }

            }
            // Leaves the reel loop as well, once a special symbol has been found in the inner row
            // loop.
            if (isfind) break;
        }


        if (tempItemType != SlotItemType.None)
        {
            DoGetOtherRewardThing(templIroTemp);
        }
        else
        {
            //再检测SmallGame 3个Scatter 或者3个SmallGame在当前的线里获取多少个 然后进行处理
            List<RewardItem> tempSameCountReward = CheckSameCountOtherRward();
            if (tempSameCountReward.Count > 0)
            {
                PriteSlotPlayerDataMannager.gameState = GameState.ShowOtherSaemCountReward;
                DoSameCountOtherRward(tempSameCountReward);
            }
            else
            {

                // If the subclass hook returns true, the delayed finish below is skipped and the
                // next step is left to the override.
                if (ChildCheckOther() ) return;


                // Waits 0.5 before the countdown, or 2 when this spin's total win is above 0.
                float tempSecend = 0.5f;
                if (PriteSlotPlayerDataMannager.playerNowBreauWinCount > 0)
                {
                    tempSecend = 2f;
                }
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    DoFinishScrollOtherThingIsOver();
                }, tempSecend);
            }

        }
    }

    protected virtual bool ChildCheckOther()
    {
        // The base version has nothing extra to check, so the normal finish always runs.
        return false;
    }
    /// <summary>
    /// 如果是小游戏的话 那么就马上播放小游戏 如果是免费的话 那么就进行处理一下什么免费的东西
    /// </summary>
    /// <param name="rewardLines"></param>
    private void DoSameCountOtherRward(List<RewardItem> rewardLines)
    {

        // Sorted by sameCount, highest first, so only the payline with the most matches is used.
        // Both type checks read the same item, so at most one branch runs.
        rewardLines.Sort(new Comparison<RewardItem>((a, b) => {
            return b.sameCount.CompareTo(a.sameCount);
        }));
        RewardItem rewardItem = rewardLines[0];
        if (rewardItem.slotType == SlotItemType.Scatter)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_free_spin, false, false);
            //进行动画决策
            ShowSameCountOtherRwardEffect(rewardItem);
            // The free-spin table index is sameCount - 3: 3 symbols read entry 0 and 5 symbols
            // read entry 2, so the table needs at least three entries.
            int freeTimes = PriteSlotPlayerDataMannager.slotFreeSpinTimeLevel[rewardItem.sameCount - 3];
            PrivateToolsUICtrl.instance.ShowFreeTip(freeTimes);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                DoStartFreeSpin(freeTimes);

            }, 2);
        }
        if (rewardItem.slotType == SlotItemType.BoundGame)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.bonus_get, false, false);
            //进行动画决策
            ShowSameCountOtherRwardEffect(rewardItem);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                // The bonus UI opens after 2, and this path does not call
                // DoFinishScrollOtherThingIsOver.
                SingleObject<UIManager>.instance.OpenUI(UIType.BounsGame);
            }, 2);

        }
    }


    /// <summary>
    /// 进行进入免费游戏
    /// </summary>
    protected virtual void DoStartFreeSpin(int freeTimes)
    {
        // Free spins add to any that are left. In Auto mode with 10 awarded, free goes to 11 and
        // auto rises by 10. The DoFinishScrollOtherThingIsOver call then takes one from each for
        // the spin that triggered them, leaving 10 free spins, and starts the next spin.
        PriteSlotPlayerDataMannager.slotFreeSpinTime += freeTimes;
        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.Free;
        //如果此时是自动状态 那么 就弹出播放一次的type同样不假 直接进行自动滚动
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
        {
            PriteSlotPlayerDataMannager.slotFreeSpinTime += 1;
            PriteSlotPlayerDataMannager.autoSpinTime += freeTimes;
            DoFinishScrollOtherThingIsOver();
        }

        //从玩家操作转为自动操作 进行自动滚动
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Player)
            StartAutoSpin(PriteSlotPlayerDataMannager.slotFreeSpinTime);
        //调用免费开始事件
        onSlotFressSatart.Invoke();

    }

    private void ShowSameCountOtherRwardEffect(RewardItem rewardItem)
    {
        // Draws a line through all five payline cells. Only cells whose type exactly matches
        // animate; wilds do not.
        DrawLine(rewardItem.items);
        //让Item的动画 Win的状态 
        for (int indexIter = 0; indexIter < rewardItem.items.Count; indexIter++)
        {

            //如果Iter的对应的Type一致那么就开始播放动画
            if (rewardItem.items[indexIter].itemType == rewardItem.slotType)
            {
                rewardItem.items[indexIter].PlayWinAnimation();
            }

        }
    }

    /// <summary>
    /// 获取OtherReward的获奖数据  找到在线条里出现3次或者3次以上的同一个Itemtype
    /// </summary>
    private List<RewardItem> CheckSameCountOtherRward()
    {

        // Walks every payline in the line table. Counting is not consecutive: the first Scatter or
        // BoundGame sets the type, and any later cell of that type adds one. Scatter, A, Scatter,
        // B, Scatter counts 3.
        List<RewardItem> rewardItems = new List<RewardItem>();
        //检测线条
        for (int index = 0; index < PriteSlotPlayerDataMannager.line.GetLength(0); index++)
        {

            //存储一个线条的item
            List<SlotItemCtrl> tempItems = new List<SlotItemCtrl>();
            //检测Item种类
            SlotItemType tempItemType = SlotItemType.None;
            int tempSameCount = 0;

            //在检测线条位置的五个Item的种类
            for (int indexLine = 0; indexLine < 5; indexLine++)
            {
                // Row index for this reel on this payline. GetSlotItemByPos returns that reel's
                // symbol at that row.
                int posIndex = PriteSlotPlayerDataMannager.line[index, indexLine];
                //取得Item
                //得到的这个Item也是根据每一列的top到down依次排序的
                SlotItemCtrl tempItem = m_AllLines[indexLine].GetSlotItemByPos(posIndex);
                tempItems.Add(tempItem);
            }
            for (int indexTempItem = 0; indexTempItem < tempItems.Count; indexTempItem++)
            {
                SlotItemCtrl tempSingItem = tempItems[indexTempItem];

                //如果 此时在该线条的Item种类为None 那么先考虑这个线条中第一个Item的种类
                if (tempItemType == SlotItemType.None)
                {
                    if (tempSingItem.itemType == SlotItemType.Scatter || tempSingItem.itemType == SlotItemType.BoundGame)
                    {
                        tempItemType = tempSingItem.itemType;
                        tempSameCount += 1;
                        continue;
                    }

                }

                //如果不是第一个则累计相同种类的个数
                if (tempItemType == tempSingItem.itemType)
                {
                    tempSameCount += 1;
                }

            }


            //如果 个数大于等于3个 且不是空的Item 
            if (tempSameCount >= 3)
            {
                RewardItem tempItem = new RewardItem(index, tempItemType);
                tempItem.sameCount = tempSameCount;
                tempItem.items = tempItems;
                rewardItems.Add(tempItem);
            }

        }

        //到此返回 个数大于等于3 的Iterm  我们至此获取信息即可 不用管行为
        return rewardItems;
    }


    private void DoGetOtherRewardThing(SlotItemCtrl tempItem)
    {
        SlotItemType slotItemType = tempItem.itemType;
        if (slotItemType == SlotItemType.GoldBox)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_get_chest, false, false);
            PrivateToolsUICtrl.instance.ShowOpenBigBox(tempItem.transform.position);
        }
        if (slotItemType == SlotItemType.GoldMap)
        {

            PriteSlotPlayerDataMannager.playerNowGetMapCount += 1;

            PrivateToolsUICtrl.instance.ShowGetMapAnimation(tempItem);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                if (PriteSlotPlayerDataMannager.playerNowGetMapCount == 10)
                {
                    PriteSlotPlayerDataMannager.playerNowGetMapCount = 0;
                    SingleObject<UIManager>.instance.OpenUI(UIType.MapRewardUI);
                }
                else
                {
                    DoFinishScrollOtherThingIsOver();
                }
            }, 2.5f);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_puzzle, false, false);
            }, 0.5f);


        }
        if (slotItemType == SlotItemType.BoundsDiamon)
        {
            PriteSlotPlayerDataMannager.playerGameDiamonCount += 1;
            if (PriteSlotPlayerDataMannager.playerGameDiamonCount == 1)
            {
                PriteSlotPlayerDataMannager.PlayerGetFirstGetGameDiamonTime = System.DateTime.Now.Ticks.ToString();
                if (PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon == 0)
                {
                    PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * 100;
                }
            }

            PrivateToolsUICtrl.instance.ShowBoundPoolAnimation(tempItem);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                if (PriteSlotPlayerDataMannager.playerGameDiamonCount == 5)
                {
                }
                else
                {
                    DoFinishScrollOtherThingIsOver();
                }
            }, 2.5f);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_gem_get, false, false);
            }, 0.5f);
        }
    }


    /// <summary>
    /// 从Line里得到 其中有三个连续的Type   判定类型是否符合  那么 对所有的获奖线条进行
    /// 获奖变色 并且 进行彩线提示
    /// 1.从 每一轮line寻找中奖连线 
    /// 2.把中奖连线的数据进行获取
    /// 并且进行动画处理和金币处理 
    /// -->三个重复的 
    /// -->  最终是会返回有多少个东西连续出现三次
    /// </summary>
    /// <returns></returns>
    protected virtual List<RewardItem> GetCanRewardLines()
    {

        // Counts matching symbols from the leftmost reel and stops at the first mismatch. A
        // leading wild (EveryThing) takes the type of the next symbol: Wild, Wild, A, A, B gives
        // type A with a count of 4. A wild later in the line also counts.
        List<RewardItem> rewardItems = new List<RewardItem>();

        for (int index = 0; index < PriteSlotPlayerDataMannager.line.GetLength(0); index++)
        {
            List<SlotItemCtrl> tempItems = new List<SlotItemCtrl>();
            SlotItemType tempItemType = SlotItemType.None;
            int tempSameCount = 0;
            for (int indexLine = 0; indexLine < 5; indexLine++)
            {
                int posIndex = PriteSlotPlayerDataMannager.line[index, indexLine];
                SlotItemCtrl tempItem = m_AllLines[indexLine].GetSlotItemByPos(posIndex);
                tempItems.Add(tempItem);
            }
            for (int indexTempItem = 0; indexTempItem < tempItems.Count; indexTempItem++)
            {
                SlotItemCtrl tempSingItem = tempItems[indexTempItem];
                //如果 此时在该线条的Item种类为None 那么先考虑这个线条中第一个Item的种类
                if (tempItemType == SlotItemType.None || tempItemType == SlotItemType.EveryThing)
                {
                    tempItemType = tempSingItem.itemType;
                    tempSameCount += 1;
                    continue;
                }
                //如果不是第一个则考虑是否是连续的
                if (tempItemType == tempSingItem.itemType || tempSingItem.itemType == SlotItemType.EveryThing)
                {
                    tempSameCount += 1;
                    continue;
                }
                else
                {
                    break;
                }
            }


            //如果 个数大于等于3个 且不是空的Item 
            if (tempSameCount >= 3 && tempItemType != SlotItemType.EveryThing && tempItemType != SlotItemType.BoundGame && tempItemType != SlotItemType.Scatter)
            {
                RewardItem tempItem = new RewardItem(index, tempItemType);
                tempItem.sameCount = tempSameCount;
                tempItem.items = tempItems;
                rewardItems.Add(tempItem);
            }


        }




        return rewardItems;
    }
    /// <summary>
    /// 得到当前所有Item的类似数组
    /// </summary>
    /// <param name="lines"></param>
    /// <returns></returns>
    protected virtual List<SlotItemType[]> GetItemTypeMap(List<SlotLineCtrl> lines)
    {
        // Builds one array of the three visible row types per reel, with rows 0 to 2 fetched by
        // position.
        List<SlotItemType[]> tempGmVic = new List<SlotItemType[]>();
        for (int index = 0; index < lines.Count; index++)
        {
            SlotItemType[] itemTempType = new SlotItemType[3];

            for (int index1 = 0; index1 < 3; index1++)
            {
                //只拿三行
                SlotItemCtrl tempItem = lines[index].GetSlotItemByPos(index1);
                itemTempType[index1] = tempItem.itemType;
            }
            tempGmVic.Add(itemTempType);
        }



        return tempGmVic;
    }
    /// <summary>
    /// 显示奖励连线  //如果此时是第一个则 显示五+五中必中处理
    /// </summary>
    /// <param name="rewardLines"></param>
    protected virtual void ShowRewradLines(List<RewardItem> rewardLines, bool isFirstShowRewardLine, int nowSpinTimes, bool isShowAll = false, UnityAction callback = null)
    {


        if (isShowAll)
        {
            // All lines are drawn and animated together. If any line has five matches and the spin
            // total is above the stake, the last such line gets the five-of-a-kind treatment. With
            // a stake of 50, the total must be over 50.
            bool isShowFiveKind = false;
            RewardItem fiveRewardItem = null;
            foreach (RewardItem rewardline in rewardLines)
            {
                //调用显示线条画线方法
                DrawLine(rewardline.items);

                //当达到某个Item连线同时出现5个的时候 
                if (rewardline.sameCount == 5 && PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes < PriteSlotPlayerDataMannager.playerNowBreauWinCount)
                {
                    fiveRewardItem = rewardline;
                    isShowFiveKind = true;
                }
                PlayWinAnimation(rewardline);

            }

            //只有在一秒后才去执行这个事情  
            SingleObject<SchudleManger>.instance.Schudle(() => {
                //判定显示是否有效
                //1.保证在滚动轮是静止状态下
                //2.保证此时所有获奖Reward线条不为空
                //3.保证次数是没有经过自动滚动的 啊第二个一秒后才显示了
                if (PriteSlotPlayerDataMannager.gameState == GameState.Scrolling || rewardLines == null || nowSpinTimes != PriteSlotPlayerDataMannager.playerNowSpinTime)
                {
                    rewardLines = null;
                    return;
                }
                if (isShowFiveKind)
                {
                    // The five-of-a-kind line is drawn again on its own. The effect starts after
                    // 2, and the continuation follows the effect's own 3.
                    CleranRewardLine();
                    DrawLine(fiveRewardItem.items);
                    PlayWinAnimation(fiveRewardItem);
                    SingleObject<SchudleManger>.instance.Schudle(() =>
                    {
                        ShowFiveKindEffect(callback);
                    }, 2);
                }
                else
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }

            }, PriteSlotPlayerDataMannager.drawRewardLineAllUseTime);

        }
        else
        {


            // Otherwise the lines are shown one at a time, starting from index 0.
            ShowAngleRewardLine(rewardLines, isFirstShowRewardLine, 0, nowSpinTimes, callback);
        }


    }

    protected virtual void ShowAngleRewardLine(List<RewardItem> rewardLines, bool isFirstShowRewardLine, int index, int nowSpinTimes, UnityAction callback = null)
    {
        //判定显示是否有效
        //1.保证在滚动轮是静止状态下
        //2.保证此时所有获奖Reward线条不为空
        //3.保证次数是没有经过自动滚动的 啊第二个一秒后才显示了
        if (PriteSlotPlayerDataMannager.gameState == GameState.Scrolling || rewardLines == null || rewardLines.Count < 1 || nowSpinTimes != PriteSlotPlayerDataMannager.playerNowSpinTime)
        {
            rewardLines = null;
            return;
        }


        // After the last line, the callback runs once.
        if (index >= rewardLines.Count)
        {
            if (callback != null)
            {
                callback();
            }

            return;
        }



        List<SlotItemCtrl> rewardline = rewardLines[index].items;

        // Each line stays on screen for drawRewardLineInterval and is destroyed before the next
        // index is shown. The next call is scheduled, so the chain advances one step per delay.
        GameObject tempLine = DrawLine(rewardline);
        //只有在一秒后才去执行这个事情  
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            //判定显示是否有效
            //1.保证在滚动轮是静止状态下
            //2.保证此时所有获奖Reward线条不为空
            //3.保证次数是没有经过自动滚动的 啊第二个一秒后才显示了
            if (PriteSlotPlayerDataMannager.gameState == GameState.Scrolling || rewardLines == null || nowSpinTimes != PriteSlotPlayerDataMannager.playerNowSpinTime)
            {
                rewardLines = null;
                return;
            }
            if (tempLine != null)
            {
                Destroy(tempLine);
            }

            // The five-of-a-kind effect only plays on the first pass, and only when the spin total
            // is above the stake.
            if (rewardLines[index].sameCount == 5 && isFirstShowRewardLine && PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes < PriteSlotPlayerDataMannager.playerNowBreauWinCount)
            {
                ShowFiveKindEffect(() =>
                {
                    index++;
                    ShowAngleRewardLine(rewardLines, isFirstShowRewardLine, index, nowSpinTimes, callback);
                });
            }
            else
            {
                index++;
                ShowAngleRewardLine(rewardLines, isFirstShowRewardLine, index, nowSpinTimes, callback);
            }

        }, PriteSlotPlayerDataMannager.drawRewardLineInterval);

    }

    /// <summary>
    /// 画线 根据图片的大小进行适配
    /// </summary>
    /// <param name="rewardline"></param>
    protected virtual GameObject DrawLine(List<SlotItemCtrl> rewardline)
    {
        //生成新的物体并且设置成显示
        GameObject newGameObject = Instantiate(m_RewardLineTemp) as GameObject;
        newGameObject.SetActive(true);
        //修改父物体
        newGameObject.transform.SetParent(m_RewardLineParent, false);
        //LineRender 设置顶点数
        LineRenderer lineRenderer = newGameObject.GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(rewardline.Count + 2);//设置顶点数 两端各加一个
        //添加每个顶点信息
        Vector3[] poss = new Vector3[rewardline.Count + 2];
        //为滚动轮添加中心坐标偏差值
        for (int index = 0; index < rewardline.Count; index++)
        {
            poss[index + 1] = rewardline[index].transform.position + m_lineRenderAddPos;
        }
        //为滚动轮添加中心坐标偏差值
        poss[0] = rewardline[0].transform.position - new Vector3(PriteSlotPlayerDataMannager.slotItemWidth / 2.0f, 0, 0) + m_lineRenderAddPos;
        poss[rewardline.Count + 1] = rewardline[rewardline.Count - 1].transform.position + new Vector3(PriteSlotPlayerDataMannager.slotItemWidth / 2.0f, 0, 0) + m_lineRenderAddPos;
        lineRenderer.SetPositions(poss);

        return newGameObject;
    }

    /// <summary>
    /// 清除所有的线
    /// </summary>
    protected virtual void CleranRewardLine()
    {
        // Win animations are stopped first. All drawn lines are then collected into a list and
        // destroyed, template excluded since it sits outside this parent.
        StopAllWinAnimation();
        List<GameObject> childs = new List<GameObject>();
        for (int index = 0; index < m_RewardLineParent.childCount; index++)
        {
            childs.Add(m_RewardLineParent.GetChild(index).gameObject);
        }
        foreach (GameObject child in childs)
        {
            Destroy(child);
        }
        childs = null;
    }

    public virtual void CloseUI()
    {
        // Closes the GameMain UI; OnDestroy then cleans up when the object is destroyed.
        SingleObject<UIManager>.instance.Close(UIType.GameMain);
    }

    protected virtual IEnumerator TestSpin(int times, int startCoin)
    {
        Debug.LogWarning("start Test times:" + times);

        int nowTimes = 0;

        List<int> tempTest = new List<int>();
        // Simulates spins without moving the reels. Each round subtracts the stake, adds
        // SlotTest() * perBit, and moves the spin counter and big-reward mark like a real spin. It
        // stops at times rounds, or once the balance is no longer above the stake.
        while (nowTimes < times && startCoin > PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)
        {
            nowTimes++;
            startCoin -= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
            int winCoin = m_RwardClat.SlotTest() * PriteSlotPlayerDataMannager.perBit;
            startCoin += winCoin;
            PriteSlotPlayerDataMannager.playerNowSpinTime++;

            //更新大奖点数
            if (winCoin >= (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime))
            {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }

            tempTest.Add(startCoin);

            // Redraws the running balance chart every round. yield return null then waits one
            // frame.
            DrawChartLine.instance.DrawLine(tempTest, 0.8f, 0.5f, transform.position);
            Debug.LogWarning("[times:" + nowTimes + "] [coin:" + startCoin + "] [winCoin:" + winCoin + "]");

            yield return null;
        }
        Debug.LogWarning("finish Test");
    }

    public bool testIsRunIng;
    public virtual void StartTest(int startCoin, int times)
    {

    }

    public void StartGuide(int index)
    {

    }

    public void EndGuide(int index)
    {
        // Starts a real spin when a guide step ends. It still passes through CheckCanScorll, so
        // the stake is charged.
        StartScrollLine();
    }
}
