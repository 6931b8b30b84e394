/*
 * Drives the MainMenu and LevelSelect scenes through Play and checks the menu text from
 * Program.Screen and the active scene's name. Each Press holds a key for one frame and then
 * releases it for one frame, so a held-down check fires once per press. LevelSelectMenu's chosen
 * level is static and outlives a test, so tests set it before loading the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuStartsANewGameAndQuits()
    {
        Play.Load("MainMenu");
        // The screen lists the items, then a "> selected:" line naming the current choice.
        Assert.Contains("New Game\n  Quit\n  > selected: MM NG/C", Program.Screen());
        Play.Press(KeyCode.Return);
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);

        Play.Load("MainMenu");
        bool quit = false;
        // In this engine Quit only raises quitting and never ends the process, so the flag can
        // record it.
        Application.quitting += () => quit = true;
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.Return);
        Assert.True(quit);
    }

    [Fact]
    public void MainMenuSelectionWrapsBothWays()
    {
        Play.Load("MainMenu");
        Play.Press(KeyCode.UpArrow);
        Assert.Contains("> selected: MM Quit", Program.Screen());
        // S is bound with DownArrow to the negative Vertical axis, so it moves down from the last
        // item, Quit, and wraps to the first.
        Play.Press(KeyCode.S);
        Assert.Contains("> selected: MM NG/C", Program.Screen());
    }

    [Fact]
    public void LevelSelectListsLevelsCyclesDifficultyAndLoads()
    {
        LevelSelectMenu.SetLevel(0, 1);
        Play.Load("LevelSelect");
        Assert.Contains("World 0\n  World 1\n  1\n  2\n  1\n  Normal\n  > selected: W0Level1", Program.Screen());
        // Five presses of T step the difficulty from Normal through each setting and back to
        // Normal, so later tests still start on Normal.
        foreach (string name in new[] { "Hard", "Impossible", "Practice Mode", "Easy", "Normal" })
        {
            Play.Press(KeyCode.T);
            Assert.Contains("  " + name + "\n", Program.Screen());
        }
        Play.Press(KeyCode.RightArrow);
        Assert.Contains("> selected: W0Level2", Program.Screen());
        Play.Press(KeyCode.Return);
        Assert.Equal("W0Level2", SceneManager.GetActiveScene().name);

        Play.Load("LevelSelect");
        Play.Press(KeyCode.Escape);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelSelectSkipsEmptySlotsAndWraps()
    {
        LevelSelectMenu.SetLevel(0, 1);
        Play.Load("LevelSelect");
        Play.Press(KeyCode.LeftArrow);
        Assert.Contains("> selected: W0Level2", Program.Screen());
        // Down from W0Level2 keeps the same selection, which is the empty-slot case this test
        // expects.
        Play.Press(KeyCode.DownArrow);
        Assert.Contains("> selected: W0Level2", Program.Screen());
        // The level is reset while the scene is still loaded. Up from W0Level1 then lands on
        // W1Level1.
        LevelSelectMenu.SetLevel(0, 1);
        Play.Press(KeyCode.UpArrow);
        Assert.Contains("> selected: W1Level1", Program.Screen());
    }

    [Fact]
    public void KeyLoggerLogsPressedKeysAndThePermeateAxis()
    {
        Play.Load("MainMenu");
        string printed = Play.Printed(() => Play.Press(KeyCode.T));
        Assert.Contains("KeyCode down: T", printed);
        printed = Play.Printed(() => Play.Hold(2, KeyCode.LeftShift));
        // Holding the key for two frames must log its down event once, not once per frame.
        Assert.Single(printed.Split('\n'), line => line == "KeyCode down: LeftShift");
        Assert.Contains("\n1\n", printed);
    }
}
