/*
 * A bingo cell: its number and whether it is marked, as held in BingoShape grids and bingo lines.
 */
using UnityEngine;

namespace BingoTime
{
    public class BingoNumber
    {
        public int number;
        public bool isSelect;
        public BingoNumber()
        {

        }
        public BingoNumber(int number, bool isSelect)
        {
            this.number = number;
            this.isSelect = isSelect;
        }
    }
}
