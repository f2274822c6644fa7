/// <summary>
/// Whether the player or auto mode operates the game, or neither.
/// </summary>
public enum GameOpretionState : int
{
    Player = 0,
    Auto = 1,
    None = 2,
    BaseSpin = Player, Noraml = Player, // the bottom bars' names for Player
}
