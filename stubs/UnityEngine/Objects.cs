// Stand-in for the Unity engine (not the real one): objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;

        public string name;

        /// <summary>Copies a game object with its children and components; the copy is named name + "(Clone)".</summary>
        public static Object Instantiate(Object original)
        {
            // Only game objects can be copied here: a component throws InvalidCastException, where
            // Unity clones its whole game object and returns the copy's component.
            var copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }

        /// <summary>Live scene objects only, in an array of the asked type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = type == typeof(GameObject)
                ? Engine.objects.Cast<Object>().ToList()
                : Engine.objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).Cast<Object>().ToList();
            var result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool live;

        /// <summary>A new object in the running scene.</summary>
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            this.live = live;
            if (live)
                Engine.objects.Add(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            // An exact name match only; Unity also reads a name with slashes as a path through the
            // hierarchy.
            return Engine.objects.FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag gives null here and an empty array below; Unity throws for a tag that
            // is not defined.
            return Engine.objects.FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag).ToArray();
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name, true) { tag = tag };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components.Where(c => c != transform))
                copy.Attach(component.Duplicate());
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        /// <summary>A copy of this component's fields for Instantiate.</summary>
        internal virtual Component Duplicate()
        {
            // A shallow copy: references to objects in the original's hierarchy stay on the
            // original, where Unity's Instantiate points them at the matching clones.
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>A script: the engine calls its private Start, Update, OnGUI and other messages by name.</summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        internal override Component Duplicate()
        {
            var copy = (MonoBehaviour)base.Duplicate();
            copy.started = false;
            return copy;
        }
    }

    /// <summary>Position and rotation relative to the parent; children follow their parent.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // The parent's scale is left out of the world position here; Unity scales the local
            // position by it.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : parentTransform.rotation.Inverse() * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : parentTransform.rotation.Inverse() * value; }
        }

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        internal bool IsChildOf(Transform other)
        {
            // Starts at the parent, so a transform is not its own child, unlike Unity's IsChildOf.
            for (var t = parentTransform; t != null; t = t.parentTransform)
                if (t == other)
                    return true;
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
