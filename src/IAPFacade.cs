/// <summary>
/// Purchase start and end hooks, plus a reissue check returning bool.
/// </summary>
public interface IAPFacade
{
    void StartBuy();
    void EndBuy();
    bool RerutnReissue();
}
