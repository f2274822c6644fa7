/*
 * Whether a slot machine spins normally (None) or in free spins (Free). FreeNormal and BonusGame
 * are the names two bottom bars use for the free-spin state.
 */

public enum SlotsMachineState
{
	None,
	Free,
	FreeNormal = Free,
	BonusGame = Free,
}
