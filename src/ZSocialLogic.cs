/*
 * Drives the game's Facebook social features on top of the base login logic: retrieving and
 * manually starting a login, gating the fb guide and bind-reward dialogs, opening the friends
 * dialog, sharing an invite link, and limiting how many hearts a friend can get per day. The
 * listeners registered in registerEvents are the entry points, and each one hands off to a private
 * method that calls ZSocialManagerFB or updates the friend lists. Friends are kept twice: a
 * serialized list loaded at Start, which backs the Friends property and the dialog, and an active
 * list filled by a fetch, whose contents are copied into the serialized one. Fetching runs as a
 * timed retry loop, and _isFetchingFriendsInfo keeps a second loop from starting while one is
 * running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZSocialLogic : ZSocialLogicBase
{
    /// <summary>
    /// Counts hearts sent to each friend id for the current local day and keeps the date and the
    /// counts in PlayerPrefs. Counts from an earlier day are treated as zero and are thrown away on
    /// the next send.
    /// </summary>
    public class CheckSendHeart {
        private const string KEY_DATE = "zsl.csh.date";
        private const string KEY_SENT_TIMES = "zsl.csh.uisht";
        /// <summary>
        /// The day the counts belong to, in yyyy-MM-dd form. It stays null until load finds a saved
        /// date or the first heart is sent.
        /// </summary>
        private string m_date;
        /// <summary>
        /// Hearts sent to each friend id on m_date.
        /// </summary>
        private Dictionary<string, int> m_sentTimes = new Dictionary<string, int>();

        /// <summary>
        /// When today equals m_date, the stored count (0 for an unknown id) is compared with
        /// maxTimes. For example, a friend with 1 sent and maxTimes 1 gives 1 &lt; 1, which is
        /// false. On a new day the old counts are ignored but not cleared, so the answer depends
        /// only on maxTimes being positive.
        /// </summary>
        public bool canSendHeart(string friendFbUserId, int maxTimes) {
            string dateNow = getCurrentDate();
            if (dateNow == m_date) {
                int sentTimes = 0;
                if (m_sentTimes.ContainsKey(friendFbUserId)) { sentTimes = m_sentTimes[friendFbUserId]; }
                return sentTimes < maxTimes;
            }
            else {
                return 0 < maxTimes;
            }
        }

        /// <summary>
        /// On the same day the friend's count goes up by one. When the day has changed, m_date is
        /// reset and every other friend's count is dropped before this one is set to 1. In both
        /// cases the state is written to PlayerPrefs at once.
        /// </summary>
        public void sendHeart(string friendFbUserId) {
            string dateNow = getCurrentDate();
            if (dateNow == m_date) {
                if (!m_sentTimes.ContainsKey(friendFbUserId)) { m_sentTimes[friendFbUserId] = 0; }
                m_sentTimes[friendFbUserId] += 1;
            }
            else {
                m_date = dateNow;
                m_sentTimes.Clear();
                m_sentTimes[friendFbUserId] = 1;
            }
            save();
        }

        /// <summary>
        /// Replaces the in-memory state with what save last wrote. With no saved date, m_date stays
        /// null, so the first check takes the new-day branch.
        /// </summary>
        public void load() {
            m_date = null;
            m_sentTimes.Clear();
            if (PlayerPrefs.HasKey(KEY_DATE)) {
                m_date = PlayerPrefs.GetString(KEY_DATE);
            }
            if (PlayerPrefs.HasKey(KEY_SENT_TIMES)) {
                string js = PlayerPrefs.GetString(KEY_SENT_TIMES);
                JSONObject jss = JSONObject.Create(js);
                for (int i = 0; i < jss.keys.Count; i++) {
                    string key = jss.keys[i];
                    int sentTimes = 0;
                    jss.GetField(ref sentTimes, key, null);
                    m_sentTimes[key] = sentTimes;
                }
            }
        }

        /// <summary>
        /// Writes the date and the counts as a JSON object keyed by friend id, which is the format
        /// load reads back.
        /// </summary>
        private void save() {
            PlayerPrefs.SetString(KEY_DATE, m_date);
            JSONObject jss = JSONObject.Create(JSONObject.Type.OBJECT);
            foreach (var keyval in m_sentTimes) {
                jss.SetField(keyval.Key, keyval.Value);
            }
            PlayerPrefs.SetString(KEY_SENT_TIMES, jss.ToString());
        }

        /// <summary>
        /// String equality is enough to compare days because both sides use this format of
        /// ZTimeUtils' local stable time.
        /// </summary>
        private string getCurrentDate() {
            return ZTimeUtils.GetLocalStableDateTime().ToString("yyyy-MM-dd");
        }
    }
    /// <summary>
    /// The daily per-friend cap passed to canSendHeart; at 1, each friend can get one heart a day.
    /// </summary>
    const int MAX_TIMES_TO_SEND_HEART_PER_DAY = 1;
    CheckSendHeart m_checkSendHeart = new CheckSendHeart();

    /// <summary>
    /// Loaded at Start, this list feeds the Friends property and the friends dialog, and it
    /// receives the active list's contents once they have been fetched.
    /// </summary>
    private ZSocial.Friends m_serializedFriends = new ZSocial.Friends(true);
    /// <summary>
    /// Filled by the Facebook friends fetch and then copied into m_serializedFriends.
    /// </summary>
    private ZSocial.Friends m_activeFriends = new ZSocial.Friends(false);

    /// <summary>
    /// True while a manual login is running, so another SocialManualLogin is ignored until
    /// StartLogin's callback clears it.
    /// </summary>
    protected bool isLoginning = false;
    /// <summary>
    /// Becomes true after the first successful friends fetch. After that, FetchFriendsInfo reports
    /// success without a new request, and StartFetchFriendsInfo moves on to copying the friends.
    /// </summary>
    bool _friendsPropDefined = false;
    /// <summary>
    /// Stays true while the retry loop in StartFetchFriendsInfo runs; it is reset only when
    /// m_activeFriends reports fetched.
    /// </summary>
    bool _isFetchingFriendsInfo = false;

    /// <summary>
    /// PlayerPrefs key read to tell whether the fb guide was already shown.
    /// </summary>
    const string KEY_FB_GUIDE = "HAS_POPUP_FB_GUIDE";

    void Start() 
    {
        // The saved heart counts and friends are loaded before the fetch starts, so the serialized
        // list can be used even while fetching keeps failing.
        m_checkSendHeart.load();
        m_serializedFriends.load();
        TryStartFetchFriendsInfo();
    }
    
    protected override void registerEvents()
    {
        // The base call comes first so the cached user info and the IsLoggedIn property exist
        // before these listeners can run.
        base.registerEvents();
        
        ZGameEventComponent eventComp = GetEventComp();
        
        eventComp.DefineProperty<SocialProps.Friends>(delegate()
        {
          // Built from the serialized list, so listeners see friends only after they are loaded or
          // copied, not as soon as a fetch returns.
          return SocialProps.Friends.Create(m_serializedFriends.friends);
        });

        eventComp.Listen<GameEvents.SocialRetriveLogin>(delegate(GameEvents.SocialRetriveLogin evt)
        {
            // 有时候sociallogic初始化比fb微端还快，稍微延时一下
            this.Delay(0.1f, delegate () { TryRetriveLogin(evt.callback); });
        });
        
        eventComp.Listen<GameEvents.SocialManualLogin>(delegate(GameEvents.SocialManualLogin evt)
        {
            // Binding is set before the checks and set back to false on each early exit and on
            // failure, so it stays true only after a successful login.
            ZSocialManagerFB.Instance.Binding = true;
            if (isLoginning)
            {
                Debug.LogFormat("LoginProcedure >> FB, GameEvents.SocialManualLogin, is loginning, ignore cmd");
                ZSocialManagerFB.Instance.Binding = false;
                return;
            }

            // The game's own login must report LOGIN_SUCCESS before the Facebook login is tried.
            GetEventComp().Send(GameEvents.GetLoginStatus.Create(delegate(ZLoginLogic.LoginState status)
            {
                if (status != ZLoginLogic.LoginState.LOGIN_SUCCESS)
                {
                    GameUtils.Prompt(GameUtils.Localization("TID_CODE_FB_NET_ERROR"));
                    ZSocialManagerFB.Instance.Binding = false;
                    return;
                }
                
                isLoginning = true;
                Debug.LogFormat("LoginProcedure >> FB, GameEvents.SocialManualLogin");
                StartLogin(delegate(bool success, string fbId)
                {
                    Debug.LogFormat("LoginProcedure >> FB, GameEvents.SocialManualLogin: isSuccess: {0}", success);
                    if (success)
                    {
                        // The id comes from _socialInfoToConfirm because a manual login (manually:
                        // true) leaves the fetched info pending until SocialConfirmLogIn accepts
                        // it.
                        GetEventComp().Send(GameEvents.SocialLoggedIn.Create("facebook", _socialInfoToConfirm.id, evt.fromWhere.ToString(), fbId));
                    }
                    else
                    {
                        GameUtils.Prompt(GameUtils.Localization("TID_CODE_FB_NET_ERROR"));
                        ZSocialManagerFB.Instance.Binding = false;
                    }
                    isLoginning = false;
                }, manually: true);
            }));
        });

        eventComp.Listen<GameEvents.TryPopDialog>(delegate (GameEvents.TryPopDialog evt)
        {
            // Only the fb_guide and fb_bind_reward pop events are handled; all others return.
            if(evt.eventType != ZPopDialogLogic.PopEvent.fb_guide && evt.eventType != ZPopDialogLogic.PopEvent.fb_bind_reward)
			{
                return;
			}

            if (evt.eventType == ZPopDialogLogic.PopEvent.fb_guide)
            {
                bool hasPopped = UnityEngine.PlayerPrefs.GetInt(KEY_FB_GUIDE, 0) > 0;
                // The trigger gets null, meaning the guide is skipped, when the user is already
                // bound, is logged in, is below the FbLoginGuide level from the first game config
                // entry, or has already seen it. Otherwise the trigger is not called here.
                if (Singleton<ZGameRuntime>.Instance.userData.HasBoundFb
                    || IsLoggedIn()
                    || Singleton<ZGameRuntime>.Instance.userData.GetLevel() < ZTableManager.Instance.GetGameConfig().entries[0].FbLoginGuide
                    || hasPopped)
                {
                    evt.trigger.Invoke(null);
                }
            }
            else if (evt.eventType == ZPopDialogLogic.PopEvent.fb_bind_reward)
            {
                // Only a logged-in user who has not yet bound Facebook gets the reward dialog
                // handed to the trigger.
                if (IsLoggedIn()
                    && !Singleton<ZGameRuntime>.Instance.userData.HasBoundFb)
                {
                    evt.trigger.Invoke(Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Get_Reward_Dialog"));
                }
            }
        });

        eventComp.Listen<GameEvents.SocialBindFbReward>(delegate (GameEvents.SocialBindFbReward evt)
        {
            Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Get_Reward_Dialog");
        });

        eventComp.Listen<GameEvents.ShowFriendsDialog>(delegate (GameEvents.ShowFriendsDialog e)
        {
            ShowFriendsDialog();
        });

        eventComp.Listen<GameEvents.ShareToFbMessenger>(delegate (GameEvents.ShareToFbMessenger e)
        {
            ShareToFbMessenger();
        });

        eventComp.Listen<GameEvents.CanSendHeartToFriend>(delegate (GameEvents.CanSendHeartToFriend e)
        {
            CanSendHeartToFriend(e.fbUserId, e.callback);
        });

        eventComp.Listen<GameEvents.SendHeartToFriend>(delegate (GameEvents.SendHeartToFriend e)
        {
            SendHeartToFriend(e.friends);
        });

        eventComp.Listen<SocialProps.IsLoggedIn>(delegate (SocialProps.IsLoggedIn e)
        {
            // The base class sends this notification on apply and on logout; each time the user is
            // logged in, the friends fetch loop is started if it isn't already running.
            if (ZSocialManagerFB.Instance.IsLoggedIn())
            {
                TryStartFetchFriendsInfo();
            }
        });

        eventComp.Listen<GameEvents.ZGS_UpdateSerializedFriends>(delegate (GameEvents.ZGS_UpdateSerializedFriends e) {
            UpdateSerializedFriends(e.friendInfo);
        });
    }

    protected override void  OnBeginFBOperation()
    {
    }
    
    protected override void  OnEndFBOperation()
    {
    }
    
    /// <summary>
    /// Reports through the callback whether a Facebook session is available without user action. It
    /// fails early when the SDK isn't initialized or a logout happened in the last 10 seconds. A
    /// logged-in user succeeds at once; an old user (one with a cached social id) who is logged out
    /// gets a login attempt. A new user fails, and the welcome flag is set to 1, with its previous
    /// value only sent as debug text.
    /// </summary>
    void TryRetriveLogin(Action<bool> callback)
    {
        if (!IsInitialized())
        {
            GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "facebook sdk not initialized"));
            callback(false);
            return;
        }

        if (ZSocialManagerFB.Instance.IsJustLoggedOut())
        {
            GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "has just logged out"));
            callback(false);
            return;
        }

        Debug.LogFormat("LoginProcedure >> FB, TryRetriveLogin()");

        if (IsOldUser() || IsLoggedIn())
        {
            if(IsLoggedIn())
            {
                Debug.LogFormat("LoginProcedure >> FB, TryRetriveLogin(): IsLoggedIn");
                GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "try retrive login logged in old user"));
                callback(true);
            }
            else
            {
                Debug.LogFormat("LoginProcedure >> FB, TryRetriveLogin(): Not IsLoggedIn");
                GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "try retrive login logged out old user"));
                StartLogin(delegate (bool succ, string fbId) 
                {
                    callback(succ);
                });
            }
        }
        else
        {
            Debug.LogFormat("LoginProcedure >> FB, TryRetriveLogin(): is not old user and not logged in");

            int welcomeFlag = PlayerPrefs.GetInt("social.pop.welcome", 0);
            GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "try retrive login new user " + welcomeFlag));
            PlayerPrefs.SetInt("social.pop.welcome", 1);
            callback(false);
        }
    }

    /// <summary>
    /// Wraps the base login in the waiting dialog, which is hidden before the callback runs, and
    /// starts the friends fetch after a successful login.
    /// </summary>
    protected override  void StartLogin(Action<bool, string> callback, bool manually = false)
    {
        ZMainWaitingDialog.ShowWaiting();
        Debug.LogFormat("LoginProcedure >> FB, ShowWaiting()");

        base.StartLogin(delegate(bool isOk, string fbId) {
            ZMainWaitingDialog.HideWaiting();
            callback(isOk, fbId);

            if (isOk)
            {
                TryStartFetchFriendsInfo();
            }
        }, manually);
    }

    void ShowFriendsDialog()
    {
        // The dialog gets null instead of the serialized list when the device has no network.
        ZMainFriendDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Friend_Dialog") as ZMainFriendDialog;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            dialog.init(null);
        }
        else
        {
            dialog.init(m_serializedFriends.friends);
        }
    }

    void ShareToFbMessenger()
    {
        string title = ZLocalizationManager.Instance.Translate("TID_UI_FB_INVITATION_TITLE");
        string desc = ZLocalizationManager.Instance.Translate("TID_UI_FB_INVITE_FRIEND_DESC");
        string curLang = ZLocalizationManager.Instance.CurrentLang.ToLower();
        // The link is host/bundle id/version name/lowercase language, and the host falls back to
        // ZNetConfig.ZHttpHost when there is no ZHttp instance.
        string url = string.Format("{0}/{1}/{2}/{3}", 
            ZHttp.Instance == null ? ZNetConfig.ZHttpHost : ZHttp.Instance.Host,
            ZNetConfig.Instance.eNetAppBundleId,
            ZNetConfig.Instance.eNetAppVerionName,
            curLang);

        string imageUrl = ZGameConfig.ShareImageUrlToFbMessenger;

        // if fb app installed, just open msn app, post image and url 
        if(ZSocialManagerFB.Instance.IsFbMessengerInstalled())
        {
            ZSocialManagerFB.Instance.ShareToFbMessenger(title, desc, imageUrl, url);
        }
        // else, send the message to friends
        else
        {
            // Without Messenger, an app request with the description and title is sent to an empty
            // recipient list, and the result is ignored.
            ZSocialManagerFB.Instance.SendMessageToFriends(desc, title, new List<string>(), delegate (ZSocial.ActionResult result, List<string> ids)
            {});
        }
    }

    /// <summary>
    /// When the active list is empty, it calls fetch on it and then, on the main thread, copies it
    /// into the serialized list and reports true. When offline it reports false, which makes
    /// StartFetchFriendsInfo try again in 10 seconds.
    /// </summary>
    protected void SetFriendsInfoRelatedToUserData(Action<bool> callback)
    {
        if(m_activeFriends.friends.Count == 0)
        {
            m_activeFriends.fetch();
            ZMainThreadRunner.Instance.CallInMainThread(delegate () {
                m_serializedFriends.copyFrom(m_activeFriends);
                if(callback != null) { callback(true); }
            });
            return;
        }

        if (ZGameRuntime.Instance.isOffline)
        {
            if (callback != null) callback(false);
            return;
        }
        
        List<string> friendFbUserIds = new List<string>();
        foreach (ZSocial.FriendInfo friendInfos in m_activeFriends.friends)
        {
            friendFbUserIds.Add(friendInfos.id);
        }
        
        List<string> fieldToFetch = new List<string>()
        {
            "_userId",
            "_facebookId",
            "_userName",
            "_level",
            "_ownedHouses.newestRoomBeautyValue",
            "_ownedHouses.newestHouseId",
            "_ownedHouses.newestRoomId"
        };
    }
    
    void CanSendHeartToFriend(string fbUserId, Action<bool> callback)
    {
        // The answer can only be delivered through the callback, so a request without one is
        // dropped.
        if (callback == null) return;
        
        callback(m_checkSendHeart.canSendHeart(fbUserId, MAX_TIMES_TO_SEND_HEART_PER_DAY));
    }

    /// <summary>
    /// Every listed friend is counted against today's limit; this method does not check
    /// canSendHeart itself. Friends with a game user id get energy through a single MailSendEnergy
    /// event, and friends without one are only flagged shouldSendMeHeart.
    /// </summary>
    void SendHeartToFriend(List<ZSocial.FriendInfo> friends)
    {
        List<string> toSendUserIds = new List<string>();
        foreach (ZSocial.FriendInfo friend in friends) {
            m_checkSendHeart.sendHeart(friend.id);
            if (string.IsNullOrEmpty(friend.gameUserId)) {
                friend.shouldSendMeHeart = true;
            }
            else {
                toSendUserIds.Add(friend.gameUserId);
            }
        }
        if (toSendUserIds.Count > 0) {
            GetEventComp().Send(GameEvents.MailSendEnergy.Create(toSendUserIds));
        }
    }

    /// <summary>
    /// Reports false when not logged in, and true without a new request once friends have been
    /// fetched before. A successful fetch fills the active list and notifies the Friends property;
    /// the callback gets whether this fetch succeeded.
    /// </summary>
    void FetchFriendsInfo(Action<bool> onFriendsFetched)
    {
        if (!ZSocialManagerFB.Instance.IsLoggedIn())
        {
            if(onFriendsFetched != null)
            {
                onFriendsFetched(false);
            }
            return;
        }

        if (_friendsPropDefined)
        {
            if (onFriendsFetched!=null)
            {
                onFriendsFetched(true);
            }
            return;
        }

        ZSocialManagerFB.Instance.FetchFriendsInfo(delegate (ZSocial.ActionResult ret, List<ZSocial.FriendInfo> flist ) 
        {
            if (ret == ZSocial.ActionResult.Success) 
            {
                _friendsPropDefined = true;
                m_activeFriends.populateFriends(flist);
                GetEventComp().NotifyProperty<SocialProps.Friends>();
            }

            if (onFriendsFetched != null) 
            {
                onFriendsFetched(ret == ZSocial.ActionResult.Success);
            }
        }, null);
    }

    void TryStartFetchFriendsInfo()
    {
        // A call made while the loop is running returns at once, so only one chain of delayed
        // retries exists.
        if (_isFetchingFriendsInfo)
        {
            return;
        }

        _isFetchingFriendsInfo = true;
        StartFetchFriendsInfo();
    }

    /// <summary>
    /// Each pass either fetches friends (if never fetched) or copies them into user data. After any
    /// fetch attempt, and after a failed copy, it schedules itself again in 10 seconds. Only a pass
    /// that finds m_activeFriends fetched clears _isFetchingFriendsInfo.
    /// </summary>
    void StartFetchFriendsInfo()
    {
        if (m_activeFriends.fetched)
        {
            _isFetchingFriendsInfo = false;
            return;
        }

        if (_friendsPropDefined)
        {
            SetFriendsInfoRelatedToUserData(beSet => 
            {
                if (!beSet)
                {
                    this.Delay(10.0f, ()=>
                    {
                        StartFetchFriendsInfo();
                    });
                }
            });
        }
        else
        {
            FetchFriendsInfo(delegate (bool fetched) 
            {
                this.Delay(10.0f, ()=>
                {
                    StartFetchFriendsInfo();
                });
            });
        }
    }

    void UpdateSerializedFriends(ZSocial.FriendInfo friendInfo) {
        m_serializedFriends.updateFriendInfo(friendInfo);
    }
}
