// Part of the plain Unity stand-in (see README): 2D colliders, ray casts, bodies, trigger and
// collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D body => GetComponentInParent<Rigidbody2D>();

        // The shape in the world: centre, unit axes and half sizes (a circle uses radius only).
        internal Vector2 center, axisX, axisY, half;
        internal float radius2D;

        internal void Place()
        {
            Vector3 scale = transform.lossyScale;
            center = transform.position + transform.rotation * Vector3.Scale(scale, offset);
            Vector2 r = ((Vector2)transform.right).normalized;
            axisX = r.sqrMagnitude > 0 ? r : new Vector2(1, 0);
            axisY = new Vector2(-axisX.y, axisX.x);
            Shape(Math.Abs(scale.x), Math.Abs(scale.y));
        }

        internal abstract void Shape(float sx, float sy);
        internal abstract bool Contains(Vector2 p);
        internal abstract bool Cast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal);

        internal Vector2 Local(Vector2 p) => new Vector2(Vector2.Dot(p - center, axisX), Vector2.Dot(p - center, axisY));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override void Shape(float sx, float sy) { half = new Vector2(size.x * sx / 2, size.y * sy / 2); radius2D = -1; }

        internal override bool Contains(Vector2 p)
        {
            Vector2 l = Local(p);
            return Math.Abs(l.x) < half.x && Math.Abs(l.y) < half.y;
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
        {
            Vector2 o = Local(origin), d = new Vector2(Vector2.Dot(dir, axisX), Vector2.Dot(dir, axisY));
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            normal = Vector2.zero; distance = 0;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, h = i == 0 ? half.x : half.y;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (Math.Abs(oi) > h) return false;
                    continue;
                }
                float t1 = (-h - oi) / di, t2 = (h - oi) / di;
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    normal = (i == 0 ? axisX : axisY) * -Math.Sign(di);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void Shape(float sx, float sy) { radius2D = radius * Math.Max(sx, sy); half = new Vector2(radius2D, radius2D); }

        internal override bool Contains(Vector2 p) => (p - center).sqrMagnitude < radius2D * radius2D;

        internal override bool Cast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
        {
            Vector2 m = origin - center;
            float b = Vector2.Dot(m, dir), disc = b * b - (m.sqrMagnitude - radius2D * radius2D);
            distance = disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            normal = (origin + dir * distance - center).normalized;
            return distance >= 0;
        }
    }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1, drag;
        public RigidbodyConstraints2D constraints;
        internal Vector2 force;

        /// <summary>
        /// This stub takes no ForceMode2D argument and always adds the force to be applied over the
        /// next step, unlike Unity, which can also apply an impulse.
        /// </summary>
        public void AddForce(Vector2 f) => force += f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Gravity is a fixed downward constant in this stub, unlike Unity, where Physics2D.gravity
        /// is a settable vector.
        /// </summary>
        const float gravityY = -9.81f;
        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            var list = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            foreach (Collider2D c in list) c.Place();
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var best = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            if (dir.sqrMagnitude == 0) return best;
            best.distance = distance;
            foreach (Collider2D c in Colliders())
            {
                // A collider that contains the ray's origin is skipped in this stub, unlike Unity,
                // which by default reports it as hit at distance 0.
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(origin)) continue;
                if (c.Cast(origin, dir, out float d, out Vector2 n) && d <= best.distance)
                    best = new RaycastHit2D { collider = c, distance = d, normal = n, point = origin + dir * d };
            }
            if (best.collider is null) best.distance = 0;
            return best;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.radius2D >= 0 && b.radius2D >= 0) return (a.center - b.center).sqrMagnitude < (a.radius2D + b.radius2D) * (a.radius2D + b.radius2D);
            if (a.radius2D >= 0) return Overlap(b, a);
            if (b.radius2D >= 0)
            {
                Vector2 l = a.Local(b.center);
                var closest = new Vector2(Mathf.Clamp(l.x, -a.half.x, a.half.x), Mathf.Clamp(l.y, -a.half.y, a.half.y));
                return (l - closest).sqrMagnitude < b.radius2D * b.radius2D;
            }
            foreach (Vector2 n in new[] { a.axisX, a.axisY, b.axisX, b.axisY })
            {
                float ra = a.half.x * Math.Abs(Vector2.Dot(a.axisX, n)) + a.half.y * Math.Abs(Vector2.Dot(a.axisY, n));
                float rb = b.half.x * Math.Abs(Vector2.Dot(b.axisX, n)) + b.half.y * Math.Abs(Vector2.Dot(b.axisY, n));
                if (Math.Abs(Vector2.Dot(b.center - a.center, n)) >= ra + rb) return false;
            }
            return true;
        }

        internal static void Clear() { triggers.Clear(); contacts.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                rb.velocity += (new Vector2(0, gravityY * rb.gravityScale) + rb.force / rb.mass) * dt;
                rb.force = Vector2.zero;
                rb.velocity *= 1 / (1 + rb.drag * dt);
                // Only FreezePositionX is honoured, because bodies here never rotate, unlike
                // Unity, which also applies FreezeRotation.
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0;
                if (rb.velocity.sqrMagnitude == 0) continue;
                Vector3 before = rb.transform.position;
                rb.transform.position = before + (Vector3)(rb.velocity * dt);
                List<Collider2D> all = Colliders();
                var hits = (from own in all where !own.isTrigger && own.body == rb
                            from other in all where !other.isTrigger && other.body != rb && Overlap(own, other)
                            select (own, other)).ToList();
                if (hits.Count == 0)
                {
                    // Contacts are dropped without sending OnCollisionExit2D, and
                    // OnCollisionStay2D is never sent, unlike Unity, which sends both.
                    contacts.RemoveWhere(p => p.Item1.body == rb);
                    continue;
                }
                // The body stops where it would have entered the other collider.
                rb.transform.position = before;
                Vector2 v = rb.velocity;
                // The whole velocity is cleared, so a body touching the ground cannot slide along
                // it, unlike Unity, which removes only the part that moves into the contact.
                rb.velocity = Vector2.zero;
                foreach (var (own, other) in hits.Where(h => contacts.Add(h)))
                {
                    Vector2 rel = v - (other.body?.velocity ?? Vector2.zero);
                    Engine.SendAll(own.gameObject, "OnCollisionEnter2D", new Collision2D { collider = other, relativeVelocity = rel });
                    Engine.SendAll(other.gameObject, "OnCollisionEnter2D", new Collision2D { collider = own, relativeVelocity = -rel });
                }
            }

            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ba = a.body, bb = b.body;
                    if (ba is null && bb is null || ba == bb || !Overlap(a, b)) continue;
                    now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var (a, b) in now)
            {
                string message = triggers.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Engine.SendAll(a.gameObject, message, b);
                Engine.SendAll(b.gameObject, message, a);
            }
            foreach (var (a, b) in triggers.Where(p => !now.Contains(p)))
            {
                if (!a.gameObject.destroyed) Engine.SendAll(a.gameObject, "OnTriggerExit2D", b);
                if (!b.gameObject.destroyed) Engine.SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
            triggers = now;
        }
    }
}
