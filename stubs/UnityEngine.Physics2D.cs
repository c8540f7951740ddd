// Stand-in for the Unity engine's 2D physics, plain: bodies move by their velocity, and two circles
// that come to overlap each get OnCollisionEnter2D once. No gravity, walls or bounce.
// Written from the scripts' calls; not the engine's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public bool simulated = true;

        /// <summary>Force mode adds force x 0.02 / mass to the velocity, as one physics step would.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force * Engine.FrameTime / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Looks only on this collider's own object. In Unity, a collider with no body of its own
        /// uses the Rigidbody2D on its nearest parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    static class Physics2D
    {
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly List<CircleCollider2D> circles = new List<CircleCollider2D>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        internal static void Register(Component c)
        {
            if (c is Rigidbody2D body) bodies.Add(body);
            if (c is CircleCollider2D circle) circles.Add(circle);
        }

        internal static void Prune()
        {
            bodies.RemoveAll(b => b.destroyed);
            circles.RemoveAll(c => c.destroyed);
        }

        internal static void Clear()
        {
            bodies.Clear();
            circles.Clear();
            touching.Clear();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in bodies.ToArray())
                if (Live(body) && body.simulated) body.transform.position += (Vector3)(body.velocity * dt);
            // Circles with no Rigidbody2D still take part, so two bodiless circles get
            // OnCollisionEnter2D. In Unity, at least one of the pair needs a Rigidbody2D for a
            // collision message.
            List<CircleCollider2D> live = circles.FindAll(c => Live(c) && c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.simulated));
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            List<(CircleCollider2D, CircleCollider2D)> entered = new List<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    CircleCollider2D a = live[i], b = live[j];
                    if (a.go == b.go || Vector2.Distance(a.transform.position, b.transform.position) >= Radius(a) + Radius(b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach ((CircleCollider2D a, CircleCollider2D b) in entered)
            {
                Vector2 pa = a.transform.position, pb = b.transform.position;
                float ra = Radius(a), rb = Radius(b);
                Vector2 point = pa + (pb - pa) * (ra / (ra + rb));
                Engine.SendCollision(a.go, Hit(b, point));
                Engine.SendCollision(b.go, Hit(a, point));
            }
        }

        static Collision2D Hit(CircleCollider2D other, Vector2 point)
        {
            return new Collision2D { gameObject = other.go, collider = other, rigidbody = other.attachedRigidbody, contacts = new[] { new ContactPoint2D { point = point } } };
        }

        static float Radius(CircleCollider2D c)
        {
            Vector3 s = c.transform.lossyScale;
            return c.radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
        }

        static bool Live(Component c) { return !c.destroyed && c.go.activeInHierarchy; }
    }
}
