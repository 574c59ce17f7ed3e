// Stand-in for the Unity engine's Time, Random, Input/KeyCode, Debug and Application.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Frame clock, advanced by EngineHost.Step. Scaled time stands still while timeScale is 0.
    /// </summary>
    public static class Time
    {
        private static double s_Time, s_Unscaled;
        private static float s_TimeScale = 1f;

        public static float time => (float)s_Time;

        public static float deltaTime { get; private set; }

        /// <summary>
        /// Seconds the host has run frames for, whatever the timeScale; the engine's is real time.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_Unscaled;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = Math.Max(0f, value);
        }

        /// <summary>
        /// The clock in double precision; due times are compared with a small tolerance, so "in 3
        /// seconds" at 0.02 a frame is exactly 150 frames.
        /// </summary>
        internal static double now => s_Time;

        internal static bool Reached(double due) => s_Time >= due - 1e-5;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            deltaTime = dt * s_TimeScale;
            // Through decimal, 0.02f counts as 0.02 rather than 0.0199999996.
            s_Time += (double)((decimal)dt * (decimal)s_TimeScale);
            s_Unscaled += (double)(decimal)dt;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = 0;
            deltaTime = 0f;
            s_TimeScale = 1f;
            frameCount = 0;
        }
    }

    /// <summary>
    /// Random numbers; InitState seeds them.
    /// </summary>
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) => s_Random = new System.Random(seed);

        /// <summary>
        /// min inclusive, max exclusive; reversed bounds are swapped (from the smaller up to but not
        /// including the larger), and equal bounds give that value.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            s_Random.Next(Math.Min(minInclusive, maxExclusive), Math.Max(minInclusive, maxExclusive));
    }

    public static class Input
    {
        /// <summary>
        /// True during the frame after EngineHost.PressKey(key).
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
    }

    public enum KeyCode
    {
        Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6,
        Keypad1 = 257, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6
    }

    /// <summary>
    /// Writes to the console, one line per call.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);

        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);

        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);

        /// <summary>
        /// The exception and where it was thrown.
        /// </summary>
        public static void LogException(Exception exception) => Console.Out.WriteLine("[Exception] " + exception.GetType().Name
            + ": " + exception.Message + " | " + (exception.StackTrace ?? "").Split('\n')[0].Trim());
    }

    public static class Application
    {
        /// <summary>
        /// Sets EngineHost.QuitRequested; the host decides when to stop.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }
}
