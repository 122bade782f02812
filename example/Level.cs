/*
 * Build creates every object of the scene and keeps the player, camera and activation target in
 * static fields that the program and tests read. It only creates objects and sets their fields.
 * Their Awake and Start run on the next engine frame, when GameGrid collects the grid points
 * already placed.
 */
using UnityEngine;

// The level that Unity would load as a scene, built in code: the wires run between the points' entry sides
public static class Level
{
    public static PlayerController player;
    public static CameraController camera;
    public static Activateable target;

    public static void Build()
    {
        // The start point: the player begins here facing East along the row y = 0.
        GridPoint start = Point(0, 0, "NE");
        start.isStartPoint = true;
        start.StartingDirection = GridPointDirection.East;
        Point(1, 0, "EW");
        Point(2, 0, "EW");
        Point(3, 0, "EW");
        Point(4, 0, "NW");
        Point(4, 1, "NES");
        Point(4, 2, "SW");
        Point(3, 2, "EW");
        Point(2, 2, "NEW");
        Point(1, 2, "EW");
        // A dead end north of the branch at (2,2), with its only entry facing south.
        Point(2, 3, "S");
        Point(0, 2, "ES");
        Point(0, 1, "NS");
        // Extends the row y = 1 east from the junction at (4,1) through x = 8.
        for (int x = 5; x <= 8; x++)
        {
            Point(x, 1, "EW");
        }
        // The last point opens west but can't be crossed.
        Point(9, 1, "W").isCrossable = false;

        target = Place<Activateable>(2, -2);
        Place<Splitter>(2, 0).target = target;
        // The tile at (5,1) reacts to entry from the west and names room 1, the second entry of
        // roomPositions.
        TransitionTile toRoom1 = Place<TransitionTile>(5, 1);
        toRoom1.enterFromWest = true;
        toRoom1.targetRoom = 1;
        Place<TransitionTile>(6, 1).enterFromEast = true;

        camera = Place<CameraController>(0, 0);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // Indexed by room number: room 0 centres on (2,1), room 1 on (7,1).
        camera.roomPositions = new[] { new Vector2(2f, 1f), new Vector2(7f, 1f) };

        player = Place<PlayerController>(0.3f, 0.2f);
        player.spriteRenderer = new GameObject("Sprite").AddComponent<SpriteRenderer>();
        player.spriteRenderer.transform.parent = player.transform;
        player.eyeSprite = new GameObject("Eye");
        player.eyeSprite.transform.parent = player.transform;

        Place<GameGrid>(0, 0);

        OverlayManager overlays = Place<OverlayManager>(0, 0);
        overlays.splitterOverlay = new Sprite { name = "Splitter" };
        // Prefabs stay out of the scene, so they get no messages until instantiated.
        overlays.gridpointOverlayPrefab = Engine.Prefab("GridpointOverlay");
        overlays.gridpointOverlayPrefab.AddComponent<SpriteRenderer>();
        overlays.splitterPrefab = Engine.Prefab("SplitterSpawn");
        overlays.splitterPrefab.AddComponent<SplitterSpawn>();
        overlays.splitterPrefab.AddComponent<SpriteRenderer>();
        overlays.crashTheGamePanelPrefab = Engine.Prefab("CrashTheGamePanel");
        overlays.crashTheGamePanelPrefab.AddComponent<CrashTheGame>();
    }

    private static GridPoint Point(float x, float y, string entrySides)
    {
        GridPoint point = Place<GridPoint>(x, y);
        // "NES" opens north, east and south and leaves west shut.
        point.northEntry = entrySides.Contains("N");
        point.eastEntry = entrySides.Contains("E");
        point.southEntry = entrySides.Contains("S");
        point.westEntry = entrySides.Contains("W");
        return point;
    }

    private static T Place<T>(float x, float y) where T : Component, new()
    {
        T component = new GameObject(typeof(T).Name).AddComponent<T>();
        component.transform.position = new Vector3(x, y, 0f);
        return component;
    }
}
