/*
 * Shows or hides rvGo according to network reachability and, for in-room instances, whether room
 * UIs are hidden. Availability is checked again on level changes, on room UI hide and update
 * events, at Start, and on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRvComp : ZComponentBase
{
    public Button button;
    public GameObject rvGo;
    /// <summary>
    /// Only when this is true do the room UI hide and update events affect this component.
    /// </summary>
    public bool isInRoom = false;
    private bool m_allRoomUisHidden = false;
    private bool m_available = false;
    /// <summary>
    /// Hooks the button in Awake so clicks work before Start's listeners exist.
    /// </summary>
    private void Awake()
    {
        if (button != null)
        {
            button.onClick.AddListener(() =>
            {
                OnClicked();
            });
        }
    }

    bool networkReachable
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    void Start()
    {
        var ec = GetEventComp();
        ec.Listen<UserDataProps.Level>((e) =>
        {
            CheckRvAvailability();
        });
        ec.Listen<GameEvents.HideAllRoomUis>((e) =>
        {
            if (!isInRoom)
            {
                return;
            }

            m_allRoomUisHidden = true;
            // Hiding room UIs also hides rvGo until an update event clears the flag.
            SetAvailability(false);
        });
        ec.Listen<GameEvents.UpdateAllRoomUis>((e) =>
        {
            if (!isInRoom)
            {
                return;
            }

            m_allRoomUisHidden = false;
            CheckRvAvailability();
        });

        this.CheckRvAvailability();
    }

    private void CheckRvAvailability()
    {
        // CytarenSdk.PlayVideo always has a video to play.
        SetAvailability(getAvailability(true));
    }

    void OnClicked()
    {
        ZGameEventComponent ec = GetEventComp();
        // Offline clicks show a network error tip and hide rvGo before any availability check.
        if (!networkReachable)
        {
            ec.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_NET_ERROR")));
            this.SetAvailability(false);
            return;
        }

        this.CheckRvAvailability();
        if (m_available)
        {
        }
    }

    /// <summary>
    /// Stores the flag and shows or hides rvGo to match, so rvGo must be assigned.
    /// </summary>
    void SetAvailability(bool available)
    {
        m_available = available;
        rvGo.SetActive(m_available);
    }

    object GetExtra()
    {
        return null;
    }

    /// <summary>
    /// Checks run in order: offline gives false, outside a room the passed flag is returned, and
    /// hidden room UIs give false.
    /// </summary>
    bool getAvailability(bool rvAvailable)
    {
        if (!networkReachable)
        {
            return false;
        }
        if (!this.isInRoom)
        {
            return rvAvailable;
        }
        if (this.m_allRoomUisHidden)
        {
            return false;
        }
        var topUiVisible = false;
        return rvAvailable && topUiVisible;
    }
}
