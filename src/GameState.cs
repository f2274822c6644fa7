/// <summary>
/// Slot round states, numbered from Scrolling at 0 to None at 5.
/// </summary>
public enum GameState : int
{
	Scrolling = 0,
	Idle = 1,
	ShowReward = 2,
	SmallGame = 3,
	ShowOtherSaemCountReward = 4,
	None = 5,
	NoStart = None, LightAllItem = None, DoubleGame = None, // the bottom bars' names for None
}
