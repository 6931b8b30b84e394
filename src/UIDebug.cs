using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home shows or hides the overlay. The background is the parent's Image.
/// </summary>
public class UIDebug : PermeateBehaviour
{
    // Stored for display of more variables
    private Image bg;
    private Text text;
    private bool active;
    // Stored for flashy variables
    private string var;

    public override void DataStart()
    {
        // Re-read on every data update, so it reflects the latest value.
        var = PermeateData.GetString("var");
    }

    public override void DataUpdate()
    {
        // Update the only permeable variable
        var = PermeateData.GetString("var");
    }

    void Start()
    {
        // Get background and text
        bg = gameObject.transform.parent.gameObject.GetComponent<Image>();
        text = GetComponent<Text>();

        // Default state is inactive
        active = false;
    }

    void Update()
    {
        // Code used to turn the debug on or off
        if (Input.GetKeyDown(KeyCode.Home))
        {
            active = !active;
            bg.enabled = active;
            text.enabled = active;
        }

        // Assign text only while active
        if (active)
        {
            // Rebuilt every frame while shown. The color tags need rich text enabled on the Text.
            text.text = "DEBUG\n-----\n"
                    + string.Format("Health: <color=red>{0}</color>\n", UIBase.GetHealth())
                    + string.Format("Stamina: <color=blue>{0}</color>\n", UIBase.GetStamina())
                    + string.Format("Score: <color=yellow>{0}</color>\n", UIBase.GetScore())
                    + string.Format("Time: <color=olive>{0}</color>\n", UIBase.GetTimeRemaining())
                    + string.Format("Time Scale: <color=orange>{0}</color>\n", Time.timeScale)
                    + "Variable: <color=green>" + var + "</color>"
            ;
        }
    }
}
