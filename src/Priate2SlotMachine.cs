/*
 * Runs the spin cycle of a lamp-collecting slot machine. A spin charges the bet and scrolls the
 * lines. On a win it pays out, lights one more lamp, shows the win, then re-scrolls only the
 * cleared cells and finishes through the same DoScrollFinishThing call as a normal spin. The
 * cascade is tracked by isReSlotReScroll and playerNowLightCount in PriteSlotPlayerDataMannager.
 * DoFinishScrollOtherThingIsOver turns three lamps into an offer to keep them, and four or five
 * lamps into free spins. TestSpin simulates spins without animation and logs the balance and lamp
 * statistics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class Priate2SlotMachine : SlotsMachineCtrl {

    /// <summary>
    /// True means the next spin charges the bet and clears the lamps;
    /// DoFinishScrollOtherThingIsOver sets it false when a lamp purchase is accepted, and
    /// DoScorllReset sets it back after one spin.
    /// </summary>
    private bool m_IsCleranLight = true;

    // 回旋滚动的时间
    private float _scorllTime = 1f;

    private int _scorllStepCount = 3;

    private Priate2BefoLineCtrl m_BefoLineCtrl;
    public override void StartGame() {
        CreateGameObject(PriteSlotPlayerDataMannager.nowSlotColumnCount);
        m_RwardClat = new Pirate2RewardClat();
        m_RwardClat.InitRewadClat(m_AllLines, _scorllStepCount);

        // Turns the layout group off after 0.1 seconds, so it no longer repositions the lines once
        // the first layout is in place.
        SingleObject<SchudleManger>.instance.Schudle(() => {
            (m_AllLineParnet.GetComponent<HorizontalLayoutGroup>()).enabled = false;
        }, 0.1f);


        m_BefoLineCtrl = (Priate2BefoLineCtrl)LineBefoCtrl.instance;
        // The shared interval setting is saved and overridden with 3 while this machine runs;
        // MyOnDestroy restores it and clears the re-scroll flag.
        _getJiangInterval = PriteSlotPlayerDataMannager.getJiangMaxIntervalTimes;
        PriteSlotPlayerDataMannager.getJiangMaxIntervalTimes = 3;
    }


    private int _getJiangInterval;

    protected override void MyOnDestroy() {
        PriteSlotPlayerDataMannager.isReSlotReScroll = false;
        PriteSlotPlayerDataMannager.getJiangMaxIntervalTimes = _getJiangInterval;
    }

    private void SamllIcon(List<RewardItem> rewardLines, UnityAction callback) {
        foreach(var reward in rewardLines) {
            for(int i = 0; i < reward.sameCount; i++) {
                iTween.LinerScaleTo(reward.items[i].iconObj, Vector3.zero, 0.3f);
                reward.items[i].isRewardItem = true;
            }
        }
        CleranRewardLine();
        SingleObject<SchudleManger>.instance.Schudle(() => {
            if (callback != null) {
                callback();
            }
        }, 0.5f);
    }


    private void ReScoll(List<RewardItem> rewardLines) {
        // DoReScollBrefoThing must run first: it zeroes the single-spin win and lets the reward
        // data clear, shift and re-roll cells before any line refills.
        DoReScollBrefoThing();
        int maxLine = 0;
        for (int i = 0; i < m_AllLines.Count; i++) {
            m_AllLines[i].ReSetActive(true);
            // ReFildLine returns a count that sets the wait, with each unit lasting a third of
            // _scorllTime; a largest value of 2 waits about 0.67 seconds before finishing.
            int downldike = m_AllLines[i].ReFildLine(_scorllTime / 3);
            if(downldike > maxLine) {
                maxLine = downldike;
            }
        }
        SingleObject<SchudleManger>.instance.Schudle(() => {
            // The reward flags set while showing the win are cleared before finishing, and
            // DoScrollFinishThing is the same completion call a normal spin schedules.
            foreach(var reward in rewardLines) {
                for(int i = 0; i < reward.sameCount; i++) {
                    reward.items[i].isRewardItem = false;
                }
            }
            DoScrollFinishThing();
        }, _scorllTime / 3 * maxLine);
    }

    private void DoReScollBrefoThing() {
        PriteSlotPlayerDataMannager.playerNowSingleWinCount = 0;
        m_RwardClat.ReScorllReset();
    }




    private void ShowLight(List<RewardItem> rewardLines,UnityAction callback) {
        CleranRewardLine();
        // Past five lamps there is no lamp to fly to, so the chain goes straight on.
        if(PriteSlotPlayerDataMannager.playerNowLightCount > 5) {
            if (callback != null) {
                callback();
            }
            return;
        }


        // CheckCanRewardAndDoThing has already raised the lamp count, so count minus one is the
        // lamp just earned; with 2 lit, the icons fly to lamp index 1.
        Vector3 endPos = m_BefoLineCtrl.GetLightPos(PriteSlotPlayerDataMannager.playerNowLightCount - 1);
        foreach(var reward in rewardLines) {
            for(int i = 0; i < reward.sameCount; i++) {
                reward.items[i].iconObj.SetActive(false);
                // The real icons are hidden and copies fly, so the originals keep their place in
                // the grid; the lamp lights when the 1 second flight ends.
                ShowIconAnimation(reward.items[i].iconObj, endPos, 1f);
                reward.items[i].isRewardItem = true;
            }
        }
        SingleObject<SchudleManger>.instance.Schudle(() => {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_light_on);
            m_BefoLineCtrl.OnLight(PriteSlotPlayerDataMannager.playerNowLightCount - 1);
            if(callback != null) {
                callback();
            }
        }, 1f);
    }

    private void ShowIconAnimation(GameObject iconObj,Vector3 endPos,float time) {
        GameObject temp = GameObject.Instantiate(iconObj);
        temp.SetActive(true);
        temp.transform.SetParent(transform, false);
        // The copy is parented without keeping its world position, so its position is set
        // afterwards to start exactly over the source icon.
        temp.transform.position = iconObj.transform.position;
        iTween.LinerScaleTo(temp, new Vector3(0.3f, 0.3f, 0.3f), time);
        iTween.LinerMoveTo(temp, endPos, time);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            if(temp != null) {
                GameObject.Destroy(temp);
            }
        }, time);
    }

    protected override void RealScorll() {
        PriteSlotPlayerDataMannager.gameState = GameState.Scrolling;
        for(int i = 0; i < m_AllLines.Count; i++) {
            int temp = i;
            // Lines start 0.15 seconds apart, so with 5 lines the last one starts at 0.6 seconds;
            // finishing is scheduled at _scorllTime plus 1.25, which is 2.25 seconds with the
            // default time.
            SingleObject<SchudleManger>.instance.Schudle(() => {
                m_AllLines[temp].DownScrollLine(_scorllTime);
            }, 0.15f * i);
        }
        PriteSlotPlayerDataMannager.playerNowSpinTime++;
        SingleObject<SchudleManger>.instance.Schudle(() => {
            DoScrollFinishThing();
        }, _scorllTime + 1.25f);
    }

    protected override void CheckCanRewardAndDoThing() {
        List<RewardItem> rewardLines = GetCanRewardLines();

        PriteSlotPlayerDataMannager.gameState = GameState.ShowReward;

        if(rewardLines.Count > 0) {
            // This flag marks a re-scroll in progress and blocks spin clicks and auto-spin starts
            // until a roll without a reward clears it.
            PriteSlotPlayerDataMannager.isReSlotReScroll = true;
            // Lamps cap at five, the count that DoFinishScrollOtherThingIsOver turns into 15 free
            // spins.
            if(PriteSlotPlayerDataMannager.playerNowLightCount < 5) {
                PriteSlotPlayerDataMannager.playerNowLightCount++;
            }
            PriteSlotPlayerDataMannager.lastGetRwardSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            RewardPlayCoin(rewardLines);
            TopBarCtrl.instance.LerpAddCoin(PriteSlotPlayerDataMannager.playerNowSingleWinCount, 1f);
            FlyCoin();
            ShowWinEeffect(rewardLines, PriteSlotPlayerDataMannager.playerNowSpinTime);
            // A big win is a single-spin total of at least the bet, perBit times perBitTimes,
            // multiplied by bigJiangBitTime.
            if(PriteSlotPlayerDataMannager.playerNowSingleWinCount >= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime) {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            }
            onSlotScrollFinish.Invoke();
        }
        else {
            CheckOtherReward();
            PriteSlotPlayerDataMannager.isReSlotReScroll = false;
            onSLotsFinishSpin.Invoke();
            onSlotScrollFinish.Invoke();
        }
    }



    protected override void ShowWinEeffect(List<RewardItem> rewardLines, int nowSpinTimes) {
        // The steps chain through callbacks: reward lines, then the big-win check, then the lamp
        // flight, then the re-scroll.
        ShowRewradLines(rewardLines, true, nowSpinTimes, true, () => {
                CheckShowBigWin(() => {
                    ShowLight(rewardLines, () => {
                        ReScoll(rewardLines);
                    });
                });
        });
    }


    #region Run

    public override void StartAutoSpin(int times) {
        // Auto-spin cannot start in the middle of a cascade.
        if (PriteSlotPlayerDataMannager.isReSlotReScroll) {
            return;
        }
        PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Auto;
        PriteSlotPlayerDataMannager.autoSpinTime = times;
        onAutoSpinStart.Invoke();
        StartScrollLine();
    }

    protected override bool CheckCanScorll() {
        if(PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.None) {
            // The coin check is skipped in free spins and on a bought continuation, the same cases
            // in which DoScrollBeforThing charges no bet, so the two conditions must stay
            // identical.
            if (m_IsCleranLight) {
                if (PlayerGlobalData.PlayerCoinCount <
                   PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes) {
                    // With too few coins, the shop opens on type 1 and the spin is refused.
                    SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) => {
                        BuyCoinAndDiamonShopUICtrl ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                        ctrl.SetType(1);
                    });
                    return false;
                }
            }
        }
        return true;
    }





    protected override void DoScrollBeforThing(){
        if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.None) {
            if (m_IsCleranLight) {
                PlayerGlobalData.PlayerCoinCount -=
                     PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
            }
        }
        if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto) {
            onAutoSpinReSpin.Invoke();
        }

        TopBarCtrl.instance.InitTopBarData();
        DoScorllReset();
        PlayerGlobalData.PlayerXpNumber++;
    }

    protected override void DoScorllReset() {
        m_RwardClat.StartScrollLine();
        PriteSlotPlayerDataMannager.ReScroll();
        CleranRewardLine();
        PriteSlotPlayerDataMannager.playerNowBreauWinCount = 0;
        // A bought continuation keeps the lamps for this one spin and re-arms clearing for the
        // next.
        if (m_IsCleranLight) {
            PriteSlotPlayerDataMannager.playerNowLightCount = 0;
            m_BefoLineCtrl.OffAllLight();
        }
        else {
            m_IsCleranLight = true;
        }
    }

    #endregion



    public override void DoFinishScrollOtherThingIsOver() {
        // While a small game runs, all end-of-spin handling here is skipped.
        if (PriteSlotPlayerDataMannager.gameState == GameState.SmallGame) {
            return;
        }

        PriteSlotPlayerDataMannager.gameState = GameState.Idle;

        // Exactly three lamps trigger the offer to keep them: yes spins again with no charge and
        // the lamps kept; no clears the lamps and re-enters this method, which then takes the
        // zero-lamp path.
        if (PriteSlotPlayerDataMannager.playerNowLightCount == 3) {
            AskBuyLampUIVCtrl.CheckAndShowAskBuyLamp((isYes) => {
                if (isYes) {
                    m_IsCleranLight = false; 
                    StartScrollLine();
                }
                else {
                    m_BefoLineCtrl.OffAllLight();
                    PriteSlotPlayerDataMannager.playerNowLightCount = 0;
                    DoFinishScrollOtherThingIsOver();
                }
            });
        }
        else {
            AskBuyLampUIVCtrl.CheckAndShowAskBuyLamp(null);
            if (PriteSlotPlayerDataMannager.playerNowLightCount > 3) {
                // Four lamps give (4 - 2) * 5 = 10 free spins and five give 15; the lamps switch
                // off and free spins start after the 3 second banner.
                int nowFreSpinTimes = (PriteSlotPlayerDataMannager.playerNowLightCount - 2) * 5;
                PriteSlotPlayerDataMannager.playerNowLightCount = 0;
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_free_spin);
                ((Priate2ToolUI)PrivateToolsUICtrl.instance).ShowWinFreeSpin(nowFreSpinTimes, PrivateBottomUICtrl.instance.freeSpinTime.position, 3);
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_free_spin);
                SingleObject<SchudleManger>.instance.Schudle(() => {
                    m_BefoLineCtrl.OffAllLight();
                    DoStartFreeSpin(nowFreSpinTimes);
                }, 3);
            }
            else {
                // Free-spin and auto-spin counters are spent only here, so a spin that ends in an
                // accepted lamp offer or a free-spin award does not use one.
                if (PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.Free) {
                    PriteSlotPlayerDataMannager.slotFreeSpinTime--;
                    if (PriteSlotPlayerDataMannager.slotFreeSpinTime < 1) {
                        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.None;
                        onSLotFreeFinish.Invoke();
                    }
                }
                if (PriteSlotPlayerDataMannager.gameOpretionSate == GameOpretionState.Auto) {
                    PriteSlotPlayerDataMannager.autoSpinTime--;
                    // The last auto spin hands control back to the player; otherwise the next spin
                    // starts at once.
                    if (PriteSlotPlayerDataMannager.autoSpinTime < 1) {
                        PriteSlotPlayerDataMannager.gameOpretionSate = GameOpretionState.Player;
                        onAutoSpinFinish.Invoke();
                    }
                    else {
                        StartScrollLine();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Simulates one spin per frame: the first roll uses SlotTest, and later rolls in the same spin
    /// use ReSlotTest while each win lights a lamp, until a roll pays nothing or five lamps are
    /// lit.
    /// </summary>
    protected override IEnumerator TestSpin(int times, int startCoin) {
        Debug.LogWarning("start Test times:" + times);
        testIsRunIng = true;
        int nowTimes = 0;
        List<int> tempTest = new List<int>();

        int[] lightShowTimes = new int[5];
        int bigJiangCount = 0;
        int samllJiangCount = 0;
        // Stops after the requested count or when the balance no longer exceeds one bet.
        while (nowTimes < times && startCoin > PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes) {
            nowTimes++;
            // Free spins cost nothing; otherwise the bet is taken before rolling.
            if (PriteSlotPlayerDataMannager.slotFreeSpinTime > 0) {
                PriteSlotPlayerDataMannager.slotFreeSpinTime--;
            }
            else {
                startCoin -= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
            }
            int winCoin = 0;
            int angeleWindCount = 0;
            while (true) {
                if(PriteSlotPlayerDataMannager.playerNowLightCount == 0) {
                    angeleWindCount = m_RwardClat.SlotTest() * PriteSlotPlayerDataMannager.perBit;
                }
                else {
                    angeleWindCount = m_RwardClat.ReSlotTest() * PriteSlotPlayerDataMannager.perBit;
                }
                winCoin += angeleWindCount;
                startCoin += angeleWindCount;
                if (angeleWindCount == 0 || PriteSlotPlayerDataMannager.playerNowLightCount == 5) {
                    if(angeleWindCount == 0) {
                        // Other rewards are checked only after a roll that pays nothing: a bonus
                        // game adds three bets, and every tenth gold map adds three bets.
                        RewardItem item = m_RwardClat.GetOtherReward();
                        if (item != null) {
                            if(item.slotType == SlotItemType.BoundGame) {
                                startCoin += PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * 3;
                            }
                            if(item.slotType == SlotItemType.GoldMap) {
                                PriteSlotPlayerDataMannager.playerNowGetMapCount++;
                                if(PriteSlotPlayerDataMannager.playerNowGetMapCount == 10) {
                                    PriteSlotPlayerDataMannager.playerNowGetMapCount = 0;
                                    startCoin += PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * 3;
                                }
                            }
                        }
                    }
                    // Lamp counts mirror the live game: more than three adds (count - 2) * 5 free
                    // spins, and lightShowTimes[count - 1] records how far each spin got.
                    if(PriteSlotPlayerDataMannager.playerNowLightCount > 3) {
                        PriteSlotPlayerDataMannager.slotFreeSpinTime += (PriteSlotPlayerDataMannager.playerNowLightCount - 2) * 5;
                    }
                    if (PriteSlotPlayerDataMannager.playerNowLightCount > 0) {
                        lightShowTimes[(PriteSlotPlayerDataMannager.playerNowLightCount - 1)]++;
                    }
                    PriteSlotPlayerDataMannager.playerNowLightCount = 0;
                    break;
                }
                else {
                    PriteSlotPlayerDataMannager.playerNowLightCount++;
                }
            }
            PriteSlotPlayerDataMannager.playerNowSpinTime++;
            // A level is gained each time levelUpNeedSpinTimes spins pass since the last level-up,
            // adding that level's reward to the balance.
            if(PriteSlotPlayerDataMannager.playerNowSpinTime - PriteSlotPlayerDataMannager.playerLevelUpNowProgress >= PlayerGlobalData.levelUpNeedSpinTimes) {
                PriteSlotPlayerDataMannager.playerLevelUpNowProgress = PriteSlotPlayerDataMannager.playerNowSpinTime;
                PlayerGlobalData.PlayerCurrentLevel++;
                startCoin += PlayerGlobalData.GetLevelUpReward(PlayerGlobalData.PlayerCurrentLevel);
            }
            if (winCoin >= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.bigJiangBitTime) {
                PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
                bigJiangCount++;
            }
            if(winCoin > 0) {
                PriteSlotPlayerDataMannager.lastGetRwardSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
                samllJiangCount++;
            }
            tempTest.Add(startCoin);
            DrawChartLine.instance.DrawLine(tempTest, 0.8f, 0.5f, transform.position);
            Debug.LogWarning("[times:" + nowTimes + "] [coin:" + startCoin + "] [winCoin:" + winCoin + "]");
            yield return null;
        }
        Debug.LogWarning("[1:" + lightShowTimes[0] + "] [2:" + lightShowTimes[1] + "] [3:" + lightShowTimes[2] + "][4:" + lightShowTimes[3] + "][5:" + lightShowTimes[4] + "]");

        Debug.LogWarning("finish Test  [da jiang Count:" + bigJiangCount + "]");
        testIsRunIng = false;
        if(TestUICtrl.instance != null) {
            // Small wins are passed without the big ones, because a big win that paid coins is
            // counted in both totals.
            TestUICtrl.instance.ShowReulst(bigJiangCount, samllJiangCount - bigJiangCount, nowTimes, lightShowTimes);
        }
    }

    public override void StartTest(int startCoin, int times) {
        PriteSlotPlayerDataMannager.GameStartSet();
        // Every stored PlayerPrefs entry is deleted before the run starts.
        PlayerPrefs.DeleteAll();
        this.StartCoroutine(TestSpin(times, startCoin));
    }

}
