/*
 * Lists the five bingo ball colours, numbered 0 to 4.
 */
using UnityEngine;
namespace BingoTime
{
    public enum BallColor : int
    {
        BallYellow = 0,
        BallPurple = 1,
        BallRed = 2,
        BallBlue = 3,
        BallGreen = 4,
    }
}
