// Stand-in for the Unity engine's physics, kept plain: Rigidbody integrated each fixed step with
// gravity and drag; sphere and box colliders (boxes against boxes as axis-aligned bounds); bodies
// are kept out of static colliders and out of each other with a bounce; OnTriggerEnter and
// OnCollisionEnter fire on both sides when a pair first touches; a ConfigurableJoint holds its
// locked axes to its connected body; Physics.Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness;
        /// <summary>
        /// Contacts never apply friction in this stub, so dynamicFriction has no effect, unlike
        /// Unity, where it slows sliding bodies.
        /// </summary>
        public float dynamicFriction = 0.6f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool useGravity = true;
        [NonSerialized] internal Vector3 force;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector3 f) { force += f; }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            // A radius of zero gives no force beyond the explosion point here; Unity applies the
            // full force at any distance when the radius is zero.
            if (dist > explosionRadius) return;
            force += (dist < 1e-4f ? Vector3.up : d / dist) * explosionForce * (1 - dist / explosionRadius);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        /// <summary>
        /// Only Locked is acted on: Limited behaves like Free in this stub, while Unity keeps
        /// Limited axes within the joint's linear limit, and rotation is not constrained at all.
        /// </summary>
        public ConfigurableJointMotion xMotion, yMotion, zMotion;
        [NonSerialized] Rigidbody heldTo;
        [NonSerialized] Vector3 offset;

        /// <summary>Each locked axis keeps the offset to the connected body that it had when connected.</summary>
        internal void Hold()
        {
            if (connectedBody == null) { heldTo = null; return; }
            if (heldTo != connectedBody) { heldTo = connectedBody; offset = transform.position - connectedBody.position; }
            Rigidbody own = GetComponent<Rigidbody>();
            Vector3 p = transform.position, want = connectedBody.position + offset, v = own.velocity, cv = connectedBody.velocity;
            if (xMotion == ConfigurableJointMotion.Locked) { p.x = want.x; v.x = cv.x; }
            if (yMotion == ConfigurableJointMotion.Locked) { p.y = want.y; v.y = cv.y; }
            if (zMotion == ConfigurableJointMotion.Locked) { p.z = want.z; v.z = cv.z; }
            transform.position = p;
            own.velocity = v;
        }
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string name)
        {
            int i = names.IndexOf(name);
            // An unknown name is appended as a new layer here, where Unity's NameToLayer returns
            // -1; GetMask therefore sets a bit for it, where Unity leaves it out.
            if (i < 0) { names.Add(name); i = names.Count - 1; }
            return i;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        struct Shape
        {
            public Collider collider;
            public Rigidbody body;
            public bool sphere;
            public Vector3 center, half;
            public Quaternion rotation;
            public float radius;
            public Vector3 min, max;
        }

        static Shape Describe(Collider c, Rigidbody body)
        {
            var s = new Shape { collider = c, body = body };
            Transform t = c.transform;
            Vector3 scale = LossyScale(t);
            if (c is SphereCollider sc)
            {
                s.sphere = true;
                s.center = t.TransformPoint(sc.center);
                s.radius = sc.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                s.min = s.center - Vector3.one * s.radius;
                s.max = s.center + Vector3.one * s.radius;
            }
            else
            {
                var bc = (BoxCollider)c;
                s.center = t.TransformPoint(bc.center);
                s.rotation = t.rotation;
                s.half = Vector3.Scale(bc.size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z))) / 2;
                Vector3 ext = Vector3.zero;
                foreach (Vector3 axis in new[] { Vector3.right * s.half.x, Vector3.up * s.half.y, Vector3.forward * s.half.z })
                {
                    Vector3 a = s.rotation * axis;
                    ext += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
                }
                s.min = s.center - ext;
                s.max = s.center + ext;
            }
            return s;
        }

        static Vector3 LossyScale(Transform t)
        {
            Vector3 s = t.localScale;
            for (Transform p = t.parent; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
            return s;
        }

        /// <summary>Overlap of a and b: normal points from a to b.</summary>
        static bool Overlap(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.up; depth = 0; point = Vector3.zero;
            if (a.max.x <= b.min.x || b.max.x <= a.min.x || a.max.y <= b.min.y || b.max.y <= a.min.y || a.max.z <= b.min.z || b.max.z <= a.min.z)
                return false;
            if (a.sphere && b.sphere)
            {
                Vector3 d = b.center - a.center;
                float dist = d.magnitude;
                depth = a.radius + b.radius - dist;
                normal = dist > 1e-5f ? d / dist : Vector3.up;
                point = a.center + normal * a.radius;
            }
            else if (a.sphere || b.sphere)
            {
                Shape s = a.sphere ? a : b, box = a.sphere ? b : a;
                Vector3 local = Quaternion.Inverse(box.rotation) * (s.center - box.center);
                Vector3 clamped = new Vector3(Mathf.Clamp(local.x, -box.half.x, box.half.x), Mathf.Clamp(local.y, -box.half.y, box.half.y), Mathf.Clamp(local.z, -box.half.z, box.half.z));
                Vector3 closest = box.center + box.rotation * clamped;
                Vector3 d = s.center - closest;
                float dist = d.magnitude;
                Vector3 outward;
                if (dist > 1e-5f) { outward = d / dist; depth = s.radius - dist; }
                else
                {
                    // centre inside the box: push out along the nearest face
                    Vector3 gap = new Vector3(box.half.x - Math.Abs(local.x), box.half.y - Math.Abs(local.y), box.half.z - Math.Abs(local.z));
                    Vector3 axis = gap.x < gap.y && gap.x < gap.z ? new Vector3(Math.Sign(local.x), 0, 0)
                        : gap.y < gap.z ? new Vector3(0, Math.Sign(local.y), 0) : new Vector3(0, 0, Math.Sign(local.z));
                    outward = box.rotation * axis;
                    depth = s.radius + Math.Min(gap.x, Math.Min(gap.y, gap.z));
                }
                point = closest;
                normal = a.sphere ? -outward : outward;
            }
            else
            {
                float dx = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
                float dy = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
                float dz = Math.Min(a.max.z - b.min.z, b.max.z - a.min.z);
                Vector3 ca = (a.min + a.max) / 2, cb = (b.min + b.max) / 2;
                if (dx <= dy && dx <= dz) { depth = dx; normal = new Vector3(cb.x >= ca.x ? 1 : -1, 0, 0); }
                else if (dy <= dz) { depth = dy; normal = new Vector3(0, cb.y >= ca.y ? 1 : -1, 0); }
                else { depth = dz; normal = new Vector3(0, 0, cb.z >= ca.z ? 1 : -1); }
                Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
                Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
                point = (lo + hi) / 2;
            }
            return depth > 0.01f;
        }

        static bool Dynamic(Rigidbody b) => !(b is null) && !b.isKinematic;

        internal static void Simulate(float dt)
        {
            var colliders = new List<Collider>();
            var bodies = new List<Rigidbody>();
            var joints = new List<ConfigurableJoint>();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody rb) bodies.Add(rb);
                    else if (c is ConfigurableJoint joint) joints.Add(joint);
                    else if (c is Collider col && col.enabled && (col is SphereCollider || col is BoxCollider)) colliders.Add(col);
                }
            }
            foreach (ConfigurableJoint joint in joints) joint.Hold();
            foreach (Rigidbody b in bodies)
            {
                if (b.isKinematic) { b.force = Vector3.zero; continue; }
                if (b.useGravity) b.velocity += gravity * dt;
                b.velocity += b.force / Math.Max(b.mass, 1e-4f) * dt;
                b.force = Vector3.zero;
                b.velocity *= 1 / (1 + b.drag * dt);
                // Angular velocity is only damped; it never rotates the transform here, unlike
                // Unity, which integrates it into the rotation.
                b.angularVelocity *= 1 / (1 + b.angularDrag * dt);
                b.transform.position += b.velocity * dt;
            }
            var shapes = colliders.ConvertAll(col => Describe(col, col.attachedRigidbody));
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<Action>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (a.body is null && b.body is null) continue;
                    if (!(a.body is null) && a.body == (object)b.body) continue;
                    if (!Overlap(a, b, out Vector3 n, out float depth, out Vector3 point)) continue;
                    var key = (a.collider, b.collider);
                    now.Add(key);
                    bool first = !touching.Contains(key);
                    if (a.collider.isTrigger || b.collider.isTrigger)
                    {
                        if (first) events.Add(() => { Send(a, "OnTriggerEnter", b.collider); Send(b, "OnTriggerEnter", a.collider); });
                        continue;
                    }
                    if (!Dynamic(a.body) && !Dynamic(b.body)) continue;
                    Vector3 va = a.body is null ? Vector3.zero : a.body.velocity, vb = b.body is null ? Vector3.zero : b.body.velocity;
                    Resolve(a.body, b.body, n, depth, Bounce(a.collider, b.collider));
                    if (first)
                    {
                        var ca = new Collision { collider = b.collider, contacts = new[] { new ContactPoint { point = point, normal = -n } }, relativeVelocity = va - vb };
                        var cb = new Collision { collider = a.collider, contacts = new[] { new ContactPoint { point = point, normal = n } }, relativeVelocity = vb - va };
                        events.Add(() => { Send(a, "OnCollisionEnter", ca); Send(b, "OnCollisionEnter", cb); });
                    }
                }
            // Only enter events come from this set; OnTriggerStay, OnTriggerExit, OnCollisionStay
            // and OnCollisionExit, which Unity sends, never fire in this stub.
            touching = now;
            foreach (Action e in events) e();
        }

        static float Bounce(Collider a, Collider b) => ((a.material?.bounciness ?? 0) + (b.material?.bounciness ?? 0)) / 2;

        static void Resolve(Rigidbody a, Rigidbody b, Vector3 n, float depth, float bounce)
        {
            float ia = Dynamic(a) ? 1 / Math.Max(a.mass, 1e-4f) : 0, ib = Dynamic(b) ? 1 / Math.Max(b.mass, 1e-4f) : 0;
            float sum = ia + ib;
            if (ia > 0) a.transform.position -= n * (depth * ia / sum);
            if (ib > 0) b.transform.position += n * (depth * ib / sum);
            Vector3 va = ia > 0 ? a.velocity : Vector3.zero, vb = ib > 0 ? b.velocity : Vector3.zero;
            float closing = Vector3.Dot(va - vb, n);
            if (closing <= 0) return;
            // Bounce applies only above a closing speed of 1 here; Unity's default bounce
            // threshold is 2.
            float e = closing > 1 ? bounce : 0;
            float j = (1 + e) * closing / sum;
            if (ia > 0) a.velocity -= n * (j * ia);
            if (ib > 0) b.velocity += n * (j * ib);
        }

        static void Send(Shape s, string message, object arg)
        {
            var targets = new List<GameObject> { s.collider.gameObject };
            if (!(s.body is null) && s.body.gameObject != (object)s.collider.gameObject) targets.Add(s.body.gameObject);
            foreach (GameObject go in targets)
                if (go.live && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabled && mb.Has(message, 1)) Engine.Safe(mb, message, arg);
        }

        /// <summary>
        /// The mask ~0 includes the Ignore Raycast layer here; Unity's overloads without a mask use
        /// DefaultRaycastLayers, which leaves that layer out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, ~0);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is Collider col) || !col.enabled || !(col is SphereCollider || col is BoxCollider)) continue;
                    Shape s = Describe(col, null);
                    // A ray starting inside a collider hits it at distance zero in this stub;
                    // Unity's Raycast does not detect colliders that contain its origin.
                    if (RayHit(s, origin, dir, out float t, out Vector3 normal) && t <= best)
                    {
                        best = t; found = true;
                        hit = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = col };
                    }
                }
            }
            return found;
        }

        static bool RayHit(Shape s, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.up;
            if (s.sphere)
            {
                Vector3 m = o - s.center;
                float b = Vector3.Dot(m, d), c = m.sqrMagnitude - s.radius * s.radius;
                if (c > 0 && b > 0) return false;
                float disc = b * b - c;
                if (disc < 0) return false;
                t = Math.Max(0, -b - (float)Math.Sqrt(disc));
                normal = (o + d * t - s.center).normalized;
                return true;
            }
            Quaternion inv = Quaternion.Inverse(s.rotation);
            Vector3 lo = inv * (o - s.center), ld = inv * d;
            float tmin = 0, tmax = float.MaxValue;
            Vector3 n = Vector3.up;
            for (int k = 0; k < 3; k++)
            {
                float oo = k == 0 ? lo.x : k == 1 ? lo.y : lo.z, dd = k == 0 ? ld.x : k == 1 ? ld.y : ld.z;
                float h = k == 0 ? s.half.x : k == 1 ? s.half.y : s.half.z;
                if (Math.Abs(dd) < 1e-8f) { if (oo < -h || oo > h) return false; continue; }
                float t1 = (-h - oo) / dd, t2 = (h - oo) / dd;
                float sign = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1; }
                if (t1 > tmin) { tmin = t1; n = k == 0 ? new Vector3(sign, 0, 0) : k == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign); }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            normal = s.rotation * n;
            return true;
        }
    }
}
