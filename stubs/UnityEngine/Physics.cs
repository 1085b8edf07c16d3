// Stand-in for Unity's 2D physics: bodies with gravity, drag and forces, circle and upright box
// colliders, contact messages, static ground that bodies rest on, and raycasts. No joints and no
// rotation solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1;
        public Vector2 velocity;
        public float angularVelocity;
        private bool kinematic;

        // A body made kinematic stops; from then on it moves only with its transform.
        public bool isKinematic
        {
            get => kinematic;
            set
            {
                kinematic = value;
                if (value)
                {
                    velocity = Vector2.zero;
                    angularVelocity = 0;
                }
            }
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        public void AddForce(Vector2 force)
        {
            if (!isKinematic)
            {
                velocity += force / mass * Time.fixedDeltaTime;
            }
        }

        /// <summary>
        /// The position is dropped, so no torque results; in Unity a force applied away from the
        /// centre of mass also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) => AddForce(force);

        public void AddTorque(float torque)
        {
            if (!isKinematic)
            {
                // The change is divided by mass; Unity divides torque by the body's rotational
                // inertia instead.
                angularVelocity += torque / mass * Time.fixedDeltaTime;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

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
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        private struct Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Vector2 center, half;
            public float radius;
            public bool circle, dynamic;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hit = new RaycastHit2D { distance = float.MaxValue };
            foreach (Shape s in Shapes().Where(s => (1 << s.collider.gameObject.layer & layerMask) != 0))
            {
                float t = s.circle ? RayCircle(origin - s.center, dir, s.radius) : RayBox(origin - s.center, dir, s.half);
                if (t >= 0 && t <= distance && t < hit.distance)
                {
                    hit = new RaycastHit2D { collider = s.collider, point = origin + dir * t, distance = t };
                }
            }
            return hit.collider == null ? default : hit;
        }

        internal static void Step()
        {
            var bodies = Engine.Objects().SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(b => !b.isKinematic && !b.destroyed);
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in bodies.ToArray())
            {
                body.velocity = (body.velocity + gravity * body.gravityScale * dt) * (1 / (1 + body.drag * dt));
                body.angularVelocity *= 1 / (1 + body.angularDrag * dt);
                body.position += body.velocity * dt;
                if (body.angularVelocity != 0)
                {
                    body.rotation += body.angularVelocity * dt;
                }
            }

            Shape[] shapes = Shapes().ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var events = new List<Action>();
            for (int i = 0; i < shapes.Length; i++)
            {
                for (int j = i + 1; j < shapes.Length; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if ((!a.dynamic && !b.dynamic) || (a.body != null && a.body == b.body) || ignored.Contains((a.collider, b.collider)))
                    {
                        continue;
                    }
                    if (!Overlap(a, b, out Vector2 normal, out float depth))
                    {
                        continue;
                    }
                    now.Add((a.collider, b.collider));
                    bool solid = !a.collider.isTrigger && !b.collider.isTrigger;
                    // Only a dynamic body meeting a collider that has no Rigidbody2D is pushed
                    // out; two dynamic bodies pass through each other here, while Unity resolves
                    // contacts between them.
                    if (solid && a.body == null && b.dynamic)
                    {
                        Separate(b.body, -normal, depth);
                    }
                    else if (solid && b.body == null && a.dynamic)
                    {
                        Separate(a.body, normal, depth);
                    }
                    // A pair already touching gets no further message, and none is sent when it
                    // parts: this stub raises only the Enter messages, while Unity also sends the
                    // Stay and Exit ones.
                    if (touching.Contains((a.collider, b.collider)))
                    {
                        continue;
                    }
                    if (!solid)
                    {
                        events.Add(() => Send(a.collider.gameObject, "OnTriggerEnter2D", b.collider));
                        events.Add(() => Send(b.collider.gameObject, "OnTriggerEnter2D", a.collider));
                        continue;
                    }
                    Vector2 point = a.center - normal * (Extent(a, normal) - depth / 2);
                    events.Add(() => Send(a.collider.gameObject, "OnCollisionEnter2D", Contact(b, point, normal)));
                    events.Add(() => Send(b.collider.gameObject, "OnCollisionEnter2D", Contact(a, point, -normal)));
                }
            }
            touching = now;
            foreach (Action e in events)
            {
                e();
            }
        }

        private static IEnumerable<Shape> Shapes()
        {
            foreach (Collider2D c in Engine.Objects().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed))
            {
                Vector3 scale = c.transform.lossyScale;
                Rigidbody2D body = c.attachedRigidbody;
                var shape = new Shape { collider = c, body = body, center = c.transform.position, dynamic = body != null && !body.isKinematic };
                if (c is CircleCollider2D circle)
                {
                    shape.circle = true;
                    shape.radius = circle.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
                }
                else if (c is BoxCollider2D box)
                {
                    // The half extents ignore the object's rotation, so a box stays upright here,
                    // whereas Unity's BoxCollider2D turns with its object.
                    shape.half = new Vector2(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y)) / 2;
                }
                yield return shape;
            }
        }

        private static void Send(GameObject target, string message, object argument)
        {
            if (!target.activeInHierarchy)
            {
                return;
            }
            // Disabled scripts get nothing here; Unity still delivers collision and trigger
            // messages to disabled MonoBehaviours.
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().Where(m => m.enabled && m.awoken).ToArray())
            {
                mb.Send(message, argument);
            }
        }

        private static Collision2D Contact(Shape other, Vector2 point, Vector2 normal) => new Collision2D
        {
            gameObject = other.collider.gameObject,
            collider = other.collider,
            rigidbody = other.body,
            contacts = new[] { new ContactPoint2D { point = point, normal = normal } }
        };

        private static void Separate(Rigidbody2D body, Vector2 normal, float depth)
        {
            body.position += normal * depth;
            float into = Vector2.Dot(body.velocity, normal);
            if (into < 0)
            {
                body.velocity -= normal * into;
            }
        }

        private static float Extent(Shape s, Vector2 n) => s.circle ? s.radius : Math.Abs(n.x) * s.half.x + Math.Abs(n.y) * s.half.y;

        // The normal points from b toward a.
        private static bool Overlap(Shape a, Shape b, out Vector2 normal, out float depth)
        {
            normal = Vector2.up;
            depth = 0;
            Vector2 d = a.center - b.center;
            if (a.circle && b.circle)
            {
                float dist = d.magnitude;
                depth = a.radius + b.radius - dist;
                normal = dist > 1e-5f ? d / dist : Vector2.up;
                return depth > 0;
            }
            if (!a.circle && !b.circle)
            {
                float px = a.half.x + b.half.x - Math.Abs(d.x), py = a.half.y + b.half.y - Math.Abs(d.y);
                if (px <= 0 || py <= 0)
                {
                    return false;
                }
                normal = px < py ? new Vector2(Math.Sign(d.x) == 0 ? 1 : Math.Sign(d.x), 0) : new Vector2(0, Math.Sign(d.y) == 0 ? 1 : Math.Sign(d.y));
                depth = Math.Min(px, py);
                return true;
            }
            if (!a.circle)
            {
                bool hit = Overlap(b, a, out normal, out depth);
                normal = -normal;
                return hit;
            }
            Vector2 closest = new Vector2(Math.Clamp(d.x, -b.half.x, b.half.x), Math.Clamp(d.y, -b.half.y, b.half.y));
            Vector2 away = d - closest;
            if (away.magnitude > 1e-5f)
            {
                depth = a.radius - away.magnitude;
                normal = away.normalized;
                return depth > 0;
            }
            float ox = b.half.x - Math.Abs(d.x), oy = b.half.y - Math.Abs(d.y);
            normal = ox < oy ? new Vector2(d.x < 0 ? -1 : 1, 0) : new Vector2(0, d.y < 0 ? -1 : 1);
            depth = a.radius + Math.Min(ox, oy);
            return true;
        }

        private static float RayCircle(Vector2 m, Vector2 dir, float r)
        {
            float b = Vector2.Dot(m, dir), c = Vector2.Dot(m, m) - r * r;
            if (c <= 0)
            {
                return 0;
            }
            float disc = b * b - c;
            return disc < 0 || b > 0 ? -1 : -b - (float)Math.Sqrt(disc);
        }

        private static float RayBox(Vector2 m, Vector2 dir, Vector2 half)
        {
            float near = float.MinValue, far = float.MaxValue;
            float[] o = { m.x, m.y }, v = { dir.x, dir.y }, h = { half.x, half.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(v[i]) < 1e-6f)
                {
                    if (Math.Abs(o[i]) > h[i])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (-h[i] - o[i]) / v[i], t2 = (h[i] - o[i]) / v[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far || far < 0 ? -1 : Math.Max(near, 0);
        }
    }
}
