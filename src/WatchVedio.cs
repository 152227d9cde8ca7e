/*
 * Starts a video through CytarenSdk and, when it finishes, sends three add-item events: 1000
 * coins, 100 gems and 1 energy.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchVedio : MonoBehaviour
{
    public void WatchVe()
    {
        CytarenSdk.PlayVideo(OnVedioFinished);
    }

    private void OnVedioFinished()
    {
        // With no user-data logic instance, the finished video gives no reward.
        if (ZUserDataLogic.instance == null)
        {
            return;
        }

        OnvedioFinishedreward();
    }

    public void OnvedioFinishedreward()
    {
        Debug.Log("111111111111");
        // Each reward is a separate event with the source "tool" and a zero position.
        ZUserDataLogic.instance.GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.COIN, 1000, "tool", Vector3.zero));
        ZUserDataLogic.instance.GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.GEM, 100, "tool", Vector3.zero));
        ZUserDataLogic.instance.GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.ENERGY, 1, "tool", Vector3.zero));

    }
   
    void Update()
    {

    }
}
