/*
 * Checks the dropons on the example level. Transition tiles move the camera only when entered from
 * their side, and the splitter at (2,0) sends one spark that activates the target. A dropon barred
 * from activating stays barred until the player is discharged and starts again.
 */
using UnityEngine;
using Xunit;

public class DroponTests : LevelTest
{
    /// <summary>
    /// Holds Right for up to 200 frames until the player passes x.
    /// </summary>
    private bool RunEastTo(float x) => RunUntil(() => position.x > x, 200, KeyCode.RightArrow);

    [Fact]
    public void TransitionTilesMoveTheCameraWhenEnteredFromTheSideTheyName()
    {
        Smash();
        // Into room 1 at (5,1) from the West; (6,1) from the West moves nothing
        Assert.True(RunEastTo(6.5f));
        Assert.Equal((7f, 1f, -10f), (camera.x, camera.y, camera.z));

        // Back to room 0 at (6,1) from the East
        Assert.True(RunUntil(() => position.x < 5.5f, 200));
        Assert.Equal((2f, 1f, -10f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void TheSplitterSendsOneSparkThatActivatesItsTarget()
    {
        // Moved so the spark from (2,0) travels diagonally, by (2,-2).
        Level.target.transform.position = new Vector3(4f, -2f, 0f);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(),
            r => r.sprite == OverlayManager.Get().splitterOverlay && r.transform.position.x == 2f && r.transform.position.y == 0f);

        Smash();
        SplitterSpawn spark = null;
        Assert.True(RunUntil(() => (spark = Object.FindObjectOfType<SplitterSpawn>()) != null, 100));
        Assert.Equal((2f, 0f), (spark.transform.position.x, spark.transform.position.y));
        Assert.Equal(45f, spark.transform.rotation.eulerAngles.z, 3);
        Frames(1);
        // One step of 0.05 along the diagonal moves x by 0.05/√2, giving about 2.0354.
        Assert.Equal(2f + 0.05f / 1.4142135f, spark.transform.position.x, 4);

        Assert.True(RunUntil(() => Level.target.isActivated, 100));
        Assert.Null(Object.FindObjectOfType<SplitterSpawn>());
        // A lap later the player has crossed the splitter again
        Assert.False(RunUntil(() => Object.FindObjectOfType<SplitterSpawn>() != null, 250));
    }

    [Fact]
    public void ADroponThatCantActivateIgnoresCrossingsUntilThePlayerIsReset()
    {
        foreach (TransitionTile tile in Object.FindObjectsOfType<TransitionTile>())
        {
            tile.SetCanActivate(false);
        }
        Smash();
        Assert.True(RunEastTo(5.5f));
        // The barred tile left the camera on room 0, whose x is 2.
        Assert.Equal(2f, camera.x);

        // Zero charge makes the player restart on the next frame, after which the tile reacts
        // again.
        player.Discharge(3);
        Frames(1);
        Smash();
        Assert.True(RunEastTo(5.5f));
        Assert.Equal(7f, camera.x);
    }
}
