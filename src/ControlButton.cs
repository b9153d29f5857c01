/*
 * Sends pointer presses to the user player as this button's attack type and resets the player to
 * None on release.
 */
using UnityEngine;

public class ControlButton : MonoBehaviour
{
    public StateAttack type;

    private void Start()
    {

    }

    public void OnPointerDown()
    {
        GamePlayManager.instance.userPlayer.ControlButton(type);
    }

    public void OnPointerUp()
    {
        // Releasing a Block button also ends the block before the reset.
        if(type == StateAttack.Block)
        {
            GamePlayManager.instance.userPlayer.EndBlock();
        }
        GamePlayManager.instance.userPlayer.ControlButton(StateAttack.None);
    }
}
