// Stands in for the Unity engine, which can't be had here: time, input, screen, console, saved
// preferences and the attributes the scripts carry. Only the members that the scripts and the
// example call; what the device would report is set by the host before a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        /// <summary>
        /// Whether mouse button 0 is held in the coming frame; pressed and released follow from it.
        /// </summary>
        public static bool mouseButtonHeld;
        private static bool held, heldBefore;

        internal static void NextFrame()
        {
            heldBefore = held;
            held = mouseButtonHeld;
        }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !heldBefore; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && heldBefore; }
    }

    public static class Screen
    {
        public static int height;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        // There is no browser: the address is written to the console.
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { int value; return ints.TryGetValue(key, out value) ? value : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public class SerializeField : Attribute { }
    public class MinAttribute : Attribute { public MinAttribute(float min) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
