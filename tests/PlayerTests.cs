/*
 * Plays W0Level1 with held keys and checks the permeate controller's velocity, position,
 * grounding, layer, stamina and health. Expected numbers use the 0.02 s fixed step. An example is
 * 15 - 9.81 * 0.02 = 14.8038 after one frame of a jump. Difficulty is static, so a test that
 * changes it restores Normal in a finally block.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static Vector2 Velocity => Play.Controller.GetVelocity();

    [Fact]
    public void RunsUpToMoveVeloSlowsAndJumps()
    {
        Play.Load("W0Level1");
        Play.Hold(30, KeyCode.RightArrow);
        // After 30 frames of RightArrow the speed has reached the cap of 10, to three decimals.
        Assert.Equal(10, Velocity.x, 3);
        Assert.True(Play.Player.transform.position.x > 3);
        Play.Hold(2);
        // Two frames with no key give exactly one factor of 0.95: 10 * 0.95 = 9.5.
        Assert.Equal(10 * 0.95f, Velocity.x, 3);

        Play.Hold(100);
        Play.Press(KeyCode.Space);
        Assert.Equal(15 - 9.81f * 0.02f, Velocity.y, 3);
        Play.Hold(200);
        Assert.True(Play.Controller.getGrounded());
        // After landing, the player rests at y = 0.5.
        Assert.Equal(0.5f, Play.Player.transform.position.y, 3);
    }

    [Fact]
    public void JumpsWithinTheGracePeriodOnlyAndOnceUntilGrounded()
    {
        Play.Load("W0Level1");
        Play.Teleport(-30, 3);
        // Jumping right after being placed in mid-air still succeeds, which is the grace period.
        Play.Press(KeyCode.Space);
        Assert.True(Velocity.y > 14);
        Play.Hold(10);
        float before = Velocity.y;
        // A second jump before landing must not raise the upward speed again.
        Play.Press(KeyCode.Space);
        Assert.True(Velocity.y < before);

        Play.Hold(300);
        Play.Teleport(-30, 3);
        Play.Hold(20);
        // Twenty airborne frames are past the grace period, so Space leaves the player falling.
        Play.Press(KeyCode.Space);
        Assert.True(Velocity.y < 0);
    }

    [Fact]
    public void BouncesOffAWallInTheAir()
    {
        Play.Load("W0Level1");
        Play.Teleport(-48.25f, 3);
        Play.Controller.SetVelocity(new Vector2(-10, 0));
        // Moving left at speed 10 covers 10 * 0.02 * 8 = 1.6 units in 8 frames, enough to reach
        // the wall and rebound to a positive x speed.
        Play.Hold(8, KeyCode.LeftArrow);
        Assert.True(Velocity.x > 0);
    }

    [Fact]
    public void PermeatesIntoTheGroundAndIsPushedOutAlongTheAim()
    {
        Play.Load("W0Level1");
        // Shift with Down enters the ground. This moves the player to the Permeating layer, halves
        // timeScale and drains stamina from 3.
        Play.Hold(20, KeyCode.LeftShift, KeyCode.DownArrow);
        Assert.True(Play.Controller.getInTheGround());
        Assert.Equal(LayerMask.NameToLayer("Permeating"), Play.Player.layer);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Play.Controller.getStamina() < 3);
        GameObject arrow = GameObject.FindGameObjectWithTag("PermeateArrow");
        Assert.Equal("arrow", arrow.GetComponent<SpriteRenderer>().sprite.name);
        // The arrow sits more than 0.5 below the player, so it points along the downward aim.
        Assert.True(arrow.transform.position.y < Play.Player.transform.position.y - 0.5f);

        Play.Hold(40, KeyCode.UpArrow);
        Assert.False(Play.Controller.getInTheGround());
        Assert.Equal(LayerMask.NameToLayer("Player"), Play.Player.layer);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Play.Player.transform.position.y > 0.5f);
    }

    [Fact]
    public void StaminaEmptiesThenHealthDrainsAndItRegeneratesAfterTheCooldown()
    {
        while (Difficulty.GetDifficulty().GetName() != "Impossible")
        {
            Difficulty.ToggleDifficulty();
        }
        try
        {
            Play.Load("W0Level1");
            Play.Hold(110, KeyCode.LeftShift, KeyCode.DownArrow);
            // On Impossible, 110 frames in the ground empty the stamina and then start draining
            // health, without killing the player.
            Assert.Equal(0, Play.Controller.getStamina());
            Assert.InRange(Player.GetHealth(), 0.01f, 0.99f);
            Play.Hold(60, KeyCode.UpArrow);
            Assert.False(Play.Controller.getInTheGround());
            Play.Hold(120);
            // Stamina stays at 0 for 120 frames after leaving the ground and is back to 1 within
            // the next 100 frames.
            Assert.Equal(0, Play.Controller.getStamina());
            Play.Hold(100);
            Assert.Equal(1, Play.Controller.getStamina());
        }
        finally
        {
            while (Difficulty.GetDifficulty().GetName() != "Normal")
            {
                Difficulty.ToggleDifficulty();
            }
        }
    }

    [Fact]
    public void PermatterCannotBeEntered()
    {
        Play.Load("W0Level1");
        // At x = 60 the ground is permatter, so Shift with Down leaves the player standing on it
        // at y = 0.5.
        Play.Teleport(60, 0.5f);
        Play.Hold(30, KeyCode.LeftShift, KeyCode.DownArrow);
        Assert.False(Play.Controller.getInTheGround());
        Assert.Equal(0.5f, Play.Player.transform.position.y, 3);
    }

    [Fact]
    public void SpikesCostTwoAndBounceAndTheLevelBoundsKill()
    {
        Play.Load("W0Level1");
        Play.Teleport(12, 0.5f);
        // The loop walks right until the health changes, capped at 100 frames. One spike hit takes
        // 10 to 8 and throws the player back.
        for (int i = 0; i < 100 && Player.GetHealth() == 10; i++)
        {
            Host.Frame(KeyCode.RightArrow);
        }
        Assert.Equal(8, Player.GetHealth());
        Assert.True(Velocity.x < 0);

        // Dropping the player at y = -28, outside the level, kills it within 50 frames.
        Play.Teleport(80, -28);
        Play.Hold(50);
        Assert.Equal(0, Player.GetHealth());
    }
}
