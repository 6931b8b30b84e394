/*
 * Checks the HUD, the coin, the cake's win menu, pausing, game over, the level timer, dialogue and
 * FormatString by reading the text Program.Screen renders and the scene state. Score and time are
 * static, and one test rewrites permeate.dat. That test restores the file and rereads it in a
 * finally block, so later tests see the normal time limit.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void CoinScoresOncePlaysAndGoes()
    {
        Play.Load("W0Level1");
        string printed = Play.Printed(() => Play.Hold(25, KeyCode.RightArrow));
        // The test expects the coin's sound line at volume 0.5 and a zero-padded six-digit score.
        Assert.Contains("sound: coin (volume 0.5)", printed);
        Assert.Contains("Score: 000010", Program.Screen());
        GameObject coin = Play.Find("Coin");
        // The coin loses its SpriteRenderer as soon as it is taken, and the object itself is gone
        // 60 frames later.
        Assert.Null(coin.GetComponent<SpriteRenderer>());
        Play.Hold(60, KeyCode.LeftArrow);
        Assert.Null(Play.Find("Coin"));
        // The score stays at 10 after walking back over the spot, so the coin scores only once.
        Assert.Equal(10, UIBase.GetScore());
    }

    [Fact]
    public void CakeOpensYouWinWithTheScoreAndNextLevelLoads()
    {
        Play.Load("W0Level1");
        UIBase.AddScore(10);
        Play.Teleport(39, 0.5f);
        Play.Hold(2);
        // The win menu shows the score added before the cake was reached, and the game is frozen
        // at timeScale 0.
        Assert.Contains("YOU WIN\n  SCORE: 10\n", Program.Screen());
        Assert.Equal(0, Time.timeScale);
        Play.Press(KeyCode.Return);
        Assert.Equal("W0Level2", Scene);
        // Continuing from the win menu loads the next level and restores timeScale to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextLevelWrapsToTheFirstAndPresetsTheLevelSelect()
    {
        LevelSelectMenu.SetLevel(1, 1);
        Play.Load("W1Level1");
        YouWinMenu.OpenMenu();
        Play.Hold(1);
        Play.Press(KeyCode.Return);
        // W1Level1 is followed by W0Level1. Loading it also makes it the preset selection in
        // LevelSelect.
        Assert.Equal("W0Level1", Scene);
        Play.Load("LevelSelect");
        Assert.Contains("> selected: W0Level1", Program.Screen());
    }

    [Fact]
    public void PauseFreezesMovesContinuesReloadsAndLeaves()
    {
        Play.Load("W0Level1");
        Play.Press(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Play.Press(KeyCode.RightArrow);
        // Right moves the pause selection from Continue to Reload.
        Assert.Contains("Continue\n  Reload\n  Main Menu\n  > selected: Reload", Program.Screen());
        Play.Press(KeyCode.LeftArrow);
        Play.Press(KeyCode.Return);
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Continue", Program.Screen());

        Play.Teleport(-20, 0.5f);
        Play.Press(KeyCode.Escape);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.Return);
        Play.Hold(1);
        // Reload puts the player back at x = 0 from x = -20.
        Assert.Equal(0, Play.Player.transform.position.x);

        Play.Press(KeyCode.Escape);
        // Left from the first item wraps to Main Menu, which the test expects to lead to
        // LevelSelect.
        Play.Press(KeyCode.LeftArrow);
        Play.Press(KeyCode.Return);
        Assert.Equal("LevelSelect", Scene);
    }

    [Fact]
    public void GameOverAtNoHealthReloadsWithFullHealthAndNoScore()
    {
        Play.Load("W0Level1");
        UIBase.AddScore(10);
        Play.Teleport(80, -28);
        Play.Hold(50);
        // The item lines are stripped so the test can check that the selection starts on Reload.
        Assert.Contains("GAME OVER\n  > selected: Reload", Program.Screen().Replace("\n  Reload\n  Main Menu", ""));
        Play.Press(KeyCode.Escape);
        // Escape does not open the pause menu over the game-over menu.
        Assert.DoesNotContain("Continue", Program.Screen());
        Play.Press(KeyCode.Return);
        Play.Hold(1);
        Assert.Equal(10, Player.GetHealth());
        Assert.Contains("Score: 000000", Program.Screen());
        Assert.DoesNotContain("GAME OVER", Program.Screen());
    }

    [Fact]
    public void GameIsOverWhenTheTimeRunsOut()
    {
        Play.Load("W0Level1");
        string original = File.ReadAllText("permeate.dat");
        try
        {
            // Fifty frames take the timer from 200 to 199, so 60 frames outlast a limit of 1.
            File.WriteAllText("permeate.dat", original.Replace("NormalTime 200", "NormalTime 1"));
            Play.Hold(60);
            Assert.Contains("GAME OVER", Program.Screen());
        }
        finally
        {
            File.WriteAllText("permeate.dat", original);
            PermeateData.Read();
        }
    }

    [Fact]
    public void HudShowsTimerBarsDamageFlashAndDebugOverlay()
    {
        Play.Load("W0Level1");
        Assert.Contains("Score: 000000\n  Time: 200", Program.Screen());
        Play.Hold(50);
        Assert.Contains("Time: 199", Program.Screen());

        Play.Teleport(14, 0.5f);
        Play.Controller.SetVelocity(new Vector2(10, 0));
        Play.Hold(5);
        // With 8 of 10 health, the health bar is 8/10 of the full 400 width, which is 320. Stamina
        // is still full at 400.
        Assert.Contains("bars: health 320 wide, stamina 400 wide", Program.Screen());
        Image flash = Play.Find("Losing Health").GetComponent<Image>();
        // The damage flash fades from an alpha between 0.05 and 0.2 to 0 within 20 frames.
        Assert.InRange(flash.color.a, 0.05f, 0.2f);
        Play.Hold(20);
        Assert.Equal(0, flash.color.a);

        // Home toggles the debug overlay: the first press shows it and the second hides it.
        Play.Press(KeyCode.Home);
        Assert.Contains("Health: <color=red>8</color>", Program.Screen());
        Assert.Contains("Variable: <color=green>0</color>", Program.Screen());
        Play.Press(KeyCode.Home);
        Assert.DoesNotContain("DEBUG", Program.Screen());
    }

    [Fact]
    public void TextWallQueuesItsDialogueOnceRevealsAndHides()
    {
        Play.Load("W0Level1");
        Play.Teleport(7, 0.5f);
        Play.Hold(26);
        Text text = Play.Find("Dialogue Text").GetComponent<Text>();
        Assert.True(text.enabled);
        // The wall's dialogue has been queued and removed. The text stays up for at least 200 more
        // frames and is hidden, with its box, 20 frames after that.
        Assert.Equal("<b><size=20><color=black>Hold Shift</color></size></b>", text.text);
        Assert.Null(Play.Find("Text Wall"));
        Play.Hold(200);
        Assert.True(text.enabled);
        Play.Hold(20);
        Assert.False(text.enabled);
        Assert.False(Play.Find("Dialogue Box").GetComponent<Image>().enabled);
    }

    [Fact]
    public void FormatStringCutsInsideAPieceWithBalancedTags()
    {
        FormatString format = new FormatString().Add("ab", true).Add("cd", false, true, 12, "red");
        // Substring counts only visible characters. Three gives "ab" and "c", with every open tag
        // closed, so the cut piece stays balanced.
        Assert.Equal("<b><size=20><color=black>ab</color></size></b><i><size=12><color=red>c</color></size></i>", format.Substring(3));
        // Counts past the four visible characters are capped, and 0 gives an empty string.
        Assert.Equal(format.Substring(4), format.Substring(99));
        Assert.Equal("", format.Substring(0));
    }
}
