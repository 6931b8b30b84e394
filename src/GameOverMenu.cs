/*
 * Opens the inherited menu once the player's health drops to about zero or the level timer runs
 * out, then drives it each frame. Left/A or stick left goes back, right/D or stick right goes
 * forward, and Return or the first joystick button confirms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverMenu : Menu
{
    // Update is called once per frame
    void Update()
    {
        if (!open && Player.GetHealth() < 0.000001)
        {
            ToggleMenu();
        }

        if (!open && UIBase.GetTimeRemaining() <= 0)
        {
            ToggleMenu();
        }

        if (open)
        {
            MenuUpdate();
        }
    }

    protected override bool IsPressingBack()
    {
        return Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.GetAxis("Horizontal") < -.5;
    }

    protected override bool IsPressingForward()
    {
        return Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) ||  Input.GetAxis("Horizontal") > .5;
    }

    protected override bool IsPressingConfirm()
    {
        return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Joystick1Button0);
    }
}
