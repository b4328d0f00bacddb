// Stand-in of the Unity engine: only the members the project calls. It is not Unity; see README.md.
// Engine.RunFrame plays the part of Unity's player loop on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's player loop. Nothing in it runs by itself: the host calls RunFrame.
    /// </summary>
    public static class Engine
    {
        private class Routine
        {
            public IEnumerator Steps;
            public double ResumeAt;
        }

        private static List<MonoBehaviour> _components = new List<MonoBehaviour>();
        private static List<MonoBehaviour> _notStarted = new List<MonoBehaviour>();
        private static List<Routine> _routines = new List<Routine>();
        private static List<Action> _queued = new List<Action>();
        private static double _time;

        /// <summary>
        /// Queues work of the device (a callback into C#) for the start of the next frame.
        /// </summary>
        public static void Post(Action action)
        {
            _queued.Add(action);
        }

        /// <summary>
        /// Runs one frame: delivers what the device queued, calls Start and Update, then steps
        /// every coroutine.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            _time += deltaTime;
            Time.deltaTime = deltaTime;

            List<Action> queued = _queued;
            _queued = new List<Action>();
            foreach (Action action in queued)
            {
                Run(action);
            }

            foreach (MonoBehaviour component in _components.ToArray())
            {
                if (_notStarted.Remove(component))
                {
                    SendMessage(component, "Start");
                }
                SendMessage(component, "Update");
            }

            foreach (Routine routine in _routines.ToArray())
            {
                if (routine.ResumeAt > _time)
                {
                    continue;
                }
                bool running = false;
                Run(() => running = routine.Steps.MoveNext());
                if (!running)
                {
                    _routines.Remove(routine);
                    continue;
                }
                WaitForSeconds wait = routine.Steps.Current as WaitForSeconds;
                routine.ResumeAt = (wait != null) ? _time + wait.Seconds : 0;
            }
        }

        internal static void Add(MonoBehaviour component)
        {
            _components.Add(component);
            _notStarted.Add(component);
            SendMessage(component, "Awake");
        }

        internal static Coroutine StartCoroutine(IEnumerator steps)
        {
            _routines.Add(new Routine { Steps = steps });
            return new Coroutine();
        }

        /// <summary>
        /// Calls an instance method with no parameters, of any access level, declared on the
        /// component's class or a base class, as Unity calls its messages.
        /// </summary>
        private static void SendMessage(MonoBehaviour component, string message)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    Run(() => method.Invoke(component, null));
                    return;
                }
            }
        }

        /// <summary>
        /// As in Unity, an exception in a message, a coroutine or a callback is logged and the
        /// frame goes on; a coroutine that throws ends.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class Object
    {
        public string name;

        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Creates the component, also through a private constructor, and sends it Awake.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Engine.Add(component);
            return component;
        }
    }

    public class MonoBehaviour : Object
    {
        /// <summary>
        /// The coroutine takes its first step in the next frame's coroutine pass.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(routine);
        }
    }

    public sealed class Coroutine
    {
        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        private static void Write(string level, object message)
        {
            Console.Out.WriteLine(level + message);
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)_random.NextDouble() * (max - min);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
