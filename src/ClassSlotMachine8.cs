/*
 * Slot machine variant that, when a spin finishes, looks for Icon1/Icon2 symbols on the reward
 * lines and either respins or runs a bonus wheel before passing control to the base finish logic.
 * With exactly two such symbols it locks their lines and respins once, tracked by _isReFreeSpin.
 * With three or more it animates them and later spins the 16-slice wheel, whose landing slice
 * picks a multiplier from _wheelReward. Reward calculation goes to GetRward2, and checks for an
 * Icon4 plus Icon5 combination or five Icon3 exist as helpers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClassSlotMachine8 : ClassSlotMachineCtrl
{
    /// <summary>
    /// Multiplier per wheel slice, indexed by GetWheelIndex over 16 slices; ShowWheel pays the
    /// current single win times (multiplier - 1).
    /// </summary>
    private int[] _wheelReward = new[] { 500, 50, 75, 200, 100, 50, 75, 100, 50, 200, 75, 200, 50, 75, 100, 50 };
    private WheelCtrl _wheelCtrl;
    /// <summary>
    /// Set after a two-symbol respin so that a second two-symbol result in a row ends the round
    /// instead of respinning again.
    /// </summary>
    private bool _isReFreeSpin;

    private Transform _header;
    private WheelCtrl[] _headWheelCtrls;
    protected override void ChildAwake()
    {
        base.ChildAwake();
        _wheelCtrl = transform.Find("Wheel").GetComponent<WheelCtrl>();
        _header = transform.Find("Header");
        InitUI();
    }
    private void InitUI()
    {
        // One WheelCtrl per direct child of Header, in child order; a child without a WheelCtrl
        // leaves a null entry.
        _headWheelCtrls = new WheelCtrl[_header.childCount];
        for (int i = 0; i < _header.childCount; i++)
        {
            _headWheelCtrls[i] = _header.GetChild(i).GetComponent<WheelCtrl>();
        }
    }
    /// <summary>
    /// 重写基础奖励计算
    /// </summary>
    protected override int GetReward(List<SlotItemCtrl> rewardItems = null)
    {
        return GetRward2(rewardItems);
    }
    public override void DoFinishScrollOtherThingIsOver()
    {
        // Locks from a previous respin are cleared before the new check, so only a respin started
        // below adds locked lines.
        m_LockLines.Clear();
        var wheelIconItem = GetWheelIconItem();
        // When the wheel-icon path returns true, the base finish is skipped here; for three or
        // more symbols ShowWheel calls it once the wheel settles.
        if (!DohaveWheelIconIteThing(wheelIconItem))
        {
            base.DoFinishScrollOtherThingIsOver();
        }
    }
    private int GetSpecilIconReward(List<SlotItemCtrl> slotems, Hashtable oldreward)
    {
        // If both Icon4 and Icon5 appear, the payout depends only on how many non-empty icon
        // entries oldreward holds; otherwise the configured icon reward is read.
        if (CheckIsFireAndIceSpecil(slotems))
        {
            var count = ClassSlotConfigDataTools.GetNoEmpyIconCount(oldreward);
            return GetFireAndIceSpecilReward(count);
        }
        return ClassSlotConfigDataTools.ReadIconReward(oldreward);
    }
    private bool CheckIsJackPot(List<SlotItemCtrl> slotems)
    {
        var icon3s = SlotItemCtrl.GetSlotCtrlByType(slotems, SlotItemType.Icon3);
        if (icon3s.Count == 5)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsFireAndIceSpecil(List<SlotItemCtrl> slotems)
    {
        bool hasIcon4 = false;
        bool hasIcon5 = false;
        for (int i = 0; i < slotems.Count; i++)
        {
            if (slotems[i].itemType == SlotItemType.Icon4)
            {
                hasIcon4 = true;
            }
            if (slotems[i].itemType == SlotItemType.Icon5)
            {
                hasIcon5 = true;
            }
        }
        if (hasIcon4 && hasIcon5)
        {
            return true;
        }
        return false;
    }
    private List<SlotItemCtrl> GetWheelIconItem()
    {
        var otherIcontype = new List<SlotItemType>();
        otherIcontype.Add(SlotItemType.Icon1);
        otherIcontype.Add(SlotItemType.Icon2);
        List<RewardItem> rewards = GetOtherRewardIconOnTheLine(otherIcontype);
        if (rewards == null || rewards.Count == 0)
        {
            return null;
        }
        // Sorted by item count, largest first, so index 0 is the line with the most Icon1/Icon2
        // matches; a best of fewer than two means no wheel feature.
        rewards.Sort((RewardItem a, RewardItem b) =>
        {
            return b.items.Count.CompareTo(a.items.Count);
        });
        if (rewards[0].items.Count < 2)
        {
            return null;
        }
        return rewards[0].items;
    }
    private bool DohaveWheelIconIteThing(List<SlotItemCtrl> iconItems)
    {
        if (iconItems == null)
        {
            return false;
        }
        if (iconItems.Count < 2)
        {
            return false;
        }
        // Exactly two symbols: respin once with their lines locked; if the previous call already
        // respun, clear the flag and let the normal finish run.
        if (iconItems.Count < 3)
        {
            if (this._isReFreeSpin)
            {
                _isReFreeSpin = false;
                return false;
            }
            _isReFreeSpin = true;
            ReScrollLine(iconItems);
            return true;
        }
        // Three or more symbols: clear the respin flag, animate the symbols, then schedule
        // ShowWheel with a delay argument of 2.
        _isReFreeSpin = false;
        PlayRewardIconAnimation(iconItems);
        SingleObject<SchudleManger>.instance.Schudle(ShowWheel, 2);
        return true;
    }
    private void ReScrollLine(List<SlotItemCtrl> iconItems)
    {
        for (int i = 0; i < iconItems.Count; i++)
        {
            // Each symbol's parent is expected to hold its SlotLineCtrl; the line is added to
            // m_LockLines, which the next finish clears.
            var line = iconItems[i].transform.parent.GetComponent<SlotLineCtrl>();
            m_LockLines.Add(line);
        }
        // The machine state is Free only for the duration of the StartScrollLine call and is set
        // back to None right after it returns.
        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.Free;
        StartScrollLine();
        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.None;
    }
    private int GetFireAndIceSpecilReward(int count)
    {
        // Counts map 5 to 20, 4 to 10 and 3 to 3; any other count, including 0, gives 0.
        if (count == 5)
        {
            return 20;
        }
        if (count == 4)
        {
            return 10;
        }
        if (count == 3)
        {
            return 3;
        }
        return 0;
    }
    private void ShowWheel()
    {
        _wheelCtrl.gameObject.SetActive(true);
        _wheelCtrl.ShowType(1);
        _wheelCtrl.Rest();
        // Spins across 16 slices toward a random slice from 1 to 15, because the int Random.Range
        // excludes its upper bound, with a time of 3; slice 0 is never targeted.
        _wheelCtrl.SpinWheel(16, Random.Range(1, 16), 3, () =>
        {
            SingleObject<SchudleManger>.instance.Schudle(() =>
             {
                 // The payout comes from the wheel's resting angle, not the requested target.
                 // Example: a single win of 20 on a 50 slice adds 20 × 49 = 980 to
                 // playerNowBreauWinCount.
                 var wheelIndex = _wheelCtrl.GetWheelIndex(_wheelReward.Length);
                 var rate = _wheelReward[wheelIndex];
                 var rewardCoin = PriteSlotPlayerDataMannager.playerNowSingleWinCount * (rate - 1);
                 PriteSlotPlayerDataMannager.playerNowBreauWinCount += rewardCoin;
                 TopBarCtrl.instance.LerpAddCoin(rewardCoin, 1);
                 _wheelCtrl.gameObject.SetActive(false);
                 if (rewardCoin != 0)
                 {
                     FlyCoin(rewardCoin);
                 }
                 // Calls the base implementation directly, so the override's lock clearing and
                 // wheel-icon check do not run again.
                 base.DoFinishScrollOtherThingIsOver();
             }, 2);
        });
    }
}
