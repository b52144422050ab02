// Plain stand-in for the Unity engine: colliders, rigidbodies, the character controller and raycasts.
// Every collider is an axis-aligned box (rotation ignored); bodies stop at solid boxes, no impulses
// pass between bodies and there is no friction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Collider : Component
    {
        static int s_nextId;
        internal readonly int m_id = ++s_nextId;
        public bool enabled = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
                return new Bounds(c, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public class CharacterController : Collider
    {
        internal CollisionFlags m_flags;
        public bool isGrounded { get { return (m_flags & CollisionFlags.Below) != 0; } }
        public CollisionFlags Move(Vector3 motion) { return Physics.MoveController(this, motion); }
    }

    public class Rigidbody : Component
    {
        internal Vector3 m_pending;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        /// <summary>Taken into the velocity at the next fixed step, as Unity does.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            float m = mass > 0 ? mass : 1f;
            if (mode == ForceMode.Force) m_pending = m_pending + force * (Time.fixedDeltaTime / m);
            else if (mode == ForceMode.Acceleration) m_pending = m_pending + force * Time.fixedDeltaTime;
            else if (mode == ForceMode.Impulse) m_pending = m_pending + force / m;
            else m_pending = m_pending + force;
        }
        /// <summary>At once: a kinematic body goes there; another one moves axis by axis up to the first solid box.</summary>
        public void MovePosition(Vector3 position)
        {
            if (isKinematic) { transform.position = position; return; }
            for (int a = 0; a < 3; a++) Physics.MoveBody(this, a, Physics.Get(position, a) - Physics.Get(transform.position, a));
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return transform == null ? null : transform.gameObject; } }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Vector3 normal { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        const float Eps = 1e-3f, Gravity = -9.81f;

        /// <summary>Two colliders in touch (collisions) or overlapping (triggers), kept from step to step.</summary>
        class Pair { public Collider a, b; }
        static readonly Dictionary<long, Pair> s_contacts = new Dictionary<long, Pair>(), s_triggers = new Dictionary<long, Pair>();

        internal static void Reset() { s_contacts.Clear(); s_triggers.Clear(); }

        internal static float Get(Vector3 v, int a) { return a == 0 ? v.x : a == 1 ? v.y : v.z; }
        static Vector3 Along(int a, float d) { return a == 0 ? new Vector3(d, 0, 0) : a == 1 ? new Vector3(0, d, 0) : new Vector3(0, 0, d); }
        static bool Live(Collider c) { return !Object.IsNull(c) && c.enabled && c.gameObject.activeInHierarchy; }

        /// <summary>Enabled colliders of active objects.</summary>
        static List<Collider> Colliders()
        {
            List<Collider> l = new List<Collider>();
            foreach (GameObject go in GameObject.s_all)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components) if (c is Collider col && !col.m_destroyed && col.enabled) l.Add(col);
            return l;
        }

        /// <summary>The rigidbody a collider belongs to: on its object or the nearest parent holding one.</summary>
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.m_parent)
            {
                Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }
        static bool Under(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != null; t = t.m_parent) if (t.gameObject == root) return true;
            return false;
        }
        /// <summary>Colliders of one object, of an object and its children, or of one rigidbody never meet.</summary>
        static bool Related(Collider a, Collider b)
        {
            if (Under(a.gameObject, b.gameObject) || Under(b.gameObject, a.gameObject)) return true;
            Rigidbody ra = Body(a);
            return ra != null && ra == Body(b);
        }
        static bool Dynamic(Collider c) { return Body(c) != null || c.gameObject.GetComponent<CharacterController>() != null; }

        /// <summary>How far two boxes overlap along an axis (negative: the gap between them).</summary>
        static float Overlap(Bounds p, Bounds q, int a) { return Math.Min(Get(p.max, a), Get(q.max, a)) - Math.Max(Get(p.min, a), Get(q.min, a)); }
        static float Overlap(Bounds p, Bounds q) { return Math.Min(Overlap(p, q, 0), Math.Min(Overlap(p, q, 1), Overlap(p, q, 2))); }

        /// <summary>
        /// How far the boxes may go along axis a (d signed) before a solid collider not on self or its
        /// children: one that overlaps them across the other two axes and lies ahead within reach, or
        /// one they already sink into, ahead, less deeply along a than across (they go back out of
        /// it). Adds the colliders met at the stop.
        /// </summary>
        static float Sweep(GameObject self, List<Bounds> boxes, int a, float d, List<Collider> met)
        {
            float s = Math.Sign(d), reach = Math.Abs(d), allowed = reach;
            List<KeyValuePair<Collider, float>> near = new List<KeyValuePair<Collider, float>>();
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || Under(c.gameObject, self)) continue;
                Bounds o = c.bounds;
                foreach (Bounds b in boxes)
                {
                    float across = Math.Min(Overlap(b, o, (a + 1) % 3), Overlap(b, o, (a + 2) % 3));
                    float gap = s > 0 ? Get(o.min, a) - Get(b.max, a) : Get(b.min, a) - Get(o.max, a);
                    if (across <= Eps || gap > reach) continue;
                    if (gap < -Eps && (s * (Get(o.center, a) - Get(b.center, a)) <= 0 || Overlap(b, o, a) > across)) continue;
                    near.Add(new KeyValuePair<Collider, float>(c, gap));
                    allowed = Math.Min(allowed, gap);
                }
            }
            foreach (KeyValuePair<Collider, float> n in near) if (n.Value <= allowed + Eps && !met.Contains(n.Key)) met.Add(n.Key);
            return s * allowed;
        }

        /// <summary>The mover's face along a, across it the middle of the part the two boxes share.</summary>
        static Vector3 Contact(Bounds b, Bounds o, int a, float s)
        {
            Vector3 p = Vector3.zero;
            for (int k = 0; k < 3; k++)
                p = p + Along(k, k == a ? Get(s > 0 ? b.max : b.min, k)
                    : (Math.Max(Get(b.min, k), Get(o.min, k)) + Math.Min(Get(b.max, k), Get(o.max, k))) * 0.5f);
            return p;
        }

        /// <summary>CharacterController.Move: axis by axis (x, y, z), stopping at solid colliders.</summary>
        internal static CollisionFlags MoveController(CharacterController cc, Vector3 motion)
        {
            GameObject go = cc.gameObject;
            CollisionFlags flags = CollisionFlags.None;
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            for (int a = 0; a < 3; a++)
            {
                float d = Get(motion, a), s = Math.Sign(d);
                if (d == 0) continue;
                List<Collider> met = new List<Collider>();
                cc.transform.position = cc.transform.position + Along(a, Sweep(go, new List<Bounds> { cc.bounds }, a, d, met));
                if (met.Count == 0) continue;
                flags |= a != 1 ? CollisionFlags.Sides : s < 0 ? CollisionFlags.Below : CollisionFlags.Above;
                Bounds b = cc.bounds;
                foreach (Collider c in met)
                    hits.Add(new ControllerColliderHit { controller = cc, collider = c, normal = Along(a, -s), moveDirection = Along(a, s), point = Contact(b, c.bounds, a, s) });
            }
            cc.m_flags = flags;
            foreach (ControllerColliderHit h in hits) Engine.Send(go, "OnControllerColliderHit", h);
            Triggers(go);
            return flags;
        }

        /// <summary>Moves a rigidbody along one axis up to the first solid collider; true when it met one.</summary>
        internal static bool MoveBody(Rigidbody rb, int a, float d)
        {
            if (d == 0) return false;
            List<Bounds> boxes = new List<Bounds>();
            foreach (Component c in rb.gameObject.m_components)
                if (c is Collider col && !col.m_destroyed && col.enabled && !col.isTrigger) boxes.Add(col.bounds);
            List<Collider> met = new List<Collider>();
            rb.transform.position = rb.transform.position + Along(a, boxes.Count == 0 ? d : Sweep(rb.gameObject, boxes, a, d, met));
            return met.Count > 0;
        }

        /// <summary>One fixed step: rigidbodies, then collisions, then triggers.</summary>
        internal static void FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject go in GameObject.s_all.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || !go.activeInHierarchy) continue;
                Vector3 v = rb.velocity + rb.m_pending;
                rb.m_pending = Vector3.zero;
                if (rb.isKinematic) continue;
                if (rb.useGravity) v.y += Gravity * dt;
                for (int a = 0; a < 3; a++)
                    if (((int)rb.constraints & (2 << a)) != 0 || MoveBody(rb, a, Get(v, a) * dt)) v = v - Along(a, Get(v, a));
                rb.velocity = v;
            }
            Collisions();
            Triggers(null);
        }

        /// <summary>Solid colliders in touch, at least one of a rigidbody that is not kinematic.</summary>
        static void Collisions()
        {
            List<Collider> all = Colliders();
            Bounds[] box = new Bounds[all.Count];
            bool[] moving = new bool[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                box[i] = all[i].bounds;
                Rigidbody rb = Body(all[i]);
                moving[i] = !all[i].isTrigger && rb != null && !rb.isKinematic;
            }
            List<Pair> now = new List<Pair>();
            for (int i = 0; i < all.Count; i++)
                if (moving[i])
                    for (int j = 0; j < all.Count; j++)
                        if (j != i && !all[j].isTrigger && !(moving[j] && j < i) && Overlap(box[i], box[j]) > -Eps && !Related(all[i], all[j]))
                            now.Add(new Pair { a = all[i], b = all[j] });
            Update(s_contacts, now, null, "Collision");
        }

        /// <summary>
        /// Overlaps of a trigger with another collider, one of them on an object with a rigidbody (its own
        /// or a parent's) or a CharacterController; only those of the given object's colliders after a
        /// Move (Enter and Exit only), all of them in a fixed step.
        /// </summary>
        static void Triggers(GameObject only)
        {
            List<Collider> all = Colliders();
            Bounds[] box = new Bounds[all.Count];
            bool[] dyn = new bool[all.Count];
            for (int i = 0; i < all.Count; i++) { box[i] = all[i].bounds; dyn[i] = Dynamic(all[i]); }
            List<Pair> now = new List<Pair>();
            for (int i = 0; i < all.Count; i++)
                if (dyn[i])
                    for (int j = 0; j < all.Count; j++)
                    {
                        Collider p = all[i], q = all[j];
                        if (j == i || (dyn[j] && j < i) || (!p.isTrigger && !q.isTrigger)) continue;
                        if (only != null && p.gameObject != only && q.gameObject != only) continue;
                        if (Overlap(box[i], box[j]) > 0 && !Related(p, q)) now.Add(p.isTrigger ? new Pair { a = p, b = q } : new Pair { a = q, b = p });
                    }
            Update(s_triggers, now, only, "Trigger");
        }

        static long Key(Collider a, Collider b) { return a.m_id < b.m_id ? ((long)a.m_id << 32) | (uint)b.m_id : ((long)b.m_id << 32) | (uint)a.m_id; }

        /// <summary>
        /// Enter for new pairs, Stay for kept ones (fixed steps only), Exit for pairs apart again while
        /// both are still there; a pair with a side gone inactive is dropped without a message.
        /// </summary>
        static void Update(Dictionary<long, Pair> pairs, List<Pair> now, GameObject only, string kind)
        {
            HashSet<long> seen = new HashSet<long>();
            foreach (Pair p in now)
            {
                long k = Key(p.a, p.b);
                if (!Live(p.a) || !Live(p.b) || !seen.Add(k)) continue;
                bool had = pairs.ContainsKey(k);
                if (!had) pairs[k] = p;
                if (!had || only == null) Both(p, "On" + kind + (had ? "Stay" : "Enter"), kind);
            }
            foreach (KeyValuePair<long, Pair> kv in new List<KeyValuePair<long, Pair>>(pairs))
            {
                Pair p = kv.Value;
                if (seen.Contains(kv.Key) || (only != null && p.a.gameObject != only && p.b.gameObject != only)) continue;
                pairs.Remove(kv.Key);
                if (Live(p.a) && Live(p.b)) Both(p, "On" + kind + "Exit", kind);
            }
        }

        /// <summary>Both sides get the message, each about the other, even if the first one goes inactive.</summary>
        static void Both(Pair p, string message, string kind)
        {
            Engine.Send(p.a.gameObject, message, About(p.b, kind));
            Engine.Send(p.b.gameObject, message, About(p.a, kind));
        }
        static object About(Collider other, string kind)
        {
            if (kind == "Trigger") return other;
            Rigidbody rb = Body(other);
            return new Collision { collider = other, rigidbody = rb, transform = rb != null ? rb.transform : other.transform };
        }

        /// <summary>The nearest box on the mask's layers the ray enters within distance, triggers included.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            if (ray.direction.magnitude < 0.5f) return false;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = Enter(ray, c.bounds);
                if (t < 0 || t > distance || t >= best) continue;
                best = t;
                Rigidbody rb = Body(c);
                hitInfo = new RaycastHit { collider = c, transform = rb != null ? rb.transform : c.transform, point = ray.origin + ray.direction * t, distance = t };
            }
            return best <= distance;
        }

        /// <summary>Where along the ray it enters the box; -1 when it misses or starts inside.</summary>
        static float Enter(Ray r, Bounds b)
        {
            float near = float.MinValue, far = float.MaxValue;
            for (int a = 0; a < 3; a++)
            {
                float o = Get(r.origin, a), d = Get(r.direction, a), lo = Get(b.min, a), hi = Get(b.max, a);
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }
}
