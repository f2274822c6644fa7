/*
 * When the main controller, cast to MulitSpritePukerGameMianUICtrl, raises onInNextLevel, the win
 * text is refreshed from nowBreauceWinDollarCount.
 */
using UnityEngine;

public class MulitSpritBottomUiCtrl :MutipBottomUICtrl
{
    private MulitSpritePukerGameMianUICtrl _mulitSpriteMainUICtrl;
    protected override void InitUI()
    {
        base.InitUI();
        _mulitSpriteMainUICtrl  = (MulitSpritePukerGameMianUICtrl)VideoPukerGameMainUICtrl.instance;
        _mulitSpriteMainUICtrl.onInNextLevel += OnInNextLevel;
    }

    void OnInNextLevel(int level) {
        _winText.text = PlayerGlobalData.GetMonoyString(VideoPukerDataMannager.nowBreauceWinDollarCount,',',3);
    }
}
