/// <summary>
/// Currency a payout is made in: diamonds, coins, or None.
/// </summary>
public enum GamePayOutType : int
{
    None = 0,
    Diamon = 1,
    Coin = 2,
}
