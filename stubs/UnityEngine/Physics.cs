// Stands in for the Unity engine, which is not rebuilt: 2D physics with axis-aligned boxes only,
// no rotation, no friction, mass 1.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Rigidbody2D.Cast sweeps every collider attached to the body, while this stub sweeps
    /// only the first one GetComponent finds.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        internal virtual Vector2 Size => Vector2.zero;

        internal Vector2 Min => (Vector2)transform.position - Size / 2;

        internal Vector2 Max => (Vector2)transform.position + Size / 2;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size => size;
    }

    // Taken as a box of side twice the radius.
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Size => new Vector2(2 * radius, 2 * radius);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }

        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    // A default filter passes every layer.
    public struct ContactFilter2D
    {
        bool useLayerMask;
        int layerMask;

        public void SetLayerMask(LayerMask layerMask)
        {
            useLayerMask = true;
            this.layerMask = layerMask;
        }

        internal bool Passes(int layer)
        {
            return !useLayerMask || (layerMask & (1 << layer)) != 0;
        }
    }

    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];
        int value;

        static LayerMask()
        {
            names[0] = "Default";
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }

        // Sweeps the body's box along the direction against the non-trigger colliders of other
        // objects that pass the filter; hits sorted by distance.
        public int Cast(Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
        {
            Collider2D own = GetComponent<Collider2D>();
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D other in Physics2D.Colliders())
            {
                if (other.gameObject == gameObject || other.isTrigger || !contactFilter.Passes(other.gameObject.layer))
                {
                    continue;
                }
                if (Physics2D.Overlap(own, other))
                {
                    hits.Add(new RaycastHit2D { collider = other, normal = -dir, distance = 0 });
                    continue;
                }
                // The centre's ray against the other box grown by this box's half size.
                Vector2 half = own.Size / 2, low = other.Min - half, high = other.Max + half, centre = own.transform.position;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 2; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-6f)
                    {
                        // Moving along a face that the box only touches is no hit.
                        if (centre[i] <= low[i] + Physics2D.Skin || centre[i] >= high[i] - Physics2D.Skin)
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float near = (low[i] - centre[i]) / dir[i], far = (high[i] - centre[i]) / dir[i];
                    if (near > far)
                    {
                        (near, far) = (far, near);
                    }
                    if (near > enter)
                    {
                        enter = near;
                        axis = i;
                    }
                    exit = Math.Min(exit, far);
                }
                if (axis < 0 || enter > exit - Physics2D.Skin || enter < -Physics2D.Skin || enter > distance)
                {
                    continue;
                }
                Vector2 normal = Vector2.zero;
                normal[axis] = -Math.Sign(dir[axis]);
                hits.Add(new RaycastHit2D { collider = other, normal = normal, distance = Math.Max(0, enter) });
            }
            int count = Math.Min(hits.Count, results.Length);
            hits.OrderBy(hit => hit.distance).Take(count).ToArray().CopyTo(results, 0);
            return count;
        }

        // Moves along one axis, stopped at the first collider it would enter.
        internal void Move(int axis, float delta)
        {
            Collider2D own = GetComponent<Collider2D>();
            if (delta == 0 || own == null)
            {
                return;
            }
            float allowed = delta;
            int across = 1 - axis;
            foreach (Collider2D other in Physics2D.Colliders())
            {
                if (other.gameObject == gameObject || other.isTrigger || !Physics2D.Collide(gameObject.layer, other.gameObject.layer)
                    || Physics2D.Overlap(own, other)
                    || own.Min[across] >= other.Max[across] - Physics2D.Skin || own.Max[across] <= other.Min[across] + Physics2D.Skin)
                {
                    continue;
                }
                if (delta > 0 && other.Min[axis] >= own.Max[axis] - Physics2D.Skin)
                {
                    allowed = Math.Min(allowed, other.Min[axis] - own.Max[axis]);
                }
                else if (delta < 0 && other.Max[axis] <= own.Min[axis] + Physics2D.Skin)
                {
                    allowed = Math.Max(allowed, other.Max[axis] - own.Min[axis]);
                }
            }
            Vector2 step = Vector2.zero;
            step[axis] = allowed;
            transform.position = transform.position + (Vector3)step;
            if (allowed != delta)
            {
                velocity[axis] = 0;
            }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        // Overlaps and gaps smaller than this count as touching.
        internal const float Skin = 1e-3f;
        static readonly int[] masks = Enumerable.Repeat(-1, 32).ToArray();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static int GetLayerCollisionMask(int layer)
        {
            return masks[layer];
        }

        /// <summary>
        /// Unity's IgnoreLayerCollision also takes a flag that can switch a pair of layers back on,
        /// while this stub can only clear bits in the mask.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            masks[layer1] &= ~(1 << layer2);
            masks[layer2] &= ~(1 << layer1);
        }

        internal static bool Collide(int layer1, int layer2)
        {
            return (masks[layer1] & (1 << layer2)) != 0;
        }

        internal static List<Collider2D> Colliders()
        {
            return Host.components.OfType<Collider2D>().Where(c => c.gameObject.activeInHierarchy).ToList();
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            return a.Min.x < b.Max.x - Skin && a.Max.x > b.Min.x + Skin && a.Min.y < b.Max.y - Skin && a.Max.y > b.Min.y + Skin;
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            return a.Min.x <= b.Max.x + Skin && a.Max.x >= b.Min.x - Skin && a.Min.y <= b.Max.y + Skin && a.Max.y >= b.Min.y - Skin;
        }

        // Gravity and moves for every body, then the messages of contacts that began.
        internal static void Step(float step)
        {
            foreach (Rigidbody2D body in Host.components.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToArray())
            {
                // Only gravity.y is applied and gravity.x is ignored. Unity applies the whole
                // vector, scaled by each body's gravityScale.
                body.velocity.y += gravity.y * step;
                body.Move(0, body.velocity.x * step);
                body.Move(1, body.velocity.y * step);
            }
            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.attachedRigidbody != null || b.attachedRigidbody != null)
                        && Collide(a.gameObject.layer, b.gameObject.layer) && Touch(a, b))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            began.Add((a, b));
                        }
                    }
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    Host.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Host.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Host.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }
    }
}
