// Stand-in for the Unity engine's 2D physics (UnityEngine), not the real one: bodies move by their
// velocity and are pushed out of solid colliders, triggers report overlaps and queries cast rays;
// there are no collision messages and no bounce or friction.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    /// <summary>
    /// Every shape is a box of half extents halfSize grown by roundness; a circle has no box.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal abstract Vector2 halfSize { get; }
        internal abstract float roundness { get; }
        internal Vector2 centre => transform.position;
        internal Rigidbody2D body => GetComponent<Rigidbody2D>();

        internal bool Overlaps(Collider2D other)
        {
            Vector2 gap = centre - other.centre;
            Vector2 outside = new Vector2(Math.Max(Math.Abs(gap.x) - halfSize.x - other.halfSize.x, 0), Math.Max(Math.Abs(gap.y) - halfSize.y - other.halfSize.y, 0));
            return outside.magnitude <= roundness + other.roundness;
        }

        /// <summary>
        /// The shortest move that takes this shape out of other, or zero where they don't overlap.
        /// </summary>
        internal Vector2 Separation(Collider2D other)
        {
            Vector2 gap = centre - other.centre;
            Vector2 half = halfSize + other.halfSize;
            float radius = roundness + other.roundness;
            Vector2 outside = new Vector2(Math.Sign(gap.x) * Math.Max(Math.Abs(gap.x) - half.x, 0), Math.Sign(gap.y) * Math.Max(Math.Abs(gap.y) - half.y, 0));
            float distance = outside.magnitude;
            if (distance > 0) return distance < radius ? outside / distance * (radius - distance) : Vector2.zero;
            float depthX = half.x - Math.Abs(gap.x) + radius, depthY = half.y - Math.Abs(gap.y) + radius;
            return depthX <= depthY ? new Vector2(gap.x < 0 ? -depthX : depthX, 0) : new Vector2(0, gap.y < 0 ? -depthY : depthY);
        }

        internal bool Holds(Vector2 point, float grow)
        {
            Vector2 gap = point - centre;
            if (roundness > 0) return gap.magnitude < roundness + grow;
            return Math.Abs(gap.x) < halfSize.x + grow && Math.Abs(gap.y) < halfSize.y + grow;
        }

        /// <summary>
        /// Distance along the unit direction at which the ray enters the shape grown by grow, or -1.
        /// </summary>
        internal float Cast(Vector2 origin, Vector2 direction, float grow)
        {
            Vector2 from = origin - centre;
            if (roundness > 0)
            {
                float radius = roundness + grow;
                float along = from.x * direction.x + from.y * direction.y;
                float square = along * along - (from.x * from.x + from.y * from.y - radius * radius);
                return square < 0 ? -1 : -along - MathF.Sqrt(square);
            }
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            float[] start = { from.x, from.y }, step = { direction.x, direction.y }, half = { halfSize.x + grow, halfSize.y + grow };
            for (int axis = 0; axis < 2; axis++)
            {
                if (step[axis] == 0)
                {
                    if (Math.Abs(start[axis]) > half[axis]) return -1;
                    continue;
                }
                float a = (-half[axis] - start[axis]) / step[axis], b = (half[axis] - start[axis]) / step[axis];
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            return enter <= exit ? enter : -1;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 halfSize => Vector2.zero;
        internal override float roundness => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 halfSize => size / 2;
        internal override float roundness => 0;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>
    /// As with Unity's default settings, queries hit triggers and colliders that hold their origin.
    /// </summary>
    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { ignoredPairs.Add((collider1, collider2)); ignoredPairs.Add((collider2, collider1)); }

        public static void IgnoreLayerCollision(int layer1, int layer2) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) => Hits(origin, 0, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => Hits(origin, 0, direction, float.PositiveInfinity, -1).ToArray();

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) => Hits(origin, radius, direction, distance, layerMask).FirstOrDefault();

        /// <summary>
        /// Every enabled collider on the mask, trigger or not, that the cast meets within distance,
        /// nearest first; one that holds the origin is met at distance 0.
        /// </summary>
        private static IEnumerable<RaycastHit2D> Hits(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 unit = direction.normalized;
            if (unit.magnitude == 0) return Enumerable.Empty<RaycastHit2D>();
            return Colliders().Where(collider => (layerMask & 1 << collider.gameObject.layer) != 0)
                .Select(collider => new RaycastHit2D { collider = collider, distance = collider.Holds(origin, radius) ? 0 : collider.Cast(origin, unit, radius) })
                .Where(hit => hit.distance >= 0 && hit.distance <= distance)
                .OrderBy(hit => hit.distance)
                .Select(hit => new RaycastHit2D { collider = hit.collider, distance = hit.distance, point = origin + unit * hit.distance });
        }

        internal static List<Collider2D> Colliders() => Host.ActiveComponents<Collider2D>().Where(c => c.enabled).ToList();

        /// <summary>
        /// Moves every body by its velocity and out of the solid colliders it overlaps, then sends the
        /// trigger messages of this step.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Host.ActiveComponents<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * deltaTime);

            List<Collider2D> colliders = Colliders();
            List<Collider2D> solid = colliders.Where(c => !c.isTrigger).ToList();
            // Bodies are pushed apart first and out of colliders without a body last, so that none
            // is left in a wall
            foreach (bool againstFixed in new[] { false, true })
                for (int i = 0; i < solid.Count; i++)
                    for (int j = i + 1; j < solid.Count; j++)
                        if (Meet(solid[i], solid[j]) && (solid[i].body == null || solid[j].body == null) == againstFixed)
                            Separate(solid[i], solid[j]);

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Meet(a, b) && a.Overlaps(b))
                        now.Add((a, b));
                }

            foreach ((Collider2D a, Collider2D b) in now)
                Tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach ((Collider2D a, Collider2D b) in touching.Where(pair => !now.Contains(pair)).ToList())
                Tell(a, b, "OnTriggerExit2D");
            touching = now;
        }

        /// <summary>
        /// True where colliders of two objects are not ignored, by pair or by layer.
        /// </summary>
        private static bool Meet(Collider2D a, Collider2D b) => a.gameObject != b.gameObject && !ignoredPairs.Contains((a, b))
            && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        /// <summary>
        /// Pushes the solid colliders a and b apart, all the way by the one with a body or half the
        /// way each where both have one.
        /// </summary>
        private static void Separate(Collider2D a, Collider2D b)
        {
            if (a.body == null && b.body == null) return;
            Vector2 push = a.Separation(b);
            float aShare = b.body == null ? 1 : a.body == null ? 0 : 0.5f;
            a.transform.position += (Vector3)(push * aShare);
            b.transform.position -= (Vector3)(push * (1 - aShare));
        }

        private static void Tell(Collider2D a, Collider2D b, string message)
        {
            Host.SendAll(a.gameObject, message, b);
            Host.SendAll(b.gameObject, message, a);
        }
    }
}
