// Stand-in for Unity's player loop (UnityEngine): the host steps frames; Time, Input, Debug and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static partial class EngineLoop {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();

        internal static void Register(GameObject go) { objects.Add(go); }
        // The root objects, in the order they were made: the drawing order starts here.
        internal static List<GameObject> Roots { get { return objects.FindAll(o => o.transform.m_Parent == null); } }
        internal static void Unregister(GameObject go) { objects.Remove(go); }
        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }
        internal static void QueueDestroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }

        // The host's one entry: one frame of deltaTime seconds.
        public static void Step(float deltaTime) {
            Time.Advance(deltaTime);
            Input.Advance();
            behaviours.RemoveAll(b => b.m_Destroyed);
            StepLayout(false);   // what changed since the last frame, before this frame's scripts
            var frame = behaviours.ToArray();
            foreach (var b in frame) {
                if (b.Running && !b.m_Started) { b.m_Started = true; Messages.Send(b, "Start"); }
            }
            foreach (var b in frame) {
                if (b.Running && b.m_Started) Messages.Send(b, "Update");
            }
            foreach (var b in behaviours.ToArray()) {
                foreach (var co in b.m_Coroutines.ToArray()) if (!co.done && co.Ready()) co.MoveNext();
            }
            StepTweens();
            StepLayout(true);
            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in queue) Object.DestroyImmediate(o);
        }

        // Empties the scene and resets Time and Input, so each test starts afresh.
        public static void Reset() {
            foreach (var go in objects.ToArray()) if (go.transform.m_Parent == null) go.DestroyNow();
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            ResetTweens();
            ResetUI();
            Time.Reset();
            Input.Reset();
        }

        static partial void StepTweens();
        static partial void StepLayout(bool endOfFrame);
        static partial void ResetTweens();
        static partial void ResetUI();
    }

    public static class Time {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt) {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Nothing caps deltaTime: Step(1f) at timeScale 1 gives deltaTime 1, whereas Unity
            // clamps a long frame to Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    // The host sets the pointer; Down is the change seen at the start of a frame.
    public static class Input {
        static readonly bool[] held = new bool[3], was = new bool[3], now = new bool[3];

        /// <summary>
        /// touchCount and mousePosition are settable here so the host can drive them; in Unity both
        /// are read-only and come from the device.
        /// </summary>
        public static int touchCount { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static void SetMouseButton(int button, bool pressed) { held[button] = pressed; }

        public static bool GetMouseButton(int button) { return now[button]; }
        public static bool GetMouseButtonDown(int button) { return now[button] && !was[button]; }

        internal static void Advance() {
            for (int i = 0; i < held.Length; i++) { was[i] = now[i]; now[i] = held[i]; }
        }
        internal static void Reset() {
            for (int i = 0; i < held.Length; i++) held[i] = was[i] = now[i] = false;
            touchCount = 0;
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug {
        /// <summary>
        /// Messages go to standard output with a text prefix, without the stack trace or context
        /// object that Unity's console keeps.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class LayerMask {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>
        /// Only the built-in names are known: a layer name defined in the project gives -1 here,
        /// where Unity returns its index.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
    }
}
