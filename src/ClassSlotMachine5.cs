/*
 * Adds a one-item small reel whose symbol can override the main reward. ChildAwake builds the reel
 * and wires its create and update callbacks to RandomCreateSmallItem. When the first-row config
 * entry names special types, DoScrollFinishThing spins the small reel first and delays the base
 * finish. GetReward then reads the small reel's item to pick a value from the config.
 */
using System.Collections;
using System;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 含小機台的玩法機
/// </summary>
public class ClassSlotMachine5 : ClassSlotMachineCtrl
{
    private SlotLineCtrl smallLineCtrl;
    //小滾輪機率數值設定
    private float[] smallIconProbality = new float[] { 1,0.5f,0.2f,0.1f};

    protected override void ChildAwake()
    {
        base.ChildAwake();
        // Requires a child at SmallMachine/Line; itemCount 1 makes position 0 the only result that
        // GetReward reads.
        smallLineCtrl = transform.Find("SmallMachine/Line").gameObject.AddComponent<SlotLineCtrl>();
        smallLineCtrl.itemCount = 1;
        smallLineCtrl.onCreateChildItem = OnSmallLineCreateChildItem;
        smallLineCtrl.onUpdateChildItem = OnSmallLineUpdateChildItem;

    }

    private SlotItemType OnSmallLineCreateChildItem(SlotLineCtrl line, int posIndex)
    {

        return RandomCreateSmallItem();
    }

    private SlotItemType OnSmallLineUpdateChildItem(SlotLineCtrl line, int posIndex)
    {
        return RandomCreateSmallItem();
    }

    private SlotItemType RandomCreateSmallItem()
    {
        // The index 0 to 3 is offset by 8, giving enum values 8 to 11.
        return (SlotItemType)(8 + CommonTools.RandomGetIndexByProbability(smallIconProbality));

    }


    /// <summary>
    /// 老虎機滾動完成後執行的事項
    /// </summary>
    protected override void DoScrollFinishThing()
    {
        Hashtable rewardItemData = ClassSlotConfigDataTools.GetRewardItemData(SlotItemCtrlListToSlotItemTypes(GetSloteItemList(0)));
        List<SlotItemType> icons = ClassSlotConfigDataTools.ReadIconSpecilType(rewardItemData);
        // Only rows whose config names special types spin the small reel; other rows finish at
        // once.
        if (icons != null && icons.Count > 0)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.respin);
            // Ten steps over 1.5 s; the base finish waits 2 s so it runs after the reel has
            // stopped.
            smallLineCtrl.ScrollItem(10, 1.5f, false);
            SingleObject<SchudleManger>.instance.Schudle(new UnityAction(() =>
            {
                base.DoScrollFinishThing();
            }), 2f);
        }
        else
            base.DoScrollFinishThing();
    }

    protected override int GetReward(List<SlotItemCtrl> rewardItems = null)
    {
        int normlReward = 0;
        List<SlotItemCtrl> tempItems = GetSloteItemList(0);
        Hashtable rewardItemData = ClassSlotConfigDataTools.GetRewardItemData(SlotItemCtrlListToSlotItemTypes(tempItems));
        if (rewardItemData != null)
        {
            //讀取特別層級額外加倍
            List<Hashtable> specilTypes = ClassSlotConfigDataTools.ReadIconSpecilValue(rewardItemData);
            // Base reward from the config, replaced below by a special value when the small reel
            // matches.
            normlReward = ClassSlotConfigDataTools.ReadIconReward(rewardItemData);
            if (specilTypes != null && specilTypes.Count > 0)
            {

                //讀取小機台的結果
                SlotItemCtrl item = smallLineCtrl.GetSlotItemByPos(0);

                for (int i = 0; i < specilTypes.Count; i++)
                {
                    // Config "type" is one higher than the enum value, so a "type" of 9 matches
                    // enum value 8. The first matching entry's "value" replaces the reward
                    // outright.
                    SlotItemType type = (SlotItemType)(Convert.ToInt32(specilTypes[i]["type"]) - 1);
                    if (type == item.itemType)
                    {

                        normlReward = Convert.ToInt32(specilTypes[i]["value"]);
                        break;
                    }
                }
            }


        }

        normlReward = GetSpecilReward(normlReward, new List<SlotItemType>() { SlotItemType.Icon4, SlotItemType.Icon5 }, rewardItems);

        // When the caller passes an empty list and a reward is paid, the whole first row becomes
        // the reward items.
        if (normlReward != 0 && rewardItems != null && rewardItems.Count == 0)
            rewardItems.AddRange(tempItems);

        return normlReward;
    }
}
