/*
 * Mail tab: keeps the mail list given to Init, shows it in a recycled scroll list, and uses
 * UpdateNumber to keep the count label, red dot and empty placeholder in step. Start sizes the
 * list from _mails and reports every id as read, so Init must run before Start. Collecting goes
 * through CheckAndConsumeMail, which removes a mail unless it is a friend energy gift blocked by
 * the energy cap or the daily gift limit. ConsumeMail and OnCollectAll reset the per-pass
 * accumulators, then add the energy collected to today's total and send one event. _mails is the
 * list object passed to Init, so removals also change the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SuperScrollView;

public class ZMainMailPage : ZComponentBase
{
    public GameObject root;
    public GameObject selectRoot;
    public GameObject unselectRoot;

    public LoopListView2 listView;

    public GameObject redPoint;
    public GameObject numRoot;
    public Text numLabel;
    public GameObject emptyObject;

    private List<ZJson.Mail> _mails;
    /// <summary>
    /// Energy accepted during the current collect pass, not yet added to todayReceivedEnergy.
    /// </summary>
    private int _energyCount;
    /// <summary>
    /// Limits a collect pass to one warning tip, even when several mails are refused.
    /// </summary>
    private bool _hasHint;

    public void Init(List<ZJson.Mail> list)
    {
        _mails = list;
        UpdateNumber();
    }

    public List<ZJson.Mail> GetMails()
    {
        return _mails;
    }

    public void Select()
    {
        selectRoot.SetActive(true);
        unselectRoot.SetActive(false);
        root.SetActive(true);
        // Opening the tab clears the red dot; UpdateNumber can set it again after a collect.
        redPoint.SetActive(false);
    }

    public void Unselect()
    {
        selectRoot.SetActive(false);
        unselectRoot.SetActive(true);
        root.SetActive(false);
    }

    private bool HasNewMail()
    {
        var mailData = ZGameRuntime.Instance.userData.userMailData;
        foreach (var m in _mails) {
            // The red dot means at least one mail in the list is not yet marked read in the user's
            // mail data.
            if (!mailData.IsReadId(m.id))
                return true;
        }
        return false;
    }

    // Use this for initialization
    private void Start()
    {
        listView.InitListView(_mails.Count, OnGetItemByIndex);

        // Every id in the list is reported as read at start, including mails never scrolled into
        // view.
        GetEventComp().Send(GameEvents.MailRead.Create(GetIds()));
    }

    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0 || index >= _mails.Count) {
            return null;
        }
        var mail = _mails[index];
        // Rows are recycled from the "item1" template, so Init is rerun on every fetch to rebind
        // the row to this index's mail.
        LoopListViewItem2 item = listView.NewListViewItem("item1");
        ZMainMailItem itemScript = item.GetComponent<ZMainMailItem>();
        if (item.IsInitHandlerCalled == false) {
            item.IsInitHandlerCalled = true;
        }
        itemScript.Init(mail, this);
        return item;
    }

    private List<string> GetIds()
    {
        return (from mail in _mails
               select mail.id).ToList();
    }

    private bool CheckAndConsumeMail(ZJson.Mail mail)
    {
        // Only friend energy mails are checked; any other mail is removed right away.
        if (mail.content.type == "friend_energy") {
            var items = mail.content.data.rewards;
            if (items != null && items.Count > 0) {
                var energyLimit = ZTableManager.Instance.GetGameConfigByID(1).MaxEnergy;
                var userEnergy = ZGameRuntime.Instance.userData.energyData;
                // Only the first reward's count is taken as the energy amount.
                var energyCount = items[0].itemCount;
                var everyDayLimit = ZTableManager
                                    .Instance
                                    .GetGameConfigByID(1)
                                    .FriendEverydayEnergyLimit;
                var todayCount = ZGameRuntime
                                 .Instance
                                 .userData
                                 .userMailData
                                 .todayReceivedEnergy;

                // The cap test leaves out this gift. With a cap of 100 and 95 current energy, a
                // 10-point gift is still taken when nothing was taken earlier in the pass. If 5
                // was already taken, 95 + 5 >= 100 and the mail is refused.
                if (userEnergy.curValue + _energyCount >= energyLimit) {
                    if (!_hasHint) {
                        GetEventComp().Send(GameEvents.PromptShowTip.Create(
                            ZLocalizationManager.Instance.Translate("TID_UI_ENERGY_IS_FULL")));
                        _hasHint = true;
                    }
                    return false;
                }

                // The daily test includes this gift. With a limit of 20, 15 received today and a
                // 10-point gift, 25 > 20, so the mail is refused.
                if (todayCount + _energyCount + energyCount > everyDayLimit) {
                    if (!_hasHint) {
                        GetEventComp().Send(GameEvents.PromptShowTip.Create(
                            ZLocalizationManager.Instance.Translate(
                                "TID_UI_FRIEND_ENERGY_IS_LIMITED")));
                        _hasHint = true;
                    }
                    return false;
                }
                _energyCount += energyCount;
            }
        }
        _mails.Remove(mail);
        return true;
    }

    public void ConsumeMail(ZJson.Mail mail)
    {
        _energyCount = 0;
        _hasHint = false;
        if (CheckAndConsumeMail(mail)) {
            if (_energyCount > 0) {
                var data = ZGameRuntime.Instance.userData.userMailData;
                data.todayReceivedEnergy += _energyCount;
            }
            GetEventComp().Send(GameEvents.MailConsumeOne.Create(mail.id));
            // The list view is resized and then redrawn so the shown rows rebind to the shortened
            // list.
            listView.SetListItemCount(_mails.Count, false);
            listView.RefreshAllShownItem();
            UpdateNumber();
        }
    }

    private void UpdateNumber()
    {
        if (_mails.Count == 0) {
            numRoot.SetActive(false);
            redPoint.SetActive(false);
            emptyObject.SetActive(true);
        } else {
            numLabel.text = _mails.Count.ToString();
            redPoint.SetActive(HasNewMail());
            numRoot.SetActive(true);
            emptyObject.SetActive(false);
        }
    }

    public void OnCollectAll()
    {
        _energyCount = 0;
        _hasHint = false;
        var consumeMails = new List<string>();
        // Runs backwards because CheckAndConsumeMail removes entries, and a removal at i does not
        // shift the indices still to visit. When an energy limit stops gifts partway, gifts near
        // the end of the list are the ones collected.
        for (var i = _mails.Count - 1; i >= 0; --i) {
            var mail = _mails[i];
            if (CheckAndConsumeMail(mail)) {
                consumeMails.Add(mail.id);
            }
        }
        // The events and UI refresh happen only when at least one mail was removed.
        if (consumeMails.Count > 0) {
            if (_energyCount > 0) {
                var data = ZGameRuntime.Instance.userData.userMailData;
                data.todayReceivedEnergy += _energyCount;
            }
            GetEventComp().Send(GameEvents.MailConsume.Create(consumeMails));
            listView.SetListItemCount(_mails.Count, false);
            listView.RefreshAllShownItem();
            UpdateNumber();
        }
    }
}
