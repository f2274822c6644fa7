/*
 * Drives a five-reel slot machine that schedules staggered reel spins and sometimes stretches the
 * fifth reel into a longer "scroll five" roll. BigWinIcon symbols each toggle one lamp per reel.
 * When the reward calculator reports five lamps lit, a 120-second big win starts in which every
 * payout is multiplied by a random factor, counted down in Update. Both spin paths end in
 * DoScrollFinishThing, while the lamp path continues through DoFinishScrollOtherThingIsOver after
 * a one-second animation. The first lamp hit is preceded by the FiveLampTipUI dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pirate4MachineCtrl : SlotsMachineCtrl
{
    private Pirate4RewardCat _slot4RewardClat;
    private Pirate4BefoLineCtrl _befoLineCtrl;
    private Pirate4ToolUICtrl _toolUICtrl;
    /// <summary>
    /// Set by StartBigWin until Update sees _bigWinTime seconds pass; while it is set,
    /// RewardPlayCoin multiplies payouts by _bigWinPayOutTimes.
    /// </summary>
    private bool _isBigWinIng;
    private float _startBigWinTime;
    private int _bigWinPayOutTimes;
    /// <summary>
    /// Reel i stops at 1.5 + 0.3*i seconds, and ResetLineMoveStep gives it 15 + 2*i steps.
    /// </summary>
    private float _scorllTime = 1.5f;
    private int _scorllStepCount = 15;
    /// <summary>
    /// Cleared after the first lamp hit, so the tip dialog opens only once per machine instance.
    /// </summary>
    private bool _isShowFiveLampTip = true;
    private float _bigWinTime = 120;
    public override void StartGame()
    {
        // Five columns are requested here; the reel loops, GetBigWinIcon and the fifth-reel roll
        // all index up to reel 4.
        CreateGameObject(5);
        m_RwardClat = new Pirate4RewardCat();
        _slot4RewardClat = (Pirate4RewardCat)m_RwardClat;
        _slot4RewardClat.InitRewadClat(m_AllLines, _scorllStepCount);
        _toolUICtrl = (Pirate4ToolUICtrl)ToolUiCtrl.instance;
        // The layout group is switched off after 0.1 s, so it places the reels once and then no
        // longer overrides their transforms while they scroll.
        SingleObject<SchudleManger>.instance.Schudle(()=>
        {
            m_AllLineParnet.GetComponent<HorizontalLayoutGroup>().enabled = false;
        },0.1f);
        _befoLineCtrl = (Pirate4BefoLineCtrl)LineBefoCtrl.instance;
    }
    protected override void RealScorll()
    {
        PriteSlotPlayerDataMannager.gameState = GameState.Scrolling;
        // The counter is bumped before CanCreateScrollFive, so its five-spin gate counts this
        // spin.
        PriteSlotPlayerDataMannager.playerNowSpinTime++;
        if (_slot4RewardClat.CanCreateScrollFive())
        {
            ScrollScorllFive();
            return;
        }
        // After the loop, time holds the last reel's stop time: with five reels that is 1.5 +
        // 4*0.3 = 2.7 s, so the finish runs at 3.2 s.
        float time = 0;
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            // Copy of i for the closure; capturing i itself would give every callback the final
            // loop value.
            int temp = i;
            time = _scorllTime + i * 0.3f;
            m_AllLines[i].ScrollItem(_slot4RewardClat.GetScorllData(m_AllLines[i]).perMoveStep, time);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                m_AllLines[temp].PlayBackAnimation();
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop);
            }, time);
        }
        SingleObject<SchudleManger>.instance.Schudle(()=>
        {
            DoScrollFinishThing();
        },time + 0.5f);
    }
    private void ScrollScorllFive()
    {
        float time = 0;
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            int temp = i;
            time = _scorllTime + i * 0.3f;
            m_AllLines[i].ScrollItem(_slot4RewardClat.GetScorllData(m_AllLines[i]).perMoveStep, time);
            // Reel 4 gets no bounce here because it is restarted at its normal stop time below.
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
            // At 2.7 s the fifth reel is stopped, framed, reset to step 0 and spun 30 more steps
            // for 1.5 s. The finish therefore runs at 2.7 + 1.5 + 0.5 = 4.7 s.
            m_AllLines[4].StopScrollItem(true);
            _befoLineCtrl.ColorBox(4, true);
            _slot4RewardClat.ChangeLineNowScrollStep(m_AllLines[4], 0);
            _slot4RewardClat.ChangeLineScrollStep(m_AllLines[4], 30);
            m_AllLines[4].ScrollItem(30, _scorllTime);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                m_AllLines[4].PlayBackAnimation();
                _befoLineCtrl.ColorBox(4, false);
                SingleObject<SchudleManger>.instance.Schudle(()=> 
                {
                    // Puts reel 4 back from 30 to 23, with every reel at 15 + 2*i, before the next
                    // spin.
                    ResetLineMoveStep();
                    DoScrollFinishThing();
                },0.5f);
            }, _scorllTime);
        }, time);
    }
    private void ResetLineMoveStep()
    {
        for (int i=0;i<m_AllLines.Count;i++)
        {
            _slot4RewardClat.ChangeLineScrollStep(m_AllLines[i], _scorllStepCount + i * 2);
        }
    }
    private void Update()
    {
        if (_isBigWinIng)
        {
            // Shows seconds left: a big win started at 100 s gives 120 - 130 + 100 = 90 at 130 s.
            _toolUICtrl.UpdateBigWinTimeTipText(_bigWinTime - Time.time + _startBigWinTime);
            if (Time.time - _startBigWinTime > _bigWinTime)
            {
                // When the period ends, the flag is dropped, the lights and tip are cleared, and
                // OffAllLamp resets the lamps.
                _isBigWinIng = false;
                _befoLineCtrl.OffAllLight();
                _toolUICtrl.HiddenBigWinTimeTip();
                _slot4RewardClat.OffAllLamp();
            }
        }
    }
    protected override void RewardPlayCoin(List<RewardItem> rewardLines)
    {
        // Null or empty input leaves both win counters untouched.
        if (rewardLines == null || rewardLines.Count < 1)
        {
            return;
        }
        int allWinCoin = 0;
        for (int i=0;i<rewardLines.Count;i++)
        {
            if (_isBigWinIng)
            {
                // Each line pays icon value times perBit; for example, value 20 with perBit 10
                // gives 200, or 600 during a big win with a multiplier of 3.
                allWinCoin += PriteSlotPlayerDataMannager.GetIconDataByType(rewardLines[i].slotType, rewardLines[i].sameCount) * PriteSlotPlayerDataMannager.perBit * _bigWinPayOutTimes;
            }
            else
            {
                allWinCoin += PriteSlotPlayerDataMannager.GetIconDataByType(rewardLines[i].slotType, rewardLines[i].sameCount) * PriteSlotPlayerDataMannager.perBit;
            }
        }
        // The running total accumulates, while the single-win count is replaced with this spin's
        // sum.
        PriteSlotPlayerDataMannager.playerNowBreauWinCount += allWinCoin;
        PriteSlotPlayerDataMannager.playerNowSingleWinCount = allWinCoin;
    }

    protected override bool ChildCheckOther()
    {
        // Returns true whenever any BigWinIcon is on screen; ShowGetBigWinIcon then runs either
        // now or after the dialog closes.
        var temp = GetBigWinIcon();
        if (temp.Count > 0)
        {
            if (_isShowFiveLampTip)
            {
                _isShowFiveLampTip = false;
                // The icons are shown only after the dialog's close callback fires, which follows
                // its 0.3 s shrink.
                SingleObject<UIManager>.instance.OpenUI(UIType.FiveLampTipUI, null, (obj) =>
                {
                    var ctrl = obj.GetComponent<FiveLampTipUICtrl>();
                    ctrl.callback = () =>
                    {
                        ShowGetBigWinIcon(temp);
                    };
                });
            }
            else
            {
                ShowGetBigWinIcon(temp);
            }
            return true;
        }
        return false;
    }
    private List<RewardItem> GetBigWinIcon()
    {
        List<RewardItem> temGet = new List<RewardItem>();
        // Scans a fixed 5 by 3 grid and adds one RewardItem per BigWinIcon cell, built from reel
        // index i, which later code reads back as lineIndex. Two icons on one reel give two items.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                SlotItemCtrl itemTemp = m_AllLines[i].GetSlotItemByPos(j);
                if (itemTemp.itemType == SlotItemType.BigWinIcon)
                {
                    RewardItem newRewardItem = new RewardItem(i, SlotItemType.BigWinIcon);
                    List<SlotItemCtrl> items = new List<SlotItemCtrl>();
                    items.Add(itemTemp);
                    newRewardItem.items = items;
                    temGet.Add(newRewardItem);
                }
            }
        }
        return temGet;
    }
    private void ShowGetBigWinIcon(List<RewardItem> slotItems)
    {
        if (slotItems != null && slotItems.Count < 1)
        {
            return;
        }
        // No lamps change while a big win is running.
        if (_isBigWinIng)
        {
            return;
        }
        for (int i=0;i< slotItems.Count; i++)
        {
            // Copy of i so each animation callback reads its own item.
            int index = i;
            Vector3 endPos = _befoLineCtrl.GetLightPos(slotItems[i].lineIndex);
            // Each icon toggles its reel's lamp: a lit lamp goes off and an unlit one comes on, so
            // two icons on one reel cancel out in lampStates.
            if (_slot4RewardClat.lampStates[slotItems[i].lineIndex])
            {
                _slot4RewardClat.lampStates[slotItems[i].lineIndex] = false;
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_Bigwin2);
                ShowIconAnimation(slotItems[i].items[0].gameObject, endPos, 1,()=> 
                {
                    _befoLineCtrl.OffLight(slotItems[index].lineIndex);
                    SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_light_off);
                });
            }
            else
            {
                _slot4RewardClat.lampStates[slotItems[i].lineIndex] = true;
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_Bigwin2);
                ShowIconAnimation(slotItems[i].items[0].gameObject, endPos, 1,()=> 
                {
                    SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_light_on);
                    _befoLineCtrl.OnLight(slotItems[index].lineIndex);
                });
            }
        }
        // Waits the same one second as the fly animation before checking for five lit lamps.
        SingleObject<SchudleManger>.instance.Schudle(()=> 
        {
            if (_slot4RewardClat.CheckIsFiveLampLight())
            {
                StartBigWin();
            }
            DoFinishScrollOtherThingIsOver();
        },1);
    }

    private void StartBigWin()
    {
        // The tip gets 120 s, the same as _bigWinTime's initial value.
        _toolUICtrl.ShowBigWinTimeTip(120);
        _startBigWinTime = Time.time;
        _isBigWinIng = true;
        _slot4RewardClat.lastGetFiveLampSpinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime;
        SetBigWinTimes();
    }
    private void SetBigWinTimes()
    {
        // The thresholds overwrite in turn: below 0.05 gives 10, 0.05 to 0.15 gives 5, 0.15 to 0.3
        // gives 3, and other values under 1 give 2. For example, 0.1 ends at 5.
        var value = UnityEngine.Random.value;
        if (value < 1f)
        {
            _bigWinPayOutTimes = 2;
        }
        if (value < 0.3f)
        {
            _bigWinPayOutTimes = 3;
        }
        if (value < 0.15f)
        {
            _bigWinPayOutTimes = 5;
        }
        if (value < 0.05f)
        {
            _bigWinPayOutTimes = 10;
        }
    }
    private void ShowIconAnimation(GameObject iconObj,Vector3 endPos,float time, UnityEngine.Events.UnityAction callback)
    {
        GameObject temp = GameObject.Instantiate(iconObj);
        temp.SetActive(true);
        // Parenting with worldPositionStays false and then copying the world position makes the
        // clone start exactly over the original icon.
        temp.transform.SetParent(transform,false);
        temp.transform.position = iconObj.transform.position;
        iTween.LinerScaleTo(temp, new Vector3(0.3f, 0.3f, 0.3f), time);
        iTween.LinerMoveTo(temp, endPos, time);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // Unity's null check skips both the destroy and the callback if the clone was already
            // destroyed elsewhere.
            if (temp != null)
            {
                Destroy(temp); 
                callback();
            }
        }, time);
    }
    public override void CloseUI()
    {
        SingleObject<UIManager>.instance.Close(UIType.Priate4SlotMian);
    }
    /// <summary>
    /// Simulates one spin per frame without animation. Each spin costs perBit*perBitTimes and adds
    /// SlotTest()*perBit, updating the shared spin and reward counters and charting the balance. It
    /// stops after times spins or once the balance is no longer above one bet.
    /// </summary>
    protected override IEnumerator TestSpin(int times, int startCoin)
    {
        Debug.LogWarning("start Test times:" + times);
        int nowTimes = 0;
        List<int> tempTest = new List<int>();
        int bigJiangCount = 0;
        while (nowTimes < times && startCoin> PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes)
        {
            nowTimes++;
            startCoin -= PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
            int winCoin = _slot4RewardClat.SlotTest()* PriteSlotPlayerDataMannager.perBit;
            startCoin += winCoin;
            PriteSlotPlayerDataMannager.playerNowSpinTime++;
            // With perBit 10 and perBitTimes 20 the bet is 200, so wins of 2000 or more count as
            // big.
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
            Debug.LogWarning("[times:" + nowTimes + "] [coin:" + startCoin+ "] [winCoin:" + winCoin + "]");
            yield return null;
        }
        Debug.LogWarning("finish Test  [da jiang Count:"+ bigJiangCount + "]");
    }
}
