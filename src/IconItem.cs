/*
 * Serializable record pairing a slot item type with a count and a reward-times value, all set
 * through the constructor.
 */
using System;

[Serializable]
public class IconItem
{
    public SlotItemType type = SlotItemType.None;
    public int count;
    public int rewardTimes;
    public IconItem(SlotItemType type,int count,int rewardTimes) {
        this.type = type;
        this.count = count;
        this.rewardTimes = rewardTimes;
    }
}
