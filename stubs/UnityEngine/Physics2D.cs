// Stand-in for Unity's 2D physics: box, circle and capsule colliders as axis-aligned shapes on
// their object's layer, rigidbodies moved by their velocity, ray and circle queries, and the
// trigger and collision messages of each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        /// <summary>
        /// Shapes ignore rotation and scale and stay axis-aligned, whereas Unity rotates and scales
        /// colliders with their transform.
        /// </summary>
        internal Vector2 center => (Vector2)transform.position + offset;

        // Half extents of the box around the shape.
        internal virtual Vector2 half => Vector2.zero;
        internal virtual float radius_of => 0f;
        internal bool circle => this is CircleCollider2D;

        internal bool Contains(Vector2 point)
        {
            Vector2 d = point - center;
            if (circle) return d.magnitude <= radius_of;
            return Math.Abs(d.x) <= half.x && Math.Abs(d.y) <= half.y;
        }

        internal bool OverlapsCircle(Vector2 point, float r)
        {
            Vector2 d = point - center;
            if (circle) return d.magnitude < radius_of + r;
            Vector2 nearest = new Vector2(Mathf.Clamp(d.x, -half.x, half.x), Mathf.Clamp(d.y, -half.y, half.y));
            return (d - nearest).magnitude < r;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (other.circle) return OverlapsCircle(other.center, other.radius_of);
            if (circle) return other.OverlapsCircle(center, radius_of);
            Vector2 gap = center - other.center;
            return Math.Abs(gap.x) < half.x + other.half.x && Math.Abs(gap.y) < half.y + other.half.y;
        }

        // Distance along a unit direction at which the ray enters the shape, or -1.
        internal float Enter(Vector2 origin, Vector2 direction)
        {
            Vector2 o = origin - center;
            if (circle)
            {
                float b = o.x * direction.x + o.y * direction.y;
                float c = o.x * o.x + o.y * o.y - radius_of * radius_of;
                float disc = b * b - c;
                if (disc < 0) return -1;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0 ? t : -1;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y }, ds = { direction.x, direction.y }, hs = { half.x, half.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return -1;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 half => size / 2f;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The capsule is treated as a plain box of its size, without Unity's rounded ends.
        /// </summary>
        internal override Vector2 half => size / 2f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float radius_of => radius;
        internal override Vector2 half => new Vector2(radius, radius);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching.Clear();

        static List<Collider2D> Colliders() => Host.Live<Collider2D>().Where(c => c.enabled).ToList();

        static bool InMask(Collider2D collider, int layerMask) => (layerMask & (1 << collider.gameObject.layer)) != 0;

        /// <summary>
        /// With Unity's default settings, a collider that contains the origin is hit at distance 0;
        /// here it is skipped.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 unit = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D collider in Colliders())
            {
                // A collider that the ray starts in is not hit.
                if (!InMask(collider, layerMask) || collider.Contains(origin)) continue;
                float t = collider.Enter(origin, unit);
                if (t >= 0 && t <= distance)
                    hits.Add(new RaycastHit2D { collider = collider, distance = t, point = origin + unit * t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders().FirstOrDefault(c => InMask(c, layerMask) && c.OverlapsCircle(point, radius));

        // One fixed step: bodies move, then the overlapping pairs get their messages.
        internal static void Step(float step)
        {
            foreach (Rigidbody2D body in Host.Live<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * step);
            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = now;
            foreach ((Collider2D a, Collider2D b) in before)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) Both(a, b, "OnTriggerExit2D");
            foreach ((Collider2D a, Collider2D b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                bool was = before.Contains((a, b));
                if (trigger) Both(a, b, was ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else if (!was) Both(a, b, "OnCollisionEnter2D");
            }
        }

        static void Both(Collider2D a, Collider2D b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }

        // To the scripts on the collider's object and on the object of its rigidbody.
        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (!self || !self.gameObject.activeInHierarchy) return;
            object argument = message.StartsWith("OnCollision") ? new Collision2D { collider = other } : (object)other;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject target in targets)
                foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToArray())
                    Host.Call(script, message, argument);
        }
    }
}
