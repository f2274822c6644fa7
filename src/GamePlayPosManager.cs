/*
 * The Android back key (Escape). Each press raises onAnglePress for whichever screen listens: the
 * lobby opens the quit prompt, the games go back to the lobby. canUseEscapeBack records whether
 * the current screen is one the player may back out of (true in the lobbies and the bingo bet
 * screen, false in the games); no caller reads it, and it does not gate onAnglePress, since the
 * games listen for the key while it is false.
 */
using UnityEngine;
using UnityEngine.Events;

public class GamePlayPosManager : SingleObject<GamePlayPosManager>
{
    public bool canUseEscapeBack;

    public UnityEvent onAnglePress = new UnityEvent();

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onAnglePress.Invoke();
        }
    }
}
