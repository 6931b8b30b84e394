/*
 * Drives the W0Level1 level frame by frame through the Play and Host helpers and checks world
 * behaviour: enemy patrol, chase, damage and death; tuning values read from permeate.dat; the data
 * file's parsing rules; sounds reported in printed output; and parallax backgrounds. Every test
 * except the parsing test begins with Play.Load. The tests that rewrite permeate.dat restore the
 * original text and call PermeateData.Read in finally, so later tests see the normal values.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void EnemyPatrolsChasesHurtsAndDiesToAPermeatingPlayer()
    {
        Play.Load("W0Level1");
        Transform enemy = Play.Find("Enemy").transform;
        for (int i = 0; i < 200; i++)
        {
            Host.Frame();
            // For 200 frames the patrol stays between 21.9 and 28.1, and the check after the loop
            // shows the enemy is not left at x 25.
            Assert.InRange(enemy.position.x, 21.9f, 28.1f);
        }
        Assert.NotEqual(25, enemy.position.x);

        // The chase stops just short of a player who stands still; walking into it hurts.
        Play.Teleport(20.5f, 0.5f);
        // The loop is capped at 1000 frames and ends early once the enemy reaches 21.6. The enemy
        // must then be between 21.5 and 21.6, about one unit from a player at 20.5.
        for (int i = 0; i < 1000 && enemy.position.x > 21.6f; i++)
        {
            Host.Frame();
        }
        Assert.InRange(enemy.position.x, 21.5f, 21.6f);
        for (int i = 0; i < 20 && Player.GetHealth() == 10; i++)
        {
            Host.Frame(KeyCode.RightArrow);
        }
        // Health starts at 10, and one hit brings it to 5.
        Assert.Equal(5, Player.GetHealth());

        // The player starts two units left of the enemy, moving right at 10 per second while
        // LeftShift is held for 20 frames. The enemy object must be gone afterwards.
        Play.Teleport(enemy.position.x - 2, 0.5f);
        Play.Controller.SetVelocity(new Vector2(10, 0));
        Play.Hold(20, KeyCode.LeftShift);
        Assert.Null(Play.Find("Enemy"));

        // Walking away from a player behind it, the enemy keeps on; chasing, it stops at the spikes.
        Play.Load("W0Level1");
        enemy = Play.Find("Enemy").transform;
        // With both patrol spots at x 28, the enemy walks right, away from a player placed 3 units
        // behind it.
        Play.Find("Spot A").transform.position = Play.Find("Spot B").transform.position = new Vector2(28, 0.5f);
        Play.Hold(10);
        Play.Teleport(enemy.position.x - 3, 0.5f);
        float before = enemy.position.x;
        Play.Hold(10);
        Assert.True(enemy.position.x > before);
        Play.Find("Spot A").transform.position = Play.Find("Spot B").transform.position = new Vector2(18, 0.5f);
        Play.Teleport(13.5f, 0.5f);
        for (int i = 0; i < 500; i++)
        {
            Host.Frame();
            // With the player at 13.5 and the spots at 18, the enemy never passes x 16 in 500
            // frames and does no damage.
            Assert.True(enemy.position.x > 16);
        }
        Assert.Equal(10, Player.GetHealth());
    }

    [Fact]
    public void TuningFileIsReadAndAChangeReachesTheRunningLevel()
    {
        Play.Load("W0Level1");
        Assert.Equal(15, Play.Controller.jumpVelo);
        Assert.Equal(200, UIBase.GetTimeRemaining());
        string original = File.ReadAllText("permeate.dat");
        try
        {
            File.WriteAllText("permeate.dat", original.Replace("jumpVelo 15", "jumpVelo 20").Replace("NormalTime 200", "NormalTime 100"));
            Play.Hold(1);
            Play.Press(KeyCode.Space);
            // jumpVelo is now 20, so one frame after the jump the velocity is 20 minus 9.81 times
            // 0.02, which is 19.804.
            Assert.Equal(20 - 9.81f * 0.02f, Play.Controller.GetVelocity().y, 3);
            Assert.Equal(99, UIBase.GetTimeRemaining());
        }
        finally
        {
            File.WriteAllText("permeate.dat", original);
            PermeateData.Read();
        }
    }

    [Fact]
    public void DataFileSkipsCommentsKeepsTheLastValueAndMissingKeysGiveZero()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        string original = File.ReadAllText("permeate.dat");
        try
        {
            // The file holds a comment line, a blank CRLF line, a key given twice, a value with a
            // double space and a decimal value.
            File.WriteAllText("permeate.dat", "# note 5\r\n\r\nrepeated 1\nrepeated 2\ntext two  words\nhalf 0.5\n");
            PermeateData.Read();
            Assert.Null(PermeateData.GetString("#"));
            Assert.Equal(2, PermeateData.GetInt("repeated"));
            // The value "two  words" comes back with a single space.
            Assert.Equal("two words", PermeateData.GetString("text"));
            Assert.Equal(0, PermeateData.GetFloat("absent"));
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Under de-DE, which uses a comma for decimals, "0.5" still reads as 0.5.
            Assert.Equal(0.5f, PermeateData.GetFloat("half"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            File.WriteAllText("permeate.dat", original);
            PermeateData.Read();
        }
    }

    [Fact]
    public void MusicLoopsAndPlayerActionsPlayTheirSounds()
    {
        // Play.Printed captures what the action prints, and each sound shows up as a "sound:"
        // line.
        string printed = Play.Printed(() => Play.Load("W0Level1"));
        Assert.Contains("sound: level music (volume 0.5, looping)", printed);
        Object.FindObjectOfType<BackgroundAudio>().SetVolume(0.2f);
        Assert.Equal(0.2f, Play.Find("Music").GetComponent<AudioSource>().volume);

        Play.Player.GetComponent<PlayerAudioManager>().SetVolume(0.5f);
        Assert.Contains("sound: jump (volume 0.5)", Play.Printed(() => Play.Press(KeyCode.Space)));
        // Holding for 200 frames lets the jump finish before the ground moves are tried.
        Play.Hold(200);
        printed = Play.Printed(() => Play.Hold(20, KeyCode.LeftShift, KeyCode.DownArrow));
        Assert.Contains("sound: enter ground (volume 0.5)", printed);
        printed = Play.Printed(() => Play.Hold(60, KeyCode.UpArrow));
        Assert.Contains("sound: leave ground (volume 0.5)", printed);
        Play.Teleport(14, 0.5f);
        Play.Controller.SetVelocity(new Vector2(10, 0));
        Assert.Contains("sound: damage (volume 0.5)", Play.Printed(() => Play.Hold(5)));
    }

    [Fact]
    public void BackgroundsFollowTheCameraByTheirAmountAndTile()
    {
        Play.Load("W0Level1");
        Play.Teleport(10, 3);
        Play.Hold(1);
        // With the player at x 10, each background sits at x times its factor: 0.5 gives 5 and 0.8
        // gives 8.
        Assert.Equal(5, Play.Find("Background 0.5").transform.position.x, 3);
        Assert.Equal(8, Play.Find("Background 0.8").transform.position.x, 3);
        Play.Teleport(50, 3);
        Play.Hold(2);
        // At x 50 the 0.8 background is at 40, but the 0.5 one is at 45 rather than 25, so tiling
        // has moved it forward by 20.
        Assert.Equal(45, Play.Find("Background 0.5").transform.position.x, 3);
        Assert.Equal(40, Play.Find("Background 0.8").transform.position.x, 3);
    }
}
