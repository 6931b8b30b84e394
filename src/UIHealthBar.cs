/*
 * Feeds the player's health and maximum to UIBar, which each frame shrinks the inner bar by the
 * missing fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHealthBar : UIBar
{
    protected override float GetData()
    {
        return UIBase.GetHealth();
    }

    protected override float GetMaxData()
    {
        return UIBase.GetMaxHealth();
    }

    protected override int GetTop()
    {
        return 0;
    }
}
