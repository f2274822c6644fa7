/*
 * Runs a poker round played over up to four hand rows, with indices 0 to 3. Spin is pressed twice
 * per hand: the first press deals the current row and lets the player select cards, and the second
 * redraws and reveals it, after which DoSpinFishThing scores the row. A win, or a random free ride
 * on a loss, moves _nowUseLineIndex up one row and deals it at once through FreeSpin. A loss, or
 * any result on row 3, raises onPukerEndSpin(2), which pays the accumulated win into the player's
 * coins and resets both counters. _nowSpinTimesState and _nowUseLineIndex are shared by every
 * step, including the scheduled callbacks.
 */
using PlayerData;
using UnityEngine;

public class MulitSpritePukerGameMianUICtrl: VideoPukerGameMainUICtrl
{
    public Color cantUseColor = Color.gray;


    /// <summary>
    /// Row currently in play, from 0 to 3. DoSpinFisOtherThing advances it only while it is below
    /// 3, and the end-of-hand callback sets it back to 0.
    /// </summary>
    private int _nowUseLineIndex = 0;
    /// <summary>
    /// Raised with the new row index each time play moves up a row, once that row has been dealt.
    /// </summary>
    public UnityEngine.Events.UnityAction<int> onInNextLevel;
    protected override void InitGameMain()
    {
        // Children are walked from last to first, so lineCtrls[0] is the last child in the
        // hierarchy. With four children, lineCtrls[0] stays bright and lineCtrls[1] to [3]
        // (hierarchy indices 2, 1, 0) are grayed by the i < 3 test.
        for (int i = _pukerLists.childCount - 1; i >= 0; i--)
        {
            PukerListCtrl tPukerListCtrl = _pukerLists.GetChild(i).GetComponent<PukerListCtrl>();
            tPukerListCtrl.AddSelfChildPukers();
            tPukerListCtrl.onPukerNeedChangePukerNumer += OnPukerNeedChangePukerNumer;
            tPukerListCtrl.onPukerSelectStateChnage += OnPukerSelectStateChnage;
            lineCtrls.Add(tPukerListCtrl);

            if (i < 3)
            {
                tPukerListCtrl.SetPukerColor(cantUseColor);
            }
        }
        RestPukersState();
        SetPukersCanSelect(false);
    }

    #region 动态调用
    protected override void ToristGuide()
    {
        TouristGuideManager.TouristGuide(6, this);
    }
    #endregion

    protected override void ChildStart()
    {
        base.ChildStart();
        onPukerEndSpin += OnPukerEndSpin;
        onPukerStartSpin += OnPukerStarSpin;
    }


    public override void Spin()
    {
        // Only the first press of a hand checks CheckCanSpin; the second press redraws without
        // that check.
        if (_nowSpinTimesState == 0 && !CheckCanSpin()) return;

        // Phase counter: 1 means the row has been dealt and awaits selection, and 2 means the
        // redraw is under way.
        _nowSpinTimesState++;

        if(_nowSpinTimesState ==1)
        {
            PlayerGlobalData.PlayerNowPlayThisGameTimes++;

            DoSpinBeforThing();
            if (onPukerStartSpin != null) onPukerStartSpin(1);
            _mRwardManager.ResetCanUsePuker();
            // Only the current row is reset and dealt. OnPukerStarSpin, raised just above, has
            // already reset and grayed every other row.
            RestPukersState(_nowUseLineIndex);
            RestPukersNumber(_nowUseLineIndex);
            PukersShowFace(1, GetIntervalTime(), _nowUseLineIndex);
            SingleObject<SchudleManger>.instance.Schudle(MulitSpritePukerShowFaceFish1, GetWaitTime(0));
        }

        if(_nowSpinTimesState == 2)
        {
            if (onPukerStartSpin != null) onPukerStartSpin(2);
            // On the second press the cards are turned back and locked so the selection can no
            // longer change. RestPukersNumber then draws new numbers before DelayShowFace2 reveals
            // them 0.3 s later.
            lineCtrls[_nowUseLineIndex].SetBackAndFace(true);
            lineCtrls[_nowUseLineIndex].SetPukerCanSelect(false);
            RestPukersNumber(_nowUseLineIndex);
            SingleObject<SchudleManger>.instance.Schudle(DelayShowFace2, 0.3f);
        }
    }

    private void OnPukerStarSpin(int times)
    {
        // At the start of a hand, row 0 is made white and every other row is reset, grayed and
        // made unselectable.
        if (times == 1)
        {
            for (int i =0; i < lineCtrls.Count; i++)
            {
                if(i != 0)
                {
                    RestPukersState(i);
                    lineCtrls[i].SetPukerColor(cantUseColor);
                    lineCtrls[i].SetPukerCanSelect(false);
                }
                else
                {
                    lineCtrls[i].SetPukerColor(Color.white);
                }
            }
        }
    }


    private string GetShowTipString()
    {
        // Maps GetNowWInTipIndex values 0 to 3 onto banner text; any other value gives an empty
        // string.
        int index = GetNowWInTipIndex();
        if (index == 0) return "game over";
        if (index == 1) return "Big Win";
        if (index == 2) return "Mega Win";
        if (index == 3) return "Super Win";
        return string.Empty;
    }

    private void OnPukerEndSpin(int times)
    {
        if (times == 2)
        {
            // The graded banner appears only when the hand ended on row 3 with a win. Every
            // earlier stop, and a loss on row 3, shows "game over".
            if (_nowUseLineIndex >= 3 
                && VideoPukerDataMannager.nowBreauceWinTimesIndex != -1)
            {
                MulitSpriteToolUICtrl.instance.ShowTips(lineCtrls[_nowUseLineIndex].transform.position, GetShowTipString());
            }
          
            else
            {
                MulitSpriteToolUICtrl.instance.ShowTips(lineCtrls[_nowUseLineIndex].transform.position, "game over");
            }

            // Payout and reset wait for the win display to finish. nowBreauceWinDollarCount holds
            // the sum over every row won in this hand, so it is added to the coins once, here.
            ShowWInTip(() =>
            {
                _nowSpinTimesState = 0;
                _nowUseLineIndex = 0;
                PlayerGlobalData.PlayerCoinCount += VideoPukerDataMannager.nowBreauceWinDollarCount;
                CallPlayerDataUpdate();
            });

        }
    }

    #region 免费游戏转动
    /// <summary>
    /// Deals the new row like the first press of Spin, but without CheckCanSpin, DoSpinBeforThing
    /// or a start event.
    /// </summary>
    private void FreeSpin()
    {
        RestPukersState(_nowUseLineIndex);
        RestPukersNumber(_nowUseLineIndex);
        PukersShowFace(1, GetIntervalTime(), _nowUseLineIndex);
        SingleObject<SchudleManger>.instance.Schudle(MulitSpritePukerShowFaceFish1,GetWaitTime(0));

    }
    private void MulitSpritePukerShowFaceFish1()
    {
        // The phase-1 end event fires before the row becomes selectable. The may_win sound plays
        // when the dealt cards already score.
        if (onPukerEndSpin != null) onPukerEndSpin(1);

        lineCtrls[_nowUseLineIndex].SetPukerCanSelect(true);

        int[] nowPukers = lineCtrls[_nowUseLineIndex].GetPukerNumbers();
        if (_mRwardManager.GetRewardTimes(nowPukers) > 0)
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.may_win,false);
        }
    }
    private void DelayShowFace2()
    {
        lineCtrls[_nowUseLineIndex].ShowPukersFace(1, GetIntervalTime());
        SingleObject<SchudleManger>.instance.Schudle(DoSpinFishThing, GetWaitTime(_nowUseLineIndex));
    }

    private void DoSpinFishThing()
    {
        SingleObject<AdsSuperManager>.instance.FromMultiAddVPDealBackShowAds();

        // CaculatReward2 must run first, because both branches below read the
        // nowBreauceWinTimesIndex it sets; -1 means no win.
        CaculatReward2();
        if (VideoPukerDataMannager.nowBreauceWinTimesIndex == -1)
        {        
            // A losing row below 3 has a 5 percent chance of a free ride. The row is grayed and
            // play still advances through DoSpinFisOtherThing after the tip's 2 s delay; otherwise
            // the hand ends.
            if (Random.value <0.05f && _nowUseLineIndex < 3)
            {
                ShowTypeTipString(DoSpinFisOtherThing, true);
                lineCtrls[_nowUseLineIndex].SetPukerColor(cantUseColor);
                lineCtrls[_nowUseLineIndex].SetPukerCanSelect(false);

            }

            else if (onPukerEndSpin != null) onPukerEndSpin(2);
        }
        else
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.win, false);
            lineCtrls[_nowUseLineIndex].SetPukerColor(cantUseColor);
            lineCtrls[_nowUseLineIndex].SetPukerCanSelect(false);
            ShowTypeTipString(DoSpinFisOtherThing);
        }
    }

    /// <summary>
    /// Shows the row's result beside it and, when callback is given, runs it 2 s later. With isFree
    /// set, the "free ride" label replaces the payout labels.
    /// </summary>
    private void ShowTypeTipString(UnityEngine.Events.UnityAction callback, bool isFree = false)
    {
        if (isFree)
        {
            MulitSpriteToolUICtrl.instance.ShowRightTip(lineCtrls[_nowUseLineIndex].transform.position, _nowUseLineIndex, "free ride");
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.freeride, false);
        }
        else
        {
            // The left tip receives the win before the row multiplier, reward times by bet divided
            // by 4. ShowLeftTipText applies the multiplier for the hand total.
            MulitSpriteToolUICtrl.instance.ShowLeftTipText(_nowUseLineIndex, VideoPukerDataMannager.GetRewarTimesByBetTimes(VideoPukerDataMannager.nowBreauceWinTimesIndex) * VideoPukerDataMannager.nowBreauceBet/4);
            MulitSpriteToolUICtrl.instance.ShowRightTip(lineCtrls[_nowUseLineIndex].transform.position, _nowUseLineIndex, VideoPukerDataMannager.pukersTypeTimesNames[VideoPukerDataMannager.nowBreauceWinTimesIndex]);
        }
        

        if (callback != null)
        {
            SingleObject<SchudleManger>.instance.Schudle(callback, 2);
        }     
    }

    private void CaculatReward2()
    {
        // GetRewardTimes returns 0 for no win and otherwise a 1-based type index, which is stored
        // 0-based. Example: tIndex 2 with GetRewarTimesByBetTimes(1) = 2, row multiplier 3 and bet
        // 10 gives nowBreauceWinTimes 6 and adds 6 * 10 / 4 = 15.
        int[] nowPukers = lineCtrls[_nowUseLineIndex].GetPukerNumbers();
        int tIndex = _mRwardManager.GetRewardTimes(nowPukers);
        if (tIndex == 0)
        {
            VideoPukerDataMannager.nowBreauceWinTimesIndex = -1;
        }
        else 
        {
            VideoPukerDataMannager.nowBreauceWinTimesIndex = tIndex - 1;
            VideoPukerDataMannager.nowBreauceWinTimes = VideoPukerDataMannager.GetRewarTimesByBetTimes(tIndex - 1) * VideoPukerDataMannager.mulitSpriteTimeVlaues[_nowUseLineIndex];

            // Above level 42 the amount is rounded with Mathf.RoundToInt; otherwise it is added as
            // computed. Multiplication happens before the division by 4.
            if(PlayerGlobalData.gameNowPlayLevel > 42)
            {
                VideoPukerDataMannager.nowBreauceWinDollarCount += Mathf.RoundToInt(VideoPukerDataMannager.nowBreauceWinTimes * VideoPukerDataMannager.nowBreauceBet / 4);
            }
            else
            {
                VideoPukerDataMannager.nowBreauceWinDollarCount += VideoPukerDataMannager.nowBreauceWinTimes * VideoPukerDataMannager.nowBreauceBet / 4;
            }
        }
    }


    private void DoSpinFisOtherThing()
    {
        // Rows 0 to 2 can advance; from row 3 the hand ends.
        if(_nowUseLineIndex < 3)
        {
            _nowUseLineIndex  = _nowUseLineIndex +1;
            MulitSpriteToolUICtrl.instance.ShowLightEffect(lineCtrls[_nowUseLineIndex].transform.position);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                lineCtrls[_nowUseLineIndex].SetPukerColor(Color.white);
                // State 1 makes the next Spin press count as the redraw of the newly dealt row.
                // The 1.5 s delay matches the light effect's hide timer.
                _nowSpinTimesState = 1;
                FreeSpin();
                if (onInNextLevel != null) onInNextLevel(_nowUseLineIndex);
            }, 1.5f);
            
        }
        else if (onPukerEndSpin != null) onPukerEndSpin(2);
    }
    #endregion

    public override void StartGuide(int index)
    {
        
    }
    /// <summary>
    /// Tutorial steps. Each acts on the current row and hands control back through ContiuneGuide.
    /// </summary>
    public override void EndGuide(int index)
    {
        switch(index)
        {
            // Deals through Spin, then replaces the cards with fixed numbers so the guide shows a
            // known hand.
            case 3:
                Spin();
                lineCtrls[_nowUseLineIndex].ReSetPukerNumber(new int[] { 11, 63, 12, 71, 133 });
                SingleObject<SchudleManger>.instance.Schudle(() => { MulitpVideoPukerGameMainToruiGuide.instance.ContiuneGuide(); }, GetWaitTime(0));
                break;

            case 4:
            case 5:
                // Steps 4 and 5 select the first and third cards.
                if(index == 4) lineCtrls[_nowUseLineIndex][0].SetSelect(true);
                if (index == 5) lineCtrls[_nowUseLineIndex][2].SetSelect(true);
                MulitpVideoPukerGameMainToruiGuide.instance.ContiuneGuide();
                break;

            case 6:
                // The second press redraws. The fixed cards overwrite the drawn ones before the
                // 0.3 s delayed reveal, and the guide resumes after 5 s.
                Spin();
                lineCtrls[_nowUseLineIndex].ReSetPukerNumber(new int[] { 11, 52, 12, 124, 83 });
                SingleObject<SchudleManger>.instance.Schudle(() => { MulitpVideoPukerGameMainToruiGuide.instance.ContiuneGuide(); }, 5);
                break;

            case 7:
                // The last step waits for the hand to end. TouriguideLastStep removes itself on
                // the phase-2 end event, so it runs once.
                Spin();
                onPukerEndSpin += TouriguideLastStep;
                break;
        }
    }

    private void TouriguideLastStep(int times)
    {
        if(times == 2)
        {
            onPukerEndSpin -= TouriguideLastStep;
            SingleObject<SchudleManger>.instance.Schudle(() => { MulitpVideoPukerGameMainToruiGuide.instance.ContiuneGuide(); }, 2);
        }
    }
}
