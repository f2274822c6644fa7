/*
 * Finds the paylines that pay out on a grid of symbol types, one array per column. For each row of
 * PriteSlotPlayerDataMannager.line, it reads one symbol per column at that row's position, then
 * counts the leftmost run of matching symbols, where EveryThing matches anything. A RewardItem is
 * kept when the run is at least three long and its symbol is not EveryThing, BoundGame or Scatter.
 * Each result holds the line index, the symbol, the run length and the row position used in each
 * matched column.
 */
using System.Collections.Generic;
/// 奖励信息
public class RewardItem
{
    // 第几条线
    public int lineIndex;
    // 奖励图片类型
    public SlotItemType slotType = SlotItemType.None;
    // 相同图片数量
    public int sameCount;
    // 相同图片在每列中的位置
    public List<int> itemPosList = new List<int>();
    // 奖励图片
    public List<SlotItemCtrl> items;
    public RewardItem(int ld, SlotItemType type)
    {
        lineIndex = ld;
        slotType = type;
    }
    // 检查获取有奖励的map
    public static List<RewardItem> CheckRewardItems(List<SlotItemType[]> itemTypesMap)
    {
        List<RewardItem> rewardItems = new List<RewardItem>();
        // Each row of the line table is one payline, and each column gives the row position to
        // read in that reel, so the table needs at least itemTypesMap.Count columns.
        for (int lineIndex = 0; lineIndex < PriteSlotPlayerDataMannager.line.GetLength(0); lineIndex++)
        {
            List<SlotItemType> itemTypeList = new List<SlotItemType>();
            SlotItemType nownSplotType = SlotItemType.None;
            int sameCount = 0;

            for (int slotIndex = 0; slotIndex < itemTypesMap.Count; slotIndex++)
            {
                int pos = PriteSlotPlayerDataMannager.line[lineIndex, slotIndex];
                itemTypeList.Add(itemTypesMap[slotIndex][pos]);
            }
            for (int l = 0; l < itemTypeList.Count; l++)
            {
                // Leading wilds take on the first real symbol. For example, [EveryThing, A, A, B]
                // counts the wild, switches the current type to A, counts both A's and stops at B,
                // giving type A with a count of 3.
                if (nownSplotType == SlotItemType.None || nownSplotType == SlotItemType.EveryThing)
                {
                    // 1。 当期item为空，列表第一个无需对比
                    // 2. 当期的item为万能卡，列表后面的item即可随意修改，无需对比
                    // 3. 当期item不为万能卡，列表后面只能相同的或为万能卡，否则不符合，需要截断

                    nownSplotType = itemTypeList[l];
                    sameCount++;
                }
                else if (nownSplotType == itemTypeList[l] || itemTypeList[l] == SlotItemType.EveryThing)
                {
                    // 当前 和 列表值相同 或者 列表值 为万能卡
                    sameCount++;
                }
                else
                {
                    // Only the leftmost unbroken run counts, so matches after the first mismatch
                    // are ignored.
                    break;
                }
            }

            // 有效数量 item 存储
            if (sameCount >= 3
               && nownSplotType != SlotItemType.EveryThing
               && nownSplotType != SlotItemType.BoundGame
               && nownSplotType != SlotItemType.Scatter)
            {
                RewardItem rwItem = new RewardItem(lineIndex, nownSplotType);
                // The matched positions are the first sameCount columns of this payline.
                for (int i = 0; i < sameCount; i++)
                {
                    int pos = PriteSlotPlayerDataMannager.line[lineIndex, i];
                    rwItem.itemPosList.Add(pos);
                    rwItem.sameCount = sameCount;
                }
                rewardItems.Add(rwItem);
            }
        }
        return rewardItems;
    }
}
