/*
 * Dialog that shows a captured screen photo and lets the player save it to the gallery or share
 * it. init asks for a capture named p_<timestamp>_0.jpg, and the callback loads that file into
 * roomPhoto. Saving copies the current file to the next numbered name and hands that copy to the
 * platform gallery saver. When the save-done event arrives, the old file is deleted and the path
 * and index move on. Every action is ignored until setCanOperate has been called, and closing
 * deletes the current file after the dialog is popped.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ZMainRoomPhotoDialog : ZGameDialogBase
{
    public Image roomPhoto;
    private string m_filePath;
    /// <summary>
    /// True from onSave until SaveImageToGalleryDone arrives; it blocks overlapping saves.
    /// </summary>
    private bool m_isSavingPhoto;
    private int m_photoIndex;
    private bool m_canOperate;

    public string filePath
    {
        get
        {
            return m_filePath;
        }
    }

    private void Awake()
    {
        // Save-done step: deletes the file that was copied from and points m_filePath at the copy.
        // For example, with index 0 and ".../p_T_0.jpg", the copy is ".../p_T_1.jpg", which
        // becomes m_filePath, and the index becomes 1.
        GetEventComp().Listen<SDKManagerEvents.SaveImageToGalleryDone>(delegate (SDKManagerEvents.SaveImageToGalleryDone e)
        {
            m_isSavingPhoto = false;
            deleteFile(m_filePath);
            m_filePath = getNewFilePath();
            m_photoIndex++;
        });
    }

    public void init()
    {
        m_filePath = null;
        m_photoIndex = 0;
        m_canOperate = false;
        // Index 0 here forms the "_0" suffix that getNewFilePath replaces later.
        string fileName = string.Format("p_{0}_{1}.jpg", ZTimeUtils.GetLocalStableDateTime().ToString("yyMMddhhmmss"), m_photoIndex);
        GetEventComp().Send(GameEvents.ShareCaptureImage.Create(fileName, delegate (string filePath)
        {
            onImageSavedLocally(filePath);
        }, false, Screen.width, Screen.height));
        GetEventComp().Send(GameEvents.PlaySound.Create("ui_photo", 1f, null, false));
    }

    public void setCanOperate()
    {
        m_canOperate = true;
    }

    public override void OnClose()
    {
        // Before setCanOperate, closing does nothing, so the dialog cannot be dismissed.
        if (!m_canOperate)
        {
            return;
        }
        Singleton<ZUIManager>.Instance.PopDialog(this, delegate
        {
            deleteFile(m_filePath);
        });
        GetEventComp().Send(ZGameEventBase<GameEvents.ZGTP_CloseRoomPhotoDialog>.Create());
    }

    public void onSave()
    {
        if (!m_canOperate)
        {
            return;
        }
        if (m_isSavingPhoto)
        {
            return;
        }
        // The copy must exist before SaveImageToGallery is given the same new path.
        generateNewFile();
        m_isSavingPhoto = true;
        ZPlatformUtils.Instance.SaveImageToGallery(Application.productName, getNewFilePath());
    }

    public void onShare()
    {
        if (!m_canOperate)
        {
            return;
        }
        GetEventComp().Send(ZGameEventBase<GameEvents.SharePhoto>.Create());
    }

    private void onImageSavedLocally(string theFilePath)
    {
        // A missing file is ignored, which leaves m_filePath and the shown sprite unchanged.
        if (!File.Exists(theFilePath))
        {
            return;
        }
        m_filePath = theFilePath;
        byte[] data = File.ReadAllBytes(theFilePath);
        // LoadImage resizes this 2x2 texture to the decoded image's size.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(data);

        // The sprite spans the whole texture, with its pivot centred and 100 pixels per unit.
        Sprite theSprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
        if (theSprite != null)
        {
            roomPhoto.overrideSprite = theSprite;
        }
    }

    private void generateNewFile()
    {
        string descFilePath = getNewFilePath();
        File.Copy(m_filePath, descFilePath);
    }

    /// <summary>
    /// Needs m_filePath already set. It keeps everything up to and including the last underscore
    /// and appends m_photoIndex + 1, so index 2 gives "..._3.jpg".
    /// </summary>
    private string getNewFilePath()
    {
        int l = m_filePath.LastIndexOf("_");
        return string.Format("{0}{1}.jpg", m_filePath.Substring(0, l + 1), m_photoIndex + 1);
    }

    private void deleteFile(string filePath)
    {
        if (File.Exists(filePath))
        {
            File.Delete(m_filePath);
        }
    }
}
