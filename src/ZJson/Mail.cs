/*
 * Reads and writes mail records as JSONObject. Mail.ReadJson resets its fields, then fills them
 * and hands the "content" object to MailContent.ReadJson, which in turn hands "from" and "data" to
 * their own readers. WriteJson builds the same shape back. Text fields are unescaped on read and
 * escaped on write, but type is read and written as it is.
 */
using System;
namespace ZJson
{
    /// <summary>
    /// What a mail says: its kind ("system", "friend_energy"...), its sender, title and message as
    /// plain text or as a string id with parameters, and its rewards.
    /// </summary>
    [System.Serializable]
    public class MailContent
    {
        public string type;
        public MailFromData from;
        public string title;
        public string title_id;
        public JSONObject title_params;
        public string message;
        public string message_id;
        public JSONObject message_params;
        public MailData data;

        /// <summary>
        /// Leaves type and the text fields as empty strings rather than null, and from and data as
        /// new objects, even when the input is missing or not an object.
        /// </summary>
        public void ReadJson(JSONObject json)
        {
            type = string.Empty;
            title = string.Empty;
            title_id = string.Empty;
            message = string.Empty;
            message_id = string.Empty;
            from = new MailFromData();
            data = new MailData();
            if (json == null || !json.IsObject)
            {
                // On unusable input, from is still given ReadJson(null), as Mail does with
                // content, while data keeps just its constructed state.
                from.ReadJson(null);
                return;
            }

            json.GetField(out type, "type", string.Empty);
            json.GetFieldUnescape(ref title, "title", string.Empty);
            json.GetFieldUnescape(ref title_id, "title_id", string.Empty);
            json.GetFieldUnescape(ref message, "message", string.Empty);
            json.GetFieldUnescape(ref message_id, "message_id", string.Empty);
            title_params = json.GetField("title_params");
            message_params = json.GetField("message_params");
            from.ReadJson(json.GetField("from"));
            data.ReadJson(json.GetField("data"));
        }

        /// <summary>
        /// Null text fields are written as empty strings. A null from, data or params object is
        /// left out rather than written as a null field.
        /// </summary>
        public JSONObject WriteJson()
        {
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.SetField("type", type);
            if (from != null) json.SetField("from", from.WriteJson());
            json.SetFieldEscape("title", title ?? string.Empty);
            json.SetFieldEscape("title_id", title_id ?? string.Empty);
            if (title_params != null) json.SetField("title_params", title_params);
            json.SetFieldEscape("message", message ?? string.Empty);
            json.SetFieldEscape("message_id", message_id ?? string.Empty);
            if (message_params != null) json.SetField("message_params", message_params);
            if (data != null) json.SetField("data", data.WriteJson());
            return json;
        }
    }

    /// <summary>
    /// A mail in the player's mailbox: its id, when it was sent and what it says.
    /// </summary>
    [System.Serializable]
    public class Mail
    {
        public string id;
        public int createdTime;
        public MailContent content;

        /// <summary>
        /// A missing id reads as an empty string and a missing created_time as 0. Content is always
        /// replaced, so a Mail read from null still carries a MailContent.
        /// </summary>
        public void ReadJson(JSONObject json)
        {
            id = string.Empty;
            createdTime = 0;
            content = new MailContent();
            if (json == null || !json.IsObject)
            {
                content.ReadJson(null);
                return;
            }

            json.GetField(out id, "id", string.Empty);
            json.GetField(out createdTime, "created_time", 0);
            content.ReadJson(json.GetField("content"));
        }

        public JSONObject WriteJson()
        {
            var json = new JSONObject(JSONObject.Type.OBJECT);
            json.SetField("id", id);
            json.SetField("created_time", createdTime);
            // A Mail whose content is null is written with only its id and created_time.
            if (content != null) json.SetField("content", content.WriteJson());
            return json;
        }
    }
}
