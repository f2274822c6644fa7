/*
 * Upgrades first-row symbols before rewards are checked whenever the second first-row symbol is
 * Icon3. CheckCanRewardAndDoThing diverts into DoUpGradeIconLevel after one second. That method
 * plays an animation on each symbol and swaps each type through GetUpGradeIconType half a second
 * in. The base reward check then runs at 1.5 s on the new types.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ClassSlotMachine4 : ClassSlotMachineCtrl
{
    protected override void CheckCanRewardAndDoThing()
    {


        if (CheckIsUpGradue())
        {
            SingleObject<SchudleManger>.instance.Schudle(new UnityAction(DoUpGradeIconLevel), 1f);
        }
        else
            base.CheckCanRewardAndDoThing();
        
        
    }
    private bool CheckIsUpGradue()
    {
        List<SlotItemCtrl> tempIcons = GetSloteItemList(0);
        // Needs at least two items in the first row; index 1 is the second position.
        return tempIcons[1].itemType == SlotItemType.Icon3;
    }

    private void DoUpGradeIconLevel()
    {
        List<SlotItemCtrl> tempIcons = GetSloteItemList(0);
        for (int i = 0; i < tempIcons.Count; i++)
        {
            // Per-iteration copy so each callback changes its own item.
            int index = i;
            AnimationExtent.OrderPlay(tempIcons[i].iconAnimation, "UpGrade");
            SingleObject<SchudleManger>.instance.Schudle(new UnityAction(() =>
            {
                // The type is read when the callback fires, 0.5 s into the animation.
                tempIcons[index].ChangeType(GetUpGradeIconType(tempIcons[index].itemType), true);
            }), 0.5f);
        }

        // The base reward check waits until 1.5 s, after all swaps have run at 0.5 s.
        SingleObject<SchudleManger>.instance.Schudle(new UnityAction(() =>
        {
            base.CheckCanRewardAndDoThing();
        }), 1.5f);

    }

    private SlotItemType GetUpGradeIconType(SlotItemType type)
    {
        // Order matters. Icon13 and above fall back to Icon6, and Icon6 to Icon12 step up by one,
        // so Icon12 becomes Icon13. Icon3 becomes Icon1, while Icon1 and Icon2 stay as they are.
        // Anything else yields None.
        if (type >= SlotItemType.Icon13)
            return SlotItemType.Icon6;
        if (type == SlotItemType.Icon4 || type == SlotItemType.Icon5)
            return SlotItemType.Icon6;
        if (type == SlotItemType.Icon3)
            return SlotItemType.Icon1;

        if (type >= SlotItemType.Icon6 && type <= SlotItemType.Icon12)
            return (SlotItemType)((int)type + 1);
        if (type == SlotItemType.Icon1 || type == SlotItemType.Icon2)
            return type;

        return SlotItemType.None;
    }

    protected override int GetReward(List<SlotItemCtrl> rewardItems = null)
    {
        int normlReward = base.GetReward(rewardItems);
        return GetSpecilReward(normlReward, new List<SlotItemType>() { SlotItemType.Icon4, SlotItemType.Icon5 }, rewardItems);
    }


}
