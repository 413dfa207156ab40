// Stand-in for the Unity engine's physics (UnityEngine): sphere and box colliders whose overlaps
// start and end trigger and collision contacts each frame, layers and tags.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static int nextId;
        [NonSerialized] internal readonly int id = ++nextId;
        public bool enabled = true;
        public bool isTrigger;
        internal virtual float WorldRadius => 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// A box is tested as the sphere around it, with a radius of half its scaled diagonal, so
        /// it reaches further than Unity's box shape. A unit box reaches about 0.87 from its centre
        /// in every direction.
        /// </summary>
        internal override float WorldRadius => Vector3.Scale(size, transform.lossyScale).magnitude * 0.5f;
    }

    /// <summary>A 2D collider: it lives apart from the 3D colliders and touches none of them.</summary>
    public class CircleCollider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class LayerMask
    {
        /// <summary>
        /// The names are fixed here instead of read from the project's layer settings. An unknown
        /// name gives -1, as in Unity.
        /// </summary>
        public static int NameToLayer(string name)
        {
            switch (name)
            {
                case "Default": return 0;
                case "Meteor": return 8;
                case "Earth": return 9;
                case "Item": return 10;
                default: return -1;
            }
        }
    }

    public static class Physics
    {
        static List<(Collider, Collider)> contacts = new List<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        static (Collider, Collider) Pair(Collider a, Collider b) => a.id < b.id ? (a, b) : (b, a);
        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(a, b)); else ignored.Remove(Pair(a, b));
        }

        /// <summary>
        /// Contacts are reported with no Rigidbody involved, and solid colliders are never pushed
        /// apart. Unity needs a Rigidbody on one side and separates solid overlaps.
        /// </summary>
        internal static void Step()
        {
            var live = new List<Collider>();
            foreach (var go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Collider col && col.enabled) live.Add(col);
            var now = new List<(Collider, Collider)>();
            var centres = new Vector3[live.Count];
            var radii = new float[live.Count];
            for (int i = 0; i < live.Count; i++) { centres[i] = live[i].transform.position; radii[i] = live[i].WorldRadius; }
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (live[i].gameObject == live[j].gameObject) continue;
                    var pair = Pair(live[i], live[j]);
                    if (ignored.Contains(pair)) continue;
                    if ((centres[i] - centres[j]).magnitude <= radii[i] + radii[j]) now.Add(pair);
                }
            var touching = new HashSet<(Collider, Collider)>(now);
            foreach (var pair in contacts)
                if (!touching.Contains(pair) && Live(pair.Item1) && Live(pair.Item2)) Dispatch(pair, "Exit");
            var was = new HashSet<(Collider, Collider)>(contacts);
            var kept = new List<(Collider, Collider)>();
            foreach (var pair in now)
            {
                if (was.Contains(pair)) { kept.Add(pair); continue; }
                if (!Live(pair.Item1) || !Live(pair.Item2)) continue;
                Dispatch(pair, "Enter");
                kept.Add(pair);
            }
            contacts = kept;
        }

        static void Dispatch((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Deliver(pair.a, pair.b, trigger, phase);
            if (Live(pair.a) && Live(pair.b)) Deliver(pair.b, pair.a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = trigger ? (object)other : new Collision { gameObject = other.gameObject, collider = other };
            foreach (var c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken) Engine.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }
    }
}
