/*
 * Keeps no setting in memory: each getter reads PlayerPrefs afresh, and each setter writes
 * PlayerPrefs and then notifies the matching event property. Each property's factory, defined in
 * Awake, reads the getter again. ZGameRuntime reads the language through the static
 * GetSavedLanguage before it touches the singleton.
 */
using UnityEngine;

/// <summary>
/// The player's settings: music, sound, notifications and language, kept in PlayerPrefs and
/// defined as the ZSettingEvents properties.
/// </summary>
public class ZGameSettings : Singleton<ZGameSettings>
{
    private const string KEY_MUSIC = "setting_music";
    private const string KEY_SOUND = "setting_sound";
    private const string KEY_NOTIFICATION = "setting_notification";
    private const string KEY_LANGUAGE = "setting_language";

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        var ec = GetEventComp();
        // Each factory reads the property when it is asked, so the event carries the value stored
        // in PlayerPrefs at that moment, not one captured here.
        ec.DefineProperty<ZSettingEvents.MusicEnabled>(() => ZSettingEvents.MusicEnabled.Create(musicEnabled));
        ec.DefineProperty<ZSettingEvents.SoundEnabled>(() => ZSettingEvents.SoundEnabled.Create(soundEnabled));
        ec.DefineProperty<ZSettingEvents.NotificationEnabled>(() => ZSettingEvents.NotificationEnabled.Create(notificationEnabled));
        ec.DefineProperty<ZSettingEvents.CurrentLanguage>(() => ZSettingEvents.CurrentLanguage.Create(currentLanguage));
    }

    public bool musicEnabled
    {
        // A missing key reads as 1, so the switch starts on. Any stored value other than 1 reads
        // as off.
        get { return PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1; }
        set
        {
            // The write comes before the notify because the property factory reads PlayerPrefs
            // back. Notifying first would send the old value.
            PlayerPrefs.SetInt(KEY_MUSIC, value ? 1 : 0);
            GetEventComp().NotifyProperty<ZSettingEvents.MusicEnabled>();
        }
    }

    public bool soundEnabled
    {
        get { return PlayerPrefs.GetInt(KEY_SOUND, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(KEY_SOUND, value ? 1 : 0);
            GetEventComp().NotifyProperty<ZSettingEvents.SoundEnabled>();
        }
    }

    public bool notificationEnabled
    {
        get { return PlayerPrefs.GetInt(KEY_NOTIFICATION, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(KEY_NOTIFICATION, value ? 1 : 0);
            GetEventComp().NotifyProperty<ZSettingEvents.NotificationEnabled>();
        }
    }

    /// <summary>
    /// Setting it saves the language and relabels the game through ZLocalizationManager.
    /// </summary>
    public string currentLanguage
    {
        get { return GetSavedLanguage(); }
        set
        {
            // The language is saved before the notify, so the CurrentLanguage event reads the new
            // value through GetSavedLanguage.
            PlayerPrefs.SetString(KEY_LANGUAGE, value);
            ZLocalizationManager.Instance.CurrentLang = value;
            GetEventComp().NotifyProperty<ZSettingEvents.CurrentLanguage>();
        }
    }

    /// <summary>
    /// The saved language, or the device's language the first time.
    /// </summary>
    public static string GetSavedLanguage()
    {
        return PlayerPrefs.GetString(KEY_LANGUAGE, ZPlatformUtils.Instance.GetSystemLanguage());
    }
}
