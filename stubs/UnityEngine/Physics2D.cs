// Stand-in for the Unity engine's 2D physics: Rigidbody2D (gravity, impulses), box colliders, landing on static colliders, trigger messages and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse = 1
    }

    /// <summary>
    /// A bit mask of layers (layer n is bit 1 &lt;&lt; n).
    /// </summary>
    public struct LayerMask
    {
        private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }

    /// <summary>
    /// A dynamic body: gravity pulls it each frame and it moves by its velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        /// <summary>
        /// An impulse changes the velocity at once (the mass is 1).
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    /// <summary>
    /// A collider belongs to the first Rigidbody2D on its object or a parent (none: static).
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (!(body is null))
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal abstract Vector2 Size { get; }

        /// <summary>
        /// The world box: around the world position, size times the absolute scale.
        /// </summary>
        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale, p = transform.position;
            var center = new Vector2(p.x, p.y);
            var half = new Vector2(Size.x * Math.Abs(scale.x) / 2f, Size.y * Math.Abs(scale.y) / 2f);
            min = center - half;
            max = center + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 Size => size;
    }

    /// <summary>
    /// The physics step run each frame before Update (not while scaled time stands still): bodies
    /// fall and move; a body's solid collider coming down onto a static solid collider lands on
    /// top of it. Trigger pairs get OnTriggerEnter2D on the first overlapping frame,
    /// OnTriggerStay2D on every overlapping frame and OnTriggerExit2D when they part or one is
    /// gone. A pair needs a trigger, a body on at least one side, and two different bodies.
    /// </summary>
    public static class Physics2D
    {
        private const float Epsilon = 1e-4f;

        private static readonly Vector2 Gravity = new Vector2(0f, -9.81f);

        private static Dictionary<long, Collider2D[]> s_Touching = new Dictionary<long, Collider2D[]>();

        internal static void Clear() => s_Touching.Clear();

        internal static void Simulate(float dt)
        {
            if (dt <= 0f)
            {
                return;
            }

            var colliders = new List<Collider2D>();
            var owners = new List<Rigidbody2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject go in EngineHost.sceneObjects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider2D col && col.enabled)
                        {
                            colliders.Add(col);
                            owners.Add(col.attachedRigidbody);
                        }
                        else if (c is Rigidbody2D body)
                        {
                            bodies.Add(body);
                        }
                    }
                }
            }

            foreach (Rigidbody2D body in bodies)
            {
                Move(body, dt, colliders, owners);
            }

            var now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (owners[i] != null || owners[j] != null)
                        && !ReferenceEquals(owners[i], owners[j]) && Overlap(a, b))
                    {
                        int x = a.GetInstanceID(), y = b.GetInstanceID();
                        now[((long)Math.Min(x, y) << 32) | (uint)Math.Max(x, y)] = new[] { a, b };
                    }
                }
            }

            foreach (KeyValuePair<long, Collider2D[]> pair in s_Touching)
            {
                if (!now.ContainsKey(pair.Key))
                {
                    Send(pair.Value, "OnTriggerExit2D");
                }
            }
            foreach (KeyValuePair<long, Collider2D[]> pair in now)
            {
                if (!s_Touching.ContainsKey(pair.Key))
                {
                    Send(pair.Value, "OnTriggerEnter2D");
                }
                Send(pair.Value, "OnTriggerStay2D");
            }
            s_Touching = now;
        }

        private static void Move(Rigidbody2D body, float dt, List<Collider2D> colliders, List<Rigidbody2D> owners)
        {
            Vector2 v = body.velocity + Gravity * dt;

            var own = new List<Collider2D>();
            var bottoms = new List<float>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (ReferenceEquals(owners[i], body) && !colliders[i].isTrigger)
                {
                    colliders[i].GetBox(out Vector2 min, out Vector2 max);
                    own.Add(colliders[i]);
                    bottoms.Add(min.y);
                }
            }

            Transform t = body.transform;
            t.position += new Vector3(v.x * dt, v.y * dt, 0f);
            for (int k = 0; k < own.Count && v.y <= 0f; k++)
            {
                for (int i = 0; i < colliders.Count; i++)
                {
                    if (owners[i] == null && !colliders[i].isTrigger && Overlap(own[k], colliders[i]))
                    {
                        own[k].GetBox(out Vector2 min, out Vector2 max);
                        colliders[i].GetBox(out Vector2 groundMin, out Vector2 groundMax);
                        if (bottoms[k] >= groundMax.y - 0.01f)
                        {
                            t.position += new Vector3(0f, groundMax.y - min.y, 0f);
                            v.y = 0f;
                        }
                    }
                }
            }
            body.velocity = v;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            a.GetBox(out Vector2 aMin, out Vector2 aMax);
            b.GetBox(out Vector2 bMin, out Vector2 bMax);
            return aMin.x <= bMax.x + Epsilon && bMin.x <= aMax.x + Epsilon
                && aMin.y <= bMax.y + Epsilon && bMin.y <= aMax.y + Epsilon;
        }

        /// <summary>
        /// Each side's scripts get the message with the other collider; a side that is gone or
        /// inactive gets nothing.
        /// </summary>
        private static void Send(Collider2D[] pair, string message)
        {
            for (int side = 0; side < 2; side++)
            {
                GameObject go = pair[side].gameObject;
                if (!pair[side].destroyed && !go.destroyed && go.inScene && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour script && script.awoken && !script.destroyed)
                        {
                            EngineHost.Send(script, message, typeof(Collider2D), pair[1 - side]);
                        }
                    }
                }
            }
        }
    }
}
