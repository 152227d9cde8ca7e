// Stand-in for the third-party JSONObject Unity asset: only the members the game calls, with parsing handed to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// A mutable JSON tree node. <see cref="type"/> says which of the value members is meaningful:
/// <see cref="str"/> for STRING, <see cref="n"/> / <see cref="i"/> for NUMBER, <see cref="b"/> for BOOL,
/// the indexers and <see cref="Count"/> for ARRAY and OBJECT, and <see cref="keys"/> (the field names, in
/// order, parallel to the values) for OBJECT. <see cref="keys"/> is never null; it is empty for any node
/// that is not an OBJECT.
/// Strings are held unescaped; <see cref="ToString()"/> escapes them, so its output is always valid JSON.
/// </summary>
public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    /// <summary>Called by GetField(ref ..., name, fail) when the field cannot be read.</summary>
    public delegate void FieldNotFound(string name);

    public Type type = Type.NULL;
    // Elements of an ARRAY, or the values of an OBJECT (parallel to keys); empty otherwise.
    readonly List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public bool b;

    // A number keeps its double value and its integer value (exact for integer text, truncated
    // otherwise); _isInt says the text was an integer, and ToString then writes _long.
    double _double;
    long _long;
    bool _isInt;

    /// <summary>The number as a float (lossy for large integers; use <see cref="i"/> for those).</summary>
    public float n
    {
        get { return (float)_double; }
    }

    /// <summary>The number as a long: exact for integers, truncated toward zero for fractions.</summary>
    public long i
    {
        get { return _long; }
    }

    public JSONObject()
    {
    }

    public JSONObject(Type t)
    {
        type = t;
    }

    // ------------------------------------------------------------------ factories

    /// <summary>A new empty OBJECT.</summary>
    public static JSONObject obj
    {
        get { return new JSONObject(Type.OBJECT); }
    }

    /// <summary>A new empty ARRAY.</summary>
    public static JSONObject arr
    {
        get { return new JSONObject(Type.ARRAY); }
    }

    public static JSONObject Create(Type t)
    {
        return new JSONObject(t);
    }

    /// <summary>Parses JSON text. Empty, null or invalid text gives a NULL-typed object; it never throws.</summary>
    public static JSONObject Create(string val)
    {
        return Create(val, -2, false, false);
    }

    /// <summary>
    /// Parses JSON text. Empty, null or invalid text gives a NULL-typed object; it never throws.
    /// With <paramref name="strict"/>, text whose root is not an object or array is also NULL.
    /// <paramref name="maxDepth"/> and <paramref name="storeExcessLevels"/> are accepted for the asset's
    /// signature only: nesting is never cut (the game passes -2, the asset's "no limit").
    /// </summary>
    public static JSONObject Create(string val, int maxDepth, bool storeExcessLevels, bool strict)
    {
        JSONObject result = new JSONObject();
        if (string.IsNullOrEmpty(val))
        {
            return result;
        }
        try
        {
            using (var reader = new JsonTextReader(new StringReader(val)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                reader.MaxDepth = null;
                if (!ReadSkippingComments(reader))
                {
                    return result;
                }
                if (strict && reader.TokenType != JsonToken.StartObject && reader.TokenType != JsonToken.StartArray)
                {
                    return result;
                }
                JSONObject parsed = ReadValue(reader);
                // Anything but comments after the root value makes the whole text invalid.
                if (ReadSkippingComments(reader))
                {
                    return result;
                }
                return parsed;
            }
        }
        catch (JsonException)
        {
            return new JSONObject();
        }
        catch (FormatException)
        {
            return new JSONObject();
        }
        catch (OverflowException)
        {
            return new JSONObject();
        }
    }

    static bool ReadSkippingComments(JsonTextReader reader)
    {
        while (reader.Read())
        {
            if (reader.TokenType != JsonToken.Comment)
            {
                return true;
            }
        }
        return false;
    }

    // Builds a node from the token the reader is on, leaving the reader on the value's last token.
    static JSONObject ReadValue(JsonTextReader reader)
    {
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
            {
                var node = new JSONObject(Type.OBJECT);
                while (true)
                {
                    if (!ReadSkippingComments(reader))
                    {
                        throw new JsonReaderException("Unexpected end of object.");
                    }
                    if (reader.TokenType == JsonToken.EndObject)
                    {
                        return node;
                    }
                    if (reader.TokenType != JsonToken.PropertyName)
                    {
                        throw new JsonReaderException("Expected a property name.");
                    }
                    string key = (string)reader.Value;
                    if (!ReadSkippingComments(reader))
                    {
                        throw new JsonReaderException("Unexpected end of object.");
                    }
                    // Keys are kept in text order; a repeated key is kept too and GetField finds the first.
                    node.keys.Add(key);
                    node.list.Add(ReadValue(reader));
                }
            }
            case JsonToken.StartArray:
            {
                var node = new JSONObject(Type.ARRAY);
                while (true)
                {
                    if (!ReadSkippingComments(reader))
                    {
                        throw new JsonReaderException("Unexpected end of array.");
                    }
                    if (reader.TokenType == JsonToken.EndArray)
                    {
                        return node;
                    }
                    node.list.Add(ReadValue(reader));
                }
            }
            case JsonToken.String:
                return StringNode((string)reader.Value);
            case JsonToken.Integer:
            {
                object v = reader.Value;
                if (v is BigInteger big)
                {
                    var node = new JSONObject(Type.NUMBER);
                    node.SetDouble((double)big);
                    return node;
                }
                return NumberNode(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            }
            case JsonToken.Float:
            {
                var node = new JSONObject(Type.NUMBER);
                node.SetDouble(Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
                return node;
            }
            case JsonToken.Boolean:
                return BoolNode((bool)reader.Value);
            case JsonToken.Null:
            case JsonToken.Undefined:
                return new JSONObject();
            default:
                throw new JsonReaderException("Unexpected token " + reader.TokenType + ".");
        }
    }

    static JSONObject StringNode(string val)
    {
        if (val == null)
        {
            return new JSONObject();
        }
        var node = new JSONObject(Type.STRING);
        node.str = val;
        return node;
    }

    static JSONObject NumberNode(long val)
    {
        var node = new JSONObject(Type.NUMBER);
        node._long = val;
        node._double = val;
        node._isInt = true;
        return node;
    }

    static JSONObject BoolNode(bool val)
    {
        var node = new JSONObject(Type.BOOL);
        node.b = val;
        return node;
    }

    void SetDouble(double val)
    {
        _double = val;
        _long = TruncateToLong(val);
        _isInt = false;
    }

    // Truncates toward zero, clamping to the long range (NaN gives 0).
    static long TruncateToLong(double val)
    {
        if (double.IsNaN(val))
        {
            return 0;
        }
        if (val >= 9.2233720368547758E+18)
        {
            return long.MaxValue;
        }
        if (val <= -9.2233720368547758E+18)
        {
            return long.MinValue;
        }
        return (long)val;
    }

    // ------------------------------------------------------------------ shape

    /// <summary>Number of elements (ARRAY) or fields (OBJECT); 0 for any other node.</summary>
    public int Count
    {
        get { return IsContainer ? list.Count : 0; }
    }

    public bool IsNull
    {
        get { return type == Type.NULL; }
    }

    public bool IsArray
    {
        get { return type == Type.ARRAY; }
    }

    public bool IsObject
    {
        get { return type == Type.OBJECT; }
    }

    bool IsContainer
    {
        get { return type == Type.ARRAY || type == Type.OBJECT; }
    }

    /// <summary>The element at <paramref name="index"/> of an ARRAY (or the value at that position of an OBJECT); null when out of range.</summary>
    public JSONObject this[int index]
    {
        get
        {
            if (!IsContainer || index < 0 || index >= list.Count)
            {
                return null;
            }
            return list[index];
        }
    }

    /// <summary>Same as <see cref="GetField(string)"/>: null when there is no such field.</summary>
    public JSONObject this[string index]
    {
        get { return GetField(index); }
    }

    // ------------------------------------------------------------------ reading fields

    int IndexOfField(string name)
    {
        if (type != Type.OBJECT || name == null)
        {
            return -1;
        }
        return keys.IndexOf(name);
    }

    public bool HasField(string name)
    {
        return IndexOfField(name) >= 0;
    }

    /// <summary>The value of field <paramref name="name"/>, or null when this is not an OBJECT or has no such field.</summary>
    public JSONObject GetField(string name)
    {
        int index = IndexOfField(name);
        return index >= 0 ? list[index] : null;
    }

    // GetField(ref x, name[, fail]): when the field exists and converts to x's type, x is set and true
    // is returned. Otherwise x is left alone, fail(name) is called if given, and false is returned.
    // A JSON null only converts to string (as null).

    public bool GetField(ref string field, string name, FieldNotFound fail = null)
    {
        string value;
        if (TryGetString(GetField(name), out value))
        {
            field = value;
            return true;
        }
        return Fail(name, fail);
    }

    public bool GetField(ref int field, string name, FieldNotFound fail = null)
    {
        long value;
        if (TryGetLong(GetField(name), out value))
        {
            field = unchecked((int)value);
            return true;
        }
        return Fail(name, fail);
    }

    public bool GetField(ref float field, string name, FieldNotFound fail = null)
    {
        double value;
        if (TryGetDouble(GetField(name), out value))
        {
            field = (float)value;
            return true;
        }
        return Fail(name, fail);
    }

    public bool GetField(ref bool field, string name, FieldNotFound fail = null)
    {
        bool value;
        if (TryGetBool(GetField(name), out value))
        {
            field = value;
            return true;
        }
        return Fail(name, fail);
    }

    // GetField(out x, name, fallback): x gets the field's value, or fallback when the field is missing,
    // JSON null or of a type that does not convert. Returns whether the field's own value was used.

    public bool GetField(out string field, string name, string fallback)
    {
        JSONObject node = GetField(name);
        string value;
        if (node != null && !node.IsNull && TryGetString(node, out value))
        {
            field = value;
            return true;
        }
        field = fallback;
        return false;
    }

    public bool GetField(out int field, string name, int fallback)
    {
        long value;
        if (TryGetLong(GetField(name), out value))
        {
            field = unchecked((int)value);
            return true;
        }
        field = fallback;
        return false;
    }

    /// <summary>
    /// Reads field <paramref name="name"/> as text: a string's own (unescaped) text, or the JSON text of
    /// a number, bool, object or array. A missing field or JSON null gives <paramref name="fallback"/>.
    /// Parsing already removes JSON escapes, and strings are escaped again only when written by
    /// ToString, so this reads back exactly what <see cref="SetFieldEscape"/> stored.
    /// </summary>
    public bool GetFieldUnescape(ref string field, string name, string fallback)
    {
        JSONObject node = GetField(name);
        string value;
        if (node != null && !node.IsNull && TryGetString(node, out value))
        {
            field = value;
            return true;
        }
        field = fallback;
        return false;
    }

    static bool Fail(string name, FieldNotFound fail)
    {
        if (fail != null)
        {
            fail(name);
        }
        return false;
    }

    static bool TryGetString(JSONObject node, out string value)
    {
        value = null;
        if (node == null)
        {
            return false;
        }
        switch (node.type)
        {
            case Type.STRING:
                value = node.str;
                return true;
            case Type.NULL:
                return true;
            default:
                value = node.ToString();
                return true;
        }
    }

    static bool TryGetLong(JSONObject node, out long value)
    {
        value = 0;
        if (node == null)
        {
            return false;
        }
        switch (node.type)
        {
            case Type.NUMBER:
                value = node._long;
                return true;
            case Type.BOOL:
                value = node.b ? 1 : 0;
                return true;
            case Type.STRING:
            {
                string s = node.str == null ? string.Empty : node.str.Trim();
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    return true;
                }
                double d;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && !double.IsNaN(d))
                {
                    value = TruncateToLong(d);
                    return true;
                }
                value = 0;
                return false;
            }
            default:
                return false;
        }
    }

    static bool TryGetDouble(JSONObject node, out double value)
    {
        value = 0;
        if (node == null)
        {
            return false;
        }
        switch (node.type)
        {
            case Type.NUMBER:
                value = node._isInt ? node._long : node._double;
                return true;
            case Type.BOOL:
                value = node.b ? 1 : 0;
                return true;
            case Type.STRING:
            {
                string s = node.str == null ? string.Empty : node.str.Trim();
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }
            default:
                return false;
        }
    }

    static bool TryGetBool(JSONObject node, out bool value)
    {
        value = false;
        if (node == null)
        {
            return false;
        }
        switch (node.type)
        {
            case Type.BOOL:
                value = node.b;
                return true;
            case Type.NUMBER:
                value = node._isInt ? node._long != 0 : node._double != 0;
                return true;
            case Type.STRING:
                return bool.TryParse(node.str == null ? string.Empty : node.str.Trim(), out value);
            default:
                return false;
        }
    }

    // ------------------------------------------------------------------ writing fields

    /// <summary>
    /// Appends field <paramref name="name"/> (a repeated name is appended again). A NULL node becomes an
    /// OBJECT first; an ARRAY becomes an OBJECT whose keys are the element indexes. A null
    /// <paramref name="val"/> is ignored, as in the asset.
    /// </summary>
    public void AddField(string name, JSONObject val)
    {
        if (val == null)
        {
            return;
        }
        if (type != Type.OBJECT)
        {
            if (type == Type.ARRAY)
            {
                keys.Clear();
                for (int index = 0; index < list.Count; index++)
                {
                    keys.Add(index.ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                list.Clear();
                keys.Clear();
            }
            type = Type.OBJECT;
        }
        keys.Add(name);
        list.Add(val);
    }

    /// <summary>A null string is stored as JSON null.</summary>
    public void AddField(string name, string val)
    {
        AddField(name, StringNode(val));
    }

    public void AddField(string name, int val)
    {
        AddField(name, NumberNode(val));
    }

    public void AddField(string name, bool val)
    {
        AddField(name, BoolNode(val));
    }

    /// <summary>
    /// Sets field <paramref name="name"/> to <paramref name="val"/>: an existing field keeps its place
    /// (any later copies of the name are dropped), a new one is appended. A null <paramref name="val"/>
    /// removes the field, as in the asset.
    /// </summary>
    public void SetField(string name, JSONObject val)
    {
        int at = IndexOfField(name);
        if (at < 0)
        {
            AddField(name, val);
            return;
        }
        for (int index = keys.Count - 1; index > at; index--)
        {
            if (keys[index] == name)
            {
                keys.RemoveAt(index);
                list.RemoveAt(index);
            }
        }
        if (val == null)
        {
            keys.RemoveAt(at);
            list.RemoveAt(at);
        }
        else
        {
            list[at] = val;
        }
    }

    /// <summary>A null string is stored as JSON null.</summary>
    public void SetField(string name, string val)
    {
        SetField(name, StringNode(val));
    }

    public void SetField(string name, long val)
    {
        SetField(name, NumberNode(val));
    }

    public void SetField(string name, bool val)
    {
        SetField(name, BoolNode(val));
    }

    /// <summary>
    /// Stores any text (quotes, backslashes, newlines, non-ASCII) so that
    /// <see cref="GetFieldUnescape"/> reads it back unchanged: strings are kept as plain text and escaped
    /// for JSON when written by ToString. A null string is stored as JSON null.
    /// </summary>
    public void SetFieldEscape(string name, string val)
    {
        SetField(name, StringNode(val));
    }

    // ------------------------------------------------------------------ arrays

    /// <summary>
    /// Appends an element. A node that is not an ARRAY becomes one first (an OBJECT keeps its values and
    /// loses its keys). A null <paramref name="val"/> is ignored, as in the asset.
    /// </summary>
    public void Add(JSONObject val)
    {
        if (val == null)
        {
            return;
        }
        if (type != Type.ARRAY)
        {
            if (type != Type.OBJECT)
            {
                list.Clear();
            }
            keys.Clear();
            type = Type.ARRAY;
        }
        list.Add(val);
    }

    /// <summary>A null string is added as JSON null.</summary>
    public void Add(string val)
    {
        Add(StringNode(val));
    }

    public void Add(int val)
    {
        Add(NumberNode(val));
    }

    // ------------------------------------------------------------------ output

    /// <summary>Compact JSON text of this node.</summary>
    public override string ToString()
    {
        return ToString(false);
    }

    /// <summary>
    /// JSON text of this node; indented with tabs when <paramref name="pretty"/>. Object keys keep their
    /// order, strings are escaped, and whole numbers are written without a fraction.
    /// </summary>
    public string ToString(bool pretty)
    {
        var sb = new StringBuilder();
        using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
        using (var writer = new JsonTextWriter(sw))
        {
            writer.Formatting = pretty ? Formatting.Indented : Formatting.None;
            writer.IndentChar = '\t';
            writer.Indentation = 1;
            Write(writer);
        }
        return sb.ToString();
    }

    void Write(JsonTextWriter writer)
    {
        switch (type)
        {
            case Type.OBJECT:
                writer.WriteStartObject();
                for (int index = 0; index < list.Count; index++)
                {
                    writer.WritePropertyName(index < keys.Count && keys[index] != null ? keys[index] : string.Empty);
                    WriteChild(writer, list[index]);
                }
                writer.WriteEndObject();
                break;
            case Type.ARRAY:
                writer.WriteStartArray();
                for (int index = 0; index < list.Count; index++)
                {
                    WriteChild(writer, list[index]);
                }
                writer.WriteEndArray();
                break;
            case Type.STRING:
                if (str == null)
                {
                    writer.WriteNull();
                }
                else
                {
                    writer.WriteValue(str);
                }
                break;
            case Type.NUMBER:
                writer.WriteRawValue(NumberText());
                break;
            case Type.BOOL:
                writer.WriteValue(b);
                break;
            default:
                writer.WriteNull();
                break;
        }
    }

    static void WriteChild(JsonTextWriter writer, JSONObject child)
    {
        if (child == null)
        {
            writer.WriteNull();
        }
        else
        {
            child.Write(writer);
        }
    }

    string NumberText()
    {
        if (_isInt)
        {
            return _long.ToString(CultureInfo.InvariantCulture);
        }
        if (double.IsNaN(_double) || double.IsInfinity(_double))
        {
            // JSON has no NaN or infinity.
            return "null";
        }
        if (Math.Floor(_double) == _double && Math.Abs(_double) < 9.2233720368547758E+18)
        {
            return ((long)_double).ToString(CultureInfo.InvariantCulture);
        }
        return _double.ToString("R", CultureInfo.InvariantCulture);
    }
}
