// Stand-in for the Unity engine (not the real one): box overlaps and rays between enabled colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1f / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add(Pair(collider1, collider2));
        }

        /// <summary>The nearest enabled collider that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (var collider in Colliders())
            {
                float distance;
                // Unlike Unity, a collider around the ray's origin counts as hit at distance 0,
                // and every collider is tested as the box between its Min and Max.
                if (Enters(ray, collider, out distance) && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { transform = collider.transform };
                }
            }
            return hitInfo.transform != null;
        }

        static bool Enters(Ray ray, Collider box, out float distance)
        {
            float near = 0, far = float.MaxValue;
            distance = 0;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { box.Min.x, box.Min.y, box.Min.z };
            float[] max = { box.Max.x, box.Max.y, box.Max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-6f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                        return false;
                    continue;
                }
                float t1 = (min[axis] - origin[axis]) / direction[axis];
                float t2 = (max[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        static List<Collider> Colliders()
        {
            return Engine.objects.SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToList();
        }

        static (Collider, Collider) Pair(Collider a, Collider b)
        {
            return a.id < b.id ? (a, b) : (b, a);
        }

        static bool Overlap(Collider a, Collider b)
        {
            return a.Min.x < b.Max.x && b.Min.x < a.Max.x && a.Min.y < b.Max.y && b.Min.y < a.Max.y
                && a.Min.z < b.Max.z && b.Min.z < a.Max.z;
        }

        /// <summary>
        /// Pairs that begin to overlap get OnCollisionEnter, pairs that stop get OnTriggerExit, on both objects.
        /// Colliders of one object, of a parent and its child, or of an ignored pair never meet.
        /// </summary>
        internal static void Step()
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    var pair = Pair(a, b);
                    if (a.gameObject == b.gameObject || a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)
                        || ignored.Contains(pair) || !Overlap(a, b))
                        continue;
                    now.Add(pair);
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                var contact = new[] { new ContactPoint { point = Mid(a, b) } };
                Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = contact });
                Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = contact });
            }
            // Unity sends OnCollisionExit when colliders that are not triggers part, where this
            // stub sends OnTriggerExit; unlike Unity, neither message here needs a Rigidbody on
            // either object.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                Engine.Send(a.gameObject, "OnTriggerExit", b);
                Engine.Send(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }

        static Vector3 Mid(Collider a, Collider b)
        {
            var low = new Vector3(Math.Max(a.Min.x, b.Min.x), Math.Max(a.Min.y, b.Min.y), Math.Max(a.Min.z, b.Min.z));
            var high = new Vector3(Math.Min(a.Max.x, b.Max.x), Math.Min(a.Max.y, b.Max.y), Math.Min(a.Max.z, b.Max.z));
            return (low + high) * 0.5f;
        }
    }
}
