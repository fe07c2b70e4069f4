// Stand-in for the game engine's physics (UnityEngine): rigidbodies with velocity and gravity,
// box and mesh colliders as axis-aligned boxes, ray casts, sphere overlaps, and the trigger and
// collision messages when a rigidbody's box starts, keeps or stops overlapping another. Plain: the
// only contact response is that a body stops falling into a collider without a rigidbody.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>An impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // An impulse is added to the velocity as it is, whatever the mode, because the stub
            // body has no mass. Unity divides an impulse by the body's mass.
            velocity += force;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float distance;
            if (!bounds.IntersectRay(ray, out distance) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 abs = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
                // Rotation is not applied, so a turned box keeps its unturned extent. In Unity a
                // collider's bounds enclose the rotated box.
                return new Bounds(transform.position + Vector3.Scale(scale, center), Vector3.Scale(abs, size));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        public Mesh sharedMesh;

        /// <summary>The mesh's box, from sharedMesh or else the object's MeshFilter.</summary>
        public override Bounds bounds
        {
            get
            {
                Mesh mesh = sharedMesh;
                if (mesh == null)
                {
                    MeshFilter filter = GetComponent<MeshFilter>();
                    mesh = filter == null ? null : filter.sharedMesh;
                }
                return Renderer.WorldBounds(transform, mesh == null ? new Bounds(Vector3.zero, Vector3.one) : mesh.bounds);
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            _touching = new HashSet<(Collider, Collider)>();
        }

        private static List<Collider> LiveColliders()
        {
            return Runtime.LiveComponents().OfType<Collider>().ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance);
        }

        /// <summary>The nearest collider along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in LiveColliders())
            {
                RaycastHit hit;
                if (collider.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return LiveColliders().Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x),
                    Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return (nearest - position).magnitude <= radius;
            }).ToArray();
        }

        /// <summary>One fixed step: moves the bodies, then sends the overlap messages.</summary>
        internal static void Simulate(float step)
        {
            // Moving bodies changes no liveness: one list of live components serves both.
            IEnumerable<Component> live = Runtime.LiveComponents();
            List<Rigidbody> bodies = live.OfType<Rigidbody>().ToList();
            foreach (Rigidbody body in bodies)
            {
                // Gravity acts on every body at each step, because the stub has no useGravity or
                // isKinematic switch that would turn it off as in Unity.
                body.velocity += gravity * step;
                body.transform.position += body.velocity * step;
            }

            List<Collider> colliders = live.OfType<Collider>().ToList();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in bodies)
            {
                foreach (Collider own in colliders.Where(c => c.gameObject == body.gameObject))
                {
                    foreach (Collider other in colliders.Where(c => c.gameObject != body.gameObject))
                    {
                        if (own.bounds.Intersects(other.bounds)) touching.Add((own, other));
                    }
                }
            }
            foreach (var pair in touching) Notify(pair, _touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in _touching.Where(p => !touching.Contains(p)).ToList())
            {
                if (pair.Item1 && pair.Item2) Notify(pair, "Exit");
            }
            _touching = touching;
        }

        private static void Notify((Collider own, Collider other) pair, string phase)
        {
            if (pair.own.isTrigger || pair.other.isTrigger)
            {
                Runtime.SendToObject(pair.own.gameObject, "OnTrigger" + phase, pair.other);
                Runtime.SendToObject(pair.other.gameObject, "OnTrigger" + phase, pair.own);
            }
            else
            {
                // A body resting on something without a rigidbody stops falling into it.
                Rigidbody body = pair.own.GetComponent<Rigidbody>();
                if (phase != "Exit" && pair.other.GetComponent<Rigidbody>() == null && body.velocity.y < 0)
                    body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                Runtime.SendToObject(pair.own.gameObject, "OnCollision" + phase, new Collision { collider = pair.other });
                Runtime.SendToObject(pair.other.gameObject, "OnCollision" + phase, new Collision { collider = pair.own });
            }
        }
    }
}
