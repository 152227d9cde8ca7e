/*
 * Abstract base for platform services such as notifications, sharing, gallery saving and device
 * queries, reached through a lazily created singleton. Code shared across platforms covers
 * language mapping, IP address, time zone, safe area and random ids.
 */
using System.Collections.Generic;
using System;

public abstract class ZPlatformUtils
{
    private static ZPlatformUtils _instance = null;

    public static string DefaultLanguage = "CHS";

    /// <summary>
    /// Keys are matched exactly, so only these lowercase codes map; any other system language falls
    /// back to DefaultLanguage.
    /// </summary>
    public readonly static Dictionary<string, string> LangMap = new Dictionary<string, string>()
        {
            {"zhs", "CHS"},
            {"zh", "CH"},
            {"en", "EN"},
            {"de", "DE"},
            {"fr", "FR"},
            {"it", "IT"},
            {"ja", "JP"},
            {"ko", "KR"}
        };

    public class sNotification
    {
        public int id;
        public int seqId;
        public int endTime;
        public int seconds;
        public string title;
        public string text;
        public int intervalSeconds;
        public string extra;
    }

    public virtual void RequestNotificationAuthorization(string cbParam = null)
    {
    }

    public virtual void GetNotificationAuthorization(string cbParam = null)
    {
    }

    public virtual void OpenNotificationSettings()
    {
    }

    public abstract string GetUUID ();

    public abstract string GetSystemLanguage ();

	public abstract string GetDeviceName ();

	public abstract string GetPlatform ();

	public abstract string GetPlatformVersion ();

	public virtual string GetIpAddress()
    {
        string ipAddr = "?";
        try
        {
            var e = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            foreach (var addr in e.AddressList)
            {
                // The last IPv4 address found is kept; "?" remains when none is found or the
                // lookup throws.
                if (addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    ipAddr = addr.ToString();
            }
        }
        catch (Exception)
        {
        }
        return ipAddr;
    }

    public virtual string GetTimeZone()
    {
        System.TimeZone z = System.TimeZone.CurrentTimeZone;
        // Whole hours only, with an explicit sign: +8 gives "UTC+8", -5 gives "UTC-5", zero gives
        // "UTC+0", and an offset of +5:30 gives "UTC+5".
        return "UTC" + z.GetUtcOffset(DateTime.Now).Hours.ToString("+#;-#;+0");
    }

    public abstract void SendEmail(string title, string body, string address);

    public abstract void RateApp(string url);

    public abstract string GetCountryCode();

    public abstract long GetSystemUpTime();

    public abstract void ScheduleNotifications(List<sNotification> nl);

    public abstract void ClearNotifications();

    public abstract void NativeShare (string title, string content, string url, string image);

	public abstract void SaveImageToGallery(string folder, string imagePath);

	public abstract void SaveVideoToGallery(string folder, string videoPath);

	public abstract bool IsFbMessengerInstalled ();

	public abstract void ShareToFbMessenger (string title, string subtitle, string imageUrl, string url);

    public abstract void ShowSystemGdpr(string title, string message, string linkTitle, string linkUrl, string agreeTitle, string cancelTitle);

    /// <summary>
    /// By default the safe area is the whole screen.
    /// </summary>
    public virtual UnityEngine.Rect GetSafeArea()
    {
        return new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
    }

    public static ZPlatformUtils Instance
    {
        get 
        { 
            if (_instance == null)
            {
                // On first access the editor implementation is created and kept.
                _instance = new ZPlatformUtilsEditor();
            }

            return _instance;  
        }
    }

    protected string SystemLangToLanguageCode(string sysLang)
    {
        if (LangMap.ContainsKey(sysLang))
        {
            return LangMap[sysLang];
        }

        return DefaultLanguage;
    }

    /// <summary>
    /// Builds a string of len letters drawn from a to z; a len of 0 gives an empty string.
    /// </summary>
    public string GenUUID(int len)
    {
        var builder = new System.Text.StringBuilder(len);
        Random random = new Random();
        for (int i = 0; i < len; i++)
        {
            int num = random.Next("abcdefghijklmnopqrstuvwxyz".Length);
            builder.Append("abcdefghijklmnopqrstuvwxyz"[num]);
        }
        return builder.ToString();
    }
}
