/*
 * The pirate bottom bar's name for the player-operated value of GameOpretionState; only
 * BottomUICtrl, which imports DragonLianji.Game, uses it.
 */

namespace DragonLianji.Game
{
	public static class GameOpretionSate
	{
		public const GameOpretionState Normal = GameOpretionState.Player;
	}
}
