/*
 * Simulates platform services when running in the editor. The UUID is kept in PlayerPrefs, the
 * language comes from Application.systemLanguage, and the country and platform are fixed. Rating
 * and email open URLs. Notifications and shares are only recorded in public lists so they can be
 * inspected. Saving an image copies the file under persistentDataPath/Gallery and reports the
 * outcome through ZSDKManager. The safe area reports a notch inset for two specific screen sizes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZPlatformUtilsEditor : ZPlatformUtils
{
    /// <summary>
    /// Overwritten from PlayerPrefs on every GetUUID call, so it only mirrors the stored value.
    /// </summary>
    private string _uuid = string.Empty;

    /// <summary>
    /// Captures the four arguments of a single NativeShare call.
    /// </summary>
    public class sShare
    {
        public string title;
        public string content;
        public string url;
        public string image;
    }

    /// <summary>
    /// What was handed to the system: the notifications now scheduled and the shares sent.
    /// </summary>
    public readonly List<ZPlatformUtils.sNotification> scheduledNotifications = new List<ZPlatformUtils.sNotification>();
    /// <summary>
    /// Grows by one item per NativeShare call, and nothing in this class clears it.
    /// </summary>
    public readonly List<sShare> shares = new List<sShare>();
    
    /// <summary>
    /// Reads the "udid" key and, if it is missing (empty default), generates an id with GenUUID(4)
    /// and stores it, so later calls and later sessions return the same value.
    /// </summary>
    public override string GetUUID()
    {
        _uuid = PlayerPrefs.GetString("udid", string.Empty);
        if (_uuid == string.Empty)
        {
            _uuid = GenUUID(4);
            PlayerPrefs.SetString("udid", _uuid);
        }
        
        return _uuid;
    }

    public override string GetSystemLanguage()
    {
        // Only a few languages get their own code, and all three Chinese variants map to "CH";
        // every other language falls through to the base class's DefaultLanguage.
        switch (Application.systemLanguage) {
            case SystemLanguage.Italian:
                {
                    return "IT";
                }

            case SystemLanguage.Japanese:
                {
                    return "JP";
                }

            case SystemLanguage.Korean:
                {
                    return "KR";
                }

            case SystemLanguage.French:
                {
                    return "FR";
                }

            case SystemLanguage.German:
                {
                    return "DE";
                }

            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                {
                    return "CH";
                }
            default: {
                return DefaultLanguage;
            }
        }
    }

    public override string GetDeviceName()
    {
        // Returns the RuntimePlatform enum name, for example "WindowsEditor".
        return Application.platform.ToString();
    }
    

    public override string GetCountryCode()
    {
        return "US";
    }

    public override string GetPlatform()
    {
        return "Editor";
    }

    public override string GetPlatformVersion()
    {
        return string.Empty;
    }

    public override long GetSystemUpTime()
    {
        // A tick is 100 ns, so dividing by 10000 gives milliseconds since the Unix epoch; one
        // second is 10,000,000 ticks, which becomes 1000. The result is wall-clock time, not time
        // since boot.
        return (DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks) / 10000;
    }

    
    public override void RateApp(string url)
    {
        // The argument is treated as a full URL and opened directly.
        Application.OpenURL(url);
    }

    public override void SendEmail(string title, string body, string address)
    {
        // Only the subject and body are escaped; the address is inserted as given.
        title = MyEscapeURL(title);
        body = MyEscapeURL(body);
        Application.OpenURL("mailto:" + address + "?subject=" + title + "&body=" + body);
    }
    
    private string MyEscapeURL(string url)
    {
        // EscapeURL encodes a space as '+', which mailto URIs do not read as a space, so "a b"
        // becomes "a+b" and then "a%20b".
        return WWW.EscapeURL(url).Replace("+","%20");
    }

    public override void ScheduleNotifications(List<ZPlatformUtils.sNotification> nl)
    {
        // Appends without checking for duplicates; the list empties only through
        // ClearNotifications.
        scheduledNotifications.AddRange(nl);
    }

    public override void ClearNotifications()
    {
        scheduledNotifications.Clear();
    }

    public override void NativeShare(string title, string content, string url, string image)
    {
        Debug.LogFormat("NativeShare: {0}, {1}, {2}, {3}", title, content, url, image);
        shares.Add(new sShare { title = title, content = content, url = url, image = image });
    }

    /// <summary>
    /// Starts with the success handler name and switches to the failure name if any exception
    /// occurs. Examples are a missing source file or an IO error.
    /// </summary>
    public override void SaveImageToGallery(string folder, string imagePath)
    {
        string answer = "ElsaDex_SucceedInSavingImageToGallery";
        try
        {
            // The folder argument becomes a subdirectory of persistentDataPath/Gallery, and
            // CreateDirectory does nothing if it already exists.
            string galleryFolder = System.IO.Path.Combine(Application.persistentDataPath, "Gallery", folder);
            System.IO.Directory.CreateDirectory(galleryFolder);
            // Overwrite is enabled, so saving the same file name again replaces the earlier copy.
            System.IO.File.Copy(imagePath, System.IO.Path.Combine(galleryFolder, System.IO.Path.GetFileName(imagePath)), true);
        }
        catch (Exception)
        {
            answer = "ElsaDex_FailedToSaveImageToGallery";
        }
        // MonoBehaviour.Invoke calls the named method by name after the delay, so the handler runs
        // later rather than inside this call.
        Singleton<ZSDKManager>.Instance.Invoke(answer, 0f);
    }

    public override void SaveVideoToGallery(string folder, string videoPath)
    {
    }

    public override bool IsFbMessengerInstalled()
    {
        return false;
    }

    public override void ShareToFbMessenger(string title, string subtitle, string imageUrl, string url)
    {
    }

    public override void ShowSystemGdpr(string title, string message, string linkTitle, string linkUrl, string agreeTitle, string cancelTitle)
    {
    }
    
    /// <summary>
    /// Fakes a notched display. At 2436x1125 (landscape) it insets 100 on the left and right,
    /// giving Rect(100, 0, 2236, 1125). At 1125x2436 (portrait) it insets the top and bottom,
    /// giving Rect(0, 100, 1125, 2236). Every other size uses the base result.
    /// </summary>
    public override Rect GetSafeArea()
    {
        if (Screen.width == 2436 && Screen.height == 1125)
        {
            int safeInset = 100;
            return new Rect(safeInset, 0, Screen.width - 2 * safeInset, Screen.height);
        }
        else if (Screen.width == 1125 && Screen.height == 2436)
        {
            int safeInset = 100;
            return new Rect(0 ,safeInset, Screen.width, Screen.height - 2 * safeInset);
        }
        
        return base.GetSafeArea();
    }
}
