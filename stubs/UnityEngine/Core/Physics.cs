// Stand-in for Unity's physics, plain: colliders have simple world bounds (rotation ignored); Raycast, Linecast and
// OverlapSphere test them; each physics step sends OnTriggerEnter/OnTriggerExit, OnCollisionEnter (one contact) and
// OnControllerColliderHit for pairs whose bounds start or stop overlapping; a non-kinematic Rigidbody moves by its
// velocity, which an enabled ConstantForce adds to. No gravity and no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];
        int mask;

        static LayerMask()
        {
            ResetNames();
        }

        internal static void ResetNames()
        {
            for (int i = 0; i < names.Length; i++)
                names[i] = "";
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int m)
        {
            return new LayerMask { mask = m };
        }

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return names[layer];
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                    m |= 1 << l;
            }
            return m;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return collider == null ? null : collider.attachedRigidbody; }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        public Rigidbody rigidbody
        {
            get { return collider.attachedRigidbody; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public Vector3 point;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    Rigidbody rb = t.owner.GetComponent<Rigidbody>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 LocalExtents
        {
            get { return Vector3.one * 0.5f; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 e = Vector3.Scale(LocalExtents, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(LocalCenter), e * 2f);
            }
        }

        internal override bool IsEnabledForEngine
        {
            get { return enabled; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return Vector3.one * radius; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Vector3 LocalCenter { get { return center; } }

        internal override Vector3 LocalExtents
        {
            get
            {
                Vector3 e = Vector3.one * radius;
                e[direction] = Mathf.Max(radius, height * 0.5f);
                return e;
            }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return new Vector3(radius, Mathf.Max(radius, height * 0.5f), radius); } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += Change(force, mode);
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(torque, mode);
        }

        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddTorque(new Vector3(x, y, z), mode);
        }

        // Falls off linearly to nothing at radius; a radius of 0 gives the full force at any distance.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 dir = transform.position - explosionPosition;
            float dist = dir.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius)
                return;
            float f = explosionRadius > 0 ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            AddForce((dist > 0 ? dir / dist : Vector3.up) * f, ForceMode.Force);
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return v / mass;
                case ForceMode.VelocityChange: return v;
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                default: return v / mass * Time.fixedDeltaTime;
            }
        }
    }

    // Pushes its object's Rigidbody each physics step; relativeForce is in the object's own axes.
    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 relativeForce;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && !col.destroyed && col.enabled)
                            list.Add(col);
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Bounds b = c.bounds;
                float d;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance)
                    continue;
                if (!found || d < hitInfo.distance)
                {
                    found = true;
                    hitInfo.collider = c;
                    hitInfo.distance = d;
                    hitInfo.point = ray.GetPoint(d);
                    // The hit normal is always the reversed ray direction here, whereas Unity
                    // gives the surface normal of the collider at the hit point.
                    hitInfo.normal = -ray.direction;
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            Vector3 d = end - start;
            return Raycast(new Ray(start, d), out hitInfo, d.magnitude, DefaultRaycastLayers);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, ~0);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return ActiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((collider1, collider2));
                ignored.Add((collider2, collider1));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        // One physics step: bodies move, then overlaps that began or ended send their messages.
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.LiveObjects().ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic)
                        {
                            ConstantForce cf = go.GetComponent<ConstantForce>();
                            if (cf != null && cf.enabled)
                            {
                                rb.AddForce(cf.force);
                                rb.AddRelativeForce(cf.relativeForce);
                            }
                            rb.transform.position += rb.velocity * dt;
                            if (!rb.freezeRotation && rb.angularVelocity.sqrMagnitude > 0)
                                rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (Mathf.Rad2Deg * dt)) * rb.transform.rotation;
                        }

            List<Collider> cols = ActiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.transform.root == b.transform.root || ignored.Contains((a, b)))
                        continue;
                    if (!a.bounds.Intersects(b.bounds))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        entered.Add((a, b));
                }
            List<(Collider, Collider)> exited = touching.Where(p => !now.Contains(p)).ToList();
            touching.Clear();
            touching.UnionWith(now);

            foreach ((Collider a, Collider b) in entered)
                Enter(a, b);
            foreach ((Collider a, Collider b) in exited)
                if (Usable(a) && Usable(b) && (a.isTrigger || b.isTrigger))
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
        }

        static bool Usable(Collider c)
        {
            return !Object.IsNull(c) && c.enabled && c.gameObject.activeInHierarchy;
        }

        static void Enter(Collider a, Collider b)
        {
            // Trigger messages go out here even when neither object has a Rigidbody, whereas Unity
            // sends trigger events only when at least one of the two has a Rigidbody or a
            // CharacterController.
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTriggerEnter", b);
                Send(b, "OnTriggerEnter", a);
                return;
            }
            Vector3 point = ContactPoint(a.bounds, b.bounds);
            if (a is CharacterController ca && Usable(a) && Usable(b))
                Engine.SendPhysicsMessage(a.gameObject, "OnControllerColliderHit", new ControllerColliderHit { controller = ca, collider = b, point = point });
            if (b is CharacterController cb && Usable(a) && Usable(b))
                Engine.SendPhysicsMessage(b.gameObject, "OnControllerColliderHit", new ControllerColliderHit { controller = cb, collider = a, point = point });
            if (a.attachedRigidbody != null || b.attachedRigidbody != null)
            {
                Send(a, "OnCollisionEnter", MakeCollision(b, a, point));
                Send(b, "OnCollisionEnter", MakeCollision(a, b, point));
            }
        }

        static Collision MakeCollision(Collider other, Collider self, Vector3 point)
        {
            return new Collision
            {
                collider = other,
                contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } }
            };
        }

        static Vector3 ContactPoint(Bounds a, Bounds b)
        {
            Vector3 lo = a.min, hi = a.max, blo = b.min, bhi = b.max;
            return new Vector3(Mathf.Max(lo.x, blo.x) + Mathf.Min(hi.x, bhi.x), Mathf.Max(lo.y, blo.y) + Mathf.Min(hi.y, bhi.y),
                Mathf.Max(lo.z, blo.z) + Mathf.Min(hi.z, bhi.z)) * 0.5f;
        }

        // Physics messages go to the collider's object and to its Rigidbody's object, disabled scripts included.
        static void Send(Collider self, string message, object arg)
        {
            if (!Usable(self))
                return;
            if (arg is Collider other && !Usable(other))
                return;
            Engine.SendPhysicsMessage(self.gameObject, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject)
                Engine.SendPhysicsMessage(rb.gameObject, message, arg);
        }
    }
}
