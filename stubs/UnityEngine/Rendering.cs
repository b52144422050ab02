// Plain stand-in for the Unity engine: art, GUI, cameras, sound and effects as plain state.
// Nothing is drawn or played; OnGUI draws are listed in StandIn.Draws, sounds started in StandIn.Events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps art, camera, GUI, sound, particle and animation state as plain data. UpdateVisibility
    /// checks each renderer's object against the main camera's orthographic view, widened by the
    /// object's scale, and sends OnBecameVisible or OnBecameInvisible only when the result changes.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        public Texture mainTexture { get; set; }
        public Color GetColor(string name) { return m_colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0); }
        public void SetColor(string name, Color c) { m_colors[name] = c; }
        /// <summary>
        /// Both setters are empty here, so the offset and scale are dropped; in Unity they set the
        /// named texture's offset and scale on the material.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 v) { }
        public void SetTextureScale(string name, Vector2 v) { }
    }

    public class Renderer : Component
    {
        Material m_material;
        internal bool m_visible;
        public bool enabled = true;
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }

        internal static void UpdateVisibility()
        {
            Camera cam = Camera.mainCamera;
            foreach (GameObject go in GameObject.s_all.ToArray())
            {
                Renderer r = go.GetComponent<Renderer>();
                if (r == null) continue;
                if (!go.activeInHierarchy) { r.m_visible = false; continue; }
                bool vis = r.enabled && cam != null && cam.Sees(go.transform);
                if (vis == r.m_visible) continue;
                r.m_visible = vis;
                Engine.Send(go, vis ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera mainCamera
        {
            get
            {
                foreach (GameObject go in GameObject.s_all)
                    if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        float aspect { get { return (float)Screen.width / Screen.height; } }

        internal bool Sees(Transform t)
        {
            Vector3 p = t.position, s = t.lossyScale, c = transform.position;
            float hw = orthographicSize * aspect, hh = orthographicSize;
            return Math.Abs(p.x - c.x) < hw + Math.Abs(s.x) * 0.5f && Math.Abs(p.y - c.y) < hh + Math.Abs(s.y) * 0.5f;
        }

        public Ray ViewportPointToRay(Vector3 p)
        {
            Vector3 o = transform.position + transform.right * ((p.x - 0.5f) * 2f * orthographicSize * aspect) + transform.up * ((p.y - 0.5f) * 2f * orthographicSize);
            return new Ray(o, transform.forward);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0)); }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public static class GUI
    {
        public static int depth { get; set; }
        public static void DrawTexture(Rect position, Texture image)
        {
            StandIn.Draws.Add(new GuiDraw { depth = depth, rect = position, texture = image == null ? null : image.name });
        }
        public static void Label(Rect position, string text) { Label(position, text, null); }
        public static void Label(Rect position, string text, GUIStyle style)
        {
            StandIn.Draws.Add(new GuiDraw { depth = depth, rect = position, text = text });
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public float offsetZ { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool m_playing;
        internal bool m_woken;
        /// <summary>Starts when its object wakes or is switched on (the scene's music).</summary>
        public bool playOnAwake;
        public bool mute { get; set; }
        public bool isPlaying { get { return m_playing && gameObject.activeInHierarchy; } }
        public void Play() { Play(0); }
        /// <summary>
        /// The delay is ignored here and the sound starts at once; Unity's Play(ulong) first waits
        /// that many samples.
        /// </summary>
        public void Play(ulong delay)
        {
            m_playing = true;
            StandIn.Events.Add("sound " + name + (mute ? " (muted)" : ""));
        }
        public void Stop() { m_playing = false; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public Vector3 worldVelocity { get; set; }
        public void Emit() { }
        public void ClearParticles() { }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public void Play() { }
        public void Stop() { }
    }

    public class Animation : Behaviour
    {
        /// <summary>Stand-in only: the clip's length in seconds (no clip is loaded: one second).</summary>
        public float clipLength = 1f;
        double m_start = -1;
        public bool isPlaying { get { return m_start >= 0 && Time.s_scaledTotal - m_start < clipLength; } }
        public bool Play() { m_start = Time.s_scaledTotal; return true; }
        public void Stop() { m_start = -1; }
    }
}
