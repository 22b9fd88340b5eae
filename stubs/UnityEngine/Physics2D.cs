// Stand-in for Unity's UnityEngine.Physics2D (engine: not rebuilt): each fixed step moves the simulated Rigidbody2Ds and
// sends OnTriggerEnter2D / OnTriggerExit2D to both objects of a pair of colliders that start or stop overlapping, when
// one of them is a trigger and one has a Rigidbody2D. Bodies pass through each other (no collision response).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static Physics2D()
        {
            FrameTicker.FixedTick += () => Simulate(Time.fixedDeltaTime);
            FrameTicker.Cleared += touching.Clear;
        }

        /// Makes sure the fixed step runs; bodies and colliders call it when they are made.
        internal static void Ensure() => FrameTicker.Ensure();

        internal static void Simulate(float dt)
        {
            foreach (var body in Live<Rigidbody2D>().Where(b => b.simulated)) body.Step(dt);

            var colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((!a.isTrigger && !b.isTrigger) || (bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB)) continue;
                    if (Overlaps(a, b)) now.Add((a, b));
                }
            // Only enter and exit are sent; Unity also sends OnTriggerStay2D while a pair keeps
            // overlapping.
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Notify(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Notify(pair, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static IEnumerable<T> Live<T>() where T : Component => GameObject.All.ToArray()
            .Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

        static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            if (pair.a == null || pair.b == null) return;
            // Disabled behaviours are skipped here, while Unity also sends trigger messages to
            // disabled MonoBehaviours.
            foreach (var mb in pair.a.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.SendMessage(mb, message, pair.b);
            foreach (var mb in pair.b.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.SendMessage(mb, message, pair.a);
        }

        /// Separating-axis test of two shapes in the x-y plane; a circle is tested by its nearest point to the other.
        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a.IsCircle && b.IsCircle) return (a.Center - b.Center).magnitude <= a.Extents.x + b.Extents.x;
            if (a.IsCircle || b.IsCircle)
            {
                Collider2D circle = a.IsCircle ? a : b, box = a.IsCircle ? b : a;
                Vector2 local = ToLocal(box, circle.Center);
                Vector2 nearest = new Vector2(Mathf.Clamp(local.x, -box.Extents.x, box.Extents.x), Mathf.Clamp(local.y, -box.Extents.y, box.Extents.y));
                return (local - nearest).magnitude <= circle.Extents.x;
            }
            Vector2[] cornersA = Corners(a), cornersB = Corners(b);
            foreach (float angle in new[] { a.Angle, a.Angle + Mathf.PI / 2f, b.Angle, b.Angle + Mathf.PI / 2f })
            {
                Vector2 axis = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                float minA = cornersA.Min(c => Vector2.Dot(c, axis)), maxA = cornersA.Max(c => Vector2.Dot(c, axis));
                float minB = cornersB.Min(c => Vector2.Dot(c, axis)), maxB = cornersB.Max(c => Vector2.Dot(c, axis));
                if (maxA < minB || maxB < minA) return false;
            }
            return true;
        }

        internal static bool Overlaps(Collider2D collider, Vector2 point)
        {
            if (collider.IsCircle) return (point - collider.Center).magnitude <= collider.Extents.x;
            Vector2 local = ToLocal(collider, point);
            return Mathf.Abs(local.x) <= collider.Extents.x && Mathf.Abs(local.y) <= collider.Extents.y;
        }

        static Vector2 ToLocal(Collider2D box, Vector2 point)
        {
            Vector2 d = point - box.Center;
            float cos = Mathf.Cos(-box.Angle), sin = Mathf.Sin(-box.Angle);
            return new Vector2(d.x * cos - d.y * sin, d.x * sin + d.y * cos);
        }

        static Vector2[] Corners(Collider2D box)
        {
            float cos = Mathf.Cos(box.Angle), sin = Mathf.Sin(box.Angle);
            Vector2 e = box.Extents, c = box.Center;
            return new[] { new Vector2(-1f, -1f), new Vector2(1f, -1f), new Vector2(1f, 1f), new Vector2(-1f, 1f) }
                .Select(s => c + new Vector2(s.x * e.x * cos - s.y * e.y * sin, s.x * e.x * sin + s.y * e.y * cos)).ToArray();
        }
    }
}
