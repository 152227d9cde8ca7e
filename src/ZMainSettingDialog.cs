/*
 * Settings dialog: music, sound and notification switches, login or logout, rename, and links to
 * other dialogs. Start wires each switch's Button to a handler that only flips the matching
 * ZGameSettings flag. The on and off visuals change only when the matching settings event arrives
 * through the event component. Listeners for login state and user name keep the login roots and
 * rename button in step. Init fills in the first-login reward text and shows the quit button only
 * on Android.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ZMainSettingDialog : ZGameDialogBase
{

    public Transform musicSwitchRoot;

    public Transform soundSwitchRoot;

    public Transform notificationSwitchRoot;

    public Transform rootLogIn;

    public Transform rootLogOut;

    public Text txtFirstLoginReward;

    public Text txtFacebookID;

    public GameObject goFacebookNotFirst;

    public GameObject goFbCoinReward;

    public Image changeNameButtonImg;

    public GameObject changeNameButtonTextEnable;

    public GameObject changeNameButtonTextDisable;

    public GameObject quitButton;

    public Text txtName;

    /// <summary>
    /// On/off visual pair found as children named "on" and "off" under a switch root.
    /// </summary>
    private class SwitchButton
    {
        public Transform on;

        public Transform off;

        /// <summary>
        /// Shows exactly one of the two children: on when enabled, off otherwise.
        /// </summary>
        public void SetEnabled(bool isEnable)
        {
            on.gameObject.SetActive(isEnable);
            off.gameObject.SetActive(!isEnable);
        }
    }

    private void Start()
    {
        ZGameEventComponent eventComp = GetEventComp();
        SwitchButton music = LoadAsSwitchButton(musicSwitchRoot, OnMusic);
        eventComp.Listen<ZSettingEvents.MusicEnabled>(delegate (ZSettingEvents.MusicEnabled evt)
        {
            music.SetEnabled(evt.enabled);
        });
        SwitchButton sound = LoadAsSwitchButton(soundSwitchRoot, OnSound);
        eventComp.Listen<ZSettingEvents.SoundEnabled>(delegate (ZSettingEvents.SoundEnabled evt)
        {
            sound.SetEnabled(evt.enabled);
        });
        SwitchButton notification = LoadAsSwitchButton(notificationSwitchRoot, OnNotification);
        eventComp.Listen<ZSettingEvents.NotificationEnabled>(delegate (ZSettingEvents.NotificationEnabled evt)
        {
            notification.SetEnabled(evt.enabled);
        });
        // Login state shows either rootLogIn or rootLogOut; an already bound account also switches
        // off the reward view.
        eventComp.Listen<SocialProps.IsLoggedIn>(delegate (SocialProps.IsLoggedIn evt)
        {
            if (Singleton<ZGameRuntime>.Instance.userData.HasBoundFb)
            {
                goFacebookNotFirst.SetActive(true);
                goFbCoinReward.SetActive(false);
            }
            rootLogIn.gameObject.SetActive(!evt.isLoggedIn);
            rootLogOut.gameObject.SetActive(evt.isLoggedIn);
        });
        eventComp.Listen<SocialProps.UserInfo>(delegate (SocialProps.UserInfo evt)
        {
        });
        // Instantiates a copy of the material so the _grayScale write below changes only this
        // button's copy, not the material it was assigned.
        changeNameButtonImg.material = UnityEngine.Object.Instantiate(changeNameButtonImg.material);
        eventComp.Listen<UserDataProps.Name>(delegate (UserDataProps.Name evt)
        {
            txtName.text = evt.name;
            // Renaming is offered only while nameChangedTimes is below 1. After one rename the
            // label swaps to the disabled text and the button is greyed with _grayScale 1.
            bool curChangeCountIsN = Singleton<ZGameRuntime>.Instance.userData.nameChangedTimes < 1;
            changeNameButtonTextEnable.SetActive(curChangeCountIsN);
            changeNameButtonTextDisable.SetActive(!curChangeCountIsN);
            changeNameButtonImg.material.SetFloat("_grayScale", curChangeCountIsN ? 0f : 1f);
        });
    }

    public void Init()
    {
        // Reward amount comes from game config entry 1 and is shown only when no account is bound
        // yet.
        int coinNumber = ZTableManager.Instance.GetGameConfigByID(1).FbGemReward;
        if (Singleton<ZGameRuntime>.Instance.userData.HasBoundFb)
        {
            goFacebookNotFirst.SetActive(true);
            goFbCoinReward.SetActive(false);
        }
        else
        {
            goFacebookNotFirst.SetActive(false);
            goFbCoinReward.SetActive(true);
            ZLocalizeLabel.SetText(txtFirstLoginReward, "TID_CODE_LOGIN_TO_GET_GEM", coinNumber);
        }
        RuntimePlatform platformIndex = Application.platform;
        quitButton.SetActive(platformIndex == RuntimePlatform.Android);
    }

    /// <summary>
    /// Returns the on/off pair. A click listener is added only when root itself has a Button and
    /// action is not null.
    /// </summary>
    private SwitchButton LoadAsSwitchButton(Transform root, UnityAction action)
    {
        SwitchButton sw = new SwitchButton
        {
            on = root.Find("on"),
            off = root.Find("off")
        };
        Button button = root.GetComponent<Button>();
        if (button != null && action != null)
        {
            button.onClick.AddListener(action);
        }
        return sw;
    }

    private void OnMusic()
    {
        Singleton<ZGameSettings>.Instance.musicEnabled = (!Singleton<ZGameSettings>.Instance.musicEnabled);
    }

    private void OnSound()
    {
        Singleton<ZGameSettings>.Instance.soundEnabled = (!Singleton<ZGameSettings>.Instance.soundEnabled);
        // The click sound is sent after the flip, so it follows the new sound setting.
        GetEventComp().Send(GameEvents.PlaySound.Create(ButtonSound.Button, 1f, null, false));
    }

    private void OnNotification()
    {
        Singleton<ZGameSettings>.Instance.notificationEnabled = (!Singleton<ZGameSettings>.Instance.notificationEnabled);
    }

    public void OnLanguage()
    {
        Singleton<ZUIManager>.Instance.PushDialog("Main_Language_Dialog");
    }

    public void OnFaceBook()
    {
        // An active rootLogOut is treated as logged in. A confirmation dialog then appears, and
        // only a result of 0 sends the logout event; otherwise a manual login from settings is
        // requested.
        if (rootLogOut.gameObject.activeSelf)
        {
            ZCommonMessageDialog currDlg = ZCommonMessageDialog.Show(true, delegate (int obj)
            {
                if (obj == 0)
                {
                    GetEventComp().Send(ZGameEventBase<GameEvents.SocialLogout>.Create());
                }
            });
            currDlg.titleBar.SetActive(false);
            ZLocalizeLabel.SetText(currDlg.messageLabel, "TID_CODE_ARE_YOU_SURE_TO_LOGOUT");
            ZLocalizeLabel.SetText(currDlg.buttonLeftLabel, "TID_UI_YES");
            ZLocalizeLabel.SetText(currDlg.buttonRightLabel, "TID_UI_NO");
        }
        else
        {
            GetEventComp().Send(GameEvents.SocialManualLogin.Create(GameEvents.SocialManualLogin.FromWhere.setting));
        }
    }

    public void OnContactUs()
    {
        string version = Application.version;
        ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
        string userId = userData.GetUserId();
        string fbid = userData.FacebookId;
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        string subject = Singleton<ZLocalizationManager>.Instance.Translate<string>("TID_CODE_EMAIL_TITLE", version);
        string text = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_EMAIL_BODY");
        // Subject is the localized title with the app version filled in; the body is a fixed
        // localized text.
        ZPlatformUtils.Instance.SendEmail(subject, text, ZGameConfig.SupportEmail);
    }

    public void OnPrivacy()
    {
        Singleton<ZUIManager>.Instance.PushDialog("Main_Privacy_Dialog");
    }

    public void OnQuit()
    {
        GetEventComp().Send(ZGameEventBase<GameEvents.GameAskForQuit>.Create());
    }

    public void OnChangeName()
    {
        // Any earlier rename shows a "cannot change again" tip instead of opening the rename
        // dialog.
        if (Singleton<ZGameRuntime>.Instance.userData.nameChangedTimes > 0)
        {
            GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_CAN_NOT_CHANGE_NAME_AGAIN")));
        }
        else
        {
            Singleton<ZUIManager>.Instance.PushDialog("Main_Name_Change_Dialog");
        }
    }

    public void OnShare()
    {
        GetEventComp().Send(GameEvents.ShareNormal.Create("settings"));
    }

    public void OnCommuity()
    {
        Singleton<ZUIManager>.Instance.PushDialog("Main_Community_Dialog");
    }

    public void OnFAQ()
    {
        // FAQ only shows a "coming soon" tip.
        string str = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_COMING_SOON");
        GetEventComp().Send(GameEvents.PromptShowTip.Create(str));
    }
}
