// Stand-in for the Unity engine (not the real one): the components and assets that the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        ClampForever = 8,
    }

    public class AnimationState
    {
        /// <summary>Every placeholder clip lasts this long at speed 1.</summary>
        internal const float length = 1f;

        public float speed = 1f;
        public WrapMode wrapMode;
        internal float time;
        internal bool playing;
    }

    /// <summary>Named clips that play one at a time, with no blending.</summary>
    public class Animation : Component
    {
        Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

        /// <summary>Null for a clip the object does not have.</summary>
        public AnimationState this[string name]
        {
            get { AnimationState state; return clips.TryGetValue(name, out state) ? state : null; }
        }

        /// <summary>Gives the object a placeholder clip of that name.</summary>
        public void AddClip(string name)
        {
            clips[name] = new AnimationState();
        }

        public bool Play(string name)
        {
            foreach (var state in clips.Values)
                state.playing = false;
            var clip = this[name];
            if (clip == null)
                return false;
            clip.time = 0;
            clip.playing = true;
            return true;
        }

        public void CrossFade(string name)
        {
            Play(name);
        }

        public void Stop(string name)
        {
            var clip = this[name];
            if (clip != null)
                clip.playing = false;
        }

        public bool IsPlaying(string name)
        {
            var clip = this[name];
            return clip != null && clip.playing;
        }

        /// <summary>A Once (or Default) clip stops at its end; Loop and ClampForever go on.</summary>
        internal void Advance(float seconds)
        {
            foreach (var clip in clips.Values.Where(c => c.playing))
            {
                clip.time += seconds * clip.speed;
                if (clip.time >= AnimationState.length && (clip.wrapMode == WrapMode.Once || clip.wrapMode == WrapMode.Default))
                    clip.playing = false;
            }
        }

        internal override Component Duplicate()
        {
            var copy = (Animation)base.Duplicate();
            copy.clips = clips.ToDictionary(c => c.Key, c => new AnimationState { speed = c.Value.speed, wrapMode = c.Value.wrapMode });
            return copy;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Prints each sound it plays.</summary>
    public class AudioSource : Component
    {
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                Console.WriteLine("sound " + clip.name);
        }
    }

    public class Texture : Object
    {
        public int width;
    }

    public class Texture2D : Texture
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Duplicate()
        {
            var copy = (Renderer)base.Duplicate();
            copy.material = new Material { mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class GUITexture : Component
    {
        public Rect pixelInset;
    }

    /// <summary>Looks along +z; a plain perspective projection with a 60 degree field of view.</summary>
    public class Camera : Component
    {
        public static Camera mainCamera
        {
            get
            {
                var tagged = GameObject.FindGameObjectWithTag("MainCamera");
                return tagged == null ? null : tagged.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            float depth = Math.Max(offset.z, 0.01f);
            float focal = Screen.height / 2f / (float)Math.Tan(Math.PI / 6);
            return new Vector3(Screen.width / 2f + offset.x * focal / depth, Screen.height / 2f + offset.y * focal / depth, offset.z);
        }
    }

    /// <summary>A box standing on its object's position: 1 x 2 x 1, times the object's scale.</summary>
    public class Collider : Component
    {
        bool on = true;

        /// <summary>Turned off, the collider forgets the pairs it touched, so its overlaps begin anew when it is on again.</summary>
        public bool enabled
        {
            get { return on; }
            set
            {
                on = value;
                if (!value)
                    Physics.touching.RemoveWhere(pair => pair.Item1 == this || pair.Item2 == this);
            }
        }

        internal Vector3 Min { get { return Center - Half; } }
        internal Vector3 Max { get { return Center + Half; } }

        Vector3 Half { get { return Vector3.Scale(new Vector3(0.5f, 1f, 0.5f), transform.lossyScale); } }
        Vector3 Center { get { return transform.position + new Vector3(0, Half.y, 0); } }
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
        }
    }
}
