// Stand-in for UnityEngine.Time, Screen and Debug: a fixed frame of 1/60 s of game time, a
// 1280 x 720 screen unless the start says otherwise, and logs printed as they happen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        static float scale = 1;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float unscaledDeltaTime => FrameSeconds;
        /// <summary>
        /// Every frame here lasts exactly 1/60 s times timeScale, unlike Unity, where deltaTime is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime => FrameSeconds * scale;
        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0, value);
        }

        internal static void Reset()
        {
            time = unscaledTime = 0; frameCount = 0; scale = 1;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += FrameSeconds;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static ScreenOrientation orientation { get; set; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class Debug
    {
        internal static readonly List<string> errors = new List<string>();
        internal static System.IO.TextWriter output = Console.Out;

        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) { errors.Add(message + ""); Write("Error: ", message); }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e)
        {
            errors.Add(e.ToString());
            Write("Exception: ", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
        /// <summary>
        /// These draw nothing in this stub, while in Unity the line shows in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        static void Write(string prefix, object message) => output.WriteLine(prefix + message);
    }
}
