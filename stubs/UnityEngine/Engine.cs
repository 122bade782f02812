// Stand-in for Unity's engine, which can't run here: the host's part. It keeps the scene, holds the keys,
// and runs one frame a call with Unity's order of messages; each frame is fixedStep seconds of unscaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float fixedStep = 0.02f;

        public static bool quitAsked;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static double gameTime;
        private static double fixedTime;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double time;
        }

        /// <summary>
        /// Real time here is the frame count times fixedStep, not wall-clock time as in Unity.
        /// </summary>
        private static double realtime => Time.frameCount * (double)fixedStep;

        // A game object kept out of the scene: Object.Instantiate puts live copies of it in
        public static GameObject Prefab(string name) => new GameObject(name, false);

        // From the next frame on these keys, and no others, are held; those not held already go down
        public static void Hold(params KeyCode[] held)
        {
            pressed.UnionWith(held.Except(keys));
            keys.Clear();
            keys.UnionWith(held);
        }

        public static void Clear()
        {
            scene.Clear();
            started.Clear();
            routines.Clear();
            keys.Clear();
            pressed.Clear();
            Time.timeScale = 1f;
            Time.frameCount = 0;
            gameTime = fixedTime = 0;
            quitAsked = false;
        }

        public static void Frame()
        {
            Time.frameCount++;
            Input.anyKeyDown = pressed.Count > 0;
            pressed.Clear();

            // Awake and OnEnable come on the next frame for each behaviour new to the scene,
            // unlike Unity, which calls them as the object is created or instantiated.
            List<MonoBehaviour> fresh = Behaviours().Where(b => !started.Contains(b)).ToList();
            foreach (MonoBehaviour behaviour in fresh)
            {
                Send(behaviour, "Awake");
                Send(behaviour, "OnEnable");
            }
            foreach (MonoBehaviour behaviour in fresh)
            {
                started.Add(behaviour);
                Send(behaviour, "Start");
            }

            Time.deltaTime = fixedStep;
            for (gameTime += fixedStep * Time.timeScale; fixedTime + fixedStep <= gameTime + 1e-6; fixedTime += fixedStep)
            {
                SendAll("FixedUpdate");
            }
            Time.deltaTime = fixedStep * Time.timeScale;
            SendAll("Update");

            foreach (Routine routine in routines.ToList())
            {
                if (!scene.Contains(routine.owner.gameObject))
                {
                    routines.Remove(routine);
                }
                else if (Time.frameCount >= routine.frame && realtime >= routine.time - 1e-6)
                {
                    Step(routine);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, string methodName)
        {
            Step(new Routine { owner = owner, body = (IEnumerator)Invoke(owner, Message(owner, methodName)) });
        }

        // Runs the coroutine to its next yield: null waits a frame, WaitForSecondsRealtime its time
        private static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                // Any other yielded value waits just one frame here, whereas Unity honours
                // WaitForSeconds and its other yield instructions.
                WaitForSecondsRealtime wait = routine.body.Current as WaitForSecondsRealtime;
                routine.frame = Time.frameCount + 1;
                routine.time = wait == null ? 0 : realtime + wait.waitTime;
                routines.Add(routine);
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(started.Contains).ToList())
            {
                if (scene.Contains(behaviour.gameObject))
                {
                    Send(behaviour, message);
                }
            }
        }

        private static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = Message(behaviour, message);
            if (method != null)
            {
                Invoke(behaviour, method);
            }
        }

        private static object Invoke(MonoBehaviour behaviour, MethodInfo method) =>
            method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);

        // A message is a method without parameters, private or not, of the behaviour's class or a base class
        private static MethodInfo Message(MonoBehaviour behaviour, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, flags, Type.EmptyTypes);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }
    }
}
