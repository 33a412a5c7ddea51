// Stands in for the Unity engine's physics: boxes, contacts and forces; no other motion is simulated.
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public enum RigidbodyConstraints { None }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) => ignored[a, b] = ignored[b, a] = ignore;

        // Against the boxes of enabled colliders; a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            N.Vector3 o = origin, d = direction.normalized;
            foreach (var c in Host.Live<Collider>().Where(c => c.enabled))
            {
                N.Vector3 min = c.transform.position - c.size * 0.5f, max = c.transform.position + c.size * 0.5f;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                bool inside = N.Vector3.Clamp(o, min, max) == o;
                if (!inside && near <= far)
                {
                    hit.collider = c;
                    maxDistance = near;
                }
            }
            return hit.collider != null;
        }
    }

    /// <summary>
    /// This stub's hit carries only the collider, unlike Unity's RaycastHit, which also gives the
    /// point, normal and distance of the hit.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            N.Vector3 gap = N.Vector3.Abs(transform.position - other.transform.position), reach = (size + other.size) * 0.5f;
            return gap.X < reach.X && gap.Y < reach.Y && gap.Z < reach.Z;
        }
    }

    public class Collision
    {
        public readonly Collider collider;
        internal Collision(Collider collider) => this.collider = collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public RigidbodyConstraints constraints;
        internal readonly HashSet<Collider> touching = new HashSet<Collider>();

        // Mass 1: a force acts for one fixed step, an impulse at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

        // At each physics step: a newly overlapping collider sends OnTriggerEnter or OnCollisionEnter to this object's scripts.
        internal void Contacts()
        {
            var own = GetComponent<Collider>();
            foreach (var other in Host.Live<Collider>())
            {
                bool touches = own.enabled && other.enabled && other.gameObject != gameObject
                    && !Physics.ignored[gameObject.layer, other.gameObject.layer] && own.Overlaps(other);
                // Only the scripts on this rigidbody's object are told, and only on entering;
                // Unity also sends the message to the other object and sends Stay and Exit
                // messages, which this stub never does.
                if (!touches)
                    touching.Remove(other);
                else if (touching.Add(other))
                    foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (own.isTrigger || other.isTrigger)
                            Host.Send(script, "OnTriggerEnter", other);
                        else
                            Host.Send(script, "OnCollisionEnter", new Collision(other));
            }
        }
    }
}
