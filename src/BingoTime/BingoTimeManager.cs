/*
 * Defines bingo play modes, game states and power-tip states; all but GameState end with a None
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
namespace BingoTime
{
    public enum GamePlayModel : int
    {
        BingoTime = 0,
        VdioBingo = 1,
        None = 2,
    }
    public enum GameState : int
    {
        Stop = 0,
        PlayIng = 1,
        Init = 2,
        GameOver = 3,
        AutoSelect = 4,
        Pasue = 0,  //暂停，与Stop相同
    }

    enum PowerTipType : int
    {
        NoPower = 0,
        Charging = 1,
        CoolDown = 2,
        PowerUp = 3,
        None = 4,
    }
}
