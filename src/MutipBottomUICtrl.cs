/*
 * Bottom bar for the multi-row game, adding a Plays button that opens the rules panel and a win
 * label. The label reads "0" from the first press of a hand and shows the formatted total won
 * across all rows once the hand ends.
 */
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

public class MutipBottomUICtrl : PukerGameBottomUICtrl
{
    private Button _playsButton;
    protected Text _winText;
    protected override void ChildAwake()
    {
        _playsButton = transform.Find("Plays").GetComponent<Button>();
        _winText = transform.Find("winText").GetComponent<Text>();
        _playsButton.onClick.AddListener(OnClickPlaysButton);
    }

    protected override void InitUI()
    {
        base.InitUI();
        _winText.text = "0";
        // Bet changes made in the rules panel are routed to ShowBet.
        MulitPukerRulerUICtrl.instance.onChangeBet += ShowBet;
    }

    protected override void OnPukerStartSpin(int times)
    {
        base.OnPukerStartSpin(times);
        if(times == 1)
        {
            _winText.text = "0";
        }
    }

    protected override void OnPukerEndSpin(int times)
    {
        base.OnPukerEndSpin(times);
        if (times == 2)
        {
            _winText.text = PlayerGlobalData.GetMonoyString(VideoPukerDataMannager.nowBreauceWinDollarCount);
        }
    }

    private void OnClickPlaysButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click, false);
        MulitPukerRulerUICtrl.instance.ShowUI();
    }


}
