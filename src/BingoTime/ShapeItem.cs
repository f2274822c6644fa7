/*
 * One bingo line of a card with the count of its cells still unmarked; BingoGameUiCtrl sorts
 * these to pick a number that brings a card close to a bingo.
 */
using System.Collections.Generic;

namespace BingoTime
{
    public class ShapeItem
    {
        public List<BingoGirdNode> line;
        public int unselectCount;

        public ShapeItem(List<BingoGirdNode> line, int unselectCount)
        {
            this.line = line;
            this.unselectCount = unselectCount;
        }
    }
}
