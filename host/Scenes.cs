using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds, in code, each scene the scripts load by name. Each group of scenes lives in a file of
    /// its own and answers the names it knows by setting built.
    /// </summary>
    public static partial class Scenes
    {
        static partial void BuildMenus(string name, ref bool built);
        static partial void BuildSelect(string name, ref bool built);
        static partial void BuildStage(string name, ref bool built);
        static partial void ListButtons(List<string> into);

        public static void Build(string name)
        {
            bool built = false;
            BuildMenus(name, ref built);
            if (!built) BuildSelect(name, ref built);
            if (!built) BuildStage(name, ref built);
            if (!built) throw new ArgumentException("the host cannot build this scene");
        }

        /// <summary>The stage's GUI buttons with their screen rects (origin top-left).</summary>
        public static List<string> Buttons()
        {
            List<string> l = new List<string>();
            ListButtons(l);
            return l;
        }

        /// <summary>A script's state for `find`: each script's first enum field named m_e*State, and "(disabled)" for a disabled one.</summary>
        public static string State(GameObject go)
        {
            List<string> l = new List<string>();
            foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
            {
                Type t = c.GetType();
                foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (fi.FieldType.IsEnum && fi.Name.StartsWith("m_e") && fi.Name.EndsWith("State")) { l.Add(t.Name + " " + fi.GetValue(c)); break; }
                if (!c.enabled) l.Add("(disabled)");
            }
            return string.Join(" ", l);
        }
    }
}
