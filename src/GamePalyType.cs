/// <summary>
/// Game types numbered in declared order: None is 0, VideoPuker 11.
/// </summary>
public enum GamePalyType:int
{
    None = 0,
    Pirate ,
    Pirate2 ,
    Pirate3 ,
    Pirate4 ,
    JapckPotSlot ,
    ClassSlot ,
    BingoTime,
    VdioBingo,
    MultiPukers,
    MultiSpritePukers,
    VideoPuker,
}
