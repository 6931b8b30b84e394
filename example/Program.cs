using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game at the main menu, then reads lines of an optional frame count and key names,
/// e.g. "30 RightArrow Space", holds those keys for that many frames, lets one frame pass with no
/// key held, and prints the screen as text. "quit", the end of input or Application.Quit stops.
/// </summary>
public static class Program
{
    static bool quit;

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Game.Setup();
        Application.quitting += () => quit = true;
        SceneManager.LoadScene("MainMenu");
        Host.Frame();
        Console.Write(Screen());
        string line;
        while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = words.Length > 0 && int.TryParse(words[0], out int count) ? count : 1;
            List<KeyCode> keys = new List<KeyCode>();
            foreach (string word in words.SkipWhile(w => int.TryParse(w, out _)))
            {
                if (Enum.TryParse(word, true, out KeyCode key))
                {
                    keys.Add(key);
                }
                else
                {
                    Console.WriteLine("unknown key: " + word);
                }
            }
            for (int i = 0; i < frames && !quit; i++)
            {
                Host.Frame(keys.ToArray());
            }
            if (!quit)
            {
                Host.Frame();
                Console.Write(Screen());
            }
        }
    }

    /// <summary>
    /// What the screen shows: the scene and time scale, every shown Text in hierarchy order, the
    /// button under a shown selector, and in a level the player and the bars.
    /// </summary>
    public static string Screen()
    {
        string screen = string.Format("== {0}, time scale {1}\n", SceneManager.GetActiveScene().name, Time.timeScale);
        Transform[] all = SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(root => root.transform.GetComponentsInChildren<Transform>()).ToArray();
        foreach (Text text in all.Select(t => t.GetComponent<Text>()).Where(t => t != null && t.enabled))
        {
            screen += "  " + text.text.Replace("\n", "\n  ") + "\n";
        }
        foreach (Transform selector in all.Where(t => t.CompareTag("Selector") && t.GetComponent<Image>().enabled))
        {
            Transform button = all.FirstOrDefault(t => t.CompareTag("UIButton") && t.parent == selector.parent && (Vector2)t.position == (Vector2)selector.position);
            screen += "  > selected: " + (button == null ? "none" : button.name) + "\n";
        }
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            PermeateController controller = player.GetComponent<PermeateController>();
            screen += string.Format("  player at {0}, velocity {1}, health {2:0.##}, stamina {3:0.##}{4}\n", (Vector2)player.transform.position,
                controller.GetVelocity(), Player.GetHealth(), controller.getStamina(), controller.getInTheGround() ? ", in the ground" : "");
            screen += string.Format("  bars: health {0:0.#} wide, stamina {1:0.#} wide\n",
                UnityEngine.Object.FindObjectOfType<UIHealthBar>().GetComponent<RectTransform>().rect.width,
                UnityEngine.Object.FindObjectOfType<UIStaminaBar>().GetComponent<RectTransform>().rect.width);
        }
        return screen;
    }
}
