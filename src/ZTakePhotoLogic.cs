/*
 * Handles photo-mode game events. It shows a one-time introductory message dialog, opens the room
 * photo dialog and keeps a reference to it, and reports gallery save results and permission
 * failures as localized tips. registerEvents attaches every handler to the event component. The
 * photo dialog reference is cleared when a save succeeds or a close event arrives, and a separate
 * event deletes the one-time flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZTakePhotoLogic : ZLogicBase
{
    /// <summary>
    /// Only the presence of this PlayerPrefs key is checked; the stored value is never read.
    /// </summary>
    const string KEY_FTUE_SHOWN = "zltp.ftue.shown";


    /// <summary>
    /// Set when the dialog is pushed; reset to null after a successful save or a close event.
    /// </summary>
    ZMainRoomPhotoDialog m_photoDialog;

    protected override void registerEvents()
    {
        ZGameEventComponent ec = GetEventComp();
        ec.Listen<GameEvents.ZGTP_ShowFtueWhenFirstEnterPhotoMode>(delegate (GameEvents.ZGTP_ShowFtueWhenFirstEnterPhotoMode e)
        {
            showFtueWhenFirstEnterPhotoMode();
        }
        );
        ec.Listen<GameEvents.ZGTP_ShowMainRoomPhotoDialog>(delegate (GameEvents.ZGTP_ShowMainRoomPhotoDialog e)
        {
            showMainRoomPhotoDialog();
        }
        );
        ec.Listen<SDKManagerEvents.SaveImageToGalleryDone>(delegate (SDKManagerEvents.SaveImageToGalleryDone e)
        {
            // The tip and the field update are deferred through CallInMainThread instead of
            // running directly in this handler.
            Singleton<ZMainThreadRunner>.Instance.CallInMainThread(delegate () {
                if (e.successful) {
                    ec.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_SUCCESSFUL_SAVED")));
                    // Only a successful save drops the dialog reference; after a failure the
                    // reference is kept.
                    m_photoDialog = null;
                } else {
                    ec.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_FAILED_TO_SAVE")));
                }
            });
        }
        );
        ec.Listen<SDKManagerEvents.SucceedInGrantingPermissionToGallery>(delegate (SDKManagerEvents.SucceedInGrantingPermissionToGallery e)
        {
            
        }
        );
        ec.Listen<SDKManagerEvents.FailedToGrantPermissionToGallery>(delegate (SDKManagerEvents.FailedToGrantPermissionToGallery e)
        {
            // Unlike the other handlers, this tip is sent through the global ZEventManager rather
            // than the event component.
            Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_NEED_PHOTO_ALBUM_ACCESS")));
        }
            );
        ec.Listen<GameEvents.ZGTP_CloseRoomPhotoDialog>(delegate (GameEvents.ZGTP_CloseRoomPhotoDialog e)
        {
            // Closing the dialog also ends photo mode by sending ZGTP_ExitPhotoMode.
            GetEventComp().Send(ZGameEventBase<GameEvents.ZGTP_ExitPhotoMode>.Create());
            m_photoDialog = null;
        }
        );
        ec.Listen<GameEvents.ZGTP_ClearFtueShowFlag>(delegate (GameEvents.ZGTP_ClearFtueShowFlag e)
        {
            // With the key gone, the next ZGTP_ShowFtueWhenFirstEnterPhotoMode event shows the
            // introductory dialog again.
            PlayerPrefs.DeleteKey(KEY_FTUE_SHOWN);
        }
        );
    }

    void showFtueWhenFirstEnterPhotoMode()
    {
        if (PlayerPrefs.HasKey(KEY_FTUE_SHOWN))
            return;

        // The flag is written before the dialog is created, so a later event never shows it again,
        // even if this call fails after this point.
        PlayerPrefs.SetInt(KEY_FTUE_SHOWN, 1);

        ZCommonMessageDialog c = ZCommonMessageDialog.Show(false, false, null);

        ZLocalizeLabel.SetText(c.titleLabel, "TID_UI_TIPS");
        ZLocalizeLabel.SetText(c.messageLabel, "TID_UI_PHOTO_MODE_SHOW_UI_DESC");
        ZLocalizeLabel.SetText(c.buttonOneLabel, "TID_UI_OK");
    }

    void showMainRoomPhotoDialog()
    {
        // The completion delegate reads m_photoDialog when it runs, so it depends on this
        // assignment having finished by then.
        m_photoDialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Room_Photo_Dialog", delegate () {
            m_photoDialog.setCanOperate();
        }) as ZMainRoomPhotoDialog;

        // init runs right after the push and does not wait for the completion callback; the
        // as-cast gives null if the pushed dialog is not a ZMainRoomPhotoDialog.
        m_photoDialog.init();
    }
}
