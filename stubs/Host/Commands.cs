// The host's typed commands: each runs frames of the engine stand-in with the input it names.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>A click or a touch runs its frame and one more, so that the screen shows what it did.</summary>
    public static class Commands
    {
        public static void Start(int width, int height, int seed)
        {
            Engine.SetScreen(width, height);
            Engine.Seed(seed);
            Engine.QuitRequested = false;
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadLevel(0);
            Engine.Step();
        }

        /// <summary>Carries out one command line; false once the game has quit.</summary>
        public static bool Run(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    Frames(Number(words[1]));
                    break;
                case "click":
                    var point = Point(words);
                    if (point == null)
                        Console.WriteLine("no button " + string.Join(" ", words.Skip(1)));
                    else
                    {
                        Engine.Tap(point.Value);
                        Engine.Step();
                        if (!Engine.QuitRequested)
                            Engine.Step();
                    }
                    break;
                case "hold":
                    Engine.SetKeys(words[1].Split('+').Select(Enum.Parse<KeyCode>));
                    Frames(Number(words[2]));
                    Engine.SetKeys(new KeyCode[0]);
                    break;
                case "touch":
                    Engine.SetTouches(new Touch
                    {
                        phase = Enum.Parse<TouchPhase>(words[1]),
                        position = new Vector2(Number(words[2]), Number(words[3])),
                        fingerId = words.Length > 4 ? int.Parse(words[4]) : 0,
                    });
                    Engine.Step();
                    Engine.SetTouches();
                    Engine.Step();
                    break;
                case "screen":
                    foreach (var drawn in Engine.Draws)
                        Console.WriteLine(drawn);
                    break;
                case "world":
                    foreach (var go in Engine.Objects)
                        Console.WriteLine(go.name + " [" + go.tag + "] " + go.transform.position);
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
            return !Engine.QuitRequested;
        }

        static void Frames(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.QuitRequested; i++)
                Engine.Step();
        }

        /// <summary>"click X Y" is a GUI point; "click TEXT" is the centre of last frame's button or toggle with that text.</summary>
        static Vector2? Point(string[] words)
        {
            float x, y;
            if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return new Vector2(x, y);
            var text = string.Join(" ", words.Skip(1));
            var button = Engine.Draws.FirstOrDefault(d => (d.Kind == "Button" || d.Kind == "Toggle") && d.Text == text);
            if (button == null)
                return null;
            return new Vector2(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2);
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
