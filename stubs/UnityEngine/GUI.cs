// Stand-in for the Unity engine (not the real one): immediate GUI that records what each pass draws.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only ScaleToFit is defined here, with value 0; Unity's ScaleMode also has StretchToFill and
    /// ScaleAndCrop, and ScaleToFit is 2 there.
    /// </summary>
    public enum ScaleMode
    {
        ScaleToFit,
    }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle toggle = new GUIStyle();
        public GUIStyle window = new GUIStyle();
        public GUIStyle[] customStyles;
    }

    /// <summary>One control drawn in a GUI pass: its kind, text or texture name, place and toggle state.</summary>
    public class Drawn
    {
        public string Kind;
        public string Text;
        public Rect Rect;
        public bool? On;

        public override string ToString()
        {
            return Kind + " \"" + Text + "\" " + Rect + (On == null ? "" : On.Value ? " on" : " off");
        }
    }

    /// <summary>Button and Toggle answer a tap that the host queued inside their rect; the first drawn there takes it.</summary>
    public static class GUI
    {
        public static GUISkin skin;

        internal static List<Drawn> drawn = new List<Drawn>();
        internal static Vector2? tap;

        static void Record(string kind, string text, Rect rect, bool? on = null)
        {
            drawn.Add(new Drawn { Kind = kind, Text = text, Rect = rect, On = on });
        }

        static string Name(Texture texture)
        {
            return texture == null ? "(none)" : texture.name;
        }

        static bool Tapped(Rect rect)
        {
            if (tap == null || !rect.Contains(tap.Value))
                return false;
            tap = null;
            return true;
        }

        public static void Label(Rect position, string text)
        {
            Record("Label", text, position);
        }

        /// <summary>
        /// The style is ignored in this stub, unlike Unity, which draws the label with it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Label(position, text);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Record("Box", text, position);
        }

        public static bool Button(Rect position, string text)
        {
            Record("Button", text, position);
            return Tapped(position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Button(position, text);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Record("Button", Name(image), position);
            return Tapped(position);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            if (Tapped(position))
                value = !value;
            Record("Toggle", text, position, value);
            return value;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("Texture", Name(image), position);
        }

        /// <summary>
        /// The scale mode is ignored here; Unity fits the texture into the rect according to it.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            DrawTexture(position, image);
        }
    }
}
