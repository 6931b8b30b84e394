/*
 * Feeds player stamina to UIBar; a top offset of 60 sets it one 50-high bar plus a 10 gap below
 * health.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStaminaBar : UIBar
{
    protected override float GetData()
    {
        return UIBase.GetStamina();
    }

    protected override float GetMaxData()
    {
        return UIBase.GetMaxStamina();
    }

    protected override int GetTop()
    {
        return 60;
    }
}
