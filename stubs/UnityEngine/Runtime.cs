// Stands in for the Unity engine's time, screen, input, log, saved settings and inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        // One physics step a frame, so the frame and the fixed step are the same.
        public static float deltaTime = 0.02f;
    }

    public static class Screen
    {
        public static int width, height;
    }

    // The host presses and releases the one mouse button; Down and Up hold for the next frame.
    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        public static void Press(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            held = down = true;
        }

        public static void Release(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            held = false;
            up = true;
        }

        internal static void EndFrame() => down = up = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    // Kept in a file, so that a value survives the next start; the PLAYERPREFS setting names the file.
    public static class PlayerPrefs
    {
        public static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, int> Load() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
