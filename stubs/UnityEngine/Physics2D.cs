// Stand-in for Unity's 2D physics: plain rigid bodies (gravity, velocity, forces, no collision response), box and
// circle colliders as axis-aligned boxes, trigger/collision enter and exit messages, and OverlapPoint.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f, bounciness;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float mass = 1, gravityScale = 1, angularVelocity;
        public Vector2 velocity;
        Vector2 push;   // velocity change from forces, applied at the next step
        float spin;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force) => push += force / mass * Time.fixedDeltaTime;
        /// <summary>
        /// Divides by mass here, where Unity divides torque by the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque) => spin += torque / mass * Time.fixedDeltaTime;

        internal void Move(float dt)
        {
            if (!isKinematic)
            {
                velocity += new Vector2(0, -9.81f) * gravityScale * dt + push;
                angularVelocity += spin;
            }
            push = Vector2.zero;
            spin = 0;
            if (velocity.x != 0 || velocity.y != 0) position += velocity * dt;
            if (angularVelocity != 0) transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (!(rb is null)) return rb;
                }
                return null;
            }
        }

        // Rotation is left out: the box is axis-aligned.
        public Bounds bounds => new Bounds(transform.TransformPoint(offset), Extent(transform.lossyScale));
        internal virtual Vector3 Extent(Vector3 scale) => Vector3.zero;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector3 Extent(Vector3 s) => new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector3 Extent(Vector3 s)
        {
            float d = 2 * radius * Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return new Vector3(d, d, 0);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching.Clear();

        /// <summary>
        /// The default mask of -1 includes the Ignore Raycast layer, which Unity's default,
        /// Physics2D.DefaultRaycastLayers, leaves out.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
        {
            Collider2D best = null;
            foreach (Collider2D c in Engine.comps.OfType<Collider2D>())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (point.x < b.min.x || point.x > b.max.x || point.y < b.min.y || point.y > b.max.y) continue;
                if (best is null || c.transform.position.z <= best.transform.position.z) best = c;
            }
            return best;
        }

        // One fixed step: moves the bodies, then sends exit messages for ended overlaps and enter messages for new ones.
        internal static void Step()
        {
            foreach (Rigidbody2D rb in Engine.comps.OfType<Rigidbody2D>().ToArray())
                if (!rb.destroyed && rb.gameObject.activeInHierarchy) rb.Move(Time.fixedDeltaTime);

            var all = Engine.comps.OfType<Collider2D>().Where(c => c.Live)
                .Select(c => (c, rb: c.attachedRigidbody, b: c.bounds)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all.Where(a => !(a.rb is null) && !a.rb.isKinematic))
                foreach (var o in all)
                    if (o.rb != a.rb && Overlap(a.b, o.b))
                        now.Add(a.c.id < o.c.id ? (a.c, o.c) : (o.c, a.c));

            // A pair whose collider was disabled, destroyed or deactivated ends without an exit
            // message here; Unity sends one by default (Physics2D.callbacksOnDisable).
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList())
                Notify(pair, "Exit2D");
            // Pairs that stay overlapping get no message here, where Unity sends OnTriggerStay2D
            // or OnCollisionStay2D each step.
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
                Notify(pair, "Enter2D");
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        // Each side hears of the other, on its collider's object and on its rigidbody's object.
        static void Notify((Collider2D, Collider2D) pair, string what)
        {
            bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
            foreach (var (self, other) in new[] { pair, (pair.Item2, pair.Item1) })
            {
                object arg = trigger ? other : new Collision2D { collider = other };
                string message = (trigger ? "OnTrigger" : "OnCollision") + what;
                GameObject body = self.attachedRigidbody?.gameObject;
                self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
                if (!(body is null) && body != self.gameObject) body.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
