// Stand-in for the engine: colliders as world boxes, Rigidbody as data, Raycast, and trigger/collision enter/exit by box overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        static Collider() => Physics.Hook();

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
                return null;
            }
        }
        protected abstract Bounds LocalBox { get; }

        // the world axis-aligned box around the transformed local box
        public Bounds bounds
        {
            get
            {
                Bounds l = LocalBox, w = new Bounds(transform.TransformPoint(l.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    w.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? l.min.x : l.max.x, (i & 2) == 0 ? l.min.y : l.max.y, (i & 4) == 0 ? l.min.z : l.max.z)));
                return w;
            }
        }

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        protected override Bounds LocalBox => new Bounds(center, size);
    }

    /// <summary>
    /// Holds only the useGravity flag and moves nothing, unlike Unity, where gravity and forces
    /// drive a Rigidbody; here it only picks the colliders that Step checks.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;
        // ordered pairs (receiver, other, trigger) that overlapped at the last fixed step
        static HashSet<(Collider, Collider, bool)> touching = new HashSet<(Collider, Collider, bool)>();

        internal static void Hook() { }

        static Physics()
        {
            Engine.AfterFixedUpdate += Step;
            Engine.Resetting += () => touching.Clear();
        }

        static Collider[] Live() => Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();

        // the nearest collider box in front of the ray's origin (a box around the origin is not hit)
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (var c in Live())
            {
                // The ray is tested against the collider's world axis-aligned box, so a rotated
                // box is hit on its enclosing box, unlike Unity, which tests the real shape.
                Bounds b = c.bounds;
                if (c.gameObject.layer == IgnoreRaycastLayer || b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d >= best) continue;
                best = d;
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
            }
            return hitInfo.collider != null;
        }

        // triggers need overlap on every axis; solid colliders also count when faces touch
        static bool Overlap(Bounds p, Bounds q, bool trigger)
        {
            int faces = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = Math.Min(p.max[i], q.max[i]) - Math.Max(p.min[i], q.min[i]);
                if (o > 1e-4f) continue;
                if (trigger || o < -1e-3f || ++faces > 1) return false;
            }
            return true;
        }

        /// <summary>
        /// Only Enter and Exit messages are sent, never the Stay messages Unity sends each step,
        /// and contacts come from box overlap rather than the physics engine.
        /// </summary>
        static void Step()
        {
            var all = Live().Select(c => (c, box: c.bounds, rb: c.attachedRigidbody)).ToArray();
            var now = new HashSet<(Collider, Collider, bool)>();
            foreach (var a in all)
                if (a.rb != null)
                    foreach (var b in all)
                    {
                        bool trigger = a.c.isTrigger || b.c.isTrigger;
                        if (a.rb != b.rb && Overlap(a.box, b.box, trigger)) { now.Add((a.c, b.c, trigger)); now.Add((b.c, a.c, trigger)); }
                    }
            var old = touching;
            touching = now;
            foreach (var (a, b, t) in old.Where(p => !now.Contains(p)))
                if (a != null) Send(a, b, t, "Exit");
            foreach (var (a, b, t) in now.Where(p => !old.Contains(p)))
                if (a != null) Send(a, b, t, "Enter");
        }

        static void Send(Collider to, Collider other, bool trigger, string what) =>
            to.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + what, trigger ? other : (object)new Collision { collider = other }, SendMessageOptions.DontRequireReceiver);
    }
}
