///每条线的奖励信息
public class RewardLineData
{
    public int lineIndex;
    public int totalBet;
    public SlotItemType slotType = SlotItemType.None;
    /// <summary>
    /// Defaults to 3, the shortest run CheckRewardItems accepts.
    /// </summary>
    public int count = 3;
    public RewardLineData(SlotItemType type, int id)
    {
        slotType = type;
        lineIndex = id;
    }
}
