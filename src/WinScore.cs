/*
 * Rewrites its Text every frame with the running score held statically in UIBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScore : MonoBehaviour
{
    private Text text;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        text.text = string.Format("SCORE: {0}", UIBase.GetScore());
    }
}
