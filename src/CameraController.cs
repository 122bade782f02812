/*
 * Registers itself as the singleton on Awake, and moveTo puts it on a room's stored position by
 * index, keeping its own z.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    public Vector2[] roomPositions;

    void Awake()
    {
        RegisterSingletonInstance(this);
    }

    public void moveTo(int room)
    {
        Vector2 roomPosition = this.roomPositions[room];
        this.transform.position = new Vector3(roomPosition.x, roomPosition.y, this.transform.position.z);
    }
}
