// Stands in for the Unity engine: plain 2D physics (polygon colliders, bodies, rays), not a physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public PolygonCollider2D collider;
        public Vector2 point;
    }

    public class PolygonCollider2D : Component
    {
        // Paths are in the object's own space; a new collider has one empty path.
        private Vector2[][] paths = { new Vector2[0] };

        public int pathCount
        {
            get => paths.Length;
            set => paths = Enumerable.Range(0, value).Select(index => index < paths.Length ? paths[index] : new Vector2[0]).ToArray();
        }

        public Vector2[] points => paths[0];

        public void SetPath(int index, List<Vector2> points)
        {
            SetPath(index, points.ToArray());
        }

        public void SetPath(int index, Vector2[] points)
        {
            paths = (Vector2[][])paths.Clone();
            paths[index] = (Vector2[])points.Clone();
        }

        public bool OverlapPoint(Vector2 point)
        {
            return WorldPaths().Any(path => Inside(path, point));
        }

        public Vector2 ClosestPoint(Vector2 position)
        {
            return OverlapPoint(position) ? position : EdgePoint(position);
        }

        internal bool Holds(Vector2 point)
        {
            return OverlapPoint(point) || Vector3.Distance(EdgePoint(point), point) < 1e-4f;
        }

        internal Vector2[][] WorldPaths()
        {
            return paths.Select(path => path.Select(point => (Vector2)transform.TransformPoint(point)).ToArray()).ToArray();
        }

        internal static IEnumerable<(Vector2, Vector2)> Edges(Vector2[] path)
        {
            return path.Select((point, index) => (point, path[(index + 1) % path.Length]));
        }

        private Vector2 EdgePoint(Vector2 position)
        {
            var closest = position;
            var nearest = float.PositiveInfinity;
            foreach (var (a, b) in WorldPaths().SelectMany(Edges))
            {
                var edge = b - a;
                var length = Vector2.Dot(edge, edge);
                var t = length == 0 ? 0 : Mathf.Clamp(Vector2.Dot(position - a, edge) / length, 0, 1);
                var point = a + edge * t;
                var distance = Vector3.Distance(point, position);
                if (distance < nearest)
                {
                    nearest = distance;
                    closest = point;
                }
            }
            return closest;
        }

        internal static bool Inside(Vector2[] path, Vector2 point)
        {
            var inside = false;
            foreach (var (a, b) in Edges(path))
            {
                if ((a.y > point.y) != (b.y > point.y) && point.x < a.x + (point.y - a.y) * (b.x - a.x) / (b.y - a.y))
                    inside = !inside;
            }
            return inside;
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;
        public bool simulated = true;
        public Vector2 velocity;

        // Radians a second; the rotational inertia is taken as the mass.
        internal float angularVelocity;
        internal Vector2 force;
        internal float torque;

        /// <summary>
        /// This is the object's position here, while Unity takes the centre of mass from the
        /// collider shapes.
        /// </summary>
        public Vector2 worldCenterOfMass => transform.position;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        public void AddTorque(float torque)
        {
            this.torque += torque;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            var arm = position - worldCenterOfMass;
            AddForce(force);
            AddTorque(Vector2.Cross(arm, force));
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Here this just reads Physics2D.gravity; in Unity, 3D and 2D gravity are separate
        /// settings.
        /// </summary>
        public static Vector3 gravity => Physics2D.gravity;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        private static HashSet<(PolygonCollider2D, PolygonCollider2D)> contacts = new HashSet<(PolygonCollider2D, PolygonCollider2D)>();

        // The nearest collider the ray reaches; one that holds the origin is passed over.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // Unity's default is to report a collider that holds the origin, at the origin, not to
            // pass it over.
            var hit = new RaycastHit2D();
            var along = direction / Vector3.Distance(direction, Vector3.zero);
            foreach (var collider in Colliders().Where(collider => !collider.Holds(origin)))
            {
                foreach (var (a, b) in collider.WorldPaths().SelectMany(PolygonCollider2D.Edges))
                {
                    var edge = b - a;
                    var across = Vector2.Cross(along, edge);
                    if (across == 0)
                        continue;
                    var t = Vector2.Cross(a - origin, edge) / across;
                    var u = Vector2.Cross(a - origin, along) / across;
                    if (t >= 0 && t <= distance && u >= 0 && u <= 1)
                    {
                        distance = t;
                        hit = new RaycastHit2D { collider = collider, point = origin + along * t };
                    }
                }
            }
            return hit;
        }

        private static List<PolygonCollider2D> Colliders()
        {
            return Engine.objects.Where(found => !found.marked && found.GetComponent<Rigidbody2D>()?.simulated != false)
                .SelectMany(found => found.components.OfType<PolygonCollider2D>()).Where(collider => !collider.marked).ToList();
        }

        // Moves the bodies one frame; a body that runs into a collider with no body goes back and stops.
        internal static void Step()
        {
            var bodies = Engine.objects.Where(found => !found.marked).Select(found => found.GetComponent<Rigidbody2D>())
                .Where(body => body is not null && body.simulated && !body.marked).ToList();
            var before = new List<(Vector3, Quaternion)>();
            foreach (var body in bodies)
            {
                before.Add((body.transform.position, body.transform.rotation));
                body.velocity += (body.force / body.mass + gravity * body.gravityScale) * Time.deltaTime;
                body.angularVelocity += body.torque / body.mass * Time.deltaTime;
                body.force = new Vector2(0, 0);
                body.torque = 0;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                body.transform.rotation = Quaternion.Euler(0, 0, body.angularVelocity * Time.deltaTime * 180 / MathF.PI) * body.transform.rotation;
            }
            var colliders = Colliders();
            var touching = new HashSet<(PolygonCollider2D, PolygonCollider2D)>();
            var blocked = new HashSet<Rigidbody2D>();
            foreach (var body in bodies)
            {
                var own = body.GetComponent<PolygonCollider2D>();
                if (own is null || own.marked)
                    continue;
                var ownPaths = own.WorldPaths();
                foreach (var other in colliders.Where(other => other.gameObject != body.gameObject))
                {
                    // A pair of bodies is met once, from the first of the two.
                    var otherBody = other.GetComponent<Rigidbody2D>();
                    var otherIndex = bodies.IndexOf(otherBody);
                    if ((otherIndex >= 0 && otherIndex < bodies.IndexOf(body)) || !Overlap(ownPaths, other.WorldPaths()))
                        continue;
                    // Two bodies that meet only get OnCollisionEnter2D here and pass through each
                    // other; Unity pushes them apart.
                    if (otherBody is null)
                        blocked.Add(body);
                    touching.Add((own, other));
                    // A message is sent only on the first frame of a contact; Unity also sends
                    // OnCollisionStay2D while the colliders touch and OnCollisionExit2D when they
                    // part.
                    if (!contacts.Contains((own, other)))
                    {
                        Touch(body.gameObject, other.gameObject);
                        Touch(other.gameObject, body.gameObject);
                    }
                }
            }
            contacts = touching;
            foreach (var body in blocked)
            {
                (body.transform.position, body.transform.rotation) = before[bodies.IndexOf(body)];
                body.velocity = new Vector2(0, 0);
                body.angularVelocity = 0;
            }
        }

        private static void Touch(GameObject target, GameObject other)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = other });
        }

        private static bool Overlap(Vector2[][] first, Vector2[][] second)
        {
            var firstEdges = first.SelectMany(PolygonCollider2D.Edges).ToList();
            var secondEdges = second.SelectMany(PolygonCollider2D.Edges).ToList();
            return firstEdges.Any(a => secondEdges.Any(b => Intersect(a, b)))
                || first.SelectMany(path => path).Any(point => second.Any(path => PolygonCollider2D.Inside(path, point)))
                || second.SelectMany(path => path).Any(point => first.Any(path => PolygonCollider2D.Inside(path, point)));
        }

        private static bool Intersect((Vector2, Vector2) first, (Vector2, Vector2) second)
        {
            var (a, b) = first;
            var (c, d) = second;
            float Side(Vector2 p, Vector2 q, Vector2 r) => Vector2.Cross(q - p, r - p);
            return Side(a, b, c) * Side(a, b, d) < 0 && Side(c, d, a) * Side(c, d, b) < 0;
        }
    }
}
