/*
 * Gives one free re-spin when column 4 shows three or more Icon1 or Icon2 symbols that all match.
 * After each finish, DoFinishScrollOtherThingIsOver releases old locks and calls
 * DohaveSpecilIconThing. That method collects those symbols, locks their lines and starts a new
 * scroll. _isReFreeSpin makes the next finish skip the check, so re-spins don't chain. Rewards
 * come from GetRward2.
 */
using System;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


/// <summary>
/// 免費spin
/// </summary>
public class ClassSlotMachine6 : ClassSlotMachineCtrl
{
    /// <summary>
    /// Set when a re-spin starts and cleared on the following finish.
    /// </summary>
    private bool _isReFreeSpin;

    protected override int GetReward(List<SlotItemCtrl> rewardItems = null)
    {
        return GetRward2(rewardItems);
    }

    public override void DoFinishScrollOtherThingIsOver()
    {
        // Releases the lines locked for the previous re-spin before checking again.
        m_LockLines.Clear();
        // Base finishing is skipped when a re-spin starts, and runs on that re-spin's finish.
        if (!DohaveSpecilIconThing())
            base.DoFinishScrollOtherThingIsOver();
    }

    /// <summary>
    /// 執行特殊遊戲行為
    /// </summary>
    private bool DohaveSpecilIconThing()
    {
        if (!_isReFreeSpin)
        {
            List<SlotItemCtrl> freeSpinItems = GetSpecilTypeIconItem(new SlotItemType[] { SlotItemType.Icon1, SlotItemType.Icon2 }, 4);
            // Needs more than two matches, all of one type: three Icon1 start a re-spin, but two
            // Icon1 and one Icon2 do not.
            if (freeSpinItems.Count > 2 && CheckIsSameIcons(freeSpinItems))
            {
                _isReFreeSpin = true;
                ReScrollLine(freeSpinItems);
                return true;
            }
        }
        // Also reached on the finish after a re-spin, which clears the flag so the following
        // finish checks again.
        _isReFreeSpin = false;
        return false;


    }

    private bool CheckIsSameIcons(List<SlotItemCtrl> iconItems)
    {
        // A null or empty list counts as not matching.
        if (iconItems == null || iconItems.Count ==0)
            return false;

        // Compares neighbours pairwise; one mismatch anywhere returns false.
        for (int i = 0; i < iconItems.Count-1; i++)
        {
            if(iconItems[i].itemType!=iconItems[i+1].itemType)
                return false;
        }

        return true;
    }

    /// <summary>
    /// 取得某一排特殊類型的ICON
    /// </summary>
    private List<SlotItemCtrl> GetSpecilTypeIconItem(SlotItemType[] types, int index)
    {

        List<SlotItemCtrl> iconItems = new List<SlotItemCtrl>();

        List<SlotItemCtrl> items = GetSpecilTypeIconItem(index, PriteSlotPlayerDataMannager.nowSlotIconCount);
        for (int i = 0; i < items.Count; i++)
        {
            if (Array.IndexOf(types, items[i].itemType) != -1)
                iconItems.Add(items[i]);
        }


        return iconItems;
    }

    protected List<SlotItemCtrl> GetSpecilTypeIconItem(int cloum, int count)
    {
        SlotLineCtrl lineCtrl = m_AllLines[cloum];
        List<SlotItemCtrl> items = new List<SlotItemCtrl>();
        for (int i = 0; i < count; i++)
        {
            items.Add(lineCtrl.GetSlotItemByPos(i));
        }

        return items;
    }

    /// <summary>
    /// 重新滾動Lines
    /// </summary>
    /// <param name="iconItems"></param>
    private void ReScrollLine(List<SlotItemCtrl> iconItems)
    {
        for (int i = 0; i < iconItems.Count; i++)
        {
            // The item's parent transform must carry the SlotLineCtrl of its line.
            SlotLineCtrl lineCtrl = iconItems[i].transform.parent.GetComponent<SlotLineCtrl>();
            m_LockLines.Add(lineCtrl);
        }

        //設定遊戲狀態為Free
        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.Free;

        // The state is Free only for the duration of this call and is reset to None right after it
        // returns.
        StartScrollLine();

        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.None;
    }
}
