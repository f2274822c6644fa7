/*
 * The classic slot bottom bar's name for the player-operated value of GameOpretionState.
 */

public static class GameAutoState
{
	public const GameOpretionState NomalSpin = GameOpretionState.Player;
}
