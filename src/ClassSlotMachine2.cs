/*
 * Runs a slot machine variant with a looping mode. When a finished spin shows Icon1 in the first
 * row, the lines at those positions are locked, and the machine keeps re-spinning for as long as
 * each spin yields a nonzero single win. RealScorll picks a timing path from _isSpecilState, and
 * both paths schedule DoScrollFinishThing. DoFinishScrollOtherThingIsOver then either continues
 * the loop through StartScrollLine or ends it and hands over to the base class. StartUntilLost and
 * FinishUntilLost keep _isSpecilState, the shared slotsMachineState and m_LockLines in step with
 * each other.
 */
using System;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 使用ClassSlotMachineCtrl做的一個老虎機類的子類
/// </summary>
public class ClassSlotMachine2 : ClassSlotMachineCtrl
{
    /// <summary>
    /// True while the looping mode runs; it selects NoDealyScorll over DealyScroll, and the loop
    /// branch over the normal one after each finish.
    /// </summary>
    protected bool _isSpecilState;

    protected override void RealScorll()
    {
        PriteSlotPlayerDataMannager.gameState = GameState.Scrolling;
        // The spin counter is bumped on every scroll, loop re-spins included.
        PriteSlotPlayerDataMannager.playerNowSpinTime++;

        if (_isSpecilState)
            NoDealyScorll();
        else
            DealyScroll();
    }

    protected void NoDealyScorll()
    {
        PlaySpinSound();

        for (int i = 0; i < m_AllLines.Count; i++)
        {
            // Locked lines are skipped so they keep their symbols; every other line stops at the
            // same moment, m_ScorllTime, using the fixed step count m_ScorllStepCount.
            if (m_LockLines.IndexOf(m_AllLines[i]) != -1)
                continue;

            // Copy of i so each scheduled callback stops its own line rather than the loop's final
            // index.
            int temp = i;
            m_AllLines[i].ScrollItem(m_ScorllStepCount, m_ScorllTime, false);
            SingleObject<SchudleManger>.instance.Schudle((UnityAction)(() =>
            {
                m_AllLines[temp].PlayBackAnimation();
                SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop);
            }), m_ScorllTime);
        }

        // The finish runs half a second after all lines have stopped.
        SingleObject<SchudleManger>.instance.Schudle((UnityAction)(() =>
        {
            DoScrollFinishThing();
        }), m_ScorllTime + 0.5f);
    }

    /// <summary>
    /// 延遲老虎機
    /// </summary>
    protected void DealyScroll()
    {
        // After the loop this holds the last line's stop time, which the finish callback uses;
        // with no lines it stays 0 and the finish comes at 0.5 s.
        float delay = 0;

        PlaySpinSound();
        //滾動line
        for (int i = 0; i < m_AllLines.Count; i++)
        {
            int temp = i;
            // Stops are staggered: with m_ScorllTime 2 and five lines, lines stop at 2.0, 2.2,
            // 2.4, 2.6 and 2.8 s, and the finish runs at 3.3 s.
            delay = m_ScorllTime + i * 0.2f;
            // The step count per line comes from m_RwardClat's scroll data for that line rather
            // than from m_ScorllStepCount.
            m_AllLines[i].ScrollItem(m_RwardClat.GetScorllData(m_AllLines[i]).perMoveStep, delay, false);
            SingleObject<SchudleManger>.instance.Schudle((UnityAction)(() =>
                                              {
                                                  m_AllLines[temp].PlayBackAnimation();
                                                  SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_reel_stop);
                                              }), delay);
        }

        SingleObject<SchudleManger>.instance.Schudle((UnityAction)(() =>
                                          {
                                              DoScrollFinishThing();
                                          }), delay + 0.5f);
    }

    /// <summary>
    /// 進入遊戲邏輯
    /// </summary>
    public override void DoFinishScrollOtherThingIsOver()
    {
        // Nothing happens while a small game is running.
        if (PriteSlotPlayerDataMannager.gameState == GameState.SmallGame)
            return;

        if (_isSpecilState)
        {
            // The loop continues on a win; on a losing spin the locks are released and normal
            // finishing runs once.
            if (!DoUntilLost())
            {
                FinishUntilLost();
                base.DoFinishScrollOtherThingIsOver();
            }
        }
        else
        {
            // Entering the loop re-spins at once without calling the base, so base finishing runs
            // only when the first row has no Icon1 or when the loop ends.
            if (CheckIsSpinOnLost())
            {
                StartUntilLost();
                StartScrollLine();
            }
            else
            {
                base.DoFinishScrollOtherThingIsOver();
            }
        }
    }

    /// <summary>
    /// 檢查是否要進入回圈玩法
    /// </summary>
    private bool CheckIsSpinOnLost()
    {
        // Position i in the first row maps to line i in m_AllLines; each Icon1 locks its line, so
        // several Icon1s lock several lines.
        List<SlotItemCtrl> firstLineItems = GetSloteItemList(0);
        bool isFircSpin = false;

        for (int i = 0; i < firstLineItems.Count; i++)
        {
            if (firstLineItems[i].itemType == SlotItemType.Icon1)
            {
                isFircSpin = true;
                m_LockLines.Add(m_AllLines[i]);
            }
        }

        return isFircSpin;
    }

    /// <summary>
    /// 執行回圈遊戲
    /// </summary>
    private bool DoUntilLost()
    {
        // A zero single win count ends the loop; any other value re-spins with the same locked
        // lines.
        if (PriteSlotPlayerDataMannager.playerNowSingleWinCount == 0)
            return false;

        StartScrollLine();

        return true;
    }

    private void StartUntilLost()
    {
        _isSpecilState = true;
        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.Free;
    }

    private void FinishUntilLost()
    {
        _isSpecilState = false;
        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.None;
        // Locks are dropped only here, so they persist through the whole loop.
        m_LockLines.Clear();
    }

    protected override int GetReward(List<SlotItemCtrl> rewardItems = null)
    {
        // The base reward is passed through GetSpecilReward with Icon5 and Icon6 as the type list.
        int normlReward = base.GetReward(rewardItems);
        return GetSpecilReward(normlReward, new List<SlotItemType>() { SlotItemType.Icon5, SlotItemType.Icon6 }, rewardItems);
    }
}
