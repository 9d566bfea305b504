// Stand-in for the engine's Physics2D: per fixed step moves the bodies and sends contact messages; shape queries.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        /// <summary>
        /// A fixed constant here. In Unity, gravity is the settable Physics2D.gravity vector, (0,
        /// -9.81) by default.
        /// </summary>
        internal const float GravityY = -9.81f;

        // The layer collision matrix is a project setting: a world reset keeps it.
        private static readonly int[] s_ignoredLayers = new int[32];
        private static Dictionary<Contact, Contact> s_contacts = new Dictionary<Contact, Contact>();

#pragma warning disable CA2255 // the hooks are set when the stand-in assembly loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook()
        {
            EngineHooks.PhysicsStep += Simulate;
            EngineHooks.WorldReset += () => s_contacts.Clear();
        }

        /// <summary>Sets whether colliders on the two layers ignore each other (all pairs collide by default).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                s_ignoredLayers[layer1] |= 1 << layer2;
                s_ignoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                s_ignoredLayers[layer1] &= ~(1 << layer2);
                s_ignoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in ActiveColliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) != 0 && c.OverlapsCircle(point, radius)) hits.Add(c);
            }
            return hits.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (length == 0f) return new RaycastHit2D();
            Vector2 d = new Vector2(direction.x / length, direction.y / length);
            Collider2D best = null;
            float bestDistance = distance;
            foreach (Collider2D c in ActiveColliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (c.Cast(origin, d, bestDistance, out float t) && (best == null || t < bestDistance))
                {
                    best = c;
                    bestDistance = t;
                }
            }
            if (best == null) return new RaycastHit2D();
            return new RaycastHit2D(best, new Vector2(origin.x + d.x * bestDistance, origin.y + d.y * bestDistance));
        }

        /// <summary>Every enabled collider on an active object of the world.</summary>
        private static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in new List<GameObject>(GameObject.AllLive()))
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c.enabled) list.Add(c);
                }
            }
            return list;
        }

        /// <summary>By the layer matrix; the layer "IgnoreCollision" collides with nothing.</summary>
        private static bool LayersCollide(int layer1, int layer2, int ignoreCollision)
        {
            if (ignoreCollision >= 0 && (layer1 == ignoreCollision || layer2 == ignoreCollision)) return false;
            return (s_ignoredLayers[layer1] & (1 << layer2)) == 0;
        }

        private static bool IsDynamic(Rigidbody2D rb)
        {
            return rb != null && !rb.isKinematic;
        }

        /// <summary>One fixed step: move the bodies, find the touching pairs, send Enter/Stay/Exit.</summary>
        private static void Simulate(float dt)
        {
            foreach (GameObject go in new List<GameObject>(GameObject.AllLive()))
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb != null) rb.Integrate(dt);
            }

            List<Collider2D> colliders = ActiveColliders();
            Rigidbody2D[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
            // Unity has no layer rule of this kind. If the name is not defined, the negative
            // result makes LayersCollide skip this check.
            int ignoreCollision = LayerMask.NameToLayer("IgnoreCollision");
            Dictionary<Contact, Contact> now = new Dictionary<Contact, Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    Rigidbody2D rbA = bodies[i], rbB = bodies[j];
                    // Two static colliders, or two colliders of one body, never meet.
                    if (rbA == rbB) continue;
                    if (!LayersCollide(a.gameObject.layer, b.gameObject.layer, ignoreCollision)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A collision (not a trigger) needs a dynamic body on one side.
                    if (!trigger && !IsDynamic(rbA) && !IsDynamic(rbB)) continue;
                    // Overlapping bodies are only reported and never pushed apart. Unlike Unity,
                    // no contact is resolved, so bodies pass through each other.
                    if (!a.Overlaps(b)) continue;
                    // Unity reports the points of the contact manifold. This stub gives a single
                    // point, midway between each shape's point nearest the other's centre.
                    Vector2 pa = a.ClosestPoint(b.WorldCenter), pb = b.ClosestPoint(a.WorldCenter);
                    Contact c = new Contact(a, b, trigger, new Vector2((pa.x + pb.x) / 2f, (pa.y + pb.y) / 2f));
                    now[c] = c;
                }
            }

            Dictionary<Contact, Contact> before = s_contacts;
            s_contacts = now;
            foreach (Contact c in now.Keys)
            {
                Send(c, before.ContainsKey(c) ? "Stay" : "Enter");
            }
            foreach (Contact c in before.Keys)
            {
                if (!now.ContainsKey(c)) Send(c, "Exit");
            }
        }

        private static void Send(Contact c, string phase)
        {
            if (c.Trigger)
            {
                SendTo(c.A, "OnTrigger" + phase + "2D", c.B);
                SendTo(c.B, "OnTrigger" + phase + "2D", c.A);
            }
            else
            {
                SendTo(c.A, "OnCollision" + phase + "2D", new Collision2D(c.B, c.Point));
                SendTo(c.B, "OnCollision" + phase + "2D", new Collision2D(c.A, c.Point));
            }
        }

        /// <summary>To the collider's object, and to its body's object when that is a parent.</summary>
        private static void SendTo(Collider2D self, string message, object arg)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            go.SendEngineMessage(message, arg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendEngineMessage(message, arg);
        }

        /// <summary>A touching pair, equal whatever the order of its colliders.</summary>
        private sealed class Contact : System.IEquatable<Contact>
        {
            public readonly Collider2D A, B;
            public readonly bool Trigger;
            public readonly Vector2 Point;

            public Contact(Collider2D a, Collider2D b, bool trigger, Vector2 point)
            {
                A = a;
                B = b;
                Trigger = trigger;
                Point = point;
            }

            public bool Equals(Contact other)
            {
                return Trigger == other.Trigger
                    && ((ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B))
                        || (ReferenceEquals(A, other.B) && ReferenceEquals(B, other.A)));
            }

            public override bool Equals(object obj)
            {
                return obj is Contact c && Equals(c);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B) ^ (Trigger ? 1 : 0);
            }
        }
    }
}
