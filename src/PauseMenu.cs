using UnityEngine;

/// <summary>
/// Escape opens or closes the menu. GetKey reports held keys, but Menu's latches turn a hold into a
/// single step.
/// </summary>
public class PauseMenu : Menu
{
    // Update is called once per frame
    void Update()
    {
        // Escape is used to toggle the menu
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ToggleMenu();
        }

        // Update menu structure
        if (open)
        {
            MenuUpdate();
        }
    }

    // Generally programmed as WASD or arrow keys, with a general to focus on lateral movement
    protected override bool IsPressingBack()
    {
        // The 0.5 threshold ignores small stick tilts.
        return Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || Input.GetAxis("Horizontal") < -0.5;
    }
    protected override bool IsPressingForward()
    {
        return Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || Input.GetAxis("Horizontal") > 0.5;
    }
    protected override bool IsPressingConfirm()
    {
        return Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Joystick1Button0);
    }
}
