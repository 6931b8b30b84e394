using UnityEngine;
using UnityEngine.UI;

public class UITimer : MonoBehaviour
{
    // Text and rect, constants otherwise
    private Text textComponent;
    private RectTransform rect;

    void Start()
    {
        textComponent = GetComponent<Text>();
        rect = GetComponent<RectTransform>();
    }

    void Update()
    {
        // Raise the timer in case the window ratio changes
        rect.offsetMin = new Vector2(10 - Screen.width/2, 10 - Screen.height/2);
        rect.offsetMax = new Vector2(Screen.width/2 - 10, Screen.height/2 - 10);

        // Pads with zeros: score 42 shows "000042" and time 7 shows "007".
        textComponent.text = string.Format("Score: {0,6:D6}\nTime: {1,3:D3}", UIBase.GetScore(), UIBase.GetTimeRemaining());
    }
}
