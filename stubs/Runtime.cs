// Stand-in of Unity's Time, Input, Debug, Application, scene manager and inspector attributes;
// not Unity itself. The host feeds Input through Engine.SetInput.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;
        internal static double timeAsDouble;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeAsDouble; } }
        static int realFrames;
        /// <summary>
        /// This counts frames at the fixed frame time, not wall-clock time as Unity does.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)(realFrames * (double)Engine.FrameTime); } }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
        public static int frameCount { get { return Engine.FrameCount; } }

        internal static void Advance()
        {
            deltaTime = Engine.FrameTime * _timeScale;
            timeAsDouble += deltaTime;
            realFrames++;
        }
        internal static void Reset()
        {
            _timeScale = 1f;
            timeAsDouble = 0;
            deltaTime = 0f;
            realFrames = 0;
        }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static string inputString { get; internal set; } = "";
        /// <summary>
        /// Always zero here, whereas Unity gives the pointer's pixel position.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
        /// <summary>
        /// An unknown axis name gives 0 here, while Unity throws an ArgumentException for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        internal static void EndFrame()
        {
            before = new HashSet<KeyCode>(held);
            inputString = "";
        }
        internal static void Reset()
        {
            held = new HashSet<KeyCode>();
            before = new HashSet<KeyCode>();
            axes = new Dictionary<string, float>();
            inputString = "";
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Output("Warning: " + message); }
        public static void LogError(object message) { Engine.Output("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string dataPath { get; set; } = "";
        public static void Quit() { Engine.QuitRequested = true; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
        /// <summary>Asked during a frame, the load happens at that frame's end.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
