using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine.SceneManagement;

/// <summary>
/// Base for the pause, game-over and victory menus. Start must run before ToggleMenu or MenuUpdate,
/// because it builds the object and button lists.
/// </summary>
public abstract class Menu : MonoBehaviour
{
    // Keys to disabled when not in menu
    private bool back = true;
    /// <summary>
    /// Each latch is set on a press and cleared only once the key reads released, so holding a key
    /// acts once. They start true, so a key held before the first open is ignored.
    /// </summary>
    private bool forward = true;
    private bool confirm = true;
    /// <summary>
    /// While true, MenuUpdate accepts no input until a frame with no key held. ToggleMenu sets it
    /// again on every open and close.
    /// </summary>
    private bool nil = true;

    // Whether or not a menu is open or closed
    protected bool open;
    // Used to allow for the menu to freeze the game while restoring the timescale upon closing
    private float timescale;
    // Current index in the list of buttons
    private int index;

    // Text/Image objects that are enabled/disabled when opening/closing the menu
    private List<GameObject> obj;
    // Buttons which can be selected; MUST BE A SUBSET OF OBJ
    private List<GameObject> buttons;
    // Shows what can be selected within the menu
    private GameObject selector;

    // Defines what is back, forward, and confirm for moving within the menu's buttons
    protected abstract bool IsPressingBack();
    protected abstract bool IsPressingForward();
    protected abstract bool IsPressingConfirm();

    // Start is called before the first frame update
    protected void Start()
    {
        // Set the menu as closed
        open = false;

        obj = new List<GameObject>();
        buttons = new List<GameObject>();

        // This includes the menu's own transform, so its Image and Text are hidden and shown along
        // with the children.
        foreach (Transform transform in this.GetComponentsInChildren<Transform>())
        {
            if (transform == null || transform.gameObject == null)
            {
                continue;
            }
            // Add each child game object to the object list
            obj.Add(transform.gameObject);
        }

        // Add/disable renderers of child objects so that buttons is the list of all buttons
        foreach (GameObject gameObject in obj)
        {
            // Every Image and Text starts hidden, whatever state the scene saved them in.
            Image image = gameObject.GetComponent<Image>();
            if (image != null)
            {
                image.enabled = false;
            }
            Text text = gameObject.GetComponent<Text>();
            if (text != null)
            {
                text.enabled = false;
            }
            // Set selector only for the selector object
            if (gameObject.CompareTag("Selector"))
            {
                // Only the last object tagged Selector is kept. MenuUpdate needs one to exist.
                selector = gameObject;
            }
            // Set all buttons to the list of buttons
            if (gameObject.CompareTag("UIButton"))
            {
                // Button order follows hierarchy order, and that order sets what back and forward
                // step through. An empty list makes MenuUpdate index out of range.
                buttons.Add(gameObject);
            }
        }
    }
    
    // Special method which correctly opens and closes a PauseMenu object
    protected void ToggleMenu()
    {
        // Check if pausing does not work based on whether or not a victory screen has popped up,
        // or if a game over screen has popped up
        if (this is PauseMenu)
        {
            // Each menu refuses to toggle while either of the others is open, so only one menu
            // holds the frozen time scale at once. All three menu types must exist in the scene,
            // or FindObjectOfType yields null here.
            if (FindObjectOfType<GameOverMenu>().IsOpen() || FindObjectOfType<YouWinMenu>().IsOpen())
            {
                return;
            }
        }

        if (this is GameOverMenu)
        {
            if (FindObjectOfType<YouWinMenu>().IsOpen() || FindObjectOfType<PauseMenu>().IsOpen())
            {
                return;
            }
        }

        if (this is YouWinMenu)
        {
            if (FindObjectOfType<PauseMenu>().IsOpen() || FindObjectOfType<GameOverMenu>().IsOpen())
            {
                return;
            }
        }

        // Toggle Open/Closed
        open = !open;

        // Toggle time scale, note that timescale is stored in this.timescale so time
        // is not actually frozen
        float temp = Time.timeScale;
        // Swaps the live and stored scales. From 1, opening sets 0 and stores 1; closing sets 1
        // and stores 0. Since open starts false, the first call always opens.
        Time.timeScale = open ? 0f : timescale;
        timescale = temp;

        // Reset index
        index = 0;
        // Set the menu to be initialized
        nil = true;

        // Toggle menu renderers
        foreach (GameObject gameObject in obj)
        {
            Image image = gameObject.GetComponent<Image>();
            if (image != null)
            {
                image.enabled = open;
            }
            Text text = gameObject.GetComponent<Text>();
            if (text != null)
            {
                text.enabled = open;
            }
        }
    }

    // Special method which updates a PauseMenu
    protected void MenuUpdate()
    {
        // Only update if open
        if (!open)
        {
            return;
        }
        // When the menu is initialized, move the selector and do not allow for button presses
        if (nil)
        {
            // move selector
            selector.transform.position = buttons[index].transform.position;
            
            // stop if any of the buttons are pressed
            if (IsPressingBack()) { return; }
            if (IsPressingForward()) { return; }
            if (IsPressingConfirm()) { return; }

            // tentative for initialization, but is allowed around this point
            nil = false;
        }

        // Update fields that ensure only pressing a button once shows what occurs
        if (!IsPressingBack())
        {
            back = false;
        }
        if (!IsPressingForward())
        {
            forward = false;
        }
        if (!IsPressingConfirm())
        {
            confirm = false;
        }

        // Back moves to the previous index backwards until it reaches the first
        // then it cycles to the last
        if (!back && IsPressingBack())
        {
            back = true;
            // Wraps around: with 3 buttons, back from 0 goes to 2.
            index = index == 0 ? buttons.Count-1 : index-1;
        }
        // Forward moves to the next index forwards until it reaches the last
        // then it cycles to the first
        else if (!forward && IsPressingForward())
        {
            forward = true;
            index = index == buttons.Count-1 ? 0 : index+1;
        }
        // On confiirm, perform the action of the button currently hovered over
        else if (!confirm && IsPressingConfirm())
        {
            confirm = true;

            // Dispatch is by GameObject name. A button whose name matches no case does nothing.
            switch (buttons[index].name)
            {
                // All methods relating to the UI MUST come from ToggleMenu

                // Continue the game
                case "Continue":
                    ToggleMenu();
                    break;
                // Reload the level
                case "Reload":
                    // Closing first restores the time scale before the scene reloads.
                    ToggleMenu();
                    Scene scene = SceneManager.GetActiveScene();
                    SceneManager.LoadScene(scene.name);
                    break;
                // Main menu returns to level select for now
                case "Main Menu":
                    ToggleMenu();
                    SceneManager.LoadScene("LevelSelect");
                    break;

                // All methods relating to the YouWinMenu

                // Next level works by regex-matching level names, ordering them 
                // numerically, and choosing the next one
                case "Next Level":
                    // For idempotency upon multiple requests
                    scene = SceneManager.GetActiveScene();
                    string levelName = scene.name;
                    // These throw unless the active scene is named like "W2Level3", which parses
                    // to world 2, level 3. This stops Next Level before any search.
                    Convert.ToInt32(levelName.Substring(1, levelName.IndexOf("Level")-1));
                    Convert.ToInt32(levelName.Substring(levelName.IndexOf("Level")+5));

                    List<string> levels = new List<string>();
                    Dictionary<string, int> parseworld = new Dictionary<string, int>();
                    Dictionary<string, int> parselevel = new Dictionary<string, int>();
                    
                    int count = SceneManager.sceneCountInBuildSettings;

                    // Get all level names from file list that follow the world-level naming convention
                    for(int i = 0; i < count; i++)
                    {
                        string scenePath = SceneUtility.GetScenePathByBuildIndex(i);
                        string levelname = Path.GetFileNameWithoutExtension(scenePath);
                        // Add below throws if two build scenes share a file name.
                        if (Regex.IsMatch(levelname, @"^W\d+Level\d+$"))
                        {
                            levels.Add(levelname);
                            int w = Convert.ToInt32(levelname.Substring(1, levelname.IndexOf("Level")-1));
                            parseworld.Add(levelname, w);
                            int l = Convert.ToInt32(levelname.Substring(levelname.IndexOf("Level")+5));
                            parselevel.Add(levelname, l);
                        }
                    }

                    // Sort all world-level names numerically
                    levels.Sort((first, second) => {
                        // Sorts numerically by world, then level, so W1Level10 comes after
                        // W1Level9.
                        if (parseworld[first] != parseworld[second]) {
                            return parseworld[first].CompareTo(parseworld[second]);
                        }
                        return parselevel[first].CompareTo(parselevel[second]);
                    });

                    // Get the sorted index, get the next level, then load it assuming it is valid
                    int ind = levels.IndexOf(levelName);
                    // The modulo wraps from the last level to the first. A scene not in the list
                    // gives index -1, which loads the first.
                    string nextlevel = levels[(ind+1)%levels.Count];
                    LevelSelectMenu.SetLevel(parseworld[nextlevel], parselevel[nextlevel]);

                    // The time scale stays at 0 here. UIBase.Start sets it back to 1 when it runs
                    // in the loaded scene.
                    SceneManager.LoadScene(nextlevel);
                    break;

                // All methods relating to the GameOverMenu

                // Main menu returns to level select for now
                case "MM NG/C":
                    // Loads without ToggleMenu, so the time scale is left frozen as well.
                    SceneManager.LoadScene("LevelSelect");
                    break;

                // Exit the application
                case "MM Quit":
                    Application.Quit();
                    break;
            }
        }

        // Move the selector to where the currently hovered button is
        selector.transform.position = buttons[index].transform.position;
    }

    /// <summary>
    /// Lets the other menus check this one through the base class.
    /// </summary>
    protected bool IsOpen()
    {
        return open;
    }
}
