// The host's part of the Unity stand-in: the frame loop that Unity's player runs (Start, Update,
// LateUpdate, with DOTween's and UniRx's ticks between), the clock it advances, and a reset that
// empties the scene between runs. Time, Screen, Input, Debug, Application, LayerMask, Gizmos and the
// attributes the scripts carry are the engine's static surface.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> sGameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();

        /// <summary>Runs one frame that advances the clock by deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // This clock moves only with simulated frames and by the same steps as Time.time, so
            // the two stay equal here. In Unity it is wall-clock time since startup, and it goes
            // on even when frames are slow.
            Time.realtimeSinceStartup += deltaTime;
            sBehaviours.RemoveAll(b => b.mDestroyed);
            foreach (var behaviour in sBehaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.mStarted)
                {
                    behaviour.mStarted = true;
                    behaviour.Message("Start");
                }
            }
            Send("Update");
            UniRx.Scheduler.MainThread.AdvanceBy(TimeSpan.FromSeconds(deltaTime));
            DG.Tweening.DOTween.Update(deltaTime);
            Send("LateUpdate");
        }

        /// <summary>Runs frames of step seconds until seconds have passed.</summary>
        public static void Run(float seconds, float step = 1f / 30)
        {
            for (float passed = 0; passed < seconds - 1e-4f; passed += step)
            {
                Frame(step);
            }
        }

        private static void Send(string message)
        {
            foreach (var behaviour in sBehaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled && behaviour.mStarted)
                {
                    behaviour.Message(message);
                }
            }
        }

        /// <summary>Destroys every object and puts the clock and the engine's settings back.</summary>
        public static void Reset()
        {
            foreach (var gameObject in sGameObjects.Where(g => g.transform.parent == null).ToArray())
            {
                Object.DestroyImmediate(gameObject);
            }
            sGameObjects.Clear();
            sBehaviours.Clear();
            Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0;
            Input.mousePosition = Vector3.zero;
            LightmapSettings.lightmaps = new LightmapData[0];
            LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
            RenderSettings.skybox = null;
            DG.Tweening.DOTween.KillAll();
            UniRx.Scheduler.MainThread = new UniRx.MainThreadScheduler();
            UnityEditor.AssetDatabase.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size stays at 1920 by 1080 unless SetResolution changes it, whereas Unity reports
        /// the real window or display size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>No device: the host sets where the pointer is.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Log(object message, LogType type)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            var handler = logMessageReceived;
            if (handler != null)
            {
                // The stack trace passed here is always an empty string, whereas Unity hands the
                // listener the call stack of the message.
                handler(text, string.Empty, type);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message, LogType.Log); }
        public static void LogWarning(object message) { Application.Log(message, LogType.Warning); }
        public static void LogError(object message) { Application.Log(message, LogType.Error); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    /// <summary>Unity's built-in layers; a project's own are named by the host, as its tag manager would.</summary>
    public struct LayerMask
    {
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI",
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are thrown away here, whereas Unity's RangeAttribute keeps them in its min
        /// and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;

        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
