/*
 * A vertex of a SuperGird lattice: its column (hori), its row (vert) and its world position.
 * BingoGirdNode extends it with the bingo cell's number, item and state.
 */
using UnityEngine;

namespace BingoTime
{
    public class GirdNode
    {
        public byte hori;
        public byte vert;
        public Vector3 pos;
    }
}
