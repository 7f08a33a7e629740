// Stand-in for the Unity engine (not the real one): time, screen, input, application, prefs, random and debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>One fixed step a frame.</summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float smoothDeltaTime { get { return Engine.FrameTime; } }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public enum KeyCode
    {
        A, B, D, G, S, T, W,
        Space,
        Return,
        Escape,
        LeftAlt,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        /// <summary>Pixels, y from the bottom of the screen.</summary>
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The keys and touches that the host sets for a frame.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return touchList; } }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>The game runs as on a phone, so its paid checks and ads stay in force.</summary>
        public static bool isEditor { get { return false; } }

        /// <summary>Handed to the host after the frame.</summary>
        public static void LoadLevel(int index)
        {
            Engine.requestedLevel = index;
        }

        /// <summary>The only scene known by name is the menu, scene 0.</summary>
        public static void LoadLevel(string name)
        {
            if (name != "MainMenu")
                throw new ArgumentException("no scene named " + name);
            LoadLevel(0);
        }

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Strings kept in the file named by PLAYERPREFS_FILE (default playerprefs.xml in the current folder).</summary>
    public static class PlayerPrefs
    {
        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.xml"; } }

        static XElement Read()
        {
            return File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("prefs");
        }

        public static string GetString(string key)
        {
            var entry = Read().Elements("pref").FirstOrDefault(e => (string)e.Attribute("key") == key);
            return entry == null ? "" : entry.Value;
        }

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs.Elements("pref").Where(e => (string)e.Attribute("key") == key).Remove();
            prefs.Add(new XElement("pref", new XAttribute("key", key), value));
            prefs.Save(FilePath);
        }
    }

    /// <summary>Seedable by the host, so a run can be repeated.</summary>
    public static class Random
    {
        internal static System.Random source = new System.Random();

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
