// Stand-in for the Unity engine: simple 2D physics. Bodies fall with gravity, are parted from each
// other by mass and pushed out of static boxes; boxes are axis-aligned (rotation and scale are
// ignored); raycasts, layers and trigger and collision messages work on those boxes. No friction,
// no bounce.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public PhysicsMaterial2D sharedMaterial;
        internal Vector2? moveTo;

        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;

        public void MovePosition(Vector2 position) => moveTo = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    /// <summary>An axis-aligned box of the given size, centred on its object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 min => (Vector2)transform.position - size / 2;
        internal Vector2 max => (Vector2)transform.position + size / 2;
    }

    public class AreaEffector2D : Behaviour
    {
        public int colliderMask = -1;
    }

    public class Collision2D
    {
        /// <summary>The object of the other collider's body, or of the collider where it has none.</summary>
        public GameObject gameObject => collider.attachedRigidbody?.gameObject ?? collider.gameObject;
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        static string[] layers;

        /// <summary>Layer numbers come from the project's layer table, ProjectSettings/TagManager.asset.</summary>
        public static int GetMask(params string[] layerNames)
        {
            layers ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
                .Select(l => l.Trim().Substring(1).Trim()).ToArray();
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = Array.IndexOf(layers, name);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Colliders() =>
            Engine.Active<BoxCollider2D>().Where(c => c.enabled).ToList();

        /// <summary>The nearest collider on a layer of the mask (by default all but Ignore Raycast) that
        /// the ray meets within distance; one that holds the origin is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            Vector2 dir = direction.normalized;
            var hit = new RaycastHit2D();
            float nearest = float.PositiveInfinity;
            foreach (BoxCollider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float enter = 0, exit = float.PositiveInfinity;
                if (Slab(origin.x, dir.x, c.min.x, c.max.x, ref enter, ref exit) && Slab(origin.y, dir.y, c.min.y, c.max.y, ref enter, ref exit)
                    && enter <= exit && enter <= distance && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-9f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return true;
        }

        /// <summary>One fixed step: move every body from where it was by its own velocity, part
        /// overlapping bodies and push them out of static boxes, then send the trigger and collision
        /// messages.</summary>
        internal static void Step()
        {
            List<BoxCollider2D> colliders = Colliders();
            // Parents before children, so each body ends where its own velocity takes it.
            List<Rigidbody2D> bodies = Engine.Active<Rigidbody2D>().OrderBy(b => Depth(b.transform)).ToList();
            var next = new List<Vector2>();
            foreach (Rigidbody2D body in bodies)
            {
                body.velocity += gravity * body.gravityScale * Time.fixedDeltaTime;
                next.Add(body.moveTo ?? (Vector2)body.transform.position + body.velocity * Time.fixedDeltaTime);
                body.moveTo = null;
            }
            for (int i = 0; i < bodies.Count; i++)
                bodies[i].transform.position = new Vector3(next[i].x, next[i].y, bodies[i].transform.position.z);
            var solid = colliders.Where(c => !c.isTrigger).Select(c => (collider: c, body: c.attachedRigidbody)).ToList();
            // A few rounds, so that a stack (a box on the man on the ground) settles.
            for (int round = 0; round < 8; round++)
            {
                for (int i = 0; i < solid.Count; i++)
                    for (int j = i + 1; j < solid.Count; j++)
                        if (solid[i].body != null && solid[j].body != null && solid[i].body != solid[j].body)
                            Separate(solid[i].collider, solid[i].body, solid[j].collider, solid[j].body);
                foreach (var own in solid.Where(s => s.body != null))
                    foreach (var wall in solid.Where(s => s.body == null))
                        Separate(own.collider, own.body, wall.collider, null);
            }
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || !Touch(a, b))
                        continue;
                    now.Add((a, b));
                    bool was = contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                        Message(a, b, was ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                    else if (!was)
                        Message(a, b, "OnCollisionEnter2D");
                }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
                Message(a, b, "OnTriggerExit2D");
            contacts = now;
        }

        static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

        // Pushes two overlapping boxes apart along the shallower axis, each by a share inverse to its
        // mass, and gives both their mass-weighted mean velocity along it. A static box (no body)
        // stands as one of endless mass at rest.
        static void Separate(BoxCollider2D a, Rigidbody2D bodyA, BoxCollider2D b, Rigidbody2D bodyB)
        {
            Vector2 d = (Vector2)a.transform.position - (Vector2)b.transform.position;
            float x = (a.size.x + b.size.x) / 2 - Math.Abs(d.x);
            float y = (a.size.y + b.size.y) / 2 - Math.Abs(d.y);
            if (x <= 0 || y <= 0)
                return;
            float shareA = bodyB == null ? 1 : bodyB.mass / (bodyA.mass + bodyB.mass);
            Vector2 mean = bodyB == null ? new Vector2(0, 0) : (bodyA.velocity * bodyA.mass + bodyB.velocity * bodyB.mass) / (bodyA.mass + bodyB.mass);
            Vector3 push = x < y ? new Vector3(d.x < 0 ? -x : x, 0, 0) : new Vector3(0, d.y < 0 ? -y : y, 0);
            bodyA.transform.position += push * shareA;
            if (bodyB != null)
                bodyB.transform.position -= push * (1 - shareA);
            foreach (Rigidbody2D body in new[] { bodyA, bodyB }.Where(body => body != null))
                body.velocity = x < y ? new Vector2(mean.x, body.velocity.y) : new Vector2(body.velocity.x, mean.y);
        }

        // Overlapping or touching, so a body resting on a box is in contact with it.
        static bool Touch(BoxCollider2D a, BoxCollider2D b) =>
            a.min.x <= b.max.x + 1e-3f && b.min.x <= a.max.x + 1e-3f && a.min.y <= b.max.y + 1e-3f && b.min.y <= a.max.y + 1e-3f;

        // Sent to both objects, each with the other's collider.
        static void Message(BoxCollider2D a, BoxCollider2D b, string name)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                Engine.Send(self.gameObject, name, name == "OnCollisionEnter2D" ? new Collision2D { collider = other } : (object)other);
        }
    }
}
