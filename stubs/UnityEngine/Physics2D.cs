// Stand-in for the Unity engine's 2D physics, kept plain: bodies fall and move by their velocity,
// land on solid colliders that have no body, and colliders that start to overlap get
// OnTriggerEnter2D or OnCollisionEnter2D. Colliders are boxes; a circle is taken as its square.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 half => default;
        internal Vector2 center => (Vector2)transform.position + offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 half => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 half => new Vector2(radius, radius);
    }

    public class Collision2D
    {
        /// <summary>
        /// Only the other object is carried here, unlike Unity's Collision2D, which also gives
        /// contacts, relative velocity and both colliders.
        /// </summary>
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        // Boxes that only touch, as a body set on top of the ground does, do not overlap.
        const float Margin = 0.001f;

        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The first enabled collider on a layer of the mask whose box meets the circle's.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(c, point, new Vector2(radius, radius), 0f));

        static Collider2D[] Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

        static bool HasBody(Collider2D c) => c.GetComponent<Rigidbody2D>() != null;

        static bool Overlap(Collider2D c, Vector2 center, Vector2 half, float margin)
        {
            Vector2 d = c.center - center, h = c.half + half;
            return Mathf.Abs(d.x) < h.x - margin && Mathf.Abs(d.y) < h.y - margin;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            Collider2D[] all = Colliders();
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                rb.velocity += gravity * (rb.gravityScale * dt);
                rb.transform.position += (Vector3)(rb.velocity * dt);
                foreach (Collider2D c in all.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
                {
                    foreach (Collider2D ground in all.Where(g => !g.isTrigger && !HasBody(g) && Overlap(c, g.center, g.half, Margin)))
                    {
                        rb.transform.position += Vector3.up * (ground.center.y + ground.half.y - c.center.y + c.half.y);
                        rb.velocity.y = 0;
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var triggers = new List<(Collider2D, Collider2D)>();
            var collisions = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(HasBody(a) || HasBody(b)) || !Overlap(a, b.center, b.half, Margin))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        (a.isTrigger || b.isTrigger ? triggers : collisions).Add((a, b));
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in triggers)
            {
                Tell(a, b, "OnTriggerEnter2D", b);
                Tell(b, a, "OnTriggerEnter2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in collisions)
            {
                Tell(a, b, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                Tell(b, a, "OnCollisionEnter2D", new Collision2D(a.gameObject));
            }
        }

        // A collider disabled earlier in the step gets no message.
        static void Tell(Collider2D to, Collider2D other, string message, object arg)
        {
            if (to.enabled && other.enabled && to.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
                Engine.SendAll(to.gameObject, message, arg);
        }
    }
}
