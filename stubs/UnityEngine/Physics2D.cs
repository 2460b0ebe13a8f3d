// Stand-in for Unity's 2D physics (the engine cannot be had here): Rigidbody2D velocity, forces and gravity
// integrated into the transform each frame; circle and box colliders (world bounds, scaled); on the first
// frame two enabled colliders overlap, OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D with one
// contact is sent to both sides; OverlapCircleAll honours the layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> _all = new List<Rigidbody2D>();
        internal Vector2 _force;

        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;

        public Rigidbody2D()
        {
            _all.Add(this);
        }

        // Force mode: applied over the next physics step.
        public void AddForce(Vector2 force)
        {
            // The force changes the velocity by force × dt in the next Simulate, as for a mass of
            // 1. Unity divides by the body's mass, which this stub does not have.
            _force += force;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        private static int _nextId;
        internal static readonly List<Collider2D> _all = new List<Collider2D>();
        internal readonly int _id;

        public Vector2 offset;
        public bool isTrigger;

        protected Collider2D()
        {
            _id = ++_nextId;
            _all.Add(this);
        }

        internal Vector2 WorldCenter
        {
            get { return transform.TransformPoint(offset); }
        }

        // The half extents of the world bounds.
        internal abstract Vector2 Extents { get; }

        internal abstract Vector2 ClosestPoint(Vector2 point);

        internal abstract bool Overlaps(Vector2 center, float radius);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override Vector2 Extents
        {
            get { return new Vector2(WorldRadius, WorldRadius); }
        }

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 center = WorldCenter;
            Vector2 d = point - center;
            float r = WorldRadius;
            return d.magnitude <= r ? point : center + d.normalized * r;
        }

        internal override bool Overlaps(Vector2 center, float r)
        {
            float sum = WorldRadius + r;
            return (WorldCenter - center).sqrMagnitude <= sum * sum;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Extents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float hx = Math.Abs(size.x * scale.x) / 2f;
                float hy = Math.Abs(size.y * scale.y) / 2f;
                float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
                float c = Math.Abs((float)Math.Cos(angle));
                float s = Math.Abs((float)Math.Sin(angle));
                return new Vector2(c * hx + s * hy, s * hx + c * hy);
            }
        }

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 center = WorldCenter;
            Vector2 e = Extents;
            return new Vector2(Mathf.Clamp(point.x, center.x - e.x, center.x + e.x), Mathf.Clamp(point.y, center.y - e.y, center.y + e.y));
        }

        internal override bool Overlaps(Vector2 center, float r)
        {
            return (ClosestPoint(center) - center).sqrMagnitude <= r * r;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> _touching = new HashSet<(int, int)>();

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D collider in Live())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Overlaps(point, radius))
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        private static List<Collider2D> Live()
        {
            Collider2D._all.RemoveAll(c => c._destroyed);
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in Collider2D._all)
            {
                if (c._enabled && c._gameObject != null && c._gameObject._inScene && c._gameObject.activeInHierarchy)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        // One physics step, run by the player loop; none while the game time stands still (timeScale 0).
        internal static void Simulate(float dt)
        {
            if (dt <= 0f)
            {
                return;
            }
            // Runs once a frame with that frame's scaled delta time. Unity instead steps physics
            // at a fixed interval, zero or more times a frame.
            Rigidbody2D._all.RemoveAll(b => b._destroyed);
            foreach (Rigidbody2D body in Rigidbody2D._all.ToArray())
            {
                GameObject go = body._gameObject;
                if (go == null || !go._inScene || !go.activeInHierarchy)
                {
                    continue;
                }
                if (!body.isKinematic)
                {
                    body.velocity += gravity * body.gravityScale * dt + body._force * dt;
                }
                body._force = Vector2.zero;
                if (body.velocity != Vector2.zero)
                {
                    body.transform.position += (Vector3)(body.velocity * dt);
                }
            }

            List<Collider2D> live = Live();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider2D a = live[i];
                Vector2 ca = a.WorldCenter;
                Vector2 ea = a.Extents;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D b = live[j];
                    Vector2 cb = b.WorldCenter;
                    Vector2 eb = b.Extents;
                    // For two boxes the test ends with these axis-aligned bounds, because Touch
                    // returns true. So a rotated box collides with its bounding rectangle rather
                    // than with its own outline as in Unity.
                    if (Math.Abs(ca.x - cb.x) > ea.x + eb.x || Math.Abs(ca.y - cb.y) > ea.y + eb.y)
                    {
                        continue;
                    }
                    if (SameBody(a, b) || !Touch(a, b))
                    {
                        continue;
                    }
                    (int, int) key = a._id < b._id ? (a._id, b._id) : (b._id, a._id);
                    now.Add(key);
                    // Only the first overlapping frame sends anything. Unity also sends Stay and
                    // Exit messages, needs a Rigidbody2D on at least one side, and pushes
                    // non-trigger colliders apart; none of these happens here.
                    if (!_touching.Contains(key))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            _touching.Clear();
            _touching.UnionWith(now);

            foreach ((Collider2D a, Collider2D b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter2D", MakeCollision(a, b));
                    Send(b.gameObject, "OnCollisionEnter2D", MakeCollision(b, a));
                }
            }
        }

        private static bool SameBody(Collider2D a, Collider2D b)
        {
            Transform ta = a.transform;
            Transform tb = b.transform;
            return ta.IsChildOf(tb) || tb.IsChildOf(ta);
        }

        private static bool Touch(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle)
            {
                return b.Overlaps(circle.WorldCenter, circle.WorldRadius);
            }
            if (b is CircleCollider2D other)
            {
                return a.Overlaps(other.WorldCenter, other.WorldRadius);
            }
            return true;
        }

        // As received by `self`: the other side, and a contact whose normal points from the other to self.
        private static Collision2D MakeCollision(Collider2D self, Collider2D other)
        {
            Vector2 center = self.WorldCenter;
            Vector2 point = other.ClosestPoint(center);
            Vector2 normal = (center - point).normalized;
            if (normal == Vector2.zero)
            {
                normal = (center - other.WorldCenter).normalized;
            }
            if (normal == Vector2.zero)
            {
                normal = Vector2.up;
            }
            return new Collision2D
            {
                gameObject = other.gameObject,
                contacts = new[] { new ContactPoint2D { normal = normal } }
            };
        }

        private static void Send(GameObject go, string message, object argument)
        {
            if (go._destroyed)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour behaviour && !behaviour._destroyed)
                {
                    PlayerLoop.Send(behaviour, message, argument);
                }
            }
        }
    }
}
