/// <summary>
/// Video poker states: none, playing, or the double step.
/// </summary>
public enum VideoPukerGameState : int
{
    None = 0,
    Playing = 1,
    Double = 2
}
