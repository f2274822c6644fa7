/*
 * Number-calling speed levels of video bingo, as stored in
 * PlayerDataMannager.systemyCallNumberSpeedLevel (1 = slowest).
 */
namespace BingoTime
{
    public enum SpeedLevel : int
    {
        Speed1 = 1,
        Speed2 = 2,
        Speed3 = 3,
        Speed4 = 4,
    }
}
