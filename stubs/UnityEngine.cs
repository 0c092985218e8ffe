// Stand-in for the Unity engine, which can't run here: only the members that src/ calls, plus the
// host's part (Engine.Frame, Engine.NewScene) that Unity does and src/ never calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject()
        {
            name = "New Game Object";
            live.Add(this);
            AddComponent<Transform>();
        }

        /// <summary>
        /// Calls the component's Awake at once, as Unity does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Nothing here can parent one object to another, so an object's only "children" are its own
        /// components.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return live.Find(g => g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    }

    public class Transform : Component
    {
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the named IEnumerator method up to its first yield; Engine.Frame resumes it once its
        /// WaitForSeconds is over.
        /// </summary>
        public void StartCoroutine(string methodName, object value = null)
        {
            Engine.Resume((IEnumerator)(value == null ? Engine.Send(this, methodName) : Engine.Send(this, methodName, value)));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// The host's part: the frame loop and scene loads.
    /// </summary>
    public static class Engine
    {
        internal static Queue<string[]> messages = new Queue<string[]>();
        static List<KeyValuePair<float, IEnumerator>> waiting = new List<KeyValuePair<float, IEnumerator>>();

        /// <summary>
        /// Calls the named method, private ones included, when the target has it.
        /// </summary>
        internal static object Send(object target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method == null ? null : method.Invoke(target, args);
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                waiting.Add(new KeyValuePair<float, IEnumerator>(Time.realtimeSinceStartup + (wait == null ? 0 : wait.seconds), routine));
            }
        }

        /// <summary>
        /// Advances the clock, delivers the messages sent with UnitySendMessage, runs Update on every
        /// live MonoBehaviour and resumes the coroutines whose wait is over.
        /// </summary>
        public static void Frame(float seconds, params Touch[] touches)
        {
            Time.realtimeSinceStartup += seconds;
            Input.touches = touches;
            while (messages.Count > 0)
            {
                string[] message = messages.Dequeue();
                GameObject target = GameObject.Find(message[0]);
                if (target != null)
                {
                    target.components.ToList().ForEach(c => Send(c, message[1], message[2]));
                }
            }
            foreach (MonoBehaviour behaviour in GameObject.live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "Update");
            }
            List<KeyValuePair<float, IEnumerator>> due = waiting.FindAll(w => w.Key <= Time.realtimeSinceStartup);
            waiting.RemoveAll(due.Contains);
            due.ForEach(w => Resume(w.Value));
        }

        /// <summary>
        /// Drops every GameObject not kept by DontDestroyOnLoad.
        /// </summary>
        public static void NewScene()
        {
            GameObject.live.RemoveAll(g => !g.kept);
        }
    }
}
