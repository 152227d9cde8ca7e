/*
 * Announces a newly unlocked room from a story entry. initialize parses the room id from the
 * entry's trigger parameter, broadcasts the unlock, picks which button set to show, and fills the
 * icon, texts and background from the room table. Both button handlers pop the dialog, and one
 * then asks to open that room's chapter dialog. InitForFTE looks the story up by id and reuses
 * initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainNewRoomDialog : ZGameDialogBase
{
    public Image icon;
    public Text title;
    public Text desc;
    public GameObject commonButtonsGo;
    public GameObject buttonForRoom2Go;
    public Image background;

    int m_roomId;
    
	public void initialize (ZTableStory.Entry storyEntry)
    {
        // int.Parse throws if TriggerPara is not a plain integer, and that happens before any
        // event is sent or UI is touched.
        m_roomId = int.Parse(storyEntry.TriggerPara);

        GetEventComp ().Send (GameEvents.ZGH_UnlockANewRoom.Create(m_roomId));

        commonButtonsGo.SetActive (m_roomId != 2);
        buttonForRoom2Go.SetActive (m_roomId == 2);

        ZTableRoom.Entry roomEntry = ZTableManager.Instance.GetRoomByID (
                                                 m_roomId);

        icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite> (roomEntry.GetIconByIndex(0));

        ZLocalizeLabel.SetText (title, roomEntry.Title);
        ZLocalizeLabel.SetText (desc, roomEntry.Desc);

        background.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite> (roomEntry.BackgroundUnlock);

        GetEventComp ().Send (GameEvents.PlaySound.Create("ui_room_unlock", 1f));
	}

    public void onGoRoomList ()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, ()=>{

            GetEventComp ().Send (GameEvents.ZGH_EnterMainRoomChapterDialog.Create(m_roomId));
        });
    }

    public void onGoBackToRoom ()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, null);
    }

    public override void InitForFTE(string storyId)
    {
        ZTableStory.Entry entry = ZTableManager.Instance.GetStoryByID(storyId);
        initialize(entry);
    }
}
