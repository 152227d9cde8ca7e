/*
 * Reads and writes a sender's id, name and img as one JSON object; ReadJson clears all three to
 * empty strings first, so null or non-object input leaves them blank.
 */
using System;
namespace ZJson
{
    /// <summary>
    /// 分享好友信息
    /// </summary>
    [System.Serializable]
    public class MailFromData
    {
        public string id;
        public string name;
        public string img;

        public void ReadJson(JSONObject json)
        {
            id = string.Empty;
            name = string.Empty;
            img = string.Empty;
            if (json == null)
            {
                return;
            }
            if (!json.IsObject)
            {
                return;
            }

            json.GetField(out id, "id", string.Empty);
            // name and img go through the unescaping reader, matching SetFieldEscape in WriteJson,
            // while id is read and written without escaping.
            json.GetFieldUnescape(ref name, "name", string.Empty);
            json.GetFieldUnescape(ref img, "img", string.Empty);
        }

        public JSONObject WriteJson()
        {
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.SetField("id", id);
            json.SetFieldEscape("name", name);
            json.SetFieldEscape("img", img);
            return json;
        }
    }
}
