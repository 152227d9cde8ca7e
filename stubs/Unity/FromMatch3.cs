// Stand-in for the parts of Unity the match-3 board uses: JsonUtility, which the level editor
// loads and saves level maps with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's field serializer in JSON form: public fields and [SerializeField] fields of
    /// [Serializable] classes and structs, arrays and List&lt;T&gt; of them; no properties, no
    /// dictionaries. Enums are numbers. Fields missing from the text keep the values the
    /// constructor gave them.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            using (var doc = JsonDocument.Parse(json))
            {
                return Read(doc.RootElement, type, null);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
            {
                return;
            }
            using (var doc = JsonDocument.Parse(json))
            {
                ReadFields(doc.RootElement, objectToOverwrite);
            }
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType(), prettyPrint, 0);
            return sb.ToString();
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    // A field is taken whatever its type, and Read and Write go into any class or
                    // struct. In this stub that includes types without [Serializable], unlike
                    // Unity, which skips fields whose class or struct type lacks that attribute.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        yield return f;
                    }
                }
            }
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        static void ReadFields(JsonElement el, object target)
        {
            if (el.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (var f in Fields(target.GetType()))
            {
                JsonElement v;
                if (el.TryGetProperty(f.Name, out v))
                {
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
                }
            }
        }

        static object Read(JsonElement el, Type type, object existing)
        {
            if (el.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return el.ValueKind == JsonValueKind.String ? el.GetString() : el.GetRawText();
            }
            if (type == typeof(bool))
            {
                return el.ValueKind == JsonValueKind.True || (el.ValueKind == JsonValueKind.Number && el.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, el.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(el.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                if (el.ValueKind == JsonValueKind.Array)
                {
                    foreach (var item in el.EnumerateArray())
                    {
                        list.Add(Read(item, elementType, null));
                    }
                }
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(elementType, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            }
            object target = existing ?? Activator.CreateInstance(type, true);
            ReadFields(el, target);
            return target;
        }

        static void Write(StringBuilder sb, object value, Type type, bool pretty, int depth)
        {
            if (value == null)
            {
                sb.Append(type == typeof(string) ? "\"\"" : (ElementType(type) != null ? "[]" : "{}"));
                return;
            }
            if (value is string s)
            {
                sb.Append(JsonSerializer.Serialize(s));
                return;
            }
            if (value is bool b)
            {
                sb.Append(b ? "true" : "false");
                return;
            }
            if (type.IsEnum)
            {
                sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                return;
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                sb.Append('[');
                bool first = true;
                foreach (var item in (IEnumerable)value)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, item, elementType, pretty, depth + 1);
                }
                sb.Append(']');
                return;
            }
            sb.Append('{');
            bool firstField = true;
            foreach (var f in Fields(type))
            {
                if (!firstField) sb.Append(',');
                firstField = false;
                if (pretty) sb.Append('\n').Append(' ', (depth + 1) * 4);
                sb.Append('"').Append(f.Name).Append("\":");
                Write(sb, f.GetValue(value), f.FieldType, pretty, depth + 1);
            }
            if (pretty && !firstField) sb.Append('\n').Append(' ', depth * 4);
            sb.Append('}');
        }
    }
}
