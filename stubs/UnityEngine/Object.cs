// Plain stand-in for the Unity engine: objects, components, behaviours and transforms.
using System;
using System.Collections.Generic;
using Q = System.Numerics.Quaternion;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";
        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal static bool IsNull(Object o) { return o is null || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_dontDestroy;
        bool m_activeSelf = true;
        Transform m_transform;
        public string tag = "Untagged";
        public int layer;

        /// <summary>
        /// The default name here is "GameObject", whereas Unity names an object made this way "New
        /// Game Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_go = this;
            m_components.Add(m_transform);
            s_all.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                for (Transform t = m_transform; t != null; t = t.m_parent) if (!t.m_go.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was && !now) Engine.Deactivated(this);
            else if (!was && now) Engine.Activated(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.m_go = this;
            m_components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t;
            return null;
        }
        public T[] GetComponents<T>() where T : Component
        {
            List<T> l = new List<T>();
            foreach (Component c in m_components) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        /// <summary>
        /// A tag that matches no object gives an empty array here, or null from
        /// FindGameObjectWithTag, even when the tag was never defined; Unity throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in s_all) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in s_all) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }
        public Renderer renderer { get { return m_go.GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return m_go.GetComponent<Rigidbody>(); } }
        public Collider collider { get { return m_go.GetComponent<Collider>(); } }
        public Camera camera { get { return m_go.GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return m_go.GetComponent<ParticleEmitter>(); } }
        public ParticleSystem particleSystem { get { return m_go.GetComponent<ParticleSystem>(); } }
        public Animation animation { get { return m_go.GetComponent<Animation>(); } }
        public GUITexture guiTexture { get { return m_go.GetComponent<GUITexture>(); } }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                // Only turning a script on sends a message; turning it off sends no OnDisable,
                // unlike Unity.
                if (value && this is MonoBehaviour mb && m_go.activeInHierarchy) Engine.Enabled(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started;
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition, m_localScale = Vector3.one;
        Q m_localRotation = Q.Identity;

        internal Q worldRotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.worldRotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Q.Normalize(Q.Inverse(m_parent.worldRotation) * value); }
        }
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_localScale;
                for (Transform t = m_parent; t != null; t = t.m_parent) s = new Vector3(s.x * t.m_localScale.x, s.y * t.m_localScale.y, s.z * t.m_localScale.z);
                return s;
            }
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles { get { return Rot.ToEuler(worldRotation); } set { worldRotation = Rot.FromEuler(value); } }
        public Vector3 localEulerAngles { get { return Rot.ToEuler(m_localRotation); } set { m_localRotation = Rot.FromEuler(value); } }
        public Vector3 right { get { return Rot.Apply(worldRotation, Vector3.right); } }
        public Vector3 up { get { return Rot.Apply(worldRotation, Vector3.up); } }
        public Vector3 forward { get { return Rot.Apply(worldRotation, Vector3.forward); } }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 pos = position, scale = lossyScale;
                Q rot = worldRotation;
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                worldRotation = rot;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                position = pos;
            }
        }
        static float Div(float a, float b) { return Math.Abs(b) < 1e-8f ? a : a / b; }
        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }

        public int childCount { get { return m_children.Count; } }
        public int GetChildCount() { return m_children.Count; }
        public Transform GetChild(int index) { return m_children[index]; }
        /// <summary>
        /// This matches direct children by exact name only, whereas Unity's FindChild also accepts
        /// a slash-separated path to a deeper child.
        /// </summary>
        public Transform FindChild(string name)
        {
            foreach (Transform t in m_children) if (t.name == name) return t;
            return null;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z);
            Vector3 local = m_localPosition + Rot.Apply(m_localRotation, s);
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null) p = m_parent.InverseTransformPoint(p);
            Vector3 d = Rot.Apply(Q.Inverse(m_localRotation), p - m_localPosition);
            return new Vector3(Div(d.x, m_localScale.x), Div(d.y, m_localScale.y), Div(d.z, m_localScale.z));
        }

        public void Translate(Vector3 translation) { position = position + Rot.Apply(worldRotation, translation); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Q q = Rot.AngleAxis(angle, axis);
            position = point + Rot.Apply(q, position - point);
            worldRotation = Q.Normalize(q * worldRotation);
        }
        /// <summary>Turns about an axis given in the object's own space, by an angle in degrees.</summary>
        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            m_localRotation = Q.Normalize(m_localRotation * Rot.AngleAxis(angle, axis));
        }
        public void LookAt(Transform target) { worldRotation = Rot.LookRotation(target.position - position, Vector3.up); }
    }
}
