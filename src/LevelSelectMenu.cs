/*
 * Builds a level-select grid from build-settings scenes named like W<world>Level<level> and lets
 * the player move a selector over it and load the chosen level. Start clones a world marker for
 * each level 1 and a button for every level, keeping the buttons in a [world, level] array. Update
 * edge-detects input, moves the selection past empty cells with wrap-around, and snaps the
 * selector onto the chosen button. The selection is static, so it survives scene loads and can be
 * preset through SetLevel.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so the cursor returns to the last level after a scene reload; Update indexes levels
    /// with these every frame.
    /// </summary>
    private static int selectWorld = 0, selectLevel = 1;
    /// <summary>
    /// Indexed by world number; worlds at or beyond its length get white markers.
    /// </summary>
    private static Color[] worldColors = new Color[] { Color.magenta, Color.blue, Color.green, Color.yellow, Color.gray };

    private GameObject worldTemplate, template, selector;
    private List<string> scenes;
    /// <summary>
    /// Indexed [world, level]; cells without a matching scene stay null and are skipped during
    /// navigation.
    /// </summary>
    private GameObject[,] levels;
    /// <summary>
    /// Held-input latches: each is set when its action fires and cleared only once the input is
    /// released, so a held stick or key fires once.
    /// </summary>
    private bool up, down, left, right, confirm, difficulty, exit;

    private void Start()
    {
        // If several children match a condition, the last one visited is kept.
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            if (child == null)
            {
                continue;
            }
            if (child.CompareTag("Selector"))
            {
                selector = child.gameObject;
            }
            if (child.CompareTag("UIButton"))
            {
                template = child.gameObject;
            }
            if (child.name.Equals("World Template"))
            {
                worldTemplate = child.gameObject;
            }
        }
        scenes = new List<string>();
        Dictionary<string, int> worldDictionary = new Dictionary<string, int>(), levelDictionary = new Dictionary<string, int>();
        int maxWorld = 0, maxLevel = 1;
        for (int i = 0, total = SceneManager.sceneCountInBuildSettings; i < total; i++)
        {
            string path = Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i));
            if (Regex.IsMatch(path, @"^W\d+Level\d+$"))
            {
                scenes.Add(path);
                // For "W2Level10", IndexOf("Level") is 2, so the world is Substring(1, 1) = "2"
                // and the level is Substring(7) = "10".
                int world = System.Convert.ToInt32(path.Substring(1, path.IndexOf("Level") - 1));
                // Dictionary.Add throws if the same scene name appears twice in the build list.
                worldDictionary.Add(path, world);
                if (world > maxWorld)
                {
                    maxWorld = world;
                }

                int level = System.Convert.ToInt32(path.Substring(path.IndexOf("Level") + 5));
                levelDictionary.Add(path, level);
                if (level > maxLevel)
                {
                    maxLevel = level;
                }
            }
        }
        // Sized by the highest numbers plus one so they index directly; numbers with no scene
        // leave null cells.
        levels = new GameObject[maxWorld + 1, maxLevel + 1];
        foreach (string path in scenes)
        {
            int world = worldDictionary[path];
            int level = levelDictionary[path];
            // Only a world's level 1 scene creates its marker, so a world without a Level1 scene
            // gets none.
            if (level == 1)
            {
                GameObject worldObj = Instantiate(worldTemplate);
                worldObj.transform.SetParent(transform, false);
                worldObj.transform.SetSiblingIndex(world + 2);
                worldObj.name = string.Format("World {0} Marker", world);
                worldObj.GetComponentInChildren<Text>().text = string.Format("World {0}", world);
                // Rows are 150 apart around the middle world. With maxWorld 3 there are 4 rows, so
                // world 1 sits at y = (2 - 1) * 150 + 75 = 225 and world 3 at -75. Levels are 125
                // apart, so level 3 sits at x = 250.
                worldObj.transform.localPosition = new Vector2(0, (levels.GetLength(0) / 2 - world) * 150 + 75);
                worldObj.GetComponent<Image>().color = world < worldColors.Length ? worldColors[world] : Color.white;
            }
            GameObject levelObj = Instantiate(template);
            levels[world, level] = levelObj;
            levelObj.transform.SetParent(transform, false);
            levelObj.name = path;
            levelObj.GetComponentInChildren<Text>().text = string.Format("{0}", level);
            levelObj.transform.localPosition = new Vector2((level - 1) * 125, (levels.GetLength(0) / 2 - world) * 150 + 75);
        }
        template.SetActive(false);
        worldTemplate.SetActive(false);
    }

    private void Update()
    {
        if (!IsUp())
        {
            up = false;
        }

        if (!IsDown())
        {
            down = false;
        }

        if (!IsLeft())
        {
            left = false;
        }

        if (!IsRight())
        {
            right = false;
        }

        if (!IsConfirm())
        {
            confirm = false;
        }

        if (!IsDifficulty())
        {
            difficulty = false;
        }

        if (!IsExit())
        {
            exit = false;
        }

        int lr = 0, ud = 0;
        // Only one direction is taken per frame, checked as up, down, left, then right. Up lowers
        // the world number, and lower world numbers sit higher on screen.
        if (!up && IsUp())
        {
            up = true;
            ud = -1;
        }
        else if (!down && IsDown())
        {
            down = true;
            ud = 1;
        }
        else if (!left && IsLeft())
        {
            left = true;
            lr = -1;
        }
        else if (!right && IsRight())
        {
            right = true;
            lr = 1;
        }

        // Confirm is ignored while any direction latch is set. It loads the scene named after the
        // selected button, using the selection from before this frame's move.
        if (!up && !down && !left && !right && !confirm && IsConfirm())
        {
            confirm = true;
            SceneManager.LoadScene(levels[selectWorld, selectLevel].name);
        }

        if (lr != 0 || ud != 0)
        {
            // Keeps stepping in the same direction, wrapping at the array edges, until it reaches
            // a filled cell. With levels 1–3 in world 1 and maxLevel 5, pressing right on level 3
            // passes the empty 4, 5 and 0 and lands on 1.
            do
            {
                selectWorld += ud;
                selectLevel += lr;
                if (selectWorld < 0)
                {
                    selectWorld = levels.GetLength(0) - 1;
                }
                if (selectWorld >= levels.GetLength(0))
                {
                    selectWorld = 0;
                }
                if (selectLevel < 0)
                {
                    selectLevel = levels.GetLength(1) - 1;
                }
                if (selectLevel >= levels.GetLength(1))
                {
                    selectLevel = 0;
                }
            } while (levels[selectWorld, selectLevel] == null);
        }

        if (!difficulty && IsDifficulty())
        {
            difficulty = true;
            Difficulty.ToggleDifficulty();
        }

        if (!exit && IsExit())
        {
            exit = true;
            SceneManager.LoadScene("MainMenu");
        }

        selector.transform.localPosition = levels[selectWorld, selectLevel].transform.localPosition;
    }

    /// <summary>
    /// GetKeyDown is true only on the frame of the press, while the stick counts as pressed for as
    /// long as it is tilted past 0.5.
    /// </summary>
    private bool IsUp()
    {
        return Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetAxis("Vertical") > .5;
    }

    private bool IsDown()
    {
        return Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || Input.GetAxis("Vertical") < -.5;
    }

    private bool IsLeft()
    {
        return Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.GetAxis("Horizontal") < -.5;
    }

    private bool IsRight()
    {
        return Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || Input.GetAxis("Horizontal") > .5;
    }

    private bool IsConfirm()
    {
        return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Joystick1Button0);
    }

    private bool IsDifficulty()
    {
        return Input.GetKeyDown(KeyCode.T) || Input.GetKeyDown(KeyCode.Joystick1Button3);
    }

    private bool IsExit()
    {
        return Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button1);
    }

    /// <summary>
    /// Update reads this cell's button every frame, so the pair should name an existing level.
    /// </summary>
    public static void SetLevel(int world, int level)
    {
        selectWorld = world;
        selectLevel = level;
    }
}
