// Stand-in for the Unity engine (no engine runs here): Time, Debug, Application, Screen, Resolution, QualitySettings, Cursor, GUI, Gizmos, Physics, Ray, RaycastHit, WaitForSeconds, Coroutine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Player.time; } }
        public static float deltaTime { get { return Player.FrameTime; } }
        /// <summary>
        /// Simulated time, unlike Unity, where this counts real wall-clock seconds since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Player.time; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.Output(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Player.Output("Warning: " + (message == null ? "Null" : message.ToString())); }
    }

    public static class Application
    {
        /// <summary>
        /// Always true, whereas Unity gives false in the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static string dataPath { get { return Player.DataPath; } }
        public static string persistentDataPath { get { return Player.PersistentDataPath; } }
        /// <summary>
        /// Only sets a flag for the host to read, whereas Unity closes the player.
        /// </summary>
        public static void Quit() { Player.quitRequested = true; }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed list, whereas Unity lists the modes the monitor supports.
        /// </summary>
        static readonly Resolution[] all =
        {
            new Resolution { width = 800, height = 600 },
            new Resolution { width = 1024, height = 768 },
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 },
        };
        static Resolution current;
        static bool full;

        static Screen() { Reset(); }

        internal static void Reset()
        {
            current = all[all.Length - 1];
            full = true;
        }

        public static Resolution[] resolutions { get { return (Resolution[])all.Clone(); } }
        public static Resolution currentResolution { get { return current; } }
        public static bool fullScreen { get { return full; } set { full = value; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            current = new Resolution { width = width, height = height };
            full = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level = 2;

        internal static void Reset() { level = 2; }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
    }

    public enum CursorLockMode { None, Confined = 2 }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;

        /// <summary>
        /// The hotspot and cursor mode are ignored, unlike Unity.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Player.cursorTexture = texture; }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { Player.GuiLabels.Add(text); }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
            Player.Gizmos.Add("Sphere center=" + center + " radius=" + radius + " color=" + color);
        }
    }

    public struct Ray
    {
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // Hits the object the host names as under the pointer, when it is active.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Needs no collider, unlike Unity, which hits colliders only.
            hitInfo = new RaycastHit();
            var pointed = Player.Pointed;
            if (pointed == null || !pointed.activeInHierarchy) return false;
            hitInfo.transform = pointed.transform;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitingOn;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }
    }
}
