using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>Short ways to put scene objects together, and the placeholder filler.</summary>
    public static class Make
    {
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null, int layer = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, z);
            if (tag != null) go.tag = tag;
            go.layer = layer;
            return go;
        }

        public static GameObject Scale(this GameObject go, float x, float y, float z = 1)
        {
            go.transform.localScale = new Vector3(x, y, z);
            return go;
        }

        public static Texture2D Tex(string name, int width = 64, int height = 64)
        {
            Texture2D t = new Texture2D(width, height);
            t.name = name;
            return t;
        }

        public static AudioSource Audio(string name, Transform parent = null)
        {
            return Obj(name, parent).AddComponent<AudioSource>();
        }

        /// <summary>
        /// Fills the script's unset public fields of the art and sound kinds: a blank texture named
        /// after the field (size from the given function, else 64x64), arrays of them with count
        /// entries, an AudioSource on a root object of its own, plain materials and GUIStyles.
        /// </summary>
        public static T Fill<T>(T script, Func<string, (int, int)?> size = null, int count = 5) where T : Component
        {
            foreach (FieldInfo fi in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (fi.GetValue(script) is object v && !(v is UnityEngine.Object o && o == null)) continue;
                Type t = fi.FieldType;
                if (t == typeof(Texture2D) || t == typeof(Texture)) fi.SetValue(script, Texture(fi.Name, size));
                else if (t == typeof(Texture2D[]) || t == typeof(Texture[]))
                {
                    Array a = Array.CreateInstance(t.GetElementType(), count);
                    for (int i = 0; i < count; i++) a.SetValue(Texture(fi.Name + "[" + i + "]", size), i);
                    fi.SetValue(script, a);
                }
                else if (t == typeof(AudioSource)) fi.SetValue(script, Audio(script.gameObject.name + "." + fi.Name));
                else if (t == typeof(Material)) fi.SetValue(script, new Material { name = fi.Name });
                else if (t == typeof(GUIStyle)) fi.SetValue(script, new GUIStyle { fontSize = 20 });
            }
            return script;
        }

        static Texture2D Texture(string name, Func<string, (int, int)?> size)
        {
            (int, int)? s = size == null ? null : size(name);
            return Tex(name, s?.Item1 ?? 64, s?.Item2 ?? 64);
        }
    }
}
