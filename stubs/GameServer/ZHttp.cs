// Stand-in for the game's server and its client (ZHttp). The server is not rebuilt: this keeps its
// store in the folder ZNetConfig names, one folder a user id:
//   <server>/<userId>/save.json   the server's copy of the save: {"data_id", "data", "ver_map"}
//   <server>/<userId>/mails.json  the mailbox: an array of mails as ZJson.Mail writes them
// With no such folder there is no server (Instance is null) and the game plays offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ZHttp
{
    private const string SAVE_FILE = "save.json";
    private const string MAILS_FILE = "mails.json";

    private readonly string _root;

    private ZHttp(string root)
    {
        _root = root;
    }

    /// <summary>The server, or null when its folder is not there.</summary>
    public static ZHttp Instance
    {
        get
        {
            var root = ZNetConfig.ServerPath;
            return Directory.Exists(root) ? new ZHttp(root) : null;
        }
    }

    public string Host
    {
        get { return ZNetConfig.ZHttpHost; }
    }

    /// <summary>
    /// The server's copy of the user's save ({data_id, data, ver_map}); null in file when it has
    /// none. False when the server could not be read.
    /// </summary>
    public bool GetUserFile(string userId, out JSONObject file)
    {
        file = null;
        string text;
        if (!TryRead(userId, SAVE_FILE, out text))
        {
            return false;
        }
        if (text != null)
        {
            file = JSONObject.Create(text);
        }
        return true;
    }

    /// <summary>
    /// Keeps data and ver_map as the user's save; data_id counts the copies the server was given.
    /// </summary>
    public bool PutUserFile(string userId, JSONObject data, JSONObject verMap)
    {
        JSONObject old;
        if (!GetUserFile(userId, out old))
        {
            return false;
        }
        int dataId = 0;
        if (old != null)
        {
            old.GetField(ref dataId, "data_id");
        }
        var file = new JSONObject(JSONObject.Type.OBJECT);
        file.SetField("data_id", dataId + 1);
        file.SetField("data", data);
        file.SetField("ver_map", verMap);
        return TryWrite(userId, SAVE_FILE, file.ToString(true));
    }

    /// <summary>The mails in the user's mailbox, oldest first; false when it could not be read.</summary>
    public bool GetMails(string userId, out List<ZJson.Mail> mails)
    {
        mails = new List<ZJson.Mail>();
        string text;
        if (!TryRead(userId, MAILS_FILE, out text))
        {
            return false;
        }
        if (text == null)
        {
            return true;
        }
        var json = JSONObject.Create(text);
        for (int i = 0; json != null && json.IsArray && i < json.Count; ++i)
        {
            var mail = new ZJson.Mail();
            mail.ReadJson(json[i]);
            mails.Add(mail);
        }
        return true;
    }

    /// <summary>Puts a mail in the user's mailbox with a new id and the server's time.</summary>
    public bool SendMail(string toUserId, ZJson.MailContent content)
    {
        List<ZJson.Mail> mails;
        if (!GetMails(toUserId, out mails))
        {
            return false;
        }
        var mail = new ZJson.Mail();
        mail.id = Guid.NewGuid().ToString("N");
        mail.createdTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        mail.content = content;
        mails.Add(mail);
        return WriteMails(toUserId, mails);
    }

    /// <summary>Takes the mails with these ids out of the user's mailbox.</summary>
    public bool RemoveMails(string userId, List<string> ids)
    {
        List<ZJson.Mail> mails;
        if (!GetMails(userId, out mails))
        {
            return false;
        }
        if (mails.RemoveAll(mail => ids.Contains(mail.id)) == 0)
        {
            return true;
        }
        return WriteMails(userId, mails);
    }

    private bool WriteMails(string userId, List<ZJson.Mail> mails)
    {
        var json = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var mail in mails)
        {
            json.Add(mail.WriteJson());
        }
        return TryWrite(userId, MAILS_FILE, json.ToString(true));
    }

    /// <summary>A user's file as text, null when it is not there; false when it can't be read.</summary>
    private bool TryRead(string userId, string fileName, out string text)
    {
        text = null;
        if (string.IsNullOrEmpty(userId))
        {
            return false;
        }
        try
        {
            var path = Path.Combine(_root, userId, fileName);
            if (File.Exists(path))
            {
                text = File.ReadAllText(path, Encoding.UTF8);
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarningFormat("ZHttp >> {0} of {1} can't be read: {2}", fileName, userId, e.Message);
            return false;
        }
    }

    private bool TryWrite(string userId, string fileName, string text)
    {
        if (string.IsNullOrEmpty(userId))
        {
            return false;
        }
        try
        {
            var dir = Path.Combine(_root, userId);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, fileName), text, new UTF8Encoding(false));
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarningFormat("ZHttp >> {0} of {1} can't be written: {2}", fileName, userId, e.Message);
            return false;
        }
    }
}
