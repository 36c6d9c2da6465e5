/*
 * Stand-in for the Unity engine's physics (not a physics solver): box colliders centred on their
 * objects, gravity and velocity on non-kinematic bodies, a move that would make a solid collider
 * overlap another solid one is not made on that axis, and contacts send OnCollisionEnter2D,
 * OnTriggerEnter2D and OnTriggerExit2D to both objects. 3D colliders only answer ray casts.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> names = new List<string>();
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        // Each new name gets the next free layer from 8.
        public static int NameToLayer(string layerName)
        {
            // Any name gets a layer, a new one taking the next index from 8; Unity returns -1 for
            // a layer name that is not defined.
            if (!names.Contains(layerName)) names.Add(layerName);
            return 8 + names.IndexOf(layerName);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;

        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity += force / mass * Engine.FixedStep;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody2D != null) return t.rigidbody2D;
                return null;
            }
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            // The boxes ignore the object's scale and rotation; Unity's box colliders follow both.
            return Mathf.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Mathf.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        static List<Collider2D> Live()
        {
            return Engine.objects.Where(o => o.alive).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) { return a.id < b.id ? (a, b) : (b, a); }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Live().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Distance(c, point) <= radius);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            return OverlapCircle(point, 0, layerMask);
        }

        static float Distance(Collider2D c, Vector2 p)
        {
            Vector3 centre = c.transform.position;
            float dx = Mathf.Max(Mathf.Abs(p.x - centre.x) - c.size.x / 2, 0), dy = Mathf.Max(Mathf.Abs(p.y - centre.y) - c.size.y / 2, 0);
            return Mathf.Sqrt(dx * dx + dy * dy);
        }

        internal static void Step(float dt)
        {
            List<Collider2D> live = Live();
            var body = live.ToDictionary(c => c, c => c.attachedRigidbody);
            var blocked = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D rb in Engine.objects.Where(o => o.alive).Select(o => o.rigidbody2D).Where(r => r != null && !r.isKinematic))
            {
                rb.velocity.y += gravity.y * rb.gravityScale * dt;
                if (Move(rb, new Vector3(rb.velocity.x * dt, 0, 0), live, body, blocked)) rb.velocity.x = 0;
                if (Move(rb, new Vector3(0, rb.velocity.y * dt, 0), live, body, blocked)) rb.velocity.y = 0;
            }
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (body[a] == body[b] || !(blocked.Contains(Key(a, b)) || a.Overlaps(b))) continue;
                    now[Key(a, b)] = a.isTrigger || b.isTrigger;
                }
            var before = contacts;
            contacts = now;
            foreach (var pair in now.Where(p => !before.ContainsKey(p.Key)))
                if (pair.Value) { Send(pair.Key.Item1, "OnTriggerEnter2D", pair.Key.Item2); Send(pair.Key.Item2, "OnTriggerEnter2D", pair.Key.Item1); }
                else
                {
                    Send(pair.Key.Item1, "OnCollisionEnter2D", new Collision2D { collider = pair.Key.Item2 });
                    Send(pair.Key.Item2, "OnCollisionEnter2D", new Collision2D { collider = pair.Key.Item1 });
                }
            // Only trigger pairs get an exit message; no OnCollisionExit2D or stay messages are
            // sent, both of which Unity sends.
            foreach (var pair in before.Where(p => p.Value && !now.ContainsKey(p.Key)))
            {
                Send(pair.Key.Item1, "OnTriggerExit2D", pair.Key.Item2);
                Send(pair.Key.Item2, "OnTriggerExit2D", pair.Key.Item1);
            }
        }

        static void Send(Collider2D to, string message, object other)
        {
            if (to) to.gameObject.SendMessage(message, other);
        }

        // Makes the move unless a solid collider of the body would newly overlap another solid one;
        // true when blocked.
        static bool Move(Rigidbody2D rb, Vector3 delta, List<Collider2D> live, Dictionary<Collider2D, Rigidbody2D> body, HashSet<(Collider2D, Collider2D)> blocked)
        {
            if (delta.x == 0 && delta.y == 0) return false;
            var own = live.Where(c => body[c] == rb && !c.isTrigger).ToList();
            var others = live.Where(c => body[c] != rb && !c.isTrigger).ToList();
            var touching = own.SelectMany(o => others.Where(o.Overlaps).Select(c => Key(o, c))).ToList();
            rb.transform.position += delta;
            var hits = own.SelectMany(o => others.Where(o.Overlaps).Select(c => Key(o, c))).Except(touching).ToList();
            if (hits.Count == 0) return false;
            rb.transform.position -= delta;
            blocked.UnionWith(hits);
            return true;
        }
    }

    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // A ray along z hits the nearest 3D box that holds its x and y.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            // Ray direction and distance are ignored and the lowest z wins; Unity casts along the
            // direction up to distance and reports the first hit along it.
            hitInfo = new RaycastHit
            {
                collider = Engine.objects.Where(o => o.alive).SelectMany(o => o.GetComponents<Collider>())
                    .Where(c => Mathf.Abs(c.transform.position.x - ray.origin.x) <= c.size.x / 2 && Mathf.Abs(c.transform.position.y - ray.origin.y) <= c.size.y / 2)
                    .OrderBy(c => c.transform.position.z).FirstOrDefault()
            };
            return hitInfo.collider != null;
        }
    }
}
