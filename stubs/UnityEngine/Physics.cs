// Plain stand-in for the Unity engine: colliders, rigidbodies, the character controller and raycasts.
// Every collider is an axis-aligned box (rotation ignored); bodies stop at solid boxes (one stopped by
// a free body keeps the speed the two would share, the other is not pushed); one resting on a box
// below loses sideways speed to friction (Unity's default, dynamic 0.6).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }
    public enum ForceMode { Force = 0, Impulse = 1 }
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
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        /// <summary>Taken into the velocity at the next fixed step, as Unity does.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            float m = mass > 0 ? mass : 1f;
            if (mode == ForceMode.Force) m_pending = m_pending + force * (Time.fixedDeltaTime / m);
            else m_pending = m_pending + force / m;
        }
        /// <summary>At once: a kinematic body goes there; another one moves axis by axis up to the first solid box.</summary>
        public void MovePosition(Vector3 position)
        {
            if (isKinematic) transform.position = position;
            else Physics.MovePosition(this, position);
        }
    }

    public class Collision
    {
        public Rigidbody rigidbody { get; internal set; }
        public Transform transform { get; internal set; }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 normal { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        const float Eps = 1e-3f, Gravity = -9.81f, Friction = 0.6f;

        /// <summary>A live collider with its box as it stands, read once per pass.</summary>
        class Shape
        {
            public Collider c;
            public GameObject go;
            public Vector3 lo, hi;
            public bool trigger, dyn, moving;
        }
        /// <summary>Two colliders in touch (collisions) or overlapping (triggers), kept from step to step.</summary>
        class Pair { public Collider a, b; }
        static readonly Dictionary<long, Pair> s_contacts = new Dictionary<long, Pair>(), s_triggers = new Dictionary<long, Pair>();

        internal static void Reset() { s_contacts.Clear(); s_triggers.Clear(); }

        static float Get(Vector3 v, int a) { return a == 0 ? v.x : a == 1 ? v.y : v.z; }
        static Vector3 Along(int a, float d) { return a == 0 ? new Vector3(d, 0, 0) : a == 1 ? new Vector3(0, d, 0) : new Vector3(0, 0, d); }
        static bool Live(Collider c) { return !Object.IsNull(c) && c.enabled && c.gameObject.activeInHierarchy; }

        /// <summary>Enabled colliders of active objects, with their boxes (and with what bodies they belong to if asked).</summary>
        static List<Shape> Shapes(bool kinds = true)
        {
            List<Shape> l = new List<Shape>();
            foreach (GameObject go in GameObject.s_all)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is Collider col && !col.m_destroyed && col.enabled)
                        {
                            Bounds b = col.bounds;
                            Rigidbody rb = kinds ? Body(col) : null;
                            l.Add(new Shape { c = col, go = go, lo = b.min, hi = b.max, trigger = col.isTrigger,
                                dyn = rb != null || (kinds && go.GetComponent<CharacterController>() != null), moving = !col.isTrigger && rb != null && !rb.isKinematic });
                        }
            return l;
        }

        /// <summary>The rigidbody a collider belongs to: on its object or the nearest parent holding one.</summary>
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.m_parent)
            {
                Rigidbody rb = t.m_go.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }
        static bool Under(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != null; t = t.m_parent) if (ReferenceEquals(t.m_go, root)) return true;
            return false;
        }
        /// <summary>Colliders of one object, of an object and its children, or of one rigidbody never meet.</summary>
        static bool Related(Collider a, Collider b)
        {
            if (Under(a.gameObject, b.gameObject) || Under(b.gameObject, a.gameObject)) return true;
            Rigidbody ra = Body(a);
            return ra != null && ra == Body(b);
        }

        /// <summary>How far two boxes overlap along an axis (negative: the gap between them).</summary>
        static float Overlap(Shape p, Shape q, int a) { return Math.Min(Get(p.hi, a), Get(q.hi, a)) - Math.Max(Get(p.lo, a), Get(q.lo, a)); }
        /// <summary>The boxes overlap on every axis, or come within tol of it.</summary>
        static bool Near(Shape p, Shape q, float tol)
        {
            return p.lo.x < q.hi.x + tol && q.lo.x < p.hi.x + tol && p.lo.y < q.hi.y + tol && q.lo.y < p.hi.y + tol
                && p.lo.z < q.hi.z + tol && q.lo.z < p.hi.z + tol;
        }

        /// <summary>
        /// The mover's shapes (solid colliders of its object and its children) and the other solid ones
        /// that lie within reach of its object's boxes moved by delta.
        /// </summary>
        static void Split(GameObject self, List<Shape> all, Vector3 delta, List<Shape> mine, List<Shape> others)
        {
            Shape reach = null;
            foreach (Shape s in all)
                if (!s.trigger && s.go == self)
                {
                    mine.Add(s);
                    if (reach == null) reach = new Shape { lo = s.lo, hi = s.hi };
                    reach.lo = new Vector3(Math.Min(reach.lo.x, s.lo.x), Math.Min(reach.lo.y, s.lo.y), Math.Min(reach.lo.z, s.lo.z));
                    reach.hi = new Vector3(Math.Max(reach.hi.x, s.hi.x), Math.Max(reach.hi.y, s.hi.y), Math.Max(reach.hi.z, s.hi.z));
                }
            if (reach == null) return;
            reach.lo = reach.lo + new Vector3(Math.Min(delta.x, 0), Math.Min(delta.y, 0), Math.Min(delta.z, 0));
            reach.hi = reach.hi + new Vector3(Math.Max(delta.x, 0), Math.Max(delta.y, 0), Math.Max(delta.z, 0));
            foreach (Shape s in all)
            {
                if (s.trigger || s.go == self) continue;
                bool near = Near(s, reach, Eps);
                if ((near || s.go.transform.m_parent != null) && Under(s.go, self)) mine.Add(s);
                else if (near) others.Add(s);
            }
        }

        /// <summary>
        /// Moves the object along axis a by d, stopping at the first solid box: one that overlaps the
        /// mover's boxes across the other two axes and lies ahead within reach, or one they already sink
        /// into, ahead, less deeply along a than across (they go back out of it). Boxes of the mover go
        /// along; adds the colliders met at the stop.
        /// </summary>
        static void Sweep(GameObject self, List<Shape> mine, List<Shape> others, int a, float d, List<Collider> met)
        {
            float s = Math.Sign(d), reach = Math.Abs(d), allowed = reach;
            List<KeyValuePair<Collider, float>> near = new List<KeyValuePair<Collider, float>>();
            foreach (Shape b in mine)
                if (b.go == self)
                    foreach (Shape o in others)
                    {
                        float across = Math.Min(Overlap(b, o, (a + 1) % 3), Overlap(b, o, (a + 2) % 3));
                        if (across <= Eps) continue;
                        float gap = s > 0 ? Get(o.lo, a) - Get(b.hi, a) : Get(b.lo, a) - Get(o.hi, a);
                        if (gap > reach) continue;
                        if (gap < -Eps && (s * (Get(o.lo, a) + Get(o.hi, a) - Get(b.lo, a) - Get(b.hi, a)) <= 0 || Overlap(b, o, a) > across)) continue;
                        near.Add(new KeyValuePair<Collider, float>(o.c, gap));
                        allowed = Math.Min(allowed, gap);
                    }
            foreach (KeyValuePair<Collider, float> n in near) if (n.Value <= allowed + Eps && !met.Contains(n.Key)) met.Add(n.Key);
            Vector3 step = Along(a, s * allowed);
            self.transform.position = self.transform.position + step;
            foreach (Shape m in mine) { m.lo = m.lo + step; m.hi = m.hi + step; }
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
            List<Shape> mine = new List<Shape>(), others = new List<Shape>();
            Split(go, Shapes(false), motion, mine, others);
            mine.RemoveAll(m => m.c != cc);
            if (mine.Count == 0) { Bounds cb = cc.bounds; mine.Add(new Shape { c = cc, go = go, lo = cb.min, hi = cb.max }); }
            for (int a = 0; a < 3; a++)
            {
                float d = Get(motion, a), s = Math.Sign(d);
                if (d == 0) continue;
                List<Collider> met = new List<Collider>();
                Sweep(go, mine, others, a, d, met);
                if (met.Count == 0) continue;
                flags |= a != 1 ? CollisionFlags.Sides : s < 0 ? CollisionFlags.Below : CollisionFlags.Above;
                Bounds b = cc.bounds;
                foreach (Collider c in met)
                    hits.Add(new ControllerColliderHit { collider = c, normal = Along(a, -s), moveDirection = Along(a, s), point = Contact(b, c.bounds, a, s) });
            }
            cc.m_flags = flags;
            foreach (ControllerColliderHit h in hits) Engine.Send(go, "OnControllerColliderHit", h);
            Triggers(go);
            return flags;
        }

        /// <summary>Moves a body axis by axis up to the first solid box; tells per axis what it met there.</summary>
        static List<Collider>[] MoveBody(Rigidbody rb, Vector3 delta, List<Shape> all)
        {
            GameObject go = rb.gameObject;
            List<Shape> mine = new List<Shape>(), others = new List<Shape>();
            Split(go, all, delta, mine, others);
            List<Collider>[] met = new List<Collider>[3];
            for (int a = 0; a < 3; a++)
            {
                met[a] = new List<Collider>();
                float d = Get(delta, a);
                if (d != 0) Sweep(go, mine, others, a, d, met[a]);
            }
            return met;
        }
        internal static void MovePosition(Rigidbody rb, Vector3 position) { MoveBody(rb, position - rb.transform.position, Shapes(false)); }

        /// <summary>One fixed step: rigidbodies, then collisions, then triggers.</summary>
        internal static void FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            List<Shape> all = Shapes();
            foreach (GameObject go in GameObject.s_all.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || !go.activeInHierarchy) continue;
                Vector3 v = rb.velocity + rb.m_pending;
                rb.m_pending = Vector3.zero;
                if (rb.isKinematic) continue;
                if (rb.useGravity) v.y += Gravity * dt;
                for (int a = 0; a < 3; a++) if (((int)rb.constraints & (2 << a)) != 0) v = v - Along(a, Get(v, a));
                List<Collider>[] met = MoveBody(rb, v * dt, all);
                float slow = met[1].Count > 0 && v.y < 0 ? Friction * -Gravity * dt : 0;   // stopped by a box below
                for (int a = 0; a < 3; a++)
                    if (met[a].Count > 0)
                    {
                        // Stopped by a free body, it keeps along that axis the speed the two would go on
                        // with together (that body is not moved); stopped by anything else, none.
                        float u = 0;
                        foreach (Collider c in met[a])
                        {
                            Rigidbody o = Body(c);
                            if (o != null && o != rb && !o.isKinematic && ((int)o.constraints & (2 << a)) == 0)
                            { u = (rb.mass * Get(v, a) + o.mass * Get(o.velocity, a)) / (rb.mass + o.mass); break; }
                        }
                        v = v - Along(a, Get(v, a) - u);
                    }
                v.x = Math.Sign(v.x) * Math.Max(0, Math.Abs(v.x) - slow);
                v.z = Math.Sign(v.z) * Math.Max(0, Math.Abs(v.z) - slow);
                rb.velocity = v;
            }
            Collisions(all);
            Triggers(null);
        }

        /// <summary>Solid colliders in touch, at least one of a rigidbody that is not kinematic.</summary>
        static void Collisions(List<Shape> all)
        {
            List<Pair> now = new List<Pair>();
            for (int i = 0; i < all.Count; i++)
                if (all[i].moving)
                    for (int j = 0; j < all.Count; j++)
                    {
                        Shape p = all[i], q = all[j];
                        if (j != i && !q.trigger && !(q.moving && j < i) && Near(p, q, Eps) && !Related(p.c, q.c)) now.Add(new Pair { a = p.c, b = q.c });
                    }
            Update(s_contacts, now, null, "Collision");
        }

        /// <summary>
        /// Overlaps of a trigger with another collider, one of them on an object with a rigidbody (its own
        /// or a parent's) or a CharacterController; after a Move only those of the mover's colliders
        /// (Enter and Exit), in a fixed step all of them.
        /// </summary>
        static void Triggers(GameObject only)
        {
            List<Shape> all = Shapes();
            List<Pair> now = new List<Pair>();
            for (int i = 0; i < all.Count; i++)
                if (all[i].dyn)
                    for (int j = 0; j < all.Count; j++)
                    {
                        Shape p = all[i], q = all[j];
                        if (j == i || (q.dyn && j < i) || (!p.trigger && !q.trigger)) continue;
                        if (only != null && p.go != only && q.go != only) continue;
                        if (Near(p, q, 0) && !Related(p.c, q.c)) now.Add(p.trigger ? new Pair { a = p.c, b = q.c } : new Pair { a = q.c, b = p.c });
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
            return new Collision { rigidbody = rb, transform = rb != null ? rb.transform : other.transform };
        }

        /// <summary>The nearest box on the mask's layers the ray enters within distance, triggers included.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            if (ray.direction.magnitude < 0.5f) return false;
            float best = float.MaxValue;
            foreach (Shape sh in Shapes())
            {
                if ((layerMask & (1 << sh.go.layer)) == 0) continue;
                float t = Enter(ray, sh);
                if (t < 0 || t > distance || t >= best) continue;
                best = t;
                Rigidbody rb = Body(sh.c);
                hitInfo = new RaycastHit { transform = rb != null ? rb.transform : sh.c.transform };
            }
            return best <= distance;
        }

        /// <summary>Where along the ray it enters the box; -1 when it misses or starts inside.</summary>
        static float Enter(Ray r, Shape b)
        {
            float near = float.MinValue, far = float.MaxValue;
            for (int a = 0; a < 3; a++)
            {
                float o = Get(r.origin, a), d = Get(r.direction, a), lo = Get(b.lo, a), hi = Get(b.hi, a);
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }
}
