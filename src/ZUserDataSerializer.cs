/*
 * Saves and loads, through reflection, the private instance fields of a user-data type that carry
 * ZUserDataField. The constructor collects those fields once. ToJson and FromJson then walk them
 * in the same order and pass each one to a helper chosen by field type: primitives and strings,
 * nested IJsonUserData, dictionaries, or arrays and lists. Owners such as ZUserMailData hold one
 * serializer and call it from their own ToJson and FromJson.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

/// <summary>
/// Contract for user-data parts that write themselves to JSON and read themselves back.
/// </summary>
public interface IJsonUserData
{
    void FromJson(JSONObject json);

    JSONObject ToJson();
}

public class ZUserDataSerializer<T> where T: IJsonUserData
{
    private List<FieldInfo> _dataFields;

    public ZUserDataSerializer()
    {
        var type = typeof(T);
        // Only non-public instance fields are scanned, so a public field marked with the attribute
        // is not saved.
        var fieldInfos = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
        _dataFields = new List<FieldInfo>();
        for (var i = 0; i < fieldInfos.Length; i++)
        {
            var info = fieldInfos[i];
            var atts = info.GetCustomAttributes(typeof(ZUserDataField), false);
            if (atts.Length > 0)
            {
                _dataFields.Add(info);
            }
        }
    }

    /// <summary>
    /// When json is null a new object is created; otherwise the fields are written into the object
    /// passed in.
    /// </summary>
    public JSONObject ToJson(T data, JSONObject json = null)
    {
        if (json == null)
        {
            json = JSONObject.obj;
        }

        for (var i = 0; i < _dataFields.Count; i++)
        {
            var field = _dataFields[i];
            var fieldType = field.FieldType;
            if (fieldType.IsPrimitive || fieldType == typeof(string))
            {
                DataSerializer<T>.SaveField(field, data, json);
            }
            else if (typeof(IJsonUserData).IsAssignableFrom(fieldType))
            {
                BaseDataSerializer<T>.SaveField(field, data, json);
            }
            else if (typeof(IDictionary).IsAssignableFrom(fieldType))
            {
                // A null dictionary or array field is skipped, so no key is written for it.
                var dict = field.GetValue(data);
                if (dict != null)
                {
                    var dictJson = DataSerializer<T>.SaveDic(dict);
                    json.SetField(field.Name, dictJson);
                }
            }
            else if (!DataSerializer<T>.IsArrayOrList(fieldType))
            {
                Debug.LogError("can't save field of type: " + field.FieldType);
                break;
            }
            else
            {
                var arr = field.GetValue(data);
                if (arr != null)
                {
                    var arrJson = DataSerializer<T>.SaveArray(arr);
                    json.SetField(field.Name, arrJson);
                }
            }
        }

        return json;
    }

    public void FromJson(T data, JSONObject json)
    {
        for (var i = 0; i < _dataFields.Count; i++)
        {
            var field = _dataFields[i];
            var fieldType = field.FieldType;
            if (fieldType.IsPrimitive || fieldType == typeof(string))
            {
                DataSerializer<T>.ReadField(field, data, json);
            }
            else if (typeof(IJsonUserData).IsAssignableFrom(field.FieldType))
            {
                BaseDataSerializer<T>.ReadField(field, data, json);
            }
            else if (typeof(IDictionary).IsAssignableFrom(fieldType))
            {
                // A key missing from the JSON leaves the field as it is, for example the empty
                // list set by the owner's constructor.
                var dictJson = json.GetField(field.Name);
                if (dictJson != null)
                {
                    var dictObj = DataSerializer<T>.ReadDict(dictJson, fieldType);
                    field.SetValue(data, dictObj);
                }
            }
            else if (!DataSerializer<T>.IsArrayOrList(fieldType))
            {
                Debug.LogError("can't save field of type: " + field.FieldType);
                break;
            }
            else
            {
                var arrJson = json.GetField(field.Name);
                if (arrJson != null)
                {
                    var arrObj = DataSerializer<T>.ReadArray(arrJson, fieldType);
                    field.SetValue(data, arrObj);
                }
            }
        }
    }
}
