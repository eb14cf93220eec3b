// Stand-in for Unity 4's physics, plainly: axis-aligned box colliders (rotation ignored), triggers,
// collision enter with one contact, breakable joints, rigidbodies moved by their velocity and
// wheels, and raycasts. No gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The Rigidbody on this object or its nearest ancestor.</summary>
        public new Rigidbody rigidbody
        {
            // Walks up through the parents, like Unity's attachedRigidbody, whereas Unity's
            // collider.rigidbody gives only the Rigidbody on the collider's own object.
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody>())
                        return t.GetComponent<Rigidbody>();
                }
                return null;
            }
        }

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider { }

    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float steerAngle;
        /// <summary>
        /// Its box has no size; Unity's wheel collider instead has a radius and casts down to find
        /// the ground.
        /// </summary>
        public WheelCollider() { size = Vector3.zero; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    /// <summary>Joins its object's body to connectedBody until a hit on either exceeds breakForce.</summary>
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public float breakForce = Mathf.Infinity;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        /// <summary>Moves the bodies, then sends trigger and collision messages for the touching pairs.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.SceneObjects().SelectMany(g => g.components.OfType<Rigidbody>()).Where(b => !b.isKinematic))
                Move(body);

            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.rigidbody, rb = b.rigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool first = !touching.Contains((a, b));
                    // Pairs without a trigger get only OnCollisionEnter on their first frame of
                    // touching; Unity also sends OnCollisionStay and OnCollisionExit.
                    if (trigger)
                    {
                        string message = first ? "OnTriggerEnter" : "OnTriggerStay";
                        a.gameObject.SendMessage(message, b);
                        b.gameObject.SendMessage(message, a);
                    }
                    else if (first)
                        Collide(a, b, ra, rb);
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)))
            {
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                {
                    pair.Item1.gameObject.SendMessage("OnTriggerExit", pair.Item2);
                    pair.Item2.gameObject.SendMessage("OnTriggerExit", pair.Item1);
                }
            }
            touching = now;
        }

        /// <summary>Wheels push the body along its forward by their torque over its mass and turn it by the front wheels' steer angle.</summary>
        static void Move(Rigidbody body)
        {
            WheelCollider[] wheels = body.transform.GetComponentsInTree<WheelCollider>().ToArray();
            if (wheels.Length > 0)
            {
                Transform t = body.transform;
                float torque = wheels.Sum(w => w.motorTorque);
                WheelCollider front = wheels.FirstOrDefault(w => t.InverseTransformPoint(w.transform.position).z > 0);
                float speed = Vector3.Dot(body.velocity, t.forward) + torque / body.mass * Time.deltaTime;
                if (front != null)
                    t.rotation = t.rotation * Quaternion.Euler(Vector3.up * front.steerAngle * speed * Time.deltaTime);
                body.velocity = t.forward * speed;
            }
            body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
        }

        static void Collide(Collider a, Collider b, Rigidbody ra, Rigidbody rb)
        {
            Vector3 amin, amax, bmin, bmax;
            a.Bounds(out amin, out amax);
            b.Bounds(out bmin, out bmax);
            var contact = new ContactPoint { point = (Max(amin, bmin) + Min(amax, bmax)) * 0.5f };
            Vector3 relative = (ra ? ra.velocity : Vector3.zero) - (rb ? rb.velocity : Vector3.zero);
            a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, contacts = new[] { contact } });
            b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, contacts = new[] { contact } });

            foreach (Joint joint in Engine.SceneObjects().SelectMany(g => g.components.OfType<Joint>()).ToList())
            {
                Rigidbody own = joint.GetComponent<Rigidbody>();
                Rigidbody body = own == ra || own == rb ? own : joint.connectedBody;
                if (body == null || (body != ra && body != rb))
                    continue;
                Rigidbody other = body == ra ? rb : ra;
                float force = relative.magnitude * (other ? other.mass : 0f);
                if (force > joint.breakForce)
                {
                    Object.Destroy(joint);
                    joint.gameObject.SendMessage("OnJointBreak", force);
                }
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.Bounds(out amin, out amax);
            b.Bounds(out bmin, out bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
        static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }

        /// <summary>The nearest collider on the mask's layers that the ray enters (slab test on its box).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit { distance = distance };
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                // near starts at 0, so a ray that begins inside a box hits it at distance 0,
                // whereas Unity's raycast does not detect colliders the ray starts inside.
                float near = 0f, far = distance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                    if (Math.Abs(d) < 1e-6f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss && near < hit.distance)
                    hit = new RaycastHit { collider = c, distance = near };
            }
            return hit.collider != null;
        }

        static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
    }

    static class TreeSearch
    {
        internal static IEnumerable<T> GetComponentsInTree<T>(this Transform t) where T : Component
        {
            return t.gameObject.components.OfType<T>().Concat(t.children.SelectMany(c => c.GetComponentsInTree<T>()));
        }
    }
}
