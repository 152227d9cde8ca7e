/*
 * Gives Android builds their device information and native hooks. The device getters return values
 * held in private string fields. The platform name is fixed, and the action methods have empty
 * bodies here. The nested UtilsListener is an AndroidJavaProxy that Java code calls back into.
 * Each of its callbacks forwards the outcome to the matching ElsaDex_ handler on the ZSDKManager
 * singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZPlatformUtilsAndroid : ZPlatformUtils
{
    private AndroidJavaClass _utilsClass;

    /// <summary>
    /// Receives the Java callbacks; it is created in the same branch of GetUtilsClass that handles
    /// the class handle.
    /// </summary>
    private UtilsListener _utilsListener;

    /// <summary>
    /// These cached values are returned unchanged by the getters below, so a getter returns null
    /// (the default for a string field) until its field is assigned.
    /// </summary>
    private string _udid;
    private string _countryCode;
    private string _systemLanguage;
    private string _deviceName;
    private string _platformVersion;

    private AndroidJavaClass GetUtilsClass()
    {
        if (this._utilsClass == null)
        {
            this._utilsClass.CallStatic("setActivity", new object[] { ZPlatformUtilsAndroid.GetActivity() });
            
            this._utilsListener = new UtilsListener();
        }

        return this._utilsClass;
    }

    /// <summary>
    /// Reads the static currentActivity field of Unity's UnityPlayer class, which is the running
    /// Android activity, and creates a new AndroidJavaClass wrapper on every call.
    /// </summary>
    private static AndroidJavaObject GetActivity()
    {
        var _class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return _class.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public override string GetUUID()
    {
        return this._udid;
    }

    public override string GetCountryCode()
    {
        return this._countryCode;
    }

    public override string GetSystemLanguage()
    {
        return this._systemLanguage;
    }

    public override string GetDeviceName()
    {
        return this._deviceName;
    }

    public override string GetPlatform()
    {
        return "Android";
    }

    public override string GetPlatformVersion()
    {
        return this._platformVersion;
    }

    /// <summary>
    /// Always reports 0 on this platform.
    /// </summary>
    public override long GetSystemUpTime()
    {
        return 0;
    }

    public override void SendEmail(string title, string body, string address)
    {
    }

    public override void RateApp(string appId)
    {
    }

    public override void ScheduleNotifications(List<ZPlatformUtils.sNotification> nl)
    {
    }

    public override void ClearNotifications()
    {
    }

    public override void NativeShare(string title, string content, string url, string image)
    {
    }

    public override void SaveImageToGallery(string folder, string imagePath)
    {
    }

    public override void SaveVideoToGallery(string folder, string videoPath)
    {
    }

    /// <summary>
    /// Reports true unconditionally, whereas the editor implementation reports false.
    /// </summary>
    public override bool IsFbMessengerInstalled()
    {
        return true;
    }

    public override void ShareToFbMessenger(string title, string subtitle, string imageUrl, string url)
    {
    }

    public override void ShowSystemGdpr(string title, string message, string linkTitle, string linkUrl, string agreeTitle, string cancelTitle)
    {
    }
    
    /// <summary>
    /// AndroidJavaProxy dispatches Java interface calls to C# methods by name, which is why these
    /// methods use Java-style lowercase names.
    /// </summary>
    public class UtilsListener : AndroidJavaProxy
    {
        public UtilsListener() : base(string.Empty) { }
        
        /// <summary>
        /// Logs the raw result string and passes it to the SDK manager without parsing it.
        /// </summary>
        public virtual void onShareResult(string shareRetParam)
        {
            Debug.LogFormat("UtilsListener.onShareResult with param: {0}", shareRetParam);
            Singleton<ZSDKManager>.Instance.ElsaDex_NativeShareDone(shareRetParam);

        }
        
        /// <summary>
        /// The flag selects the handler, true for an image save and false for a video save.
        /// </summary>
        public virtual void onSucceedInSavingToGallery(bool isImage)
        {
            if (isImage) {
                Singleton<ZSDKManager>.Instance.ElsaDex_SucceedInSavingImageToGallery();
            } else {
                Singleton<ZSDKManager>.Instance.ElsaDex_SucceedInSavingVideoToGallery();
            }
        }
        
        /// <summary>
        /// Uses the same image/video split as the success callback, routed to the failure handlers.
        /// </summary>
        public virtual void onFailedToSaveToGallery(bool isImage)
        {
            if (isImage) {
                Singleton<ZSDKManager>.Instance.ElsaDex_FailedToSaveImageToGallery();
            } else {
                Singleton<ZSDKManager>.Instance.ElsaDex_FailedToSaveVideoToGallery();
            }
        }
        
        public virtual void onSucceedInGrantingPermissionToGallery()
        {
            Singleton<ZSDKManager>.Instance.ElsaDex_SucceedInGrantingPermissionToGallery();
        }
        
        public virtual void onFailedToGrantPermissionToGallery()
        {
            Singleton<ZSDKManager>.Instance.ElsaDex_FailedToGrantPermissionToGallery();
        }
        
        /// <summary>
        /// Passes the Java-side error text through unchanged.
        /// </summary>
        public virtual void onFailedToShareFbm(string errorMessage)
        {
            Singleton<ZSDKManager>.Instance.ElsaDex_FailedToShareFbm(errorMessage);
        }
        
        public virtual void onSucceedInSharingFbm()
        {
            Singleton<ZSDKManager>.Instance.ElsaDex_SucceedInSharingFbm();
        }
        
        public virtual void onCancelShareFbm()
        {
            Singleton<ZSDKManager>.Instance.ElsaDex_CancelShareFbm();
        }
        
        /// <summary>
        /// Each of the three GDPR callbacks maps one-to-one onto a ZSDKManager method.
        /// </summary>
        public virtual void onGdprAgree()
        {
            Singleton<ZSDKManager>.Instance.ElsaDex_GdprAgree();
        }

        public virtual void onGdprCancel()
        {
            Singleton<ZSDKManager>.Instance.ElsaDex_GdprCancel();
        }
        
        public virtual void onOpenGdprUrl()
        {
            Singleton<ZSDKManager>.Instance.ElsaDex_OpenGdprUrl();
        }
    }
}
