/*
 * Opens the inherited menu on its first frame and drives it every frame after. Up/W or stick up
 * goes back, down/S or stick down goes forward, and Return or the first joystick button confirms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : Menu
{
    // Update is called once per frame
    void Update()
    {
        if (!open)
            ToggleMenu();

        if (open)
        {
            MenuUpdate();
        }
    }

    protected override bool IsPressingBack()
    {
        return Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetAxis("Vertical") > .5;
    }

    protected override bool IsPressingForward()
    {
        return Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || Input.GetAxis("Vertical") < -.5;
    }

    protected override bool IsPressingConfirm()
    {
        return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Joystick1Button0);
    }
}
