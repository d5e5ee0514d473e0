// Stand-in for the Unity engine (UnityEngine): 2D bodies and colliders, one plain physics step, and linecasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;
        internal Vector2 force;
        internal float torque;

        /// <summary>A force over the next step.</summary>
        public void AddForce(Vector2 f)
        {
            force += f;
        }

        public void AddTorque(float t)
        {
            torque += t;
        }

        public void MoveRotation(float angle)
        {
            // Sets the rotation at once, unlike Unity, which applies MoveRotation during the next
            // physics step.
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    /// <summary>
    /// Empty in this stub: it holds no bodies together, unlike Unity, where a hinge joint pins its
    /// body to another body or to a point in the world.
    /// </summary>
    public class HingeJoint2D : Behaviour
    {
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The nearest body on this object or its parents.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>The world bounds: lowest and highest corner.</summary>
        internal abstract (Vector2 min, Vector2 max) Bounds();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector2 min, Vector2 max) Bounds()
        {
            var corners = new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, -1), new Vector2(1, 1) }
                .Select(c => (Vector2)transform.TransformPoint(offset + new Vector2(c.x * size.x, c.y * size.y) / 2)).ToList();
            return (new Vector2(corners.Min(c => c.x), corners.Min(c => c.y)), new Vector2(corners.Max(c => c.x), corners.Max(c => c.y)));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override (Vector2 min, Vector2 max) Bounds()
        {
            Vector2 center = transform.TransformPoint(offset);
            return (center - new Vector2(radius, radius), center + new Vector2(radius, radius));
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        /// <summary>The other body's object, or the other collider's where it has none.</summary>
        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Each collider that the segment crosses, nearest first.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            return Engine.Live<Collider2D>().Where(c => c.enabled).Select(c => (c, t: Crossing(c.Bounds(), start, end)))
                .Where(h => h.t >= 0).OrderBy(h => h.t).Select(h => new RaycastHit2D { collider = h.c }).ToArray();
        }

        /// <summary>Where along the segment, from 0 to 1, it enters the bounds; -1 where it misses them.</summary>
        static float Crossing((Vector2 min, Vector2 max) bounds, Vector2 start, Vector2 end)
        {
            float enter = 0, leave = 1;
            for (int axis = 0; axis < 2; axis++)
            {
                float from = axis == 0 ? start.x : start.y, along = axis == 0 ? end.x - start.x : end.y - start.y;
                float low = axis == 0 ? bounds.min.x : bounds.min.y, high = axis == 0 ? bounds.max.x : bounds.max.y;
                if (Math.Abs(along) < 1e-9f)
                {
                    if (from < low || from > high)
                    {
                        return -1;
                    }
                    continue;
                }
                float a = (low - from) / along, b = (high - from) / along;
                enter = Math.Max(enter, Math.Min(a, b));
                leave = Math.Min(leave, Math.Max(a, b));
                if (enter > leave)
                {
                    return -1;
                }
            }
            return enter;
        }

        static bool Moving(Collider2D c) => c.attachedRigidbody is Rigidbody2D body && !body.isKinematic;

        /// <summary>Moves the bodies, then sends the messages of the colliders whose bounds stop, then of those that start, to overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in Engine.Live<Rigidbody2D>().ToList())
            {
                if (!body.isKinematic)
                {
                    body.velocity += (new Vector2(0, -9.81f * body.gravityScale) + body.force / body.mass) * dt;
                    body.angularVelocity += body.torque / body.mass * dt;
                    body.transform.position += (Vector3)(body.velocity * dt);
                    body.transform.rotation = Quaternion.Euler(0, 0, body.angularVelocity * dt) * body.transform.rotation;
                }
                body.force = new Vector2(0, 0);
                body.torque = 0;
            }
            var colliders = Engine.Live<Collider2D>().Where(c => c.enabled).Select(c => (c, bounds: c.Bounds())).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, p) = colliders[i];
                    var (b, q) = colliders[j];
                    // Overlap is tested on axis-aligned bounds, so a circle counts as its square
                    // and a turned box as its enclosing box, and overlapping bodies are never
                    // pushed apart; Unity tests the true shapes and resolves contacts.
                    if (p.min.x <= q.max.x && q.min.x <= p.max.x && p.min.y <= q.max.y && q.min.y <= p.max.y)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair)).ToList())
            {
                if (a && b && (a.isTrigger || b.isTrigger))
                {
                    Send(a, "OnTriggerExit2D", b);
                    Send(b, "OnTriggerExit2D", a);
                }
            }
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                // Trigger messages go out even where neither collider has a body, and two
                // colliders on the same body are paired too, unlike Unity; no Stay messages and no
                // OnCollisionExit2D are sent, though Unity sends them.
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else if (Moving(a) || Moving(b))
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D(Owner(b)));
                    Send(b, "OnCollisionEnter2D", new Collision2D(Owner(a)));
                }
            }
            touching = now;
        }

        static GameObject Owner(Collider2D c) => c.attachedRigidbody is Rigidbody2D body ? body.gameObject : c.gameObject;

        /// <summary>To the collider's object and to its body's object.</summary>
        static void Send(Collider2D collider, string message, object other)
        {
            if (!collider)
            {
                return;
            }
            var targets = new[] { collider.gameObject, Owner(collider) }.Distinct();
            foreach (var script in targets.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
            {
                if (Engine.Runs(script))
                {
                    Engine.Message(script, message, other);
                }
            }
        }
    }
}
