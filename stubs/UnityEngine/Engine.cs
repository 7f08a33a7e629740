// Stand-in for the Unity engine (not the real one): the frame loop and the scene, driven by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each frame: Start once on each new script, Update, collisions, OnGUI, animation time, then the
    /// destroys and a requested level load, which the host's SceneBuilder carries out.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static int requestedLevel = -1;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds the objects of a scene; called after the old scene is cleared.</summary>
        public static Action<int> SceneBuilder;
        public static bool QuitRequested;
        /// <summary>What the last frame's GUI passes drew.</summary>
        public static List<Drawn> Draws = new List<Drawn>();
        /// <summary>Script errors, which are printed and do not stop the frame, as in the engine.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        public static void Seed(int seed) { Random.source = new System.Random(seed); }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void SetKeys(IEnumerable<KeyCode> keys) { Input.keys = new HashSet<KeyCode>(keys); }

        public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }

        /// <summary>A tap at a GUI point (y from the top) for the next frame's GUI.</summary>
        public static void Tap(Vector2 point) { GUI.tap = point; }

        public static void LoadLevel(int level)
        {
            foreach (var go in objects.ToList())
                Remove(go);
            destroyed.Clear();
            Physics.touching.Clear();
            Physics.ignored.Clear();
            Draws = new List<Drawn>();
            Application.loadedLevel = level;
            SceneBuilder(level);
        }

        public static void Step()
        {
            bool startedOne;
            do
            {
                startedOne = false;
                foreach (var script in Scripts().Where(s => !s.started))
                {
                    script.started = true;
                    startedOne = true;
                    Call(script, "Start", null);
                }
            } while (startedOne);

            foreach (var script in Scripts().Where(s => s.started))
                Call(script, "Update", null);

            Physics.Step();

            GUI.drawn = new List<Drawn>();
            foreach (var script in Scripts().Where(s => s.started))
                Call(script, "OnGUI", null);
            Draws = GUI.drawn;
            GUI.tap = null;

            foreach (var animation in objects.SelectMany(o => o.components).OfType<Animation>().ToList())
                animation.Advance(FrameTime);

            foreach (var obj in destroyed.ToList())
            {
                if (obj is GameObject go)
                    Remove(go);
                else if (obj is Component component)
                    component.gameObject.components.Remove(component);
            }
            destroyed.Clear();

            if (requestedLevel >= 0)
            {
                int level = requestedLevel;
                requestedLevel = -1;
                LoadLevel(level);
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        static void Remove(GameObject go)
        {
            if (!go.live)
                return;
            go.live = false;
            foreach (Transform child in go.transform)
                Remove(child.gameObject);
            objects.Remove(go);
            foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
                Call(script, "OnDestroy", null);
            go.transform.parent = null;
        }

        /// <summary>Sends a message to the scripts of a live object.</summary>
        internal static void Send(GameObject go, string message, object argument)
        {
            if (!go.live)
                return;
            foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
                Call(script, message, argument);
        }

        static void Call(MonoBehaviour script, string message, object argument)
        {
            var method = Message(script.GetType(), message, argument == null ? 0 : 1);
            if (method == null)
                return;
            try
            {
                method.Invoke(script, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                var error = script.GetType().Name + "." + message + ": " + e.InnerException;
                Errors.Add(error);
                Console.Error.WriteLine(error);
            }
        }

        /// <summary>The most derived method of that name, public or private, down to MonoBehaviour.</summary>
        static MethodInfo Message(Type type, string name, int parameters)
        {
            MethodInfo method;
            if (messages.TryGetValue((type, name), out method))
                return method;
            for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return messages[(type, name)] = method;
        }
    }
}
