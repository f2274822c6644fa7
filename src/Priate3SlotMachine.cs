/*
 * Runs a slot machine whose spins take one of three paths: a held centre wild that leaves reel 2
 * still, a "scroll five" long roll on reel 4, or a normal staggered spin. Normal and scroll-five
 * spins end in CheckWildCenter, which starts the hold when reel 2 shows three EveryThing symbols.
 * The held spin clears it and goes straight to DoScrollFinishThing, so a hold lasts one spin.
 * Pirate3RewardClat writes reel 2 as EveryThing again on that next result, matching the still
 * reel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Priate3SlotMachine : SlotsMachineCtrl
{
    private Pirate3RewardClat _slot3RewardClat;
    private Priate3BefoLineCtrl _befoLineCtrl;
    /// <summary>
    /// Set by CheckWildCenter and cleared at the end of ScrollWildCenter.
    /// </summary>
    private bool _isCenterWild;
    private float _scorllTime = 2;
    /// <summary>
    /// Reel i stops at 2 + 0.2*i seconds, and ResetLineMoveStep gives it 20 + 2*i steps.
    /// </summary>
    private int _scorllStepCount = 20;
    public override void StartGame()
    {
        // The reel count comes from shared player data, but the wild and scroll-five paths index
        // reels 2 and 4, so at least five reels are assumed.
        CreateGameObject(PriteSlotPlayerDataMannager.nowSlotColumnCount);
        m_RwardClat = new Pirate3RewardClat();
        _slot3RewardClat = (Pirate3RewardClat)m_RwardClat;
        _slot3RewardClat.InitRewadClat(m_AllLines, _scorllStepCount);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            m_AllLineParnet.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().enabled = false;
        }, 0.1f);
        _befoLineCtrl = (Priate3BefoLineCtrl)LineBefoCtrl.instance;
    }
    protected override void RealScorll()
    {
        PriteSlotPlayerDataMannager.gameState = GameState.Scrolling;
        // Incremented before CanCreateScrollFive so its five-spin gate counts this spin; a held
        // centre wild takes priority over scroll five.
        PriteSlotPlayerDataMannager.playerNowSpinTime++;
        if (_isCenterWild)
        {
            ScrollWildCenter();
            return;
        }
        if (_slot3RewardClat.CanCreateScrollFive())
        {
            ScrollScorllFive();
            return;
        }
        // With five reels the last stop is 2 + 4*0.2 = 2.8 s, and the wild check runs at 3.3 s.
        float time = 0;
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            int temp = i;
            time = _scorllTime + i * 0.2f;
            m_AllLines[i].ScrollItem(_slot3RewardClat.GetScorllData(m_AllLines[i]).perMoveStep, time);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                m_AllLines[temp].PlayBackAnimation();
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop);

            }, time);
        }
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            CheckWildCenter();
        }, time + 0.5f);
    }
    private void ScrollWildCenter()
    {
        float time = 0;
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            int temp = i;
            // Reel 2 is skipped, so the wild column stays in place with no scroll or bounce.
            if (temp == 2)
            {
                continue;
            }
            time = _scorllTime + i * 0.2f;
            m_AllLines[i].ScrollItem(_slot3RewardClat.GetScorllData(m_AllLines[i]).perMoveStep, time);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                m_AllLines[temp].PlayBackAnimation();
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop);
            }, time);
        }
        // The held spin does not re-check reel 2, so the hold ends here.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            _befoLineCtrl.YellowBox(2,false);
            _isCenterWild = false;
            DoScrollFinishThing();
        }, time + 0.5f);
    }
    private void ScrollScorllFive()
    {
        float time = 0;
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            int temp = i;
            time = _scorllTime + i * 0.2f;
            m_AllLines[i].ScrollItem(_slot3RewardClat.GetScorllData(m_AllLines[i]).perMoveStep, time);
            // Reel 4's bounce is left to the extra roll scheduled below.
            if (temp != 4)
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    m_AllLines[temp].PlayBackAnimation();
                    SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop);
                }, time);
            }
        }
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_quick_roll);
            // At 2.8 s reel 4 is stopped, framed in ColorBox, reset to step 0 and rolled 30 more
            // steps over 2 s. The wild check then runs at 2.8 + 2 + 0.5 = 5.3 s.
            m_AllLines[4].StopScrollItem(true);
            _befoLineCtrl.ColorBox(4, true);
            _slot3RewardClat.ChangeLineNowScrollStep(m_AllLines[4],0);
            _slot3RewardClat.ChangeLineScrollStep(m_AllLines[4], 30);
            m_AllLines[4].ScrollItem(30, _scorllTime);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                m_AllLines[4].PlayBackAnimation();
                _befoLineCtrl.ColorBox(4,false);
                SingleObject<SchudleManger>.instance.Schudle(() => 
                {
                    // Puts reel 4 back from 30 to 28, with every reel at 20 + 2*i, before the next
                    // spin.
                    ResetLineMoveStep();
                    CheckWildCenter();
                },0.5f);
            }, _scorllTime);
        }, time);
    }
    private void CheckWildCenter()
    {
        bool isCenter = true;
        // All three rows of reel 2 must be EveryThing; any other symbol leaves the hold off.
        for (int i = 0; i < 3; i++)
        {
            if (m_AllLines[2].GetSlotItemByPos(i).itemType != SlotItemType.EveryThing)
            {
                isCenter = false;
            }
        }
        if (isCenter)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_wild3);
            _isCenterWild = true;
            _befoLineCtrl.YellowBox(2,true);
        }
        // Called on both outcomes, so the spin always finishes here.
        DoScrollFinishThing();
    }
    private void ResetLineMoveStep()
    {
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            _slot3RewardClat.ChangeLineScrollStep(m_AllLines[i], _scorllStepCount + i * 2);
        }
    }

    public override void CloseUI()
    {
        SingleObject<UIManager>.instance.Close(UIType.GameMain);
    }

    /// <summary>
    /// Offline simulation, one spin per frame: each bet is perBit*perBitTimes and each win is
    /// SlotTest()*perBit. Wins of ten bets or more count as big. It stops after times spins or once
    /// the balance is not above one bet.
    /// </summary>
    protected override IEnumerator TestSpin(int times, int startCoin)
    {
        Debug.LogWarning("start Test times:" + times);
        int nowTimes = 0;
        List<int> tempTest = new List<int>();
        int bigJiangCount = 0;
        while (nowTimes < times && startCoin > PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)
        {
            nowTimes++;
            startCoin -= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
            int winCoin = _slot3RewardClat.SlotTest() * PriteSlotPlayerDataMannager.perBit;
            startCoin += winCoin;
            PriteSlotPlayerDataMannager.playerNowSpinTime++;
            if (winCoin >= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * 10)
            {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
                bigJiangCount++;
            }
            if (winCoin > 0)
            {
                PriteSlotPlayerDataMannager.lastGetRwardSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }
            tempTest.Add(startCoin);
            DrawChartLine.instance.DrawLine(tempTest, 0.8f, 0.5f, transform.position);
            Debug.LogWarning("[times:" + nowTimes + "] [coin:" + startCoin + "] [winCoin:" + winCoin + "]");
            yield return null;
        }
        Debug.LogWarning("finish Test  [da jiang Count:" + bigJiangCount + "]");
    }
}
