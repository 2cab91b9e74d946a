// Stand-in for the Unity engine: the scene, the frame loop, time, saved values and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Holds the objects of the loaded scene and runs them in fixed steps.
    /// </summary>
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        const double Tolerance = 1e-6;

        public static readonly List<GameObject> Scene = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> waits = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly Dictionary<GameObject, double> destroys = new Dictionary<GameObject, double>();
        static long steps;

        internal static double now => steps * (double)FixedStep;

        /// <summary>
        /// Each step starts new behaviours, calls FixedUpdate and Update, advances the time, resumes
        /// due invokes and coroutines and carries out due destroys.
        /// </summary>
        public static void Step(int count)
        {
            for (int i = 0; i < count; i++)
            {
                List<MonoBehaviour> behaviours = Scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Live(b)))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
                foreach (string message in new[] { "FixedUpdate", "Update" })
                {
                    foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Live(b)))
                    {
                        Call(behaviour, message, null);
                    }
                }
                steps++;
                foreach (var wait in waits.Where(w => w.due <= now + Tolerance).ToList())
                {
                    waits.Remove(wait);
                    if (Live(wait.owner))
                    {
                        Resume(wait.owner, wait.routine);
                    }
                }
                foreach (GameObject obj in destroys.Where(d => d.Value <= now + Tolerance).Select(d => d.Key).ToList())
                {
                    destroys.Remove(obj);
                    Scene.Remove(obj);
                }
            }
        }

        static bool Live(MonoBehaviour behaviour) => behaviour.gameObject.activeSelf && Scene.Contains(behaviour.gameObject);

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                waits.Add((owner, routine, now + (wait == null ? 0 : wait.seconds)));
            }
        }

        /// <summary>
        /// The earliest destroy asked for an object is the one carried out.
        /// </summary>
        internal static void Destroy(GameObject obj, float t)
        {
            if (obj != null && (!destroys.TryGetValue(obj, out double due) || now + t < due))
            {
                destroys[obj] = now + t;
            }
        }

        /// <summary>
        /// Ends every object of the scene, with its pending invokes, coroutines and destroys.
        /// </summary>
        internal static void EndScene()
        {
            Scene.Clear();
            waits.Clear();
            destroys.Clear();
        }

        /// <summary>
        /// Calls a behaviour's method, public or not; an exception from it is printed, as the engine
        /// logs it, and play goes on.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string methodName, object value)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.FixedStep;

        public static float time => (float)Engine.now;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Saved values, held in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int i ? i : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string s ? s : "";

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }

        public static bool isPlaying { get; private set; } = true;

        /// <summary>
        /// This machine's network: an interface up, other than loopback, counts as reachable. It can
        /// be set, to play either case.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>
        /// Ends every object of the current scene; whoever plays the engine builds the new one.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.EndScene();
            loadedLevelName = name;
        }

        public static void Quit()
        {
            isPlaying = false;
        }
    }
}
