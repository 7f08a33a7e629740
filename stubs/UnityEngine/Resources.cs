// Stand-in for the Unity engine (not the real one): loads the files under the repository's Resources/ folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Resources/PATH.EXT, typed by its extension: .xml TextAsset, .png Texture2D, .wav AudioClip,
    /// .guiskin GUISkin, .prefab GameObject (not in the scene). A missing file gives null; the same
    /// path gives the same object.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string root;

        static string Root
        {
            get
            {
                if (root != null)
                    return root;
                foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                        if (Directory.Exists(Path.Combine(dir.FullName, "Resources")))
                            return root = Path.Combine(dir.FullName, "Resources");
                throw new DirectoryNotFoundException("no Resources folder above " + AppContext.BaseDirectory);
            }
        }

        public static Object Load(string path)
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset))
                loaded[path] = asset = Read(path);
            return asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = Load(path);
            // The first file of that name is read whatever its kind, and a mismatch gives null;
            // Unity picks the asset of the asked type when several share the path.
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        static Object Read(string path)
        {
            var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            var name = Path.GetFileName(path);
            if (name == "" || !Directory.Exists(dir))
                return null;
            var file = Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
            switch (file == null ? null : Path.GetExtension(file))
            {
                case ".xml":
                    return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".png":
                    var header = File.ReadAllBytes(file);
                    // Only the width is taken from the PNG; Unity loads the whole image.
                    return new Texture2D { name = name, width = BigEndian(header, 16) };
                case ".wav":
                    return new AudioClip { name = name };
                case ".guiskin":
                    return Skin(name, File.ReadAllLines(file));
                case ".prefab":
                    return Prefab(File.ReadAllLines(file));
                default:
                    return null;
            }
        }

        static int BigEndian(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }

        /// <summary>A line "customStyles: N" gives the skin N custom styles.</summary>
        static GUISkin Skin(string name, string[] lines)
        {
            int count = lines.Select(l => Regex.Match(l, @"^customStyles:\s*(\d+)")).Where(m => m.Success)
                .Select(m => int.Parse(m.Groups[1].Value)).FirstOrDefault();
            return new GUISkin { name = name, customStyles = Enumerable.Range(0, count).Select(i => new GUIStyle()).ToArray() };
        }

        /// <summary>
        /// One object a line, "name: Component Component(argument ...)", a child indented two spaces
        /// under its parent; an Animation's arguments are its clip names. Lines starting with # are comments.
        /// </summary>
        static GameObject Prefab(string[] lines)
        {
            var parents = new List<GameObject>();
            foreach (var line in lines.Where(l => l.Trim() != "" && !l.TrimStart().StartsWith("#")))
            {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                int colon = line.IndexOf(':');
                var go = new GameObject(line.Substring(0, colon).Trim(), false);
                if (depth > 0)
                    go.transform.parent = parents[depth - 1].transform;
                parents.RemoveRange(depth, parents.Count - depth);
                parents.Add(go);
                foreach (Match m in Regex.Matches(line.Substring(colon + 1), @"(\w+)(?:\(([^)]*)\))?"))
                {
                    var component = go.Attach((Component)Activator.CreateInstance(ComponentType(m.Groups[1].Value)));
                    if (component is Animation animation)
                        foreach (var clip in m.Groups[2].Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                            animation.AddClip(clip);
                }
            }
            return parents[0];
        }

        static Type ComponentType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
                .FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t))
                ?? throw new TypeLoadException("no component type " + name);
        }
    }
}
