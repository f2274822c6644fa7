/*
 * Values of PlayerGlobalData.gameRateState, an int: NotYet before the player answered the rating
 * prompt, Rated1 after Submit, Rated2 after No. (Later stores 3, which has no name here.)
 */

public static class EnumRate
{
    public const int NotYet = 0;
    public const int Rated1 = 1;
    public const int Rated2 = 2;
}
