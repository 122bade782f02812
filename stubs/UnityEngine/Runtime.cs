// Stand-in for Unity's engine, which can't run here: time, input, logging and the other engine calls of the scripts.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        A,
        C,
        H,
        R,
        S,
        Space,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        public static bool anyKeyDown { get; internal set; }

        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);

        /// <summary>
        /// Any other name reads the vertical arrows here, while Unity maps axes through its input
        /// settings and throws for unknown names.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.RightArrow, KeyCode.LeftArrow)
            : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

        private static float Axis(KeyCode positive, KeyCode negative) => (GetKey(positive) ? 1f : 0f) - (GetKey(negative) ? 1f : 0f);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with zero, so every run gives the same points, whereas Unity seeds differently
        /// each start.
        /// </summary>
        private static readonly System.Random random = new System.Random(0);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = random.NextDouble() * 2 * Math.PI;
                double radius = Math.Sqrt(random.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Gizmos
    {
        // Editor drawing: nothing is drawn here
        public static void DrawIcon(Vector3 center, string name)
        {
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.quitAsked = true;
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }
}
