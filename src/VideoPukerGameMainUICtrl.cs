/*
 * Runs a two-press video poker round and its optional double-up side game on a list of card rows,
 * and keeps the shared coin, win and XP values in the static data classes in step with the cards.
 * The first Spin charges the bet, deals and flips every row, then enables holding. The second Spin
 * redraws the unheld cards, flips them and pays out through CaculatReward, then the win tip and
 * the XP level-up check. Events fire at each phase (1 or 2) so subclasses and other panels can
 * react. The work between phases is chained through SchudleManger delays sized from the flip
 * interval. ShowDouble and DoDoublePukerSelect run the double game, and EndGuide drives the
 * tutorial by calling Spin and forcing card values.
 */
using System;
using System.Collections.Generic;
using GameCtrl;
using UnityEngine;
using UnityEngine.Events;
using VPrefabList = VideoPukerPrefabUtility.VideoPukerPrefabList;
using VResList = VideoPukerPrefabUtility.VideoPukerResourcesFormat.VideoPukerResources;

public class VideoPukerGameMainUICtrl : MonoBehaviour, ITouristGuide
{
    /// <summary>
    /// Round phase: 0 means idle or ready to deal, 1 means dealt and waiting for holds; it never
    /// rests at 2 because the second press resets it to 0.
    /// </summary>
    protected int _nowSpinTimesState = 0;
    protected Transform _pukerLists;
    protected VideoPukerRewardManarger _mRwardManager;

    /// <summary>
    /// Counts double-up wins since the last deal and picks which of the five double-win sounds
    /// plays; it wraps back to 0 after 5.
    /// </summary>
    protected int _nowDoubleTimes = 0;

    public static VideoPukerGameMainUICtrl instance = null;

    public UnityAction<int> onPukerStartSpin;

    public UnityAction<int> onPukerEndSpin;

    public UnityAction onPukerDoubleStart;

    public UnityAction<bool> onPukerDoubleEnd;

    public UnityAction onPlayerDataUpdate;

    /// <summary>
    /// Card rows; index 0 is the main hand that reward preview, double-up and the tutorial all use,
    /// so at least one row must exist after InitGameMain.
    /// </summary>
    protected List<PukerListCtrl> lineCtrls = new List<PukerListCtrl>();

    private void Awake()
    {
        // Static handle is overwritten by whichever instance awakes last.
        instance = this;
        _pukerLists = transform.Find("Content/PukerLists");
        onPukerStartSpin += OnSpinStart;
        onPukerEndSpin += OnSpinEnd;
        // Data is reset before the ChildAwake hook, so subclasses see fresh game values.
        VideoPukerDataMannager.ResStartGame();
        ChildAwake();
    }

    protected virtual void ChildAwake()
    {
    }

    private void Start()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.videopuker_background, true);
        ToristGuide();
        InitGameMain();
        // The reward manager is created only after InitGameMain, so nothing in that setup path may
        // depend on it.
        _mRwardManager = new VideoPukerRewardManarger();
        // Starts fully transparent and fades to alpha 1 over 0.5 seconds.
        GetComponent<CanvasGroup>().alpha = 0f;
        ColorAnimation.OnlyCanvasGroup(gameObject, 1, 0.5f, ColorAnimation.LoopType.None);
        onPukerDoubleEnd += OnPukerDoubleEnd;
        ChildStart();
    }

    private void OnDestroy()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.videopuker_background, true, true);
    }

    protected virtual void ToristGuide()
    {
        // Requests tutorial step 3 with this object as the guide target; the manager later calls
        // back into StartGuide/EndGuide.
        TouristGuideManager.TouristGuide(3, this);
    }

    protected virtual void ChildStart()
    {
    }

    protected virtual void InitGameMain()
    {
        // The base game has exactly one row; subclasses can override to add more rows before the
        // loop wires them all to 5 cards and the two card events.
        PukerListCtrl mainPukerList = _pukerLists.Find("PukerList").GetComponent<PukerListCtrl>();
        lineCtrls.Add(mainPukerList);
        for (int i = 0; i < lineCtrls.Count; i++)
        {
            lineCtrls[i].CreatePuker(5);
            lineCtrls[i].onPukerNeedChangePukerNumer += OnPukerNeedChangePukerNumer;
            lineCtrls[i].onPukerSelectStateChnage += OnPukerSelectStateChnage;
        }
        RestPukersState();
        // Holding is locked until the first deal finishes.
        SetPukersCanSelect(false);
    }

    /// <summary>
    /// An index of -1 applies to every row; otherwise only that row is cleared of holds and turned
    /// face-down.
    /// </summary>
    protected void RestPukersState(int index = -1)
    {
        if (index != -1)
        {
            lineCtrls[index].ClearnAllPukerSelect(false);
            lineCtrls[index].SetBackAndFace(true);
            return;
        }
        for (int i = 0; i < lineCtrls.Count; i++)
        {
            lineCtrls[i].ClearnAllPukerSelect(false);
            lineCtrls[i].SetBackAndFace(true);
        }
    }

    public virtual void Spin()
    {
        // Coins are checked only on the first press, because the bet was already taken for the
        // second one.
        if (_nowSpinTimesState == 0 && !CheckCanSpin())
        {
            return;
        }
        _nowSpinTimesState++;
        if (_nowSpinTimesState == 1)
        {
            DoSpinBeforThing();
            if (onPukerStartSpin != null)
            {
                onPukerStartSpin(1);
            }
            _mRwardManager.ResetCanUsePuker();
            RestPukersState();
            RestPukersNumber();
            // Flips start staggered by the interval, and the phase-1 finish is scheduled for when
            // the last flip should be done.
            PukersShowFace(1f, GetIntervalTime());
            SingleObject<SchudleManger>.instance.Schudle(DoPukerShowFaceFish1, GetWaitTime());
        }
        if (_nowSpinTimesState == 2)
        {
            if (onPukerStartSpin != null)
            {
                onPukerStartSpin(2);
            }
            // Resetting here lets the next press start a new deal, so the state goes 0 -> 1 -> 2
            // -> 0.
            _nowSpinTimesState = 0;
            SetPukerShowBackOrFace(true);
            SetPukersCanSelect(false);
            // Held cards keep their values; only the cards marked for change get new numbers, and
            // GetWaitTime counts just those.
            RestPukersNumber();
            // The short delay lets the cards visibly turn face-down before they flip up again.
            SingleObject<SchudleManger>.instance.Schudle(DelayShowFace, 0.3f);
            PlayerGlobalData.PlayerNowPlayThisGameTimes++;
        }
    }

    public virtual bool CheckCanSpin()
    {
        // The stake is the bet times the multiplier, e.g. 10 x 5 needs at least 50 coins; an equal
        // balance is allowed.
        if (PlayerGlobalData.PlayerCoinCount < VideoPukerDataMannager.nowBreauceBet * VideoPukerDataMannager.nowBreauceTimes)
        {
            return false;
        }
        return true;
    }

    protected virtual void DoSpinBeforThing()
    {

        VideoPukerDataMannager.nowBreauceWinDollarCount = 0;
        // The stake leaves the balance at deal time, and any win is added back only after the
        // draw.
        PlayerGlobalData.PlayerCoinCount -= VideoPukerDataMannager.nowBreauceBet * VideoPukerDataMannager.nowBreauceTimes;
        CallPlayerDataUpdate();
    }

    protected void DelayShowFace()
    {
        PukersShowFace(1f, GetIntervalTime());
        SingleObject<SchudleManger>.instance.Schudle(DoPukerShowFaceFish, GetWaitTime());
    }
    /// <summary>
    /// Wait equals the number of cards to flip times the interval, e.g. 3 changed cards at 0.2
    /// gives 0.6 seconds.
    /// </summary>
    protected float GetWaitTime(int index = 0)
    {
        int showCount = lineCtrls[index].GetNeedChangePukerCount();
        float waitTime = showCount * GetIntervalTime();
        return waitTime;
    }
    protected void OnSpinEnd(int times)
    {
        if (times == 2)
        {
            PlayerGlobalData.PlayerXpNumber++;
            // The XP gain comes from the end of the second phase; a level-up delays the data
            // refresh by the 4-second popup wait.
            CheckPlayerLevelUp(delegate { onPlayerDataUpdate(); });
        }
    }

    protected virtual void CheckPlayerLevelUp(UnityAction callback)
    {
        // On level-up, XP restarts from 0, and the level is raised only inside the popup-open
        // callback before the reward is shown.
        if (PlayerGlobalData.PlayerXpNumber >= PlayerGlobalData.levelUpNeedSpinTimes)
        {
            PriteSlotPlayerDataMannager.playerLastLevelUpSpin = PriteSlotPlayerDataMannager.playerNowSpinTime;
            PlayerGlobalData.PlayerXpNumber = 0;
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimePayerUpLevel, null, delegate (GameObject obj)
            {
                PlayerGlobalData.PlayerCurrentLevel++;
                obj.GetComponent<PlayerLeveUpUICtrl>().ShowPlayerLevelUp(PlayerGlobalData.GetLevelUpReward(PlayerGlobalData.PlayerCurrentLevel), PlayerGlobalData.PlayerCurrentLevel);
                SingleObject<SchudleManger>.instance.Schudle(delegate { if (callback != null) { callback(); } }, 4f);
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
    private void CheckAndOpenGameRate()
    {
        if (PlayerGlobalData.PlayerCurrentLevel < 3)
        {
            return;
        }
        // Rating states 1 and 2 suppress the prompt; only state 0 at level 3 or higher opens it.
        if (PlayerGlobalData.gameRateState == 1 || PlayerGlobalData.gameRateState == 2)
        {
            return;
        }
        if (PlayerGlobalData.gameRateState == 0)
        {
            SingleObject<UIManager>.instance.OpenUI(UIType.GameRateUI2);
        }
    }
    protected virtual float GetIntervalTime()
    {
        // The speed level is 1-based, so level 1 reads element 0 of the speed table.
        return VideoPukerDataMannager.spinPukerSpeedValues[VideoPukerDataMannager.nowSpinPukerSpeedlevel - 1];
    }

    protected void PukersShowBack()
    {
        for (int i = 0; i < lineCtrls.Count; i++)
        {
            lineCtrls[i].ShowPukersBack(1f);
        }
    }
    /// <summary>
    /// Index -1 flips every row; a delay of -1 is passed through unchanged to the row.
    /// </summary>
    protected void PukersShowFace(float speed = 1f, float deley = -1f, int index = -1)
    {
        if (index != -1)
        {
            lineCtrls[index].ShowPukersFace(speed, deley);
            return;
        }
        for (int i = 0; i < lineCtrls.Count; i++)
        {
            lineCtrls[i].ShowPukersFace(speed, deley);
        }
    }
    protected void RestPukersNumber(int index = -1)
    {
        if (index != -1)
        {
            lineCtrls[index].ReSetPukerNumber();
            return;
        }

        for (int i = 0; i < lineCtrls.Count; i++)
        {
            lineCtrls[i].ReSetPukerNumber();
        }
    }
    protected void SetPukerShowBackOrFace(bool isBack = true)
    {
        for (int i = 0; i < lineCtrls.Count; i++)
        {
            lineCtrls[i].SetBackAndFace(isBack);
        }
    }
    protected void SetPukersCanSelect(bool canSelect)
    {
        for (int i = 0; i < lineCtrls.Count; i++)
        {
            lineCtrls[i].SetPukerCanSelect(canSelect);
        }
    }
    protected void DoPukerShowFaceFish1()
    {
        if (onPukerEndSpin != null)
        {
            onPukerEndSpin(1);
        }
        // After the first deal the player may hold cards; may_win sounds only if the dealt main
        // hand already scores.
        SetPukersCanSelect(true);
        int[] mainPukerNumbers = lineCtrls[0].GetPukerNumbers();
        if (_mRwardManager.GetRewardTimes(mainPukerNumbers) > 0)
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.may_win);
        }
    }
    protected void DoPukerShowFaceFish()
    {
        CaculatReward();
        // The payout happens before the ad call and the sounds, so coins are already credited when
        // those run.
        SingleObject<AdsSuperManager>.instance.FromVPDealBackShowAds();
        if (VideoPukerDataMannager.nowBreauceWinDollarCount > 0)
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.win);
        }
        ShowOtherRewardTip();
        // onPukerEndSpin(2) fires only after the win tip is done, or right away when no tip is
        // shown.
        ShowWInTip(() =>
        {
            if (onPukerEndSpin != null)
            {
                onPukerEndSpin(2);
            }
        });
    }

    protected virtual int GetNowWInTipIndex()
    {
        int index = 0;
        int nowBet = VideoPukerDataMannager.nowBreauceBet;
        if (GameTypeMannager.gamePlayType == GamePalyType.MultiSpritePukers)
        {
            // In the MultiSpritePukers mode the bet is treated as four times the per-hand bet, so
            // it is quartered for the ratio.
            nowBet = VideoPukerDataMannager.nowBreauceBet/4;
        }
        // Tip tiers come from the win divided by the stake: at least 10x gives 1, 20x gives 2, 30x
        // gives 3; e.g. stake 50 and win 1200 gives 24 and tier 2.
        if (VideoPukerDataMannager.nowBreauceWinDollarCount / (nowBet * VideoPukerDataMannager.nowBreauceTimes) >= 10)
        {
            index = 1;
        }
        if (VideoPukerDataMannager.nowBreauceWinDollarCount / (nowBet * VideoPukerDataMannager.nowBreauceTimes) >= 20)
        {
            index = 2;
        }
        if (VideoPukerDataMannager.nowBreauceWinDollarCount / (nowBet * VideoPukerDataMannager.nowBreauceTimes) >= 30)
        {
            index = 3;
        }
        // The MultiPukers mode skips the lowest tier, so a 10x-19x win shows no tip.
        if (GameTypeMannager.gamePlayType == GamePalyType.MultiPukers && index==1)
        {
            index = 0;
        }
        return index;
    }
    protected virtual void ShowWInTip(UnityAction callback)
    {
        int showIndex = GetNowWInTipIndex();
        if (showIndex != 0)
        {
            // The tip opens one second later and gets the callback, which ends the round.
            SingleObject<SchudleManger>.instance.Schudle(delegate { VideoPukerWinTipUICtrl.ShowWinTip(showIndex, VideoPukerDataMannager.nowBreauceWinDollarCount, callback); }, 1f);
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

    protected virtual void CaculatReward()
    {
        int winTimes = 0;
        for (int i = 0; i < lineCtrls.Count; i++)
        {
            int[] pukerNumbers = lineCtrls[i].GetPukerNumbers();
            int rewards = _mRwardManager.GetRewardTimes(pukerNumbers);
            if (rewards == 0)
            {
                continue;
            }
            // When several rows win, the index of the last winning row is the one kept for the
            // highlight and tip.
            VideoPukerDataMannager.nowBreauceWinTimesIndex = rewards - 1;
            winTimes += VideoPukerDataMannager.GetRewarTimesByBetTimes(rewards - 1);
        }
        VideoPukerDataMannager.nowBreauceWinTimes = winTimes;
        // The payout is summed multiples times the bet, without the stake multiplier; e.g. 3 x 10
        // = 30, and above play level 42 it becomes 36.
        VideoPukerDataMannager.nowBreauceWinDollarCount = VideoPukerDataMannager.nowBreauceWinTimes * VideoPukerDataMannager.nowBreauceBet;
        if (PlayerGlobalData.gameNowPlayLevel > 42)
        {
            VideoPukerDataMannager.nowBreauceWinDollarCount = Mathf.RoundToInt(VideoPukerDataMannager.nowBreauceWinDollarCount * 1.2f);
        }
        PlayerGlobalData.PlayerCoinCount += VideoPukerDataMannager.nowBreauceWinDollarCount;
        CallPlayerDataUpdate();
    }

    private void ShowOtherRewardTip()
    {
        // Without the header panel no win or loss text is shown, though coins are already settled.
        if (PukerHeadRwardShowUICtrl.instance == null)
        {
            return;
        }
        if (VideoPukerDataMannager.nowBreauceWinTimes == 0)
        {
            PukerHeadRwardShowUICtrl.instance.ShowWinText(0);
            PukerHeadRwardShowUICtrl.instance.ShowTip("Game Over");
        }
        else
        {
            // The highlighted line is 1-based while the reward tip takes the 0-based index.
            PukerHeadRwardShowUICtrl.instance.ShowHightLightLine(VideoPukerDataMannager.nowBreauceWinTimesIndex + 1);
            PukerHeadRwardShowUICtrl.instance.ShowWinText(VideoPukerDataMannager.nowBreauceWinDollarCount);
            PukerHeadRwardShowUICtrl.instance.ShowRewardTip(VideoPukerDataMannager.nowBreauceWinTimesIndex);
        }
    }
    private void OnSpinStart(int times)
    {
        if (times == 1)
        {
            if (PukerHeadRwardShowUICtrl.instance != null)
            {
                PukerHeadRwardShowUICtrl.instance.HiddenHightLightLine();
                PukerHeadRwardShowUICtrl.instance.HiddenRewardTip();
            }
            // A new deal clears the double-up sound cycle and the last win, so the double game
            // always starts from this round's payout.
            _nowDoubleTimes = 0;
            VideoPukerDataMannager.nowBreauceWinTimes = 0;
            VideoPukerDataMannager.nowBreauceWinDollarCount = 0;
        }
    }
    /// <summary>
    /// Supplies every new card value to the rows from the reward manager.
    /// </summary>
    protected virtual int OnPukerNeedChangePukerNumer(PukerListCtrl pukerList, int pukerId)
    {
        return _mRwardManager.GetPuker(pukerId);
    }


    public void ShowDouble()
    {
        if (PukerHeadRwardShowUICtrl.instance != null)
        {
            PukerHeadRwardShowUICtrl.instance.HiddenRewardTip();
        }
        RestPukersState();
        RestDounbePukerNumber();
        if (onPukerDoubleStart != null)
        {
            onPukerDoubleStart();
        }
        // After 0.5 seconds the dealer card 0 is revealed and locked, and cards 1 to 4 become
        // pickable with their hold marks hidden.
        SingleObject<SchudleManger>.instance.Schudle(delegate
        {
            lineCtrls[0].ShowPukerByIndex(0, false, 1f);
            lineCtrls[0].SetPukerCanSelect(false, 0);
            SetPukerCanSelectByRange(0, 1, 5, true, false);
        },0.5f);
        // The Double state is set at once, before the delayed reveal, so card clicks from now on
        // are routed to the double game.
        VideoPukerDataMannager.gameNowState = VideoPukerGameState.Double;
    }
    private void RestDounbePukerNumber()
    {
        int[] doublePukerNumber = _mRwardManager.GetDoublePuker();
        lineCtrls[0].SetDounblePuker(doublePukerNumber);
    }

    public void SetPukerCanSelectByRange(int lineIndex, int a, int b, bool isCanSelect, bool isHideenMark)
    {
        // The range is half-open [a, b); b is not checked against the row length, so callers must
        // keep it at or under the card count.
        if (lineIndex < 0 || lineIndex >= lineCtrls.Count || a < 0)
        {
            return;
        }
        for (int i = a; i < b; i++)
        {
            lineCtrls[lineIndex].SetPukerCanSelect(isCanSelect, i);
            lineCtrls[lineIndex].ShowHiddenPukerSelectMark(isHideenMark, i);
        }
    }

    protected virtual void OnPukerSelectStateChnage(PukerListCtrl listCtrl, int index)
    {
        if (VideoPukerDataMannager.gameNowState == VideoPukerGameState.Double)
        {
            DoDoublePukerSelect(listCtrl, index);
        }
    }

    private void DoDoublePukerSelect(PukerListCtrl listCtrl, int index)
    {
        listCtrl[index].ShowFace(1f);
        listCtrl[index].SetPukerMarkShowAndHidden(false);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // After 0.5 seconds the other cards in slots 1 to 4 are shown; slot 0 is the dealer
            // card and is skipped.
            for (int i = 1; i < 5; i++)
            {
                if (i == index)
                {
                    continue;
                }
                listCtrl.ShowPukerByIndex(i, false, 1f);
            }
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                bool isWin = false;
                // Only a strictly higher card than the dealer wins; a tie counts as a loss.
                if (listCtrl[0].pukerNumber < listCtrl[index].pukerNumber)
                {
                    isWin = true;
                }
                if (onPukerDoubleEnd != null)
                {
                    onPukerDoubleEnd(isWin);
                }
                // Clearing the state before holds are reset stops those changes being treated as
                // double-up picks.
                VideoPukerDataMannager.gameNowState = VideoPukerGameState.None;
                SetPukerCanSelectByRange(0, 1, 5, true, true);
                for (int i = 0; i < 5; i++)
                {
                    listCtrl[i].SetSelect(false);
                }
            }, 0.5f);
        }, 0.5f);
    }

    private void OnPukerDoubleEnd(bool isWin)
    {
        if (isWin)
        {
            if (PukerHeadRwardShowUICtrl.instance != null)
            {
                PukerHeadRwardShowUICtrl.instance.ShowTip("You Win");
            }
            if (_nowDoubleTimes == 5)
            {
                _nowDoubleTimes = 0;
            }
            // The sound is picked by offset from double_win, cycling through five sounds, e.g. the
            // third straight win plays double_win + 2.
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.double_win + _nowDoubleTimes);
            _nowDoubleTimes++;
            // On a win the current amount is added to coins and the shown win doubles, e.g. 30
            // becomes 60.
            PlayerGlobalData.PlayerCoinCount += VideoPukerDataMannager.nowBreauceWinDollarCount;
            VideoPukerDataMannager.nowBreauceWinDollarCount *= 2;
            if (PukerHeadRwardShowUICtrl.instance != null)
            {
                PukerHeadRwardShowUICtrl.instance.ShowWinText(VideoPukerDataMannager.nowBreauceWinDollarCount);
            }
            CallPlayerDataUpdate();
        }
        else
        {
            if (PukerHeadRwardShowUICtrl.instance != null)
            {
                PukerHeadRwardShowUICtrl.instance.ShowTip("You lost");
            }
            // On a loss the current win is taken back from coins and the display shows 0, but the
            // stored win value is not cleared here.
            PlayerGlobalData.PlayerCoinCount -= VideoPukerDataMannager.nowBreauceWinDollarCount;
            if (PukerHeadRwardShowUICtrl.instance != null)
            {
                PukerHeadRwardShowUICtrl.instance.ShowWinText(0);
            }
            CallPlayerDataUpdate();
        }
    }

    protected void CallPlayerDataUpdate()
    {
        if (onPlayerDataUpdate != null)
        {
            onPlayerDataUpdate();
        }
    }

    #region TouristGuide

    public virtual void StartGuide(int index)
    {
    }

    public virtual void EndGuide(int index)
    {
        if (index == 3)
        {
            Spin();
            // Step 3 deals a fixed hand so the tutorial shows the same cards every time; the guide
            // continues once the flips finish.
            lineCtrls[0].ReSetPukerNumber(new int[] { 11, 63, 12, 71, 133 });
            SingleObject<SchudleManger>.instance.Schudle(delegate { VideoPukerGameMainToruiGuide.instance.ContiuneGuide(); }, GetWaitTime());
        }
        if (index == 4 || index == 5)
        {
            if (index == 4)
            {
                // Steps 4 and 5 hold cards 0 and 2 of the main row for the player.
                lineCtrls[0][0].SetSelect(true);
            }
            if (index == 5)
            {
                lineCtrls[0][2].SetSelect(true);
            }
            VideoPukerGameMainToruiGuide.instance.ContiuneGuide();
        }
        if (index == 6)
        {
            // Step 6 is the second Spin press, which draws fixed replacement cards; the guide
            // continues after a flat 2 seconds.
            Spin();
            lineCtrls[0].ReSetPukerNumber(new int[] { 11, 52, 12, 124, 83 });
            SingleObject<SchudleManger>.instance.Schudle(delegate { VideoPukerGameMainToruiGuide.instance.ContiuneGuide();}, 2f);
        }
    }
    #endregion
}
