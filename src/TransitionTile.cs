/*
 * A grid tile that moves the camera to targetRoom when the player crosses its center moving
 * through an enabled side.
 */
using UnityEngine;

public class TransitionTile : CrossableDropon
{
    public int targetRoom;
    /// <summary>
    /// Each flag names the side the player arrives from, which is the opposite of its heading.
    /// </summary>
    public bool enterFromNorth;
    public bool enterFromSouth;
    public bool enterFromEast;
    public bool enterFromWest;

    // Start is called before the first frame update
    void Start()
    {
        OnStart();
    }

    protected override void OnGridpointCenterCrossed()
    {
        GridPointDirection current = PlayerController.Get().GetCurrentDirection();

        // Entering from the north means the player is heading South. Since the player has only one
        // heading, at most one branch can match.
        if (this.enterFromNorth && current == GridPointDirection.South) { 
            CameraController.Get().moveTo(this.targetRoom);
            Debug.Log("NORTH");
        }
        else if (this.enterFromEast && current == GridPointDirection.West) { 
            CameraController.Get().moveTo(this.targetRoom);
            Debug.Log("EAST");
        }
        else if (this.enterFromSouth && current == GridPointDirection.North) { 
            CameraController.Get().moveTo(this.targetRoom);
            Debug.Log("NORTH");
        }
        if (this.enterFromWest && current == GridPointDirection.East) { 
            CameraController.Get().moveTo(this.targetRoom);
            Debug.Log("EAST");
        }
    }
}
