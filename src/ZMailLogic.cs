using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's mailbox: fetched from the server after login and on request, counted for the main
/// screen and shown in the inbox. A collected mail grants its rewards and leaves the mailbox. Also
/// sends mail and friend energy to other players.
/// </summary>
public class ZMailLogic : ZLogicBase
{
    private const string MAIL_TYPE_FRIEND_ENERGY = "friend_energy";
    private const string SLOT_MAIL = "mail";

    /// <summary>
    /// One heart sent to a friend is one energy in the friend's mailbox.
    /// </summary>
    private const int ENERGY_PER_HEART = 1;

    /// <summary>
    /// The mails not collected yet, oldest first.
    /// </summary>
    private List<ZJson.Mail> _mails = new List<ZJson.Mail>();

    private ZUserData userData
    {
        get { return Singleton<ZGameRuntime>.Instance.userData; }
    }

    /// <summary>
    /// The server once logged in; null when offline.
    /// </summary>
    private ZHttp server
    {
        get { return Singleton<ZGameRuntime>.Instance.hasLoggedIn ? ZHttp.Instance : null; }
    }

    protected override void registerEvents()
    {
        var ec = GetEventComp();
        ec.DefineProperty<GameEvents.MailCount>(() => GameEvents.MailCount.Create(_mails.Count));
        ec.Listen<GameEvents.LoginFinished>(evt => FetchFromServer());
        ec.Listen<GameEvents.MailFetchFromServer>(evt => FetchFromServer());
        ec.Listen<GameEvents.MailShowDialog>(evt => ShowDialog());
        ec.Listen<GameEvents.MailRead>(evt => userData.userMailData.AddReadIds(evt.ids));
        ec.Listen<GameEvents.MailConsumeOne>(evt => Consume(new List<string> { evt.id }));
        ec.Listen<GameEvents.MailConsume>(evt => Consume(evt.ids));
        ec.Listen<GameEvents.MailSend>(evt => Send(evt.mailContent, evt.to));
        ec.Listen<GameEvents.MailSendEnergy>(evt => SendEnergy(evt.to));
        ec.Listen<GameEvents.NormalDayRefresh>(evt => userData.userMailData.UpdateDate());
    }

    /// <summary>
    /// Mails collected already stay out even when the server still has them.
    /// </summary>
    private void FetchFromServer()
    {
        var srv = server;
        List<ZJson.Mail> mails;
        if (srv == null || !srv.GetMails(userData.GetUserId(), out mails))
        {
            return;
        }
        var mailData = userData.userMailData;
        _mails = mails.Where(mail => !mailData.IsConsumedId(mail.id)).ToList();
        GetEventComp().NotifyProperty<GameEvents.MailCount>();
    }

    private void ShowDialog()
    {
        FetchFromServer();
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Inbox_Dialog") as ZMainInboxDialog;
        dialog.Init(_mails);
    }

    /// <summary>
    /// The inbox has checked the friend energy limits already; each mail's rewards are granted
    /// once.
    /// </summary>
    private void Consume(List<string> ids)
    {
        var mailData = userData.userMailData;
        var consumedIds = new List<string>();
        foreach (var id in ids)
        {
            var mail = _mails.Find(m => m.id == id);
            if (mail == null || mailData.IsConsumedId(id))
            {
                continue;
            }
            _mails.Remove(mail);
            consumedIds.Add(id);
            if (mail.content.data == null || mail.content.data.rewards == null)
            {
                continue;
            }
            foreach (var reward in mail.content.data.rewards)
            {
                GetEventComp().Send(GameEvents.UserAddItem.Create(reward.itemId, reward.itemCount, SLOT_MAIL));
            }
        }
        if (consumedIds.Count == 0)
        {
            return;
        }
        mailData.AddConsumeIds(consumedIds);
        var srv = server;
        if (srv != null)
        {
            srv.RemoveMails(userData.GetUserId(), consumedIds);
        }
        GetEventComp().NotifyProperty<GameEvents.MailCount>();
    }

    private void Send(ZJson.MailContent content, string to)
    {
        var srv = server;
        if (srv != null)
        {
            srv.SendMail(to, content);
        }
    }

    private void SendEnergy(List<string> to)
    {
        foreach (var userId in to)
        {
            var content = new ZJson.MailContent
            {
                type = MAIL_TYPE_FRIEND_ENERGY,
                from = new ZJson.MailFromData
                {
                    id = userData.GetUserId(),
                    name = userData.GetUserName(),
                    img = userData.GetAvatarUrl() ?? string.Empty,
                },
                data = new ZJson.MailData
                {
                    rewards = new List<ZJson.MailDataReward>
                    {
                        new ZJson.MailDataReward
                        {
                            itemId = ZGameTableTools.GetItemIdOfType(ZUserData.ItemType.ENERGY),
                            itemCount = ENERGY_PER_HEART,
                        },
                    },
                },
            };
            Send(content, userId);
        }
    }
}
