/*
 * Checks the crash chord: holding C, R, A, S and H slows time to 0.05 and quits 175 frames after
 * the press, while four of the keys alone do nothing.
 */
using UnityEngine;
using Xunit;

public class CrashTests : LevelTest
{
    [Fact]
    public void HoldingCrashSlowsTheGameThenQuitsAfterTheWait()
    {
        Smash();
        int pressed = Time.frameCount + 1;
        Frames(3, KeyCode.C, KeyCode.R, KeyCode.A, KeyCode.S, KeyCode.H);
        Assert.Single(Object.FindObjectsOfType<CrashTheGame>());
        Assert.Equal(0.05f, Time.timeScale);

        float x = position.x;
        Frames(20);
        // 20 frames at scale 0.05 give 20 × 0.02 × 0.05 = 0.02 s of game time, so the assertion
        // expects one hiSpeed step.
        Assert.Equal(player.hiSpeed, position.x - x, 4);

        Assert.True(RunUntil(() => Engine.quitAsked, 200));
        Assert.Equal(pressed + 175, Time.frameCount);
    }

    [Fact]
    public void HoldingPartOfTheChordDoesNothing()
    {
        Frames(200, KeyCode.C, KeyCode.R, KeyCode.A, KeyCode.S);
        Assert.Null(Object.FindObjectOfType<CrashTheGame>());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Engine.quitAsked);
    }
}
