// Stands in for the Unity engine: keys, frame time, the screen and the log.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, S, W, Space, Return, Backspace, Escape, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        // The keys held this frame and the frame before; the host sets them each frame.
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => before.Contains(key) && !held.Contains(key);

        /// <summary>
        /// Any name other than "Horizontal" reads the vertical keys here; Unity throws for an axis
        /// it lacks.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            var horizontal = axisName == "Horizontal";
            float value = 0;
            if (GetKey(horizontal ? KeyCode.RightArrow : KeyCode.UpArrow) || GetKey(horizontal ? KeyCode.D : KeyCode.W))
                value += 1;
            if (GetKey(horizontal ? KeyCode.LeftArrow : KeyCode.DownArrow) || GetKey(horizontal ? KeyCode.A : KeyCode.S))
                value -= 1;
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is fixed here, while Unity gives the last frame's length.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
        }

        // Nothing is drawn here.
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }
}
