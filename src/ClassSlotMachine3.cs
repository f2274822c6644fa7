/*
 * Locks reels on first-row wild types for a number of spins, and scores only the first row. After
 * each finished spin, DoCheckIsWild maps each first-row symbol to a lock count.
 * DoCheckAndOpreationLineLockData keeps _lineLockData and the base m_LockLines in step. GetReward
 * looks up the first-row symbol types in the slot config.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 目錄3 第一排出現wild時會封住該Line,依wild種類維持數回合
/// </summary>
public class ClassSlotMachine3 : ClassSlotMachineCtrl
{
    /// <summary>
    /// 記錄有進入過的Line,進入時為wild的次數,每回合减１
    /// </summary>
    private Dictionary<SlotLineCtrl, int> _lineLockData = new Dictionary<SlotLineCtrl, int>();

    protected override int GetReward(List<SlotItemCtrl> rewardItems = null)
    {
        int normlReward = 0;
        // The reward comes only from the first row's types; null config data leaves 0 before the
        // special reward step.
        Hashtable rewardItemData = ClassSlotConfigDataTools.GetRewardItemData(SlotItemCtrlListToSlotItemTypes(GetSloteItemList(0)));
        if (rewardItemData != null)
            normlReward = ClassSlotConfigDataTools.ReadIconReward(rewardItemData);

        return GetSpecilReward(normlReward, new List<SlotItemType>() { SlotItemType.Icon4, SlotItemType.Icon5 }, rewardItems);
    }

    /// <summary>
    /// 進入遊戲邏輯
    /// </summary>
    public override void DoFinishScrollOtherThingIsOver()
    {
        if (PriteSlotPlayerDataMannager.gameState == GameState.SmallGame)
            return;
        // Lock data is updated before base finishing runs.
        DoCheckIsWild();
        base.DoFinishScrollOtherThingIsOver();
    }


    /// <summary>
    /// 檢查第一排的wild並封住對應的Line
    /// </summary>
    private bool DoCheckIsWild()
    {
        List<SlotItemCtrl> firstLineItems = GetSloteItemList(0);
        bool isFircSpin = false;
        int wildCount=0;

        for (int i = 0; i < firstLineItems.Count; i++)
        {
            // Position i of the first row maps to line i; non-wild types return 0 and leave that
            // line's lock data untouched.
            wildCount = ItemTypeToTimes(firstLineItems[i].itemType);
            if (wildCount > 0)
                DoCheckAndOpreationLineLockData(m_AllLines[i], wildCount);
        }

        return isFircSpin;
    }

    /// <summary>
    /// 更新Line的封住次數
    /// </summary>
    private void DoCheckAndOpreationLineLockData(SlotLineCtrl lineCtrl,int cout)
    {
        // The first sighting stores the count and locks the line; later sightings count down.
        // Example: Icon1 stores 3, and the next three finishes that still show a wild there give
        // 2, 1, then 0, which removes the entry and unlocks the line.
        if (!_lineLockData.ContainsKey(lineCtrl))
        {
            _lineLockData.Add(lineCtrl, cout);
            m_LockLines.Add(lineCtrl);
            return;
        }

        int count = _lineLockData[lineCtrl];
        count--;

        if (count > 0)
        {
            _lineLockData[lineCtrl] = count;
            return;
        }

        _lineLockData.Remove(lineCtrl);
        m_LockLines.Remove(lineCtrl);
    }

    private int ItemTypeToTimes(SlotItemType type)
    {
        // Icon1 gives 3, Icon2 gives 2 and Icon3 gives 1; any other type gives 0, meaning not a
        // wild.
        if (SlotItemType.Icon1 == type)
            return 3;
        else if (SlotItemType.Icon2 == type)
            return 2;
        else if (SlotItemType.Icon3 == type)
            return 1;
        else
            return 0;
    }
}
