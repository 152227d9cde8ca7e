using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day cell of the monthly sign-in calendar: a blank cell of the month before or after, or a
/// day of this month with its reward and claimed mark. A tap on today's unclaimed cell signs in.
/// </summary>
public class MonthlySignInDayItem : ZComponentBase
{
    public Text txtDay;
    public GameObject goItem;
    public Image imgItem;
    public Text txtItemNum;
    public GameObject goClaimed;

    int _day;
    bool _isEmpty;
    bool _isClaimed;
    int _itemId = -1;
    int _itemNum;

    public void InitEmpty(int day)
    {
        _day = day;
        _isEmpty = true;
        _isClaimed = false;

        txtDay.text = day.ToString();
        if (goItem != null)
        {
            goItem.SetActive(false);
        }
        if (goClaimed != null)
        {
            goClaimed.SetActive(false);
        }
    }

    /// <summary>
    /// An item id of -1 keeps the reward already shown, so a refresh only redraws the claimed mark.
    /// </summary>
    public void InitNormal(int day, bool claimed, int itemId, int itemNum)
    {
        _day = day;
        _isEmpty = false;
        _isClaimed = claimed;

        txtDay.text = day.ToString();
        if (itemId != -1)
        {
            _itemId = itemId;
            _itemNum = itemNum;
            RefreshReward();
        }
        if (goClaimed != null)
        {
            goClaimed.SetActive(claimed);
        }
    }

    void RefreshReward()
    {
        var cfgItem = ZTableManager.Instance.GetItemByID(_itemId);
        if (goItem != null)
        {
            goItem.SetActive(cfgItem != null);
        }
        if (cfgItem == null)
        {
            return;
        }

        imgItem.sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(ZGameTableTools.GetItemIcon(cfgItem.Id));
        // A single item shows no count.
        txtItemNum.text = _itemNum > 1 ? _itemNum.ToString() : string.Empty;
    }

    /// <summary>
    /// Shows the claimed mark, plays the cell's animation when it has one, and calls back when it
    /// ends.
    /// </summary>
    public void SetClaimed(Action onClaimed)
    {
        _isClaimed = true;
        if (goClaimed != null)
        {
            goClaimed.SetActive(true);
        }

        float length = 0f;
        Animation anim = GetComponent<Animation>();
        if (anim != null && anim.clip != null)
        {
            anim.Play();
            length = anim.clip.length;
        }
        Delay(length, () =>
        {
            if (onClaimed != null)
            {
                onClaimed();
            }
        });
    }

    /// <summary>
    /// Only today's cell signs in, and only while today is unclaimed; ZMonthlySignInLogic refuses a
    /// second sign-in the same day as well.
    /// </summary>
    public void OnClick()
    {
        if (_isEmpty || _isClaimed)
        {
            return;
        }

        if (_day != ZTimeUtils.GetNormalRefreshTime().Day)
        {
            return;
        }

        GetEventComp().Send(ZGameEventBase<GameEvents.MonthlySignIn>.Create());
    }
}
