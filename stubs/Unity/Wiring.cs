// Stand-in for what Unity's inspector and serializer give a scene or prefab object: each null
// serialized field of an engine object type gets a blank placeholder, as if wired in the editor.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Wiring
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        /// <summary>Wires every component of the game's own types in the tree.</summary>
        public static void Wire(GameObject root) { Wire(root, 0); }

        static void Wire(GameObject root, int depth)
        {
            foreach (var c in root.GetComponentsInChildren<Component>(true))
                if (c.GetType().Assembly != engine) WireComponent(c, depth);
        }

        public static void WireComponent(Component c, int depth = 0)
        {
            for (var type = c.GetType(); type != null && type.Assembly != engine; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetCustomAttribute<HideInInspector>() != null && !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var v = f.GetValue(c);
                    var ft = f.FieldType;
                    if (v is Object o && o != null) continue;
                    // An unassigned field of an engine object type stays null in Unity. This stub
                    // fills it where it can: with a new child object, which carries the component
                    // when one is asked for, or with a blank asset.
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        var blank = Placeholder(c, f.Name, ft, depth);
                        if (blank != null) f.SetValue(c, blank);
                    }
                    else if (v == null && ft == typeof(string)) f.SetValue(c, "");
                    else if (v == null && ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (v == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                    else if (v == null && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        static Object Placeholder(Component owner, string name, Type type, int depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.IsInterface || depth > 2) return null;
                var go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                if (type == typeof(Transform)) return go.transform;
                go.SetActive(false);
                var added = go.AddComponent(type);
                if (type.Assembly != engine) WireComponent(added, depth + 1);
                go.SetActive(true);
                return added;
            }
            return Blank(type);
        }

        /// <summary>A blank asset (sprite, texture, clip, material...) of the asked type.</summary>
        public static Object Blank(Type type)
        {
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = "blank";
            return o;
        }
    }
}
