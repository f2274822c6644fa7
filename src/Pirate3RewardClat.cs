/*
 * Extends the reward calculator with two extras: forcing the centre reel to all wild, and allowing
 * a "scroll five" long roll on the fifth reel. Each extra can fire at most once per five spins.
 * Each is only considered when the generated result already holds reward lines. A triggered centre
 * wild is written again on the next generated result, and scroll five stays blocked until then.
 */
using System.Collections.Generic;
using UnityEngine;
public class Pirate3RewardClat : RewardClat
{
    private bool _isCenterWild;
    /// <summary>
    /// Counts results since the centre wild triggered; reaching 2 re-applies the wild once and ends
    /// the hold.
    /// </summary>
    private int _tempFlage;
    private int _lastCreateCenterWild;
    private int _lastCreateScrollFive;
    public bool isCanScorllFiveLine = true;
    public override void InitRewadClat(List<SlotLineCtrl> allLines, int step)
    {
        base.InitRewadClat(allLines, step);
        // Both marks start at the current spin, so neither extra can fire in the first four spins.
        _lastCreateCenterWild = PriteSlotPlayerDataMannager.playerNowSpinTime;
        _lastCreateScrollFive = PriteSlotPlayerDataMannager.playerNowSpinTime;
    }
    protected override void CreateItemFinsh()
    {
        base.CreateItemFinsh();
        var checkItems = RewardItem.CheckRewardItems(GetItemTypeMap(m_AllLines));
        if (checkItems.Count == 0 && !_isCenterWild)
        {
            return;
        }
        if (CreateCenterWild())
        {
            isCanScorllFiveLine = false;
            _isCenterWild = true;
        }
        // Example: a trigger on spin 10 sets the counter to 1. Spin 11's result fails the 5-spin
        // gate in CreateCenterWild, pushes the counter to 2, rewrites the centre reel and clears
        // the hold.
        if (_isCenterWild)
        {
            _tempFlage++;
            if (_tempFlage == 2)
            {
                RealCreateCenterWild();
                _tempFlage = 0;
                _isCenterWild = false;
                isCanScorllFiveLine = true;
            }
        }
    }
    private bool CreateCenterWild()
    {
        // With the last trigger at spin 10, spins 11 to 14 return false and spin 15 gets the 15%
        // roll.
        if (PriteSlotPlayerDataMannager.playerNowSpinTime - _lastCreateCenterWild < 5)
        {
            return false;
        }
        var value = Random.value;

        if (value < 0.15f)
        {
            _lastCreateCenterWild = PriteSlotPlayerDataMannager.playerNowSpinTime;
            RealCreateCenterWild();
            CheckItemMapAndTryChange(m_WinBit, 2, -1);
            return true;
        }
        return false;
    }
    public bool CanCreateScrollFive()
    {
        if (!isCanScorllFiveLine)
        {
            return false;
        }
        if (PriteSlotPlayerDataMannager.playerNowSpinTime - _lastCreateScrollFive < 5)
        {
            return false;
        }
        var value = Random.value;
        // Half of eligible spins are rolled, and the result must still contain a reward line
        // before the spin is recorded.
        if (value < 0.5f)
        {
            var items = RewardItem.CheckRewardItems(GetItemTypeMap(m_AllLines));
            if (items.Count > 0)
            {
                _lastCreateScrollFive = PriteSlotPlayerDataMannager.playerNowSpinTime;
                return true;
            }
        }
        return false;
    }
    public void RealCreateCenterWild()
    {
        // Bonus and scatter symbols are replaced first, then all three rows of reel index 2 become
        // EveryThing. This needs at least three reels with three rows each.
        RemoveOtherSpecilType();
        for (int i = 0; i < 3; i++)
        {
            m_ScorllLineDataList[2].lineFinishShow[i] = SlotItemType.EveryThing;
        }
    }
    private void RemoveOtherSpecilType()
    {
        for (int i = 0; i < m_ScorllLineDataList.Count; i++)
        {
            for (int j = 0; j < m_ScorllLineDataList[i].lineFinishShow.Length; j++)
            {
                SlotItemType temp = m_ScorllLineDataList[i].lineFinishShow[j];
                if (temp == SlotItemType.BoundGame ||
                    temp == SlotItemType.BoundsDiamon ||
                    temp == SlotItemType.GoldBox ||
                    temp == SlotItemType.GoldMap ||
                    temp == SlotItemType.Scatter)
                {
                    m_ScorllLineDataList[i].lineFinishShow[j] = GetRandomSlotItemType(true, SlotItemType.None);
                }
            }
        }
    }
    public void ChangeLineScrollStep(SlotLineCtrl line, int step)
    {
        LineScrollData temp = null;
        // Lines missing from m_AllLineData are ignored; ChangeLineNowScrollStep below sets
        // nowMoveStep instead of perMoveStep.
        if (m_AllLineData.TryGetValue(line, out temp))
        {
            temp.perMoveStep = step;
        }
    }
    public void ChangeLineNowScrollStep(SlotLineCtrl line, int step)
    {
        LineScrollData temp = null;
        if (m_AllLineData.TryGetValue(line, out temp))
        {
            temp.nowMoveStep = step;
        }
    }
}
