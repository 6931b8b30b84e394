/*
 * Writes the current difficulty name into this Text each frame, with underscores shown as spaces.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayDifficulty : MonoBehaviour
{
    void Update()
    {
        GetComponent<Text>().text = Difficulty.GetDifficulty().GetName().Replace('_', ' ');
    }
}
