// Stand-in for UnityEngine (Unity's engine API): Input as the host sets it, Time, Screen, Application, Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, A = 97, D = 100, W = 119, UpArrow = 273, RightArrow = 275, LeftArrow = 276,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    // What the host set for this frame; "down" and "up" hold only on the frame of the change.
    public static class Input
    {
        static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static Touch[] nextTouches = new Touch[0], frameTouches = new Touch[0];
        static Vector3 nextMouse, mouse;
        static bool nextLeft, left, leftBefore;
        static readonly List<string> pads = new List<string>();

        /// <summary>
        /// Nothing in this stub reads this flag, so touches set by the host never move
        /// mousePosition or the left button, unlike Unity, where touches simulate mouse input while
        /// this is true.
        /// </summary>
        public static bool simulateMouseWithTouches = true;
        // The pads the host connected, in the order connected.
        public static string[] GetJoystickNames() { return pads.ToArray(); }

        internal static void SetKey(KeyCode key, bool down) { if (down) next.Add(key); else next.Remove(key); }
        internal static void SetTouches(Touch[] touches) { nextTouches = touches ?? new Touch[0]; }
        internal static void SetMouse(Vector3 position, bool leftDown) { nextMouse = position; nextLeft = leftDown; }
        internal static void ConnectPad(string name) { pads.Add(name); }
        internal static void Reset()
        {
            next.Clear(); now.Clear(); before.Clear(); pads.Clear();
            nextTouches = frameTouches = new Touch[0];
            nextMouse = mouse = Vector3.zero;
            nextLeft = left = leftBefore = false;
        }
        internal static void BeginFrame()
        {
            before.Clear(); before.UnionWith(now);
            now.Clear(); now.UnionWith(next);
            frameTouches = (Touch[])nextTouches.Clone();
            leftBefore = left; left = nextLeft; mouse = nextMouse;
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 always give false, unlike Unity, which
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && left && !leftBefore;
        public static bool GetMouseButtonUp(int button) => button == 0 && !left && leftBefore;
        public static Vector3 mousePosition => mouse;
        public static int touchCount => frameTouches.Length;
        public static Touch GetTouch(int index) => frameTouches[index];
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { timeScale = 1; deltaTime = unscaledDeltaTime = time = 0; frameCount = 0; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "UnityStandIn");
        public static string dataPath { get; internal set; } = AppContext.BaseDirectory;
        public static string loadedLevelName => Engine.activeScene.name;
        public static void OpenURL(string url) => UnityHost.Log?.Invoke("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => UnityHost.Log?.Invoke(message?.ToString() ?? "Null");
    }
}
