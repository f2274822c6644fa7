/*
 * Defines a grid cell's selection state and a bool-returning number-selection callback.
 */
using UnityEngine;
using UnityEngine.UI;
namespace BingoTime
{
    public enum ItemState : int
    {
        UnSelected = 0,
        Selected = 1,
        None = 0,   //未选中，与UnSelected相同
        Nomal = 0,  //未选中，与UnSelected相同
    }

    public delegate bool OnSelecdNumber(int number);
}
