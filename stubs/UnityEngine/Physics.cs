// Stand-in for the Unity engine: plain 2D physics, gravity, box overlaps and raycasts, no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        // A force over one 0.02 s step on a mass of 1.
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public Bounds bounds
        {
            get
            {
                Vector3 center = transform.position + (Vector3)offset, half = (Vector3)size * 0.5f;
                return new Bounds { min = center - half, max = center + half };
            }
        }
    }

    public struct Bounds
    {
        public Vector3 min, max;

        public Vector3 center => (min + max) * 0.5f;

        /// <summary>
        /// Only x and y are compared here, so z is ignored, unlike Unity's Bounds.Contains, which
        /// checks all three axes.
        /// </summary>
        public bool Contains(Vector3 point) => point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;

        internal bool Overlaps(Bounds other) => min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // The nearest solid collider along the ray, leaving out the one that holds its origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            foreach (BoxCollider2D collider in Host.Live().OfType<BoxCollider2D>())
            {
                Bounds box = collider.bounds;
                float near = 0, far = distance;
                // Trigger colliders are always skipped, unlike Unity, where raycasts hit triggers
                // by default.
                if (collider.isTrigger || box.Contains(origin)
                    || !Slab(origin.x, direction.x, box.min.x, box.max.x, ref near, ref far)
                    || !Slab(origin.y, direction.y, box.min.y, box.max.y, ref near, ref far))
                    continue;
                if (!hit || near < hit.distance)
                    hit = new RaycastHit2D { collider = collider, distance = near };
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        internal static void Reset() => touching.Clear();

        // Moves the bodies, then tells both sides of each contact that began this step.
        internal static void Step(List<Component> live)
        {
            foreach (Rigidbody2D body in live.OfType<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            var colliders = live.OfType<BoxCollider2D>().ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.bounds.Overlaps(b.bounds))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    // Unlike Unity, this stub sends these messages without needing a Rigidbody2D
                    // on either side, and it only sends the Enter messages, with no Stay or Exit.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Host.Broadcast(a, "OnTriggerEnter2D", b);
                        Host.Broadcast(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Host.Broadcast(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Host.Broadcast(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            touching = now;
        }
    }
}
