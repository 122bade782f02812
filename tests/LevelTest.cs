using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts keep static state (singletons, the scene, Time): one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's level afresh and runs its first frame
public abstract class LevelTest
{
    protected readonly StringWriter log = new StringWriter();

    protected PlayerController player => Level.player;

    protected Vector3 position => Level.player.transform.position;

    protected Vector3 camera => Level.camera.transform.position;

    protected LevelTest()
    {
        // Log output goes to this writer, so tests can search it.
        Console.SetOut(this.log);
        Reset();
        Level.Build();
        // The first frame runs Awake and Start and puts the player on its start point.
        Engine.Frame();
    }

    // Empties the scene and the singletons' instances
    public static void Reset()
    {
        Engine.Clear();
        foreach (Type type in new[] { typeof(PlayerController), typeof(GameGrid), typeof(CameraController), typeof(OverlayManager) })
        {
            // Each closed Singleton<T> has its own static field, and the name must match
            // Singleton's private field, or GetField gives null.
            typeof(Singleton<>).MakeGenericType(type).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    protected static GridPoint Point(float x, float y) => GameGrid.Get().GetGridPointAt(new Vector2(x, y));

    protected static void Frames(int count, params KeyCode[] keys)
    {
        Engine.Hold(keys);
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
        Engine.Hold();
    }

    // Runs frames, holding the keys, until the condition holds; false if it doesn't within the frames
    protected static bool RunUntil(Func<bool> condition, int frames, params KeyCode[] keys)
    {
        Engine.Hold(keys);
        for (; frames > 0 && !condition(); frames--)
        {
            Engine.Frame();
        }
        Engine.Hold();
        // Checked again, so a condition first met on the last frame still counts.
        return condition();
    }

    /// <summary>
    /// Keys are released between frames, so each of the five frames is a new key-down.
    /// </summary>
    protected static void Smash()
    {
        for (int i = 0; i < 5; i++)
        {
            Frames(1, KeyCode.Space);
        }
    }
}
