/*
 * Runs a slot machine scene. It builds the reel columns and their backgrounds, charges the bet,
 * animates the spin, then checks paylines and special symbols and plays a chain of reward effects
 * before going idle or starting the next auto spin. Game and player state live in the statics of
 * PriteSlotPlayerDataMannager (game state, bet, spin, free spin and auto spin counters) and
 * PlayerGlobalData (coins, diamonds, XP, level). Control passes through StartScrollLine,
 * CheckCanScorll, DoScrollBeforThing, DoScorllStartAnimation, RealScorll, DoScrollFinishThing,
 * ShowPlayerLevelUp and CheckCanRewardAndDoThing. That last step either pays line wins and shows
 * their effects, or hands off to CheckOtherReward for bonus icons and scatter or bonus runs. Most
 * paths end in DoFinishScrollOtherThingIsOver, and timed steps are chained through SchudleManger
 * callbacks rather than loops.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// A scene controller that Awake publishes through the static instance. It implements ITouristGuide
/// so the guide system can call StartGuide and EndGuide, and EndGuide starts a spin.
/// </summary>
public class JackpotSlotsMachineCtrl : MonoBehaviour, ITouristGuide
{
    public static JackpotSlotsMachineCtrl instance = null;

    /// <summary>
    /// Reel columns in creation order, so index i holds the column whose posIndex is i. Payline
    /// checks read m_AllLines[j] as column j of PriteSlotPlayerDataMannager.line, so this order
    /// must match that table.
    /// </summary>
    protected List<SlotLineCtrl> m_AllLines = new List<SlotLineCtrl>();

    protected Transform m_AllLineParnet;
    /// <summary>
    /// The template column under AllLines. Awake hides it, and CreateGameObject clones it once per
    /// column.
    /// </summary>
    protected GameObject m_LineTemp;

    private Transform m_AllineBackGround;
    private Transform m_AllLineBackGroundTemp;

    private Transform m_RewardLineParent;
    /// <summary>
    /// Clones of this template are drawn by DrawLine and parented under m_RewardLineParent, so
    /// CleranRewardLine can remove every drawn line by destroying that parent's children.
    /// </summary>
    private GameObject m_RewardLineTemp;

    /// <summary>
    /// The frame effect template. CreateKuangeEffectObj clones it only when the reuse stack is
    /// empty.
    /// </summary>
    private GameObject m_IconKuangEffect;
    private Transform m_IconKuangEffectParent;

    /// <summary>
    /// Built in StartGame. It supplies the landed symbol type for each column and the per-column
    /// scroll steps, and must exist before any spin or item update.
    /// </summary>
    protected RewardClat m_RwardClat;

    private Image m_Background;
    private Image m_Kuang;

    public bool testIsRunIng = false;

    /// <summary>
    /// Pairs a pooled frame object with the icon it currently sits on. HiddenAllFlshKuang sets
    /// iconCtrl back to null when the frame returns to the pool.
    /// </summary>
    class EffectKuangObj
    {
        public GameObject effectKuang;
        public SlotItemCtrl iconCtrl;
        public EffectKuangObj(GameObject obj, SlotItemCtrl ctrl)
        {
            effectKuang = obj;
            iconCtrl = ctrl;
        }
    }

    /// <summary>
    /// Frame pool: the stack holds inactive frames with no icon, and the list holds active ones.
    /// HiddenAllFlshKuang moves every entry of the list back onto the stack.
    /// </summary>
    private Stack<EffectKuangObj> _canUseEffectKuanges = new Stack<EffectKuangObj>();
    private List<EffectKuangObj> _nowUseEffectKuanges = new List<EffectKuangObj>();

    /// <summary>
    /// Caches scene children by path, so the hierarchy must contain each of these paths. Find
    /// returns null for a missing path, and the following .gameObject or GetChild call would then
    /// throw. It also starts the looping background sound and turns off escape-back handling,
    /// because leaving goes through onClickBackHome instead.
    /// </summary>
    private void Awake()
    {
        instance = this;

        m_AllLineParnet = transform.Find("AllLines");
        m_LineTemp = transform.Find("AllLines/Line").gameObject;
        // The template is hidden so it is not shown as an extra column. Each clone is activated on
        // its own in CreateGameObject.
        m_LineTemp.SetActive(false);

        m_RewardLineParent = transform.Find("LineParent/LineParent");
        m_RewardLineTemp = transform.Find("LineParent/Linetemp").gameObject;
        m_IconKuangEffect = transform.Find("LineParent/Kuang").gameObject;
        m_IconKuangEffectParent = transform.Find("LineParent/KuangParent");

        m_AllineBackGround = transform.Find("LineBack");
        m_AllLineBackGroundTemp = m_AllineBackGround.GetChild(0);
        // The background template is hidden for the same reason. CreateLineBackGround sets its
        // sprite before cloning.
        m_AllLineBackGroundTemp.gameObject.SetActive(false);

        m_Kuang = transform.Find("Kuang").GetComponent<Image>();

        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_bg_pirate, true);
        SingleObject<GamePlayPosManager>.instance.canUseEscapeBack = false;
    }

    /// <summary>
    /// Order matters here: GameStartSet runs before StartGame reads nowSlotColumnCount.
    /// localToWroldRate is the world size of one local unit. For example, with an unrotated scale
    /// of 0.5, TransformPoint(1,1,1) minus TransformPoint(0,0,0) gives (0.5,0.5,0.5).
    /// </summary>
    private void Start()
    {
        PriteSlotPlayerDataMannager.GameStartSet();
        PriteSlotPlayerDataMannager.localToWroldRate = transform.TransformPoint(Vector3.one) - transform.TransformPoint(Vector3.zero);

        PriteSlotPlayerDataMannager.gameState = GameState.Idle;
        StartGame();

        // Zero means the start balance has not been recorded yet, so it is copied from the current
        // coins. A player who starts with exactly 0 coins records 0, which still reads as unset.
        if(PriteSlotPlayerDataMannager.playerStartCoinCount==0)
        {
            PriteSlotPlayerDataMannager.playerStartCoinCount = PlayerGlobalData.PlayerCoinCount;
        }
            
        // The frame sprite path is LevelSpritePath, then the theme index, then "/kuang", so theme
        // 2 gives a path ending in "2/kuang". SetNativeSize then resizes the Image to the sprite's
        // pixel size.
        m_Kuang.sprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PriteSlotPlayerDataMannager.nowLevelThemeIndex + "/kuang");
        m_Kuang.SetNativeSize();
        // Both the top bar back button and the angle press lead to onClickBackHome. OnDestroy
        // removes both listeners.
        TopBarCtrl.instance.onClickBackHome.AddListener(onClickBackHome);
        SingleObject<GamePlayPosManager>.instance.onAnglePress.AddListener(onClickBackHome);

        // Passes this controller to the guide system as ITouristGuide. When the guide calls
        // EndGuide, the first spin begins.
        TouristGuideManager.TouristGuide(32, this);
    }

    /// <summary>
    /// Clones the column template linecounts times, adds a SlotLineCtrl if the clone lacks one, and
    /// wires two callbacks. New items get random types, and updated items ask m_RwardClat for their
    /// type. For linecounts 5 this gives line0 to line4 with posIndex 0 to 4, then five
    /// backgrounds.
    /// </summary>
    protected virtual void CreateGameObject(int linecounts)
    {
        for(int i=0;i<linecounts;i++)
        {
            GameObject go = GameObject.Instantiate(m_LineTemp);
            go.SetActive(true);
            go.name = "line" + i;
            go.transform.SetParent(m_AllLineParnet, false);

            SlotLineCtrl ctrl = go.GetComponent<SlotLineCtrl>();
            if (ctrl == null)
            {
                ctrl = go.AddComponent<SlotLineCtrl>();
            }

            ctrl.posIndex = i;
            ctrl.onCreateChildItem = OnCreateChildItem;
            ctrl.onUpdateChildItem = OnUpdateChildItem;
            m_AllLines.Add(ctrl);
        }

        CreateLineBackGround(linecounts);
    }

    private void CreateLineBackGround(int linecounts)
    {
        // The template's sprite is set before the loop, so every clone inherits the theme's line
        // sprite.
        Sprite linesp = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PriteSlotPlayerDataMannager.nowLevelThemeIndex + "/line");
        m_AllLineBackGroundTemp.GetComponent<Image>().sprite = linesp;

        for (int i=0;i< linecounts;i++)
        {
            GameObject go = GameObject.Instantiate(m_AllLineBackGroundTemp.gameObject);
            go.SetActive(true);
            go.name = "lineBack" + i;
            go.transform.SetParent(m_AllineBackGround, false);
        }
    }

    /// <summary>
    /// If any treasure maps were collected this session, it asks for confirmation first. For
    /// example, with 3 maps the text reads 3/10. On yes, the count is reset to 0 before leaving.
    /// With no maps it leaves at once. Both paths call OpenDating(null) and then CloseUI.
    /// </summary>
    protected virtual void onClickBackHome()
    {
        if(PriteSlotPlayerDataMannager.playerNowGetMapCount>0)
        {
            string context = "   You will lose " + PriteSlotPlayerDataMannager.playerNowGetMapCount + "/" + 10 + " treasure maps which you have collected. \n\n   Are you sure ?";

            MessageBoxCtrl.OpenQueryBox(MessageBoxType.SlotQuit, "DONE PLAYING?", context, (bool isYes) =>
            {
                if(isYes)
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
    /// Removes the listeners added in Start so the top bar and GamePlayPosManager stop calling into
    /// this destroyed controller. ClearAll drops scheduled callbacks, many of which capture this
    /// object. The MyOnDestroy hook runs last.
    /// </summary>
    private void OnDestroy()
    {
        TopBarCtrl.instance.onClickBackHome.RemoveListener(onClickBackHome);
        SingleObject<GamePlayPosManager>.instance.onAnglePress.RemoveListener(onClickBackHome);
        SingleObject<SchudleManger>.instance.ClearAll();
        MyOnDestroy();
    }

    protected virtual void MyOnDestroy()
    {

    }

    /// <summary>
    /// Columns must exist before InitRewadClat, which receives m_AllLines and ScorllStepCount. The
    /// HorizontalLayoutGroup is turned off at 0.1f, after it has placed the new columns, so later
    /// moves of the columns are not re-laid out.
    /// </summary>
    public virtual void StartGame()
    {
        CreateGameObject(PriteSlotPlayerDataMannager.nowSlotColumnCount);
        m_RwardClat = new RewardClat();
        m_RwardClat.InitRewadClat(m_AllLines, ScorllStepCount);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            m_AllLineParnet.GetComponent<HorizontalLayoutGroup>().enabled = false;
        }, 0.1f);
    }

    /// <summary>
    /// The starting symbols are random and do not depend on the column or position.
    /// </summary>
    SlotItemType OnCreateChildItem(SlotLineCtrl line, int posIndex)
    {
        return RewardClat.GetRandomSlotItemType(true);
    }

    /// <summary>
    /// Updated items take their landed type from m_RwardClat for this column. That type is the spin
    /// outcome set up in DoScorllReset.
    /// </summary>
    SlotItemType OnUpdateChildItem(SlotLineCtrl line, int posIndex)
    {
        return m_RwardClat.GetSlotItemType(line);
    }

    /// <summary>
    /// Added to every vertex in DrawLine, which shifts the payline 0.1 along negative z from the
    /// icons it connects.
    /// </summary>
    Vector3 m_lineRenderAddPos = new Vector3(0f, 0f, -0.1f);

    /// <summary>
    /// onAutoSpinStart fires in StartAutoSpin. onAutoSpinFinish fires whenever auto mode ends.
    /// onAutoSpinReSpin fires on each charged auto spin, and onSlotsStartSpin once scrolling
    /// begins. onSLotsFinishSpin fires per finished spin, onSLotFreeFinish when free spins run out,
    /// onSlotFressSatart in DoStartFreeSpin, and onSlotScrollFinish at the end of
    /// CheckCanRewardAndDoThing.
    /// </summary>
    public UnityEvent onAutoSpinStart = new UnityEvent();
    public UnityEvent onAutoSpinFinish = new UnityEvent();
    public UnityEvent onAutoSpinReSpin = new UnityEvent();
    public UnityEvent onSlotsStartSpin = new UnityEvent();
    public UnityEvent onSLotsFinishSpin = new UnityEvent();
    public UnityEvent onSLotFreeFinish = new UnityEvent();
    public UnityEvent onSlotFressSatart = new UnityEvent();
    public UnityEvent onSlotScrollFinish = new UnityEvent();

    //滚动时间控制
    float m_ScorllTime = 1.0f;
    /// <summary>
    /// Read only once, when StartGame passes it to InitRewadClat, so changing it afterwards does
    /// not affect that setup.
    /// </summary>
    int ScorllStepCount = 10;

    /// <summary>
    /// Sets auto mode and the remaining count, then spins. DoFinishScrollOtherThingIsOver
    /// decrements the count after each spin and stops below 1. With times 3 it makes three spins.
    /// With times 0 it still makes one spin, because the count falls to -1 and auto then ends.
    /// </summary>
    public virtual void StartAutoSpin(int times)
    {
        PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Auto;
        PriteSlotPlayerDataMannager.autoSpinTime = times;
        onAutoSpinStart.Invoke();
        StartScrollLine();
    }

    /// <summary>
    /// Does not cancel a spin in progress. That spin finishes, but the state is now Player, so
    /// DoFinishScrollOtherThingIsOver does not start another one.
    /// </summary>
    public void StopAutoSpin()
    {
        PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Player;
        PriteSlotPlayerDataMannager.autoSpinTime = 0;
        onAutoSpinFinish.Invoke();
    }

    /// <summary>
    /// Does nothing when no columns were built. The bet is charged before the start animation, and
    /// RealScorll is passed as the animation's callback. If the balance check fails during auto
    /// mode, auto mode ends, so the chain stops instead of retrying.
    /// </summary>
    public void StartScrollLine()
    {
        if (m_AllLines == null || m_AllLines.Count < 1)
        {
            return;
        }

        if (CheckCanScorll())
        {
            DoScrollBeforThing();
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
    /// During free spins the cost check is skipped entirely. The coin cost is perBit times
    /// perBitTimes, so 100 times 5 gives 500. The diamond cost divides that by coinToDiamonTimes,
    /// so with a value of 50 it is 10. When funds are short, the shop opens and the spin is
    /// refused.
    /// </summary>
    protected virtual bool CheckCanScorll()
    {
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.None)         //如果没有免费次数的时候
        {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin && PlayerGlobalData.PlayerCoinCount < PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)
            {
                SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, mCallBack: delegate (GameObject obj)
                {
                    BuyCoinAndDiamonShopUICtrl buyCoinAndDiamonShopUI = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                    buyCoinAndDiamonShopUI.SetType(1);
                });
                return false;
            }
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon && PlayerGlobalData.PlayerDiamonCount < PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes)
            {
                SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, mCallBack: delegate (GameObject obj)
                {
                    BuyCoinAndDiamonShopUICtrl buyCoinAndDiamonShopUI = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                    buyCoinAndDiamonShopUI.SetType(2);
                });
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Charges the same amount CheckCanScorll tested, and charges nothing during free spins. The
    /// top bar is refreshed after the charge. XP rises by one on every spin, free spins included,
    /// and ShowPlayerLevelUp compares it against levelUpNeedSpinTimes.
    /// </summary>
    protected virtual void DoScrollBeforThing()
    {
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.None)            //如果没有免费次数的时候
        {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            {
                PlayerGlobalData.PlayerDiamonCount -= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.coinToDiamonTimes;
            }

            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
            {
                int needV = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;

                PlayerGlobalData.PlayerCoinCount -= needV;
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
    /// Lets m_RwardClat set up the next outcome, clears the previous spin's lines, frames and win
    /// animations, and zeroes playerNowBreauWinCount. That zero makes the counter hold only this
    /// spin's wins, which RewardPlayCoin adds.
    /// </summary>
    protected virtual void DoScorllReset()
    {
        m_RwardClat.StartScrollLine();
        PriteSlotPlayerDataMannager.ReScroll();
        CleranRewardLine();
        PriteSlotPlayerDataMannager.playerNowBreauWinCount = 0;
    }
    /// <summary>
    /// Each column stops at 1.0 plus 0.2 times its index, so five columns stop at 1.0, 1.2, 1.4,
    /// 1.6 and 1.8. maxTimes ends as the last column's stop time, and the finish step is scheduled
    /// 0.5 later, at 2.3. The temp copy is needed because the C# for-loop variable is shared by all
    /// lambdas, which would otherwise all see m_AllLines.Count.
    /// </summary>
    protected virtual void RealScorll()
    {
        PriteSlotPlayerDataMannager.gameState = GameState.Scrolling;
        float maxTimes = 0;
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            int temp = i;
            maxTimes = (m_ScorllTime + i * 0.2f);
            m_AllLines[i].ScrollItem(m_RwardClat.GetScorllData(m_AllLines[i]).perMoveStep, maxTimes);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                m_AllLines[temp].PlayBackAnimation();
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop);
            }, maxTimes);
        }

        // The spin counter acts as a generation number. ShowAngleRewardLine compares its captured
        // value with this counter to stop sequences left over from an older spin.
        PriteSlotPlayerDataMannager.playerNowSpinTime++;

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            DoScrollFinishThing();
        }, maxTimes + 0.5f);
    }

    /// <summary>
    /// Starts every column's spin-start animation, then schedules the callback (RealScorll in
    /// StartScrollLine) at 1.0f.
    /// </summary>
    protected virtual void DoScorllStartAnimation(UnityAction callback)
    {
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            m_AllLines[i].PlayStartSpinAnimation();
        }
        SingleObject<SchudleManger>.instance.Schudle(callback, 1.0f);
    }

    /// <summary>
    /// A level-up popup, if due, must finish before any reward is evaluated or shown.
    /// </summary>
    protected virtual void DoScrollFinishThing()
    {
        ShowPlayerLevelUp(() =>
        {
            CheckCanRewardAndDoThing();
        });
    }

    /// <summary>
    /// Opens the rating UI only at level 3 or higher and only when gameRateState is 0. States 1 and
    /// 2 return without action.
    /// </summary>
    void CheckAndOpenGameRate()
    {
        if (PlayerGlobalData.PlayerCurrentLevel < 3)
        {
            return;
        }
        if (PlayerGlobalData.gameRateState == 1 || PlayerGlobalData.gameRateState == 2)
        {
            return;
        }
        if (PlayerGlobalData.gameRateState == 0)
        {
            SingleObject<UIManager>.instance.OpenUI(UIType.GameRateUI2);
            return;
        }
    }

    /// <summary>
    /// Line wins are checked first. When there are none, the bonus icons and runs are checked in
    /// CheckOtherReward. A big win is a single win of at least perBit times perBitTimes times
    /// bigJiangBitTime, for example 100 times 5 times 10, which is 5000. onSlotScrollFinish fires
    /// at once, before the scheduled effect chains finish.
    /// </summary>
    protected virtual void CheckCanRewardAndDoThing()
    {
        List<RewardItem> rewardLines = GetCanRewardLines();

        PriteSlotPlayerDataMannager.gameState = GameState.ShowReward;
        if (rewardLines.Count > 0)
        {
            PriteSlotPlayerDataMannager.lastGetRwardSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            RewardPlayCoin(rewardLines);
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
            {
                TopBarCtrl.instance.LerpAddCoin(PriteSlotPlayerDataMannager.playerNowSingleWinCount, 1.0f);
            }

            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            {
                // The diamond payout is the coin win divided by coinToDiamonTimes, the same rate
                // CheckCanScorll used for the cost.
                TopBarCtrl.instance.LerpAddZhuanShi(PriteSlotPlayerDataMannager.playerNowSingleWinCount / PriteSlotPlayerDataMannager.coinToDiamonTimes, 1.0f);
            }
            FlyCoin();
            ShowWinEeffect(rewardLines, PriteSlotPlayerDataMannager.playerNowSpinTime);
            if (PriteSlotPlayerDataMannager.playerNowSingleWinCount >= (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime))
            {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }
        }
        else
        {
            CheckOtherReward();
        }
        onSlotScrollFinish.Invoke();
    }

    /// <summary>
    /// Shows all winning lines and then ends the spin through DoFinishScrollOtherThingIsOver.
    /// </summary>
    protected virtual void ShowWinEeffect(List<RewardItem> rewardLines, int nowSpinTimes)
    {
        ShowAllRewardLines(rewardLines, () =>
        {
            DoFinishScrollOtherThingIsOver();
        });
    }

    /// <summary>
    /// Sorts in place, highest paying line first, and changes the caller's list. For a paying 50
    /// and b paying 20, B.CompareTo(A) is 20.CompareTo(50), which is negative, so a comes first.
    /// </summary>
    void SortRewardLine(List<RewardItem> rewardLines)
    {
        rewardLines.Sort((RewardItem a, RewardItem b) =>
        {
            int A = PriteSlotPlayerDataMannager.GetIconDataByType(a.slotType, a.sameCount);
            int B = PriteSlotPlayerDataMannager.GetIconDataByType(b.slotType, b.sameCount);
            return B.CompareTo(A);
        });
    }

    /// <summary>
    /// Clears, replays the lines, then calls itself again from the completion callback, making a
    /// repeating display. In one-by-one mode the chain stops once ShowAngleRewardLine sees Idle or
    /// a newer spin. isShowAll follows auto mode.
    /// </summary>
    protected void SecendShowRewaldLine(List<RewardItem> rewardLines, int nowSpinTimes)
    {
        CleranRewardLine();
        ShowRewradLines(rewardLines, false, nowSpinTimes, PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto, () =>
        {
            SecendShowRewaldLine(rewardLines, nowSpinTimes);
        });
    }

    /// <summary>
    /// Uses the same big win threshold as CheckCanRewardAndDoThing. When it is reached, the
    /// callback waits 3.0f for the effect. A null callback is allowed on both paths.
    /// </summary>
    protected virtual void CheckShowBigWin(UnityAction callback)
    {
        if (PriteSlotPlayerDataMannager.playerNowSingleWinCount >= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_big_win);
            JackpotToolUiCtrl.instance.ShowBigWinEffect();
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            }, 3.0f);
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
    /// Plays the five-of-a-kind sound and effect, then runs the optional callback at 3.0f.
    /// </summary>
    void ShowFiveKindEffect(UnityAction callback)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_of5akind);
        JackpotToolUiCtrl.instance.ShowFiveKindEffect();
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            if (callback != null)
            {
                callback();
            }
        }, 3.0f);
    }

    /// <summary>
    /// Sorting first makes the chosen five-icon run the highest paying one. Only that line is drawn
    /// and framed. The effect follows at 2.0f and its callback 3.0f after that, so the callback
    /// comes at least 5.0 later. An empty list or no five-run calls the callback at once.
    /// </summary>
    protected virtual void CheckAndShowFiveEffect(List<RewardItem> rewardLines, UnityAction callback)
    {
        if (rewardLines == null || rewardLines.Count < 1)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        bool showFive = false;
        RewardItem rewardItem = null;
        SortRewardLine(rewardLines);
        foreach (RewardItem rl in rewardLines)
        {
            if (rl.sameCount == 5)
            {
                rewardItem = rl;
                showFive = true;
                break;
            }
        }
        if (showFive)
        {
            DrawLine(rewardItem.items);
            ShowFlashKuang(rewardItem);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                ShowFiveKindEffect(callback);
            }, 2.0f);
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
    /// XP counts spins. With a requirement of 20, the 20th spin triggers the popup and XP resets to
    /// 0. The level only rises inside the UI open callback, and the continuation runs at 4.0f after
    /// the popup is shown. Below the requirement the callback runs immediately.
    /// </summary>
    void ShowPlayerLevelUp(UnityAction callback)
    {
        TopBarCtrl.instance.InitTopBarData();
        if (PlayerGlobalData.PlayerXpNumber >= PlayerGlobalData.levelUpNeedSpinTimes)
        {
            PriteSlotPlayerDataMannager.playerLastLevelUpSpin = PriteSlotPlayerDataMannager.playerNowSpinTime;
            PlayerGlobalData.PlayerXpNumber = 0;
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimePayerUpLevel, mCallBack: delegate (GameObject obj)
            {
                //到达升级的点数
                PlayerGlobalData.PlayerCurrentLevel++;
                obj.GetComponent<PlayerLeveUpUICtrl>().ShowPlayerLevelUp(PlayerGlobalData.GetLevelUpReward(PlayerGlobalData.PlayerCurrentLevel), PlayerGlobalData.PlayerCurrentLevel);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    TopBarCtrl.instance.InitTopBarData();
                    if (callback != null)
                    {
                        callback();
                    }


                }, 4.0f);
            });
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
    /// The icon count is the win measured in bets, rounded up, plus 2, capped at 7. With a bet of
    /// 500 and a win of 1200, ceil(2.4) gives 3, plus 2 is 5. A win of 5000 gives 12, capped to 7.
    /// The float casts keep the fraction so CeilToInt can round it up.
    /// </summary>
    protected void FlyCoin()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_fly);
        int needFly = Mathf.CeilToInt((float)PriteSlotPlayerDataMannager.playerNowSingleWinCount / (float)(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)) + 2;
        needFly = (needFly > 7 ? 7 : needFly);
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            JackpotToolUiCtrl.instance.FlyCoin(needFly, TopBarCtrl.instance.coinPos.position);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            JackpotToolUiCtrl.instance.FlyCoin(needFly, TopBarCtrl.instance.zhuanShiPos.position);
        }
    }

    /// <summary>
    /// A bonus mini game (SmallGame) returns early, so the spin is not counted as finished. Free
    /// spins and auto spins are separate counters, and both are decremented once per finished spin.
    /// The next auto spin is started from here, so auto play continues through callbacks and does
    /// not loop.
    /// </summary>
    public virtual void DoFinishScrollOtherThingIsOver()
    {
        if (PriteSlotPlayerDataMannager.gameState == GameState.SmallGame)
        {
            return;
        }

        onSLotsFinishSpin.Invoke();
        PriteSlotPlayerDataMannager.gameState = GameState.Idle;
        // With one free spin left, the counter drops to 0, the machine leaves free mode and
        // onSLotFreeFinish fires.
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
    /// Adds each line's icon value times perBit, without perBitTimes. With perBit 100, lines worth
    /// 20 and 5 give 2500. The spin total accumulates, while the single-win field is overwritten
    /// with this sum.
    /// </summary>
    protected virtual void RewardPlayCoin(List<RewardItem> rewardLines)
    {
        if (rewardLines == null || rewardLines.Count < 1)
        {
            return;
        }
        int nowSingleWinCoin = 0;
        for (int i = 0; i < rewardLines.Count; i++)
        {
            nowSingleWinCoin += (PriteSlotPlayerDataMannager.GetIconDataByType(rewardLines[i].slotType, rewardLines[i].sameCount)) * PriteSlotPlayerDataMannager.perBit;
        }
        PriteSlotPlayerDataMannager.playerNowBreauWinCount += nowSingleWinCoin;
        PriteSlotPlayerDataMannager.playerNowSingleWinCount = nowSingleWinCoin;
    }

    /// <summary>
    /// Checked in priority order. First comes a GoldBox, GoldMap or BoundsDiamon found by scanning
    /// columns 0 to 4 and rows 0 to nowSlotIconCount minus 1. Then come Scatter or BoundGame runs,
    /// then the ChildCheckOther hook, and finally a plain finish after a short wait. The wait is 2
    /// when this spin has any win, otherwise 0.5.
    /// </summary>
    protected virtual void CheckOtherReward()
    {
        //检查是否金箱子或地图
        SlotItemType otherType = SlotItemType.None;
        // The inner break and the hasOther flag stop both loops, so only the first such icon in
        // column-then-row order is acted on.
        SlotItemCtrl tempItem = null;
        for (int i = 0; i < 5; i++)
        {
            bool hasOther = false;
            for (int j = 0; j < PriteSlotPlayerDataMannager.nowSlotIconCount; j++)
            {
                SlotItemCtrl ctrl = m_AllLines[i].GetSlotItemByPos(j);
                if (ctrl.itemType == SlotItemType.GoldBox || ctrl.itemType == SlotItemType.GoldMap || ctrl.itemType == SlotItemType.BoundsDiamon)
                {
                    hasOther = true;
                    otherType = ctrl.itemType;
                    tempItem = ctrl;
                    break;
                }
            }
            if (hasOther)
            {
                break;
            }
        }
        if (otherType != SlotItemType.None)
        {
            DoGetOtherRewardThing(tempItem);
            return;
        }

        List<RewardItem> sameRewardCountLineItems = CheckSameCountOtherRward();
        if (sameRewardCountLineItems.Count > 0)
        {
            PriteSlotPlayerDataMannager.gameState = GameState.ShowOtherSaemCountReward;
            DoSameCountOtherRward(sameRewardCountLineItems);
        }
        else
        {
            // A true result means a subclass handled the finish itself. The base version returns
            // false, so the default wait-and-finish path runs.
            if (ChildCheckOther())
            {

            }
            else
            {
                float waitTime = 0.5f;
                if (PriteSlotPlayerDataMannager.playerNowBreauWinCount > 0) waitTime = 2f;
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    DoFinishScrollOtherThingIsOver();
                }, waitTime);
            }
        }
    }

    protected virtual bool ChildCheckOther()
    {
        return false;
    }

    /// <summary>
    /// Sorted by run length, longest first, and only that longest run acts. For Scatter, the free
    /// spin count is taken from slotFreeSpinTimeLevel at index sameCount minus 3, so 3, 4 and 5 map
    /// to indexes 0, 1 and 2. For BoundGame, the bonus UI opens at 2.0f and this method does not
    /// finish the spin.
    /// </summary>
    void DoSameCountOtherRward(List<RewardItem> rewardLines)
    {
        rewardLines.Sort((RewardItem a, RewardItem b) =>
        {
            return b.sameCount.CompareTo(a.sameCount);
        });
        RewardItem rewardItem = rewardLines[0];
        if (rewardItem.slotType == SlotItemType.Scatter)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_free_spin);
            ShowSameCountOtherRwardEffect(rewardItem);
            int freeTimes = PriteSlotPlayerDataMannager.slotFreeSpinTimeLevel[rewardItem.sameCount - 3];
            JackpotToolUiCtrl.instance.ShowFreeTip(freeTimes);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                JackpotBottomUICtrl.instance.FlyFreeSpin(SlotItemCtrl.GetSlotCtrlByType(rewardItem.items, SlotItemType.Scatter).ToArray(), delegate ()
                {
                    DoStartFreeSpin(freeTimes);
                });
            }, 2.0f);
        }

        if (rewardItem.slotType == SlotItemType.BoundGame)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.bonus_get);
            ShowSameCountOtherRwardEffect(rewardItem);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                SingleObject<UIManager>.instance.OpenUI(UIType.JackPotBounsGameUI);
            }, 2.0f);
        }
    }

    /// <summary>
    /// Adds the awarded free spins. In auto mode the auto count grows by the same amount so auto
    /// play covers them, and the finish is called, which decrements and chains the next spin. In
    /// player mode it starts auto play for the whole free spin total. The event fires last.
    /// </summary>
    protected virtual void DoStartFreeSpin(int freeTimes)
    {
        PriteSlotPlayerDataMannager.slotFreeSpinTime += freeTimes;
        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.Free;
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
        {
            PriteSlotPlayerDataMannager.autoSpinTime += freeTimes;
            DoFinishScrollOtherThingIsOver();
        }
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Player)
        {
            StartAutoSpin(PriteSlotPlayerDataMannager.slotFreeSpinTime);
        }
        onSlotFressSatart.Invoke();
    }

    void ShowSameCountOtherRwardEffect(RewardItem rewardItem)
    {
        DrawLine(rewardItem.items);
        ShowFlashKuang(rewardItem);
    }

    /// <summary>
    /// Unlike payline wins, this count ignores gaps. The first Scatter or BoundGame on the payline
    /// sets the type, and every later icon of that type is counted, with no break on a mismatch.
    /// For example, Scatter, A, Scatter, B, Scatter counts 3. Wild icons are not counted here.
    /// </summary>
    List<RewardItem> CheckSameCountOtherRward()
    {
        List<RewardItem> rewardLines = new List<RewardItem>();
        for (int i = 0; i < PriteSlotPlayerDataMannager.line.GetLength(0); i++)
        {
            List<SlotItemCtrl> rewardLine = new List<SlotItemCtrl>();
            SlotItemType pretype = SlotItemType.None;
            int sameCount = 0;

            for (int j = 0; j < 5; j++)
            {
                //通过line里面放的数据获取每一个槽位需要取出什么Icon
                int row = PriteSlotPlayerDataMannager.line[i, j];
                // line[i, j] is the row read from column j for payline i, so a row of values
                // 1,1,1,1,1 reads row 1 straight across.
                SlotItemCtrl ctrl = m_AllLines[j].GetSlotItemByPos(row);
                rewardLine.Add(ctrl);
            }

            for (int j = 0; j < rewardLine.Count; j++)
            {
                SlotItemCtrl ctrl = rewardLine[j];
                if (pretype == SlotItemType.None)
                {
                    if (ctrl.itemType == SlotItemType.Scatter || ctrl.itemType == SlotItemType.BoundGame)
                    {
                        pretype = ctrl.itemType;
                        sameCount++;
                    }
                }
                else
                {
                    if (pretype == ctrl.itemType)
                    {
                        sameCount++;
                    }
                }
            }
            if (sameCount >= 3)
            {
                RewardItem item = new RewardItem(i, pretype);
                item.sameCount = sameCount;
                item.items = rewardLine;
                rewardLines.Add(item);
            }
        }
        return rewardLines;
    }

    /// <summary>
    /// A GoldBox only plays its chest effect here and does not call the finish. A GoldMap counts
    /// every map on screen, not just the first, and flies each one. At 2.5f a total of 10 or more
    /// resets to 0 and opens DrawCardUI, so 8 plus 3 resets to 0. Otherwise the spin finishes.
    /// </summary>
    void DoGetOtherRewardThing(SlotItemCtrl tempItem)
    {
        SlotItemType rewardType = tempItem.itemType;
        if (rewardType == SlotItemType.GoldBox)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_get_chest);
            JackpotToolUiCtrl.instance.ShowOpenBigBox(tempItem.transform.position);
        }

        if (rewardType == SlotItemType.GoldMap)
        {
            List<SlotItemCtrl> mapItems = GetAllMapSlotItem();
            PriteSlotPlayerDataMannager.playerNowGetMapCount += mapItems.Count;

            for (int i = 0; i < mapItems.Count; i++)
            {
                JackpotToolUiCtrl.instance.FlyMap(mapItems[i]);
            }
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (PriteSlotPlayerDataMannager.playerNowGetMapCount >= 10)
                {
                    PriteSlotPlayerDataMannager.playerNowGetMapCount = 0;
                    JackpotToolUiCtrl.instance.UpdateMapCloum();
                    SingleObject<UIManager>.instance.OpenUI(UIType.DrawCardUI);
                }
                else
                {
                    DoFinishScrollOtherThingIsOver();
                }
            }, 2.5f);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_puzzle);
            }, 0.5f);
        }

        if (rewardType == SlotItemType.BoundsDiamon)
        {
            PriteSlotPlayerDataMannager.playerGameDiamonCount++;

            if (PriteSlotPlayerDataMannager.playerGameDiamonCount == 1)
            {
                // Ticks counts 100-nanosecond intervals since year 1 on the local clock, and it is
                // stored as a string.
                PriteSlotPlayerDataMannager.PlayerGetFirstGetGameDiamonTime = DateTime.Now.Ticks.ToString();
                if (PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon == 0)
                {
                    // Set to 100 bets only when still zero, so an existing value is kept.
                    PriteSlotPlayerDataMannager.PlayerGameCoinForDiamon = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * 100;
                }

            }

            JackpotToolUiCtrl.instance.ShowBoundPoolAnimation(tempItem);
            // The spin finishes at 2.5f unless this was the fifth bonus diamond.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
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
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_gem_get);
            }, 0.5f);
        }
    }

    /// <summary>
    /// Walks the same grid as CheckOtherReward and collects every GoldMap, so repeated maps are all
    /// counted.
    /// </summary>
    List<SlotItemCtrl> GetAllMapSlotItem()
    {
        List<SlotItemCtrl> items = new List<SlotItemCtrl>();
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < PriteSlotPlayerDataMannager.nowSlotIconCount; j++)
            {
                SlotItemCtrl ctrl = m_AllLines[i].GetSlotItemByPos(j);
                if (ctrl.itemType == SlotItemType.GoldMap)
                {
                    items.Add(ctrl);
                }
            }
        }
        return items;
    }

    /// <summary>
    /// Counts a left-to-right run where wild icons match anything. EveryThing, EveryThing, A, A, B
    /// gives a run of A with length 4: the pretype stays wild until A is taken, and B then breaks
    /// the run. A, EveryThing, B stops at 2 and pays nothing. A wild-only line stays EveryThing and
    /// is excluded.
    /// </summary>
    protected virtual List<RewardItem> GetCanRewardLines()
    {
        List<RewardItem> rewardLines = new List<RewardItem>();
        for (int i = 0; i < PriteSlotPlayerDataMannager.line.GetLength(0); i++)
        {
            List<SlotItemCtrl> rewardLine = new List<SlotItemCtrl>();
            SlotItemType pretype = SlotItemType.None;
            int sameCount = 0;

            for (int j = 0; j < 5; j++)
            {
                //通过line里面放的数据获取每一个槽位需要取出什么Icon
                int row = PriteSlotPlayerDataMannager.line[i, j];
                SlotItemCtrl ctrl = m_AllLines[j].GetSlotItemByPos(row);
                rewardLine.Add(ctrl);
            }

            for (int j = 0; j < rewardLine.Count; j++)
            {
                SlotItemCtrl ctrl = rewardLine[j];
                if (pretype == SlotItemType.None || pretype == SlotItemType.EveryThing)
                {
                    pretype = ctrl.itemType;
                    sameCount++;
                }
                else
                {
                    if (pretype == ctrl.itemType || ctrl.itemType == SlotItemType.EveryThing)
                    {
                        sameCount++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // A run needs at least 3 icons. Wild, BoundGame and Scatter types are left out because
            // bonus and scatter runs are handled in CheckOtherReward.
            if (sameCount >= 3 && pretype != SlotItemType.EveryThing && pretype != SlotItemType.BoundGame && pretype != SlotItemType.Scatter)
            {//排除万能图标和救命图标与免费次数图标
                RewardItem item = new RewardItem(i, pretype);
                item.sameCount = sameCount;
                item.items = rewardLine;
                rewardLines.Add(item);
            }
        }
        return rewardLines;
    }

    /// <summary>
    /// Takes a snapshot of rows 0 to 2 for each column. The row count is fixed at 3 and does not
    /// use nowSlotIconCount.
    /// </summary>
    protected virtual List<SlotItemType[]> GetItemTypeMap(List<SlotLineCtrl> lines)
    {
        List<SlotItemType[]> map = new List<SlotItemType[]>();
        for (int i = 0; i < lines.Count; i++)
        {
            SlotItemType[] lineVlaue = new SlotItemType[3];
            for (int j = 0; j < 3; j++)
            {
                SlotItemCtrl ctrl = lines[i].GetSlotItemByPos(j);
                lineVlaue[j] = ctrl.itemType;
            }
            map.Add(lineVlaue);
        }
        return map;
    }

    /// <summary>
    /// In show-all mode every line is drawn and framed at once. After drawRewardLineAllUseTime the
    /// win animations stop. The five-of-a-kind effect plays only for a five-run when this spin's
    /// total win is more than one bet. Otherwise the lines play one at a time from index 0.
    /// </summary>
    protected virtual void ShowRewradLines(List<RewardItem> rewardLines, bool isFirstShowRewardLine, int nowSpinTimes, bool isShowAll = false, UnityAction callback = null)
    {
        if (isShowAll)
        {
            bool isShowFiveKind = false;
            RewardItem fiveRewardItem = null;
            //显示当前奖金线
            foreach (RewardItem rewardline in rewardLines)
            {
                DrawLine(rewardline.items);
                ShowFlashKuang(rewardline);
                if (rewardline.sameCount == 5 && PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes < PriteSlotPlayerDataMannager.playerNowBreauWinCount)
                {
                    fiveRewardItem = rewardline;
                    isShowFiveKind = true;
                }
            }

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                foreach (RewardItem rewardline in rewardLines)
                {
                    HideenFlashKuang(rewardline.items);
                }

                if (isShowFiveKind)
                {
                    CleranRewardLine();
                    DrawLine(fiveRewardItem.items);
                    ShowFlashKuang(fiveRewardItem);
                    SingleObject<SchudleManger>.instance.Schudle(() =>
                    {
                        ShowFiveKindEffect(callback);
                    }, 2.0f);
                }
                else if (callback != null)
                {
                    callback();
                }

            }, PriteSlotPlayerDataMannager.drawRewardLineAllUseTime);
        }
        else
        {
            ShowAngleRewardLine(rewardLines, isFirstShowRewardLine, 0, nowSpinTimes, callback);
        }
    }

    /// <summary>
    /// Runs in this order: five-of-a-kind check, clear, big win check, redraw all lines. In auto
    /// mode the callback waits 2.0f so the lines stay visible before the next spin starts. In
    /// player mode it runs at once.
    /// </summary>
    protected virtual void ShowAllRewardLines(List<RewardItem> rewardLines, UnityAction callback = null)
    {
        int nowSpinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime;
        CheckAndShowFiveEffect(rewardLines, () =>
        {
            CleranRewardLine();
            CheckShowBigWin(() =>
            {
                foreach (RewardItem rl in rewardLines)
                {
                    DrawLine(rl.items);
                    ShowFlashKuang(rl);
                }
                if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto)
                {
                    SingleObject<SchudleManger>.instance.Schudle(callback, 2.0f);
                }
                else
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
            });
        });
    }

    /// <summary>
    /// Shows one line per drawRewardLineInterval, recursing through scheduled callbacks. It stops
    /// without calling the callback if the game went Idle, the list is empty, or a newer spin
    /// changed playerNowSpinTime. Going past the last index calls the callback. The five-of-a-kind
    /// effect plays only on the first pass.
    /// </summary>
    protected virtual void ShowAngleRewardLine(List<RewardItem> rewardLines, bool isFirstShowRewardLine, int index, int nowSpinTimes, UnityAction callback = null)
    {
        if (PriteSlotPlayerDataMannager.gameState == GameState.Idle || rewardLines == null || rewardLines.Count < 1 || nowSpinTimes != PriteSlotPlayerDataMannager.playerNowSpinTime)
        {
            rewardLines = null;
            return;
        }
        if (index >= rewardLines.Count)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        List<SlotItemCtrl> temp = rewardLines[index].items;
        GameObject linetemp = DrawLine(temp);
        ShowFlashKuang(rewardLines[index]);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            if (PriteSlotPlayerDataMannager.gameState == GameState.Idle || rewardLines == null || nowSpinTimes != PriteSlotPlayerDataMannager.playerNowSpinTime)
            {
                rewardLines = null;
                return;
            }
            if (linetemp != null)
            {
                GameObject.Destroy(linetemp);
                HideenFlashKuang(temp);
            }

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
    /// Uses two more vertices than icons, so the line extends half an icon width past the first and
    /// last icons. Five icons give 7 vertices, the first at icon 0's x minus slotItemWidth/2. The
    /// list must have at least one item for rewardline[0]. The drawn object is returned so the
    /// caller can destroy it.
    /// </summary>
    protected virtual GameObject DrawLine(List<SlotItemCtrl> rewardline)
    {
        GameObject linetemp = GameObject.Instantiate(m_RewardLineTemp);
        linetemp.SetActive(true);
        linetemp.transform.SetParent(m_RewardLineParent, false);
        LineRenderer renderer = linetemp.GetComponent<LineRenderer>();
        renderer.SetVertexCount(rewardline.Count + 2);
        Vector3[] poss = new Vector3[rewardline.Count + 2];
        for (int i = 0; i < rewardline.Count; i++)
        {
            poss[i + 1] = rewardline[i].transform.position + m_lineRenderAddPos;
        }
        poss[0] = rewardline[0].transform.position - new Vector3((float)PriteSlotPlayerDataMannager.slotItemWidth / 2.0f, 0, 0) + m_lineRenderAddPos;
        poss[rewardline.Count + 1] = rewardline[rewardline.Count - 1].transform.position + new Vector3((float)PriteSlotPlayerDataMannager.slotItemWidth / 2.0f, 0, 0) + m_lineRenderAddPos;

        renderer.SetPositions(poss);
        return linetemp;
    }

    /// <summary>
    /// Plays icon win animations through PlayWinAnimation and does not use the frame pool.
    /// </summary>
    protected virtual void ShowFlashKuang(RewardItem rewardline)
    {
        PlayWinAnimation(rewardline);
    }

    /// <summary>
    /// Linear search that returns true when any active frame is attached to the given icon.
    /// </summary>
    bool HaveFlashKuang(SlotItemCtrl iconCtrl)
    {
        for (int j = _nowUseEffectKuanges.Count - 1; j >= 0; j--)
        {
            if (_nowUseEffectKuanges[j].iconCtrl == iconCtrl)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reuses a pooled frame when one is available, otherwise instantiates one, then activates it
    /// at the icon's world position. It does not add the frame to _nowUseEffectKuanges, so
    /// HiddenAllFlshKuang only recycles frames that a caller has added there.
    /// </summary>
    EffectKuangObj CreateKuangeEffectObj(SlotItemCtrl iconCtrl)
    {
        EffectKuangObj nowObj = null;
        if (_canUseEffectKuanges.Count > 0)
        {
            nowObj = _canUseEffectKuanges.Pop();
            nowObj.iconCtrl = iconCtrl;
        }
        else
        {
            GameObject go = GameObject.Instantiate(m_IconKuangEffect);
            go.transform.SetParent(m_IconKuangEffectParent, false);
            nowObj = new EffectKuangObj(go, iconCtrl);
        }

        nowObj.effectKuang.SetActive(true);
        nowObj.effectKuang.transform.position = iconCtrl.transform.position;
        return nowObj;
    }

    protected virtual void HideenFlashKuang(List<SlotItemCtrl> rewardline)
    {
        StopWinAnimation(rewardline);
    }

    /// <summary>
    /// Animates the first sameCount icons that match the line type or are wild. For BoundGame and
    /// Scatter it checks all 5 and skips wilds, which matches their gap-tolerant count. A run of 4
    /// A with a wild at position 1 animates positions 0 to 3.
    /// </summary>
    protected virtual void PlayWinAnimation(RewardItem rewardline)
    {
        int hidenKuangCount = rewardline.sameCount;
        bool hiddenEveryticon = true;
        if (rewardline.slotType == SlotItemType.BoundGame || rewardline.slotType == SlotItemType.Scatter)
        {
            hidenKuangCount = 5;
            hiddenEveryticon = false;
        }

        for (int i = 0; i < hidenKuangCount; i++)
        {
            if (rewardline.items[i].itemType == rewardline.slotType || (rewardline.items[i].itemType == SlotItemType.EveryThing && hiddenEveryticon))
            {
                rewardline.items[i].PlayWinAnimation();
            }
        }
    }

    protected virtual void StopWinAnimation(List<SlotItemCtrl> rewardline)
    {
        for (int i = 0; i < rewardline.Count; i++)
        {
            rewardline[i].StopWinAnimation();
        }
    }

    protected virtual void StopAllWinAnimation()
    {
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            m_AllLines[i].StopWinAnimation();
        }
    }

    /// <summary>
    /// Iterates backwards so RemoveAt does not shift entries not yet visited. Each frame is
    /// unlinked, pushed to the stack and hidden.
    /// </summary>
    protected virtual void HiddenAllFlshKuang()
    {
        for (int i = _nowUseEffectKuanges.Count - 1; i >= 0; i--)
        {
            _nowUseEffectKuanges[i].iconCtrl = null;
            _canUseEffectKuanges.Push(_nowUseEffectKuanges[i]);
            _nowUseEffectKuanges[i].effectKuang.SetActive(false);
            _nowUseEffectKuanges.RemoveAt(i);
        }
    }

    /// <summary>
    /// Collecting the children first keeps the loop from depending on the parent's child list while
    /// objects are destroyed.
    /// </summary>
    protected virtual void CleranRewardLine()
    {
        HiddenAllFlshKuang();
        StopAllWinAnimation();

        List<GameObject> childs = new List<GameObject>();
        for (int i = 0; i < m_RewardLineParent.childCount; i++)
        {
            childs.Add(m_RewardLineParent.GetChild(i).gameObject);
        }
        foreach (GameObject go in childs)
        {
            GameObject.Destroy(go);
        }

        childs = null;
    }

    public void StartGuide(int index)
    {
    }

    /// <summary>
    /// Ending the guide starts a spin.
    /// </summary>
    public void EndGuide(int index)
    {
        StartScrollLine();
    }

    /// <summary>
    /// Closes the main game UI and clears the loaded sprites, then forces a garbage collection to
    /// reclaim them.
    /// </summary>
    public virtual void CloseUI()
    {
        SingleObject<UIManager>.instance.Close(UIType.GameMain);
        PriteSlotPlayerDataMannager.ClearnLoadSprites();
        
        System.GC.Collect();
    }

    #region 测试代码
    /// <summary>
    /// Simulates spins without animation. Each pass subtracts one bet, adds SlotTest() times
    /// perBit, and updates the same counters as a real spin. It then charts the balance and yields
    /// one frame. It stops after the given number of spins, or once the balance is no longer above
    /// one bet.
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
            if (winCoin >= (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime))
            {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }
            if (winCoin > 0)
            {
                PriteSlotPlayerDataMannager.lastGetRwardSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }

            // Sets the flag once the simulated balance rises above coinAddFlage. Nothing in this
            // loop clears it again.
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
    /// PlayerPrefs.DeleteAll erases all saved preferences before the simulation. The arguments are
    /// passed to TestSpin in its own order: times first, then startCoin.
    /// </summary>
    public virtual void StartTest(int startCoin, int times)
    {
        PriteSlotPlayerDataMannager.GameStartSet();
        PlayerPrefs.DeleteAll();
        StartCoroutine(TestSpin(times, startCoin));
    }

    #endregion
}
