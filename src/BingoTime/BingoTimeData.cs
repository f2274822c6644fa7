/*
 * Defines the currencies a bingo cost can use, plus None, and the item types, among them four
 * numbered auto-select items valued 9 to 12.
 */
using UnityEngine;
namespace BingoTime
{
    public enum CostType : int
    {
        Dollar = 0,
        Coin = 1,
        Diamon = 2,
        None = 3,
    }

    public enum ItemType : int
    {
        None = 0,
        Coin = 1,
        Xp = 2,
        Box = 3,
        Diamond = 4,
        BingoEffect = 5,
        Bingo = 6,
        AddTime = 7,
        ZhuanShi = 8,
        AutoSelect1 = 9,
        AutoSelect2 = 10,
        AutoSelect3 = 11,
        AutoSelect4 = 12,
        Number = 0, //只有数字的格子，与None相同
    }
}
