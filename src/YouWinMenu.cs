using UnityEngine;

/// <summary>
/// Opens itself on request from other scripts, but never while another menu is open.
/// </summary>
public class YouWinMenu : Menu
{
    // Needs a way to be open from external scripts to auto open and close correctly
    private static bool toopen = false;

    void Update()
    {   
        // Ensure the menu is open when requested
        if (!open && toopen)
        {
            ToggleMenu();
        }

        // Update menu structure
        if (open)
        {
            MenuUpdate();
        }

        // by default do not trigger the menu
        toopen = false;
    }

    // Programmed for AD and arrow key input
    protected override bool IsPressingBack()
    {
        // GetKeyDown fires only on the press frame, but the axis checks still read a held stick.
        return Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) 
        || Input.GetAxis("Horizontal") < -0.5;
    }
    protected override bool IsPressingForward()
    {
        return Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) 
        || Input.GetAxis("Horizontal") > 0.5;
    }
    protected override bool IsPressingConfirm()
    {
        return (Input.GetKeyDown(KeyCode.Return) 
        || Input.GetKeyDown(KeyCode.Joystick1Button0));
    }

    // Public static method that requests the YouWinMenu to open on the next update
    public static void OpenMenu()
    {
        // Takes effect on this menu's next Update.
        toopen = true;
    }
}
