// Stand-in for Unity's prefab assets: reads a `.prefab` file, a small JSON text, into a template
// object tree; Resources.Load and AssetBundle.LoadAsset hand it out through Resources.prefabReader.
//
// The file names the root object's components and its child objects, in the plainest form a
// view needs:
//
//   {
//     "components": ["ZMainShopDialog", {"type": "Canvas", "set": {"sortingOrder": 10}}],
//     "children": [
//       {"name": "Title", "components": [{"type": "Text", "set": {"text": "Shop"}}]},
//       {"name": "Content", "components": ["VerticalLayoutGroup"], "children": [
//         {"name": "Item", "repeat": 3, "components": ["Image", "Button"]}
//       ]},
//       {"name": "Hint", "active": false}
//     ]
//   }
//
// An object (the root or a child) may have:
//   "name"        the object's name (a child needs one; the root's defaults to the file's name);
//   "components"  the components it carries, each a type name, or {"type": name, "set": {...}};
//                 a name is a type's full name or its short name, looked up in every loaded
//                 assembly, the game's own included; one that names no component is left out
//                 with a warning, as Unity leaves out a missing script;
//   "children"    its child objects, in sibling order;
//   "repeat"      (children only) how many copies of this child there are, named as Unity names
//                 duplicates: "Item", "Item (1)", "Item (2)"...;
//   "active"      false for an object that starts inactive (default true);
//   "rect"        false for a plain Transform instead of a RectTransform (default true);
//   "layer", "tag" the object's layer number and tag.
// "set" gives values to a component's fields or properties by name, public or serialized: JSON
// strings, numbers and booleans as they are (an enum by its name), numbers arrays for Vector2/3/4,
// Color and Rect, and for a reference to an engine object (a GameObject, a Transform, a component)
// a path from the root, such as "Content/Item (1)" ("" is the root); a list or array takes a JSON
// array of such values, and "Content/*" stands for every child of Content; an asset (a clip, a
// sprite...) takes a JSON object of its properties, e.g. {"name": "open", "length": 0.3}, and is a
// blank one of its type with them; one of the game's
// [Serializable] classes or structs takes a JSON object of its fields, set the same way. A
// RectTransform or Transform entry in "components" sets the object's own transform (e.g.
// "sizeDelta": [200, 80]).
// Comments and trailing commas are allowed.
//
// The tree read is a template, as a prefab asset is: it belongs to no scene, so it is never active
// in a hierarchy, its components never wake, and FindObjectOfType, GameObject.Find and the host's
// dump do not see it. Instantiate gives the live copy, wired (each null serialized field gets its
// placeholder) and woken as a scene object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Prefab
    {
#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Install() { if (Resources.prefabReader == null) Resources.prefabReader = Read; }
#pragma warning restore CA2255

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        /// <summary>Reads a .prefab file into a template object; null (with an error logged) when it can't be read.</summary>
        public static GameObject Read(string path)
        {
            try { return Parse(File.ReadAllText(path), Path.GetFileNameWithoutExtension(path)); }
            catch (Exception e) when (e is JsonException || e is IOException || e is FormatException || e is InvalidOperationException
                || e is KeyNotFoundException || e is ArgumentException || e is OverflowException)
            {
                Debug.LogError("Prefab " + path + " can't be read: " + e.Message);
                return null;
            }
        }

        /// <summary>Makes a template object from a prefab's JSON text.</summary>
        public static GameObject Parse(string json, string name)
        {
            using (var doc = JsonDocument.Parse(json, options))
            {
                var sets = new List<(Component, JsonElement)>();
                var root = Build(doc.RootElement, doc.RootElement.TryGetProperty("name", out var n) ? n.GetString() : name, null, sets, name);
                foreach (var (c, values) in sets) Apply(c, values, root, name);
                return root;
            }
        }

        static GameObject Build(JsonElement spec, string name, Transform parent, List<(Component, JsonElement)> sets, string file)
        {
            if (name == null) throw new FormatException("a child object has no name");
            var go = new GameObject(name);
            go.isAsset = true;
            if (!spec.TryGetProperty("rect", out var rect) || rect.ValueKind != JsonValueKind.False) go.AddComponent(typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            if (spec.TryGetProperty("active", out var active) && active.ValueKind == JsonValueKind.False) go.SetActive(false);
            if (spec.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (spec.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (spec.TryGetProperty("components", out var comps))
            {
                foreach (var entry in comps.EnumerateArray())
                {
                    string typeName = entry.ValueKind == JsonValueKind.String ? entry.GetString()
                        : entry.ValueKind == JsonValueKind.Object && entry.TryGetProperty("type", out var tn) ? tn.GetString() : null;
                    if (typeName == null) throw new FormatException("a component of " + name + " names no type");
                    var type = FindType(typeName);
                    if (type == null) { Debug.LogWarning("Prefab " + file + ": no component type " + typeName + " (on " + name + ")"); continue; }
                    // An engine component already there (one a RequireComponent brought) is not added twice.
                    var have = go.GetComponent(type);
                    var c = have != null && (type.Assembly == typeof(Object).Assembly || type.GetCustomAttribute<DisallowMultipleComponent>() != null) ? have : go.AddComponent(type);
                    if (entry.ValueKind == JsonValueKind.Object && entry.TryGetProperty("set", out var values)) sets.Add((c, values.Clone()));
                }
            }
            if (spec.TryGetProperty("children", out var children))
            {
                foreach (var child in children.EnumerateArray())
                {
                    int repeat = child.TryGetProperty("repeat", out var r) ? r.GetInt32() : 1;
                    string childName = child.TryGetProperty("name", out var cn) ? cn.GetString() : null;
                    for (int i = 0; i < repeat; i++)
                        Build(child, i == 0 ? childName : childName + " (" + i + ")", go.transform, sets, file);
                }
            }
            return go;
        }

        /// <summary>A component type by full or short name, from any loaded assembly.</summary>
        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var hit)) return hit;
            var found = Search(name);
            if (found == null && LoadReferencedAssemblies()) found = Search(name);
            if (found != null) types[name] = found;
            return found;
        }

        static Type Search(string name)
        {
            var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types)
                .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition).ToList();
            return all.FirstOrDefault(t => t.FullName == name)
                ?? all.Where(t => t.Name == name)
                      .OrderBy(t => t.Namespace == null ? 0 : t.Namespace.StartsWith("UnityEngine") ? 1 : 2)
                      .FirstOrDefault();
        }

        /// <summary>
        /// Loads what the loaded assemblies built on the engine reference and is not loaded yet (.NET
        /// loads an assembly, such as a stand-in project's, only once code first uses it); true if any.
        /// </summary>
        static bool LoadReferencedAssemblies()
        {
            string engine = typeof(Object).Assembly.GetName().Name;
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            bool any = false;
            while (queue.Count > 0)
            {
                var refs = queue.Dequeue().GetReferencedAssemblies();
                if (!refs.Any(r => r.Name == engine)) continue;
                foreach (var r in refs)
                {
                    if (!loaded.Add(r.Name)) continue;
                    try { queue.Enqueue(Assembly.Load(r)); any = true; }
                    catch (Exception e) when (e is IOException || e is BadImageFormatException) { }
                }
            }
            return any;
        }

        static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static void Apply(Component c, JsonElement values, GameObject root, string file)
        {
            foreach (var p in values.EnumerateObject())
            {
                var (memberType, setter) = Member(c.GetType(), p.Name);
                if (setter == null) { Debug.LogWarning("Prefab " + file + ": " + c.GetType().Name + " has no field " + p.Name); continue; }
                setter(c, Convert(p.Value, memberType, root, file));
            }
        }

        static (Type, Action<object, object>) Member(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, flags);
                if (f != null && !f.IsInitOnly) return (f.FieldType, f.SetValue);
                var pr = t.GetProperty(name, flags);
                if (pr != null && pr.CanWrite) return (pr.PropertyType, (o, v) => pr.SetValue(o, v));
            }
            return (null, null);
        }

        static object Convert(JsonElement v, Type type, GameObject root, string file)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Rect) || type == typeof(Quaternion))
            {
                var f = v.EnumerateArray().Select(e => (float)e.GetDouble()).Concat(new float[4]).ToArray();
                if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (type == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
                if (type == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);
                if (type == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
                return new Color(f[0], f[1], f[2], v.GetArrayLength() > 3 ? f[3] : 1f);
            }
            if (v.ValueKind == JsonValueKind.Object && typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                // An asset the object refers to (a clip, a sprite...): a blank one of that type,
                // with the properties given, such as {"name": "open", "length": 0.3} for a clip.
                var asset = Wiring.Blank(type);
                if (asset == null) return null;
                foreach (var p in v.EnumerateObject())
                {
                    var (memberType, setter) = Member(type, p.Name);
                    if (setter == null) { Debug.LogWarning("Prefab " + file + ": " + type.Name + " has no field " + p.Name); continue; }
                    setter(asset, Convert(p.Value, memberType, root, file));
                }
                return asset;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type, root, file).FirstOrDefault();
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                // The calls the inspector wires: each "[path:]Type.Method", a method with no arguments
                // of the component of that type on the object at path (the root when no path), or
                // "[path:]Type.Method(n)", one with an int argument.
                var ev = (Events.UnityEventBase)Activator.CreateInstance(type);
                foreach (var e in v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().ToArray() : new[] { v })
                {
                    var text = e.GetString();
                    int? arg = null;
                    int paren = text.EndsWith(")") ? text.LastIndexOf('(') : -1;
                    if (paren >= 0)
                    {
                        arg = int.Parse(text.Substring(paren + 1, text.Length - paren - 2), CultureInfo.InvariantCulture);
                        text = text.Substring(0, paren);
                    }
                    int colon = text.IndexOf(':'), dot = text.LastIndexOf('.');
                    var targetType = FindType(text.Substring(colon + 1, dot - colon - 1));
                    var target = targetType == null ? null : Reference(colon < 0 ? "" : text.Substring(0, colon), targetType, root, file).FirstOrDefault();
                    if (target != null) ev.AddPersistentCall(target, text.Substring(dot + 1), arg);
                }
                return ev;
            }
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null && v.ValueKind == JsonValueKind.Array)
            {
                var items = new List<object>();
                foreach (var e in v.EnumerateArray())
                {
                    if (typeof(Object).IsAssignableFrom(element) && e.ValueKind == JsonValueKind.String) items.AddRange(Reference(e.GetString(), element, root, file));
                    else items.Add(Convert(e, element, root, file));
                }
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var i in items) list.Add(i);
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly && type.Assembly != typeof(object).Assembly)
            {
                // One of the game's [Serializable] classes or structs, as the inspector nests it: its
                // fields by name, with the same values (references included) as a component's.
                var nested = Activator.CreateInstance(type);
                foreach (var p in v.EnumerateObject())
                {
                    var (memberType, setter) = Member(type, p.Name);
                    if (setter == null) { Debug.LogWarning("Prefab " + file + ": " + type.Name + " has no field " + p.Name); continue; }
                    setter(nested, Convert(p.Value, memberType, root, file));
                }
                return nested;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), type);
        }

        /// <summary>The objects a path from the root names ("" the root, "A/*" every child of A), as the type asked.</summary>
        static IEnumerable<Object> Reference(string path, Type type, GameObject root, string file)
        {
            path = (path ?? "").Trim('/');
            var targets = new List<Transform>();
            if (path == "" || path == ".") targets.Add(root.transform);
            else if (path == "*") targets.AddRange(root.transform.children);
            else if (path.EndsWith("/*"))
            {
                var parent = root.transform.Find(path.Substring(0, path.Length - 2));
                if (parent != null) targets.AddRange(parent.children);
            }
            else { var t = root.transform.Find(path); if (t != null) targets.Add(t); }
            if (targets.Count == 0) Debug.LogWarning("Prefab " + file + ": no object at " + path);
            foreach (var t in targets)
            {
                if (type == typeof(GameObject) || type == typeof(Object)) yield return t.gameObject;
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    var c = t.gameObject.GetComponent(type);
                    if (c == null) Debug.LogWarning("Prefab " + file + ": " + path + " has no " + type.Name);
                    else yield return c;
                }
            }
        }
    }
}
