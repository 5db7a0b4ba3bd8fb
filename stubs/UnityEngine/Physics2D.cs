// Stand-in for Unity's 2D physics: plain axis-aligned boxes stepped by the player loop, not Box2D.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>A bit mask of layers; converts to and from int.</summary>
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        /// <summary>A kinematic body moves by its velocity only and is never pushed.</summary>
        public bool isKinematic;
        internal Vector2 force;

        /// <summary>Acts over the next fixed step, on a mass of 1.</summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>World box of the collider.</summary>
        public Bounds bounds
        {
            get { return GetBounds(); }
        }

        /// <summary>The Rigidbody2D on this object or its nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual Bounds GetBounds()
        {
            // A plain Collider2D gets a zero-size box at its transform position in this stub,
            // while Unity gives each collider shape bounds that cover its actual geometry.
            return new Bounds(transform.position, Vector3.zero);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Bounds GetBounds()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            // The box ignores rotation and has no offset, so it stays an axis-aligned box centred
            // on the transform. Unity's BoxCollider2D turns with the transform and is shifted by
            // its offset.
            return new Bounds(p, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0f));
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>What one side of a collision learns about the other side.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct Ray2D
    {
    }

    public static class Physics2D
    {
        /// <summary>Gap left between boxes after a push-out; boxes this close still touch.</summary>
        const float Skin = 0.01f;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<Pair> ignored = new HashSet<Pair>();
        static readonly int[] ignoredLayers = new int[32];
        static Dictionary<Pair, Vector2> touching = new Dictionary<Pair, Vector2>();
        static HashSet<Pair> overlapping = new HashSet<Pair>();

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add(new Pair(a, b));
            }
            else
            {
                ignored.Remove(new Pair(a, b));
            }
        }

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore)
            {
                ignoredLayers[a] |= 1 << b;
                ignoredLayers[b] |= 1 << a;
            }
            else
            {
                ignoredLayers[a] &= ~(1 << b);
                ignoredLayers[b] &= ~(1 << a);
            }
        }

        /// <summary>Nearest solid box in the mask along the ray; a ray starting inside a box hits it at once.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = ~(1 << 2))
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in Live())
            {
                // Triggers are always skipped in this stub. Unity's raycasts hit triggers while
                // Physics2D.queriesHitTriggers is true, which is its default.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = c.bounds;
                float tMin = 0f;
                float tMax = distance;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref tMin, ref tMax)
                    && Slab(origin.y, d.y, b.min.y, b.max.y, ref tMin, ref tMax) && tMin < bestT)
                {
                    bestT = tMin;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-8f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }

        /// <summary>Enabled colliders on objects active in hierarchy.</summary>
        static List<Collider2D> Live()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c != null && c.enabled && c.gameObject.activeInHierarchy)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        /// <summary>One fixed step: gravity and forces, moving, pushing out of solid boxes, then the messages.</summary>
        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body == null || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!body.isKinematic)
                {
                    body.velocity += (gravity * body.gravityScale + body.force) * step;
                }
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * step);
            }

            ignored.RemoveWhere(p => p.a == null || p.b == null);
            List<Collider2D> live = Live();
            Dictionary<Pair, Vector2> nowTouching = new Dictionary<Pair, Vector2>();
            HashSet<Pair> nowOverlapping = new HashSet<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i];
                    Collider2D b = live[j];
                    Rigidbody2D ra = a.attachedRigidbody;
                    Rigidbody2D rb = b.attachedRigidbody;
                    Pair pair = new Pair(a, b);
                    if ((ra == null && rb == null) || ra == rb || ignored.Contains(pair)
                        || (ignoredLayers[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0)
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (Overlap(a.bounds, b.bounds, out _, out _))
                        {
                            nowOverlapping.Add(pair);
                        }
                    }
                    else if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))
                    {
                        Vector2 point;
                        if (Collide(a, b, ra, rb, out point))
                        {
                            nowTouching[pair] = point;
                        }
                    }
                }
            }

            Dictionary<Pair, Vector2> wasTouching = touching;
            HashSet<Pair> wasOverlapping = overlapping;
            touching = nowTouching;
            overlapping = nowOverlapping;
            foreach (KeyValuePair<Pair, Vector2> t in nowTouching)
            {
                string message = wasTouching.ContainsKey(t.Key) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                SendCollision(t.Key.a, t.Key.b, message, t.Value);
                SendCollision(t.Key.b, t.Key.a, message, t.Value);
            }
            foreach (KeyValuePair<Pair, Vector2> t in wasTouching)
            {
                if (!nowTouching.ContainsKey(t.Key))
                {
                    SendCollision(t.Key.a, t.Key.b, "OnCollisionExit2D", t.Value);
                    SendCollision(t.Key.b, t.Key.a, "OnCollisionExit2D", t.Value);
                }
            }
            foreach (Pair p in nowOverlapping)
            {
                string message = wasOverlapping.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(p.a, message, p.b);
                Send(p.b, message, p.a);
            }
            foreach (Pair p in wasOverlapping)
            {
                if (!nowOverlapping.Contains(p))
                {
                    Send(p.a, "OnTriggerExit2D", p.b);
                    Send(p.b, "OnTriggerExit2D", p.a);
                }
            }
        }

        /// <summary>Overlap of two boxes on each axis (negative = gap); true when they overlap.</summary>
        static bool Overlap(Bounds a, Bounds b, out float ox, out float oy)
        {
            ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
            oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
            return ox > 0f && oy > 0f;
        }

        /// <summary>
        /// Pushes the dynamic side(s) of an overlapping solid pair apart along the shallower axis and
        /// stops their velocity into each other; returns whether the boxes touch, with the contact point.
        /// </summary>
        static bool Collide(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb, out Vector2 point)
        {
            Bounds ba = a.bounds;
            Bounds bb = b.bounds;
            float ox, oy;
            bool overlap = Overlap(ba, bb, out ox, out oy);
            point = new Vector2((Math.Max(ba.min.x, bb.min.x) + Math.Min(ba.max.x, bb.max.x)) / 2f,
                (Math.Max(ba.min.y, bb.min.y) + Math.Min(ba.max.y, bb.max.y)) / 2f);
            if (!overlap)
            {
                return ox > -2f * Skin && oy > -2f * Skin;
            }
            bool alongX = ox < oy;
            float side = (alongX ? ba.center.x - bb.center.x : ba.center.y - bb.center.y) < 0f ? -1f : 1f;
            Vector2 normal = alongX ? new Vector2(side, 0f) : new Vector2(0f, side);
            float depth = (alongX ? ox : oy) + Skin;
            bool pushA = ra != null && !ra.isKinematic;
            bool pushB = rb != null && !rb.isKinematic;
            // Two dynamic bodies split the push-out equally whatever their masses, and nothing
            // bounces or slides. Unity's solver weighs the response by mass and applies friction
            // and bounciness.
            float share = pushA && pushB ? 0.5f : 1f;
            if (pushA)
            {
                Push(ra, normal, depth * share);
            }
            if (pushB)
            {
                Push(rb, -normal, depth * share);
            }
            return true;
        }

        static void Push(Rigidbody2D body, Vector2 normal, float depth)
        {
            body.transform.position += (Vector3)(normal * depth);
            if (Vector2.Dot(body.velocity, normal) < 0f)
            {
                body.velocity = normal.x != 0f ? new Vector2(0f, body.velocity.y) : new Vector2(body.velocity.x, 0f);
            }
        }

        static void SendCollision(Collider2D self, Collider2D other, string message, Vector2 point)
        {
            if (self == null || other == null)
            {
                return;
            }
            Rigidbody2D otherBody = other.attachedRigidbody;
            Send(self, message, new Collision2D
            {
                gameObject = otherBody != null ? otherBody.gameObject : other.gameObject,
                collider = other,
                contacts = new[] { new ContactPoint2D { point = point } }
            });
        }

        /// <summary>Sends to the collider's object and, when it differs, to its body's object.</summary>
        static void Send(Collider2D self, string message, object arg)
        {
            if (self == null)
            {
                return;
            }
            Rigidbody2D body = self.attachedRigidbody;
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != self.gameObject)
            {
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D a;
            public readonly Collider2D b;

            public Pair(Collider2D a, Collider2D b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b))
                    || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }
    }
}
