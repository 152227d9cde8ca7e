/*
 * One row in the mail list. Init fills in the date, title and sender icon, plus a strip of reward
 * icons, from a mail record, and keeps the owning page. The button either collects the mail at
 * once through that page or, when the mail carries a message, opens a detail dialog with this item
 * and the mail. Reward icons are clones of a hidden template placed beside it under the template's
 * parent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZMainMailItem : ZComponentBase
{
    public Text titleLabel;
    public Image iconImg;
    public Text dateLabel;
    public Text buttonLabel;
    public GameObject itemPrefab;
    ZJson.Mail _mail;
    ZMainMailPage _page;

    public void Init(ZJson.Mail mail, ZMainMailPage page)
    {
        _mail = mail;
        _page = page;

        var content = _mail.content;

        // createdTime is a timestamp converted to local time and shown as a short date in the
        // current culture.
        var dt = ZTimeUtils.TimeStampToLocalTime(_mail.createdTime);
        dateLabel.text = dt.ToShortDateString();
        InitItems();

        // Friend energy mails ignore their own title and use a fixed text built from the sender's
        // name.
        if (_mail.content.type == "friend_energy")
            titleLabel.SetText("TID_CODE_INBOX_FRIEND_ENERGY_GET", _mail.content.from.name);
        else
            SetLableString(titleLabel, content.title, content.title_id, content.title_params);

        // overrideSprite is cleared in both branches, so a row reused by the list does not keep
        // the previous sender's picture while the new one loads.
        if (!String.IsNullOrEmpty(content.from.img)) {
            iconImg.overrideSprite = null;
            GameUtils.OverrideSpriteByURL(this, iconImg, content.from.img);
        } else {
            iconImg.overrideSprite = null;
            GameUtils.OverrideSpriteByURL(this, iconImg, String.Empty);
        }
    }

    private void InitItems()
    {
        itemPrefab.SetActive(false);
        var parent = itemPrefab.transform.parent;
        // Only child 0 is kept, so the template must be its parent's first child. DestroyImmediate
        // makes childCount drop inside the loop; a deferred Destroy would leave the count
        // unchanged and the loop would not end.
        while (parent.childCount > 1) {
            DestroyImmediate(parent.GetChild(parent.childCount - 1).gameObject);
        }
        if (_mail.content.data == null || _mail.content.data.rewards == null) return;
        var rewards = _mail.content.data.rewards;
        for (var i = 0; i < rewards.Count; ++i) {
            var reward = rewards[i];
            AddItem(reward.itemId, reward.itemCount);
        }
    }

    private void AddItem(int itemId, int count)
    {
        var item = ZTableManager.Instance.GetItemByID(itemId);
        // Rewards whose id is missing from the item table are skipped.
        if (item == null) return;
        var go = Instantiate(itemPrefab, itemPrefab.transform.parent, false);
        go.SetActive(true);
        var label = go.transform.Find("Text").GetComponent<Text>();
        // A count of 5 shows as "x5".
        label.text = "x" + count;
        var img = go.GetComponent<Image>();
        var sprite = ZResourceManager.Instance.CreateSync<Sprite>(item.Icon);
        if (sprite != null) {
            img.overrideSprite = sprite;
        }
    }

    public void OnButton()
    {
        // A mail with neither a literal message nor a message id has nothing to read, so it is
        // collected directly.
        if (String.IsNullOrEmpty(_mail.content.message) &&
            String.IsNullOrEmpty(_mail.content.message_id)) {
            OnCollect();
        } else {
            var dialog = ZUIManager.Instance.PushDialog("Main_Inbox_Detail_Dialog")
                         as ZMainInboxDetailDialog;
            dialog.Init(this, _mail);
        }
    }

    /// <summary>
    /// A literal string wins. Otherwise strTid is used, with parameters from the "p" array of
    /// tidParams. A single element is passed in its string form and several are passed as their
    /// JSONObject values. A missing, non-array or empty "p" gives strTid with no parameters.
    /// </summary>
    public void SetLableString(Text label, string str, string strTid, JSONObject tidParams)
    {
        if (!string.IsNullOrEmpty(str)) {
            label.text = str;
        } else {
            if (tidParams != null && tidParams.IsObject) {
                var p = tidParams.GetField("p");
                if (p != null && p.IsArray && p.Count > 0) {
                    if (p.Count == 1) {
                        label.SetText(strTid, p[0].ToString());
                    } else {
                        var vals = new object[p.Count];
                        for (int i = 0; i < p.Count; ++i) {
                            vals[i] = p[i];
                        }
                        label.SetText(strTid, vals);
                    }
                    return;
                }
            }
            label.SetText(strTid);
        }
    }

    public void OnCollect()
    {
        _page.ConsumeMail(_mail);
    }
}
