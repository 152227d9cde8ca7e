using System.Reflection;

/// <summary>
/// Saves and reads a field whose type is itself IJsonUserData, as a nested JSON object under the
/// field's name.
/// </summary>
public static class BaseDataSerializer<T>
{
    public static void SaveField(FieldInfo field, T data, JSONObject json)
    {
        var val = field.GetValue(data) as IJsonUserData;
        // A null part is left out of the JSON, as DataSerializer does with null values.
        if (val != null) json.SetField(field.Name, val.ToJson());
    }

    public static void ReadField(FieldInfo field, T data, JSONObject json)
    {
        // The part already built by the owner's constructor reads its own JSON; a missing key
        // leaves it as it is.
        var sub = json.GetField(field.Name);
        var val = field.GetValue(data) as IJsonUserData;
        if (sub == null || val == null) return;
        val.FromJson(sub);
    }
}
