// Stand-in for the Unity engine's 2D physics: bodies move by velocity and gravity, colliders are boxes
// and circles by their bounds, overlaps send the trigger and collision messages. Not the real solver.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    public sealed class Rigidbody2D : Component {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public void AddForce(Vector2 force) { velocity = velocity + force / mass * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger { get; set; }
        internal virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public sealed class BoxCollider2D : Collider2D {
        public Vector2 center { get; set; }
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Bounds bounds { get { return new Bounds(transform.position + (Vector3)center, size); } }
    }
    public sealed class CircleCollider2D : Collider2D {
        public Vector2 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds bounds { get { return new Bounds(transform.position + (Vector3)center, new Vector2(radius * 2, radius * 2)); } }
    }

    public class Collision2D {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> All() {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
        }
        static bool InMask(Collider2D c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
            var b = new Bounds(point, new Vector2(radius * 2, radius * 2));
            return All().FirstOrDefault(c => InMask(c, layerMask) && c.bounds.Intersects(b));
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            // Only 21 evenly spaced points along the ray are tested, so a collider thinner than
            // distance/20 can be missed. The result carries the collider alone, while Unity's
            // continuous ray also fills point, normal and distance.
            const int steps = 20;
            for (int i = 0; i <= steps; i++) {
                Vector2 p = origin + direction * (distance * i / steps);
                var b = new Bounds(p, Vector3.zero);
                Collider2D hit = All().FirstOrDefault(c => InMask(c, layerMask) && c.bounds.Intersects(b));
                if (hit) return new RaycastHit2D { collider = hit };
            }
            return new RaycastHit2D();
        }

        internal static void Step(float dt) {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
                if (body.isKinematic) continue;
                body.velocity = body.velocity + gravity * body.gravityScale * dt;
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
            }
            List<Collider2D> all = All();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++) {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    // Solid pairs are resolved only by Land, and no OnCollisionStay2D or
                    // OnCollisionExit2D is ever sent, unlike Unity.
                    if (!(a.isTrigger || b.isTrigger)) { Land(a, b); Land(b, a); continue; }
                    // Trigger messages go out even when neither object has a Rigidbody2D; Unity
                    // requires one on at least one side.
                    if (!touching.Contains((a, b))) { SendAll(a.gameObject, "OnTriggerEnter2D", b); SendAll(b.gameObject, "OnTriggerEnter2D", a); }
                }
            // A pair ends with an exit only when the two have moved apart; a collider disabled or
            // deactivated leaves without one.
            var live = new HashSet<Collider2D>(all);
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p)).ToList())
                if (live.Contains(a) && live.Contains(b) && (a.isTrigger || b.isTrigger)) { SendAll(a.gameObject, "OnTriggerExit2D", b); SendAll(b.gameObject, "OnTriggerExit2D", a); }
            touching.Clear();
            touching.UnionWith(now);
        }
        /// <summary>A body falling onto a solid collider rests on its top; the first touch sends OnCollisionEnter2D.</summary>
        static void Land(Collider2D mover, Collider2D ground) {
            Rigidbody2D body = mover.GetComponent<Rigidbody2D>();
            if (body == null || body.isKinematic || body.velocity.y > 0) return;
            Vector3 p = body.transform.position;
            p.y += ground.bounds.max.y - mover.bounds.min.y;
            body.transform.position = p;
            body.velocity = new Vector2(body.velocity.x, 0);
            if (!touching.Contains((mover, ground)) && !touching.Contains((ground, mover)))
                SendAll(mover.gameObject, "OnCollisionEnter2D", new Collision2D { collider = ground });
        }
        static void SendAll(GameObject go, string message, object arg) {
            foreach (Component c in go.components.ToList()) if (c is Behaviour b && b.enabled) c.Send(message, arg);
        }
    }
}
