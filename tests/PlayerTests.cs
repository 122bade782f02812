/*
 * Checks the player on the example level. It starts at the nearest start point and moves only
 * after the fifth Space press. It follows lines and corners, picks branches by held keys and turns
 * back at dead ends and blocked edges. Charge maps to speed and colour, and the player restarts at
 * zero charge. Step measures one frame's movement along x.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : LevelTest
{
    private float Step()
    {
        float x = this.position.x;
        Frames(1);
        return this.position.x - x;
    }

    /// <summary>
    /// True once the player faces West beyond x = 7, that is, after turning back at the (9,1) edge.
    /// </summary>
    private bool RunEastToTheEdge() =>
        RunUntil(() => player.GetCurrentDirection() == GridPointDirection.West && position.x > 7f, 200, KeyCode.RightArrow);

    [Fact]
    public void StartsOnTheNearestStartPointAndMovesOffAtTheFifthPress()
    {
        Assert.Equal((0f, 0f), (position.x, position.y));
        Assert.Equal(GridPointDirection.East, player.GetCurrentDirection());
        Assert.Equal(3, player.currentCharge);
        Assert.Equal(player.fullChargeColor, player.spriteRenderer.color);
        // Build placed the camera at (0,0,-10), yet after the first frame it sits on room 0.
        Assert.Equal((2f, 1f, -10f), (camera.x, camera.y, camera.z));

        for (int i = 0; i < 4; i++)
        {
            Frames(1, KeyCode.Space);
        }
        // Four presses and ten idle frames leave the player on x = 0.
        Frames(10);
        Assert.Equal(0f, position.x);

        Frames(1, KeyCode.Space);
        Assert.Equal(player.hiSpeed, Step(), 4);
    }

    [Fact]
    public void WithoutAStartPointLogsAndStaysWhereItIs()
    {
        Smash();
        Frames(10);
        // Without its only start point, the discharged player has nowhere to restart.
        Point(0, 0).isStartPoint = false;
        player.Discharge(3);
        Frames(2);

        Assert.Contains("Could not find any start points", log.ToString());
        // It keeps the x it reached before the discharge.
        Assert.Equal(0.8f, position.x, 4);
    }

    [Fact]
    public void RunsStraightAlongALineAndRoundACorner()
    {
        Smash();
        Assert.True(RunUntil(() => player.GetCurrentDirection() == GridPointDirection.North, 100));
        Assert.Equal(4f, position.x);
        // (4,0) opens only north and west, so the player turns north there within 0.1 of y = 0.
        Assert.InRange(position.y, 0f, 0.1f);
    }

    [Fact]
    public void TakesTheBranchOfAHeldKeyAndTurnsBackAtADeadEnd()
    {
        Smash();
        // Up held takes the branches north at (0,0) and (2,2), into the dead end at (2,3)
        Assert.True(RunUntil(() => position.y > 2.5f, 200, KeyCode.UpArrow));
        Assert.Equal(2f, position.x);
        Assert.True(RunUntil(() => player.GetCurrentDirection() == GridPointDirection.South, 20));
        // It turns south before passing y = 3, the centre of the dead end.
        Assert.InRange(position.y, 2.9f, 3f);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void TurnsBackAtTheEdgeOfAPointWhoseNeighbourItCantEnter(bool crossable, bool westEntry)
    {
        // Each case blocks (9,1) one way: an open but uncrossable point, or a crossable point
        // without a west entry. The player turns back before x = 8.5, halfway there.
        Point(9, 1).isCrossable = crossable;
        Point(9, 1).westEntry = westEntry;
        Smash();
        Assert.True(RunEastToTheEdge());
        Assert.InRange(position.x, 8.4f, 8.5f);
    }

    [Theory]
    [InlineData(false, GridPointDirection.North, 180f)]
    [InlineData(true, GridPointDirection.South, 0f)]
    public void TurnsAtAJunctionToTheSideLastChosen(bool pressDown, GridPointDirection turn, float spriteAngle)
    {
        Smash();
        Assert.True(RunEastToTheEdge());
        // A single Down frame while heading west is remembered until the junction; without it the
        // player turns north.
        if (pressDown)
        {
            Frames(1, KeyCode.DownArrow);
        }

        // Back west to (4,1), which goes north and south
        Assert.True(RunUntil(() => player.GetCurrentDirection() != GridPointDirection.West, 100));
        Frames(1);
        Assert.Equal(4f, position.x);
        Assert.Equal(turn, player.GetCurrentDirection());
        Assert.Equal(spriteAngle, player.spriteRenderer.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void ChargeSetsSpeedAndColourAndAtZeroThePlayerStartsAgain()
    {
        Smash();
        Assert.Equal(player.hiSpeed, Step(), 4);
        // Charge 3, 2 and 1 give hiSpeed, medSpeed and lowSpeed; at 2 the colour is two thirds of
        // the way to full.
        player.Discharge(1);
        Assert.Equal(player.medSpeed, Step(), 4);
        Assert.Equal(Color.Lerp(player.noChargeColor, player.fullChargeColor, 2f / 3f), player.spriteRenderer.color);
        player.Discharge(1);
        Assert.Equal(player.lowSpeed, Step(), 4);
        // From 1, adding 5 caps at 3.
        player.Charge(5);
        Assert.Equal(3, player.currentCharge);
        Assert.Equal(player.hiSpeed, Step(), 4);

        // Death returns the camera from room 1 to room 0, whose x is 2.
        CameraController.Get().moveTo(1);
        player.Discharge(3);
        // Dead at once, while the reset to (0,0) waits for the next frame.
        Assert.True(player.isDead);
        Frames(1);
        Assert.Equal((0f, 0f), (position.x, position.y));
        Assert.Equal(3, player.currentCharge);
        Assert.Equal(player.fullChargeColor, player.spriteRenderer.color);
        Assert.Equal(2f, camera.x);
        // The count of presses starts again
        Frames(1, KeyCode.Space);
        Frames(10);
        Assert.Equal(0f, position.x);
        Smash();
        Assert.Equal(player.hiSpeed, Step(), 4);
    }

    [Fact]
    public void ASecondSingletonLogsEachInstanceAndTheFirstStays()
    {
        GameGrid first = GameGrid.Get();
        Assert.Same(Object.FindObjectOfType<GameGrid>(), first);

        // The second grid's Awake runs on the next frame, where registration logs both objects and
        // keeps the first.
        new GameObject("SecondGrid").AddComponent<GameGrid>();
        Frames(1);

        Assert.Same(first, GameGrid.Get());
        Assert.Contains("Trying to register multiple singleton instances of type: GameGrid Object = SecondGrid", log.ToString());
        Assert.Contains("Instance : Object = GameGrid", log.ToString());
        Assert.Contains("Instance : Object = SecondGrid", log.ToString());
    }
}
