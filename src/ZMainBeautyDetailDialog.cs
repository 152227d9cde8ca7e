/*
 * Shows the current room's beauty progress. Init picks one of two panels based on whether the next
 * room is unlocked. The unlocked panel gets the beauty value and a decorated icon. The locked
 * panel gets "value / target" text and a progress bar scaled to that fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainBeautyDetailDialog : ZGameDialogBase
{
    [System.Serializable]
    public class NextRoomLocked
    {
        public GameObject root;
        public RectTransform progressBar;
        public Text beautyDesc;
    }
    [System.Serializable]
    public class NextRoomUnlocked
    {
        public GameObject root;
        public Text beautyDesc;
        public Image decoratedIcon;
    }

    public NextRoomLocked locked;
    public NextRoomUnlocked unlocked;


    public void Init()
    {
        var unlockedNext = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.isNextRoomUnlocked();
        locked.root.SetActive(!unlockedNext);
        unlocked.root.SetActive(unlockedNext);

        var room = Singleton<ZGameRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom;
        var beautyValue = room.beautyValue;
        if (unlockedNext)
        {
            unlocked.beautyDesc.text = beautyValue.ToString();
            // The icon is hidden first, so it ends up visible only when the room is decorated.
            unlocked.decoratedIcon.gameObject.SetActive(false);


            if (room.decorated)
            {
                unlocked.decoratedIcon.gameObject.SetActive(true);
            }
        }
        else
        {
            var nextBeauty = room.entry.BeautyNextRoom;
            // Both sides are cast to float so the ratio is not truncated. For example, 30 / 120
            // gives 0.25.
            var ratio = (float)beautyValue / (float)nextBeauty;
            locked.beautyDesc.text = string.Format("{0} / {1}", beautyValue, nextBeauty);
            // Scales the bar's current width by the ratio and keeps its height. For example, a
            // width of 400 at 0.25 becomes 100.
            locked.progressBar.sizeDelta = new Vector2(locked.progressBar.sizeDelta.x * ratio, locked.progressBar.sizeDelta.y);
        }
    }
}
