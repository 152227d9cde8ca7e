/*
 * Keeps the player's Facebook user info, both the applied info cached in PlayerPrefs and fetched
 * info waiting for confirmation, and handles the login, logout, confirm and message events through
 * ZSocialManagerFB. After a successful login the user info is fetched; a non-manual login applies
 * it at once, while a manual one leaves it pending until SocialConfirmLogIn accepts or rejects it.
 * Each apply and each logout saves the cache and notifies the IsLoggedIn and UserInfo properties.
 * Subclasses extend registerEvents and StartLogin and can hook OnBeginFBOperation and
 * OnEndFBOperation around each Facebook call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class ZSocialLogicBase : ZLogicBase
{
    /// <summary>
    /// The info in use, mirrored to the social.* PlayerPrefs keys.
    /// </summary>
    protected ZSocial.UserInfo _socialInfo;
    /// <summary>
    /// Fetched info awaiting confirmation; it is set to null after it is applied or rejected.
    /// </summary>
    protected ZSocial.UserInfo _socialInfoToConfirm;
    /// <summary>
    /// Passed to LogIn and checked by UserHasLoginPermission. It is null until SetLoginPermissions
    /// runs, and until then every permission check answers false.
    /// </summary>
    protected List<string> _loginPermissions;

    void _LoadCacheInfo()
    {
        _socialInfo.id = PlayerPrefs.GetString("social.id", string.Empty);
        _socialInfo.name = PlayerPrefs.GetString("social.name", string.Empty);
        _socialInfo.picture = PlayerPrefs.GetString("social.pic", string.Empty);
    }

    void _SaveCacheInfo()
    {
        PlayerPrefs.SetString("social.id", _socialInfo.id);
        PlayerPrefs.SetString("social.name", _socialInfo.name);
        PlayerPrefs.SetString("social.pic", _socialInfo.picture);
    }

    /// <summary>
    /// A false argument does nothing; the caller handles rejection. Accepting makes the pending
    /// info the applied one, saves it, and clears the pending slot.
    /// </summary>
    void _ApplyUserInfo(bool apply)
    {
        if(apply)
        {
            _socialInfo = _socialInfoToConfirm;
            _SaveCacheInfo();
            _socialInfoToConfirm = null;
            GetEventComp().NotifyProperty<SocialProps.IsLoggedIn>();
            GetEventComp().NotifyProperty<SocialProps.UserInfo>();
        }
    }

    /// <summary>
    /// Checks the cached id rather than the live session, so a user who logged in earlier and
    /// hasn't logged out since counts as old.
    /// </summary>
    public bool IsOldUser()
    {
        string id = PlayerPrefs.GetString("social.id", string.Empty);
        return !string.IsNullOrEmpty(id);
    }
    
    public bool IsLoggedIn()
    {
        return ZSocialManagerFB.Instance.IsLoggedIn();
    }

    public bool IsInitialized()
    {
        return ZSocialManagerFB.Instance.IsInitialized;
    }

    protected override void registerEvents()
    {
        // The info is created and filled from the cache before any listener can read or save it.
        _socialInfo = new ZSocial.UserInfo();
        _LoadCacheInfo();

        ZGameEventComponent eventComp = GetEventComp();
        
        eventComp.DefineProperty<SocialProps.IsLoggedIn>(delegate()
        {
            return SocialProps.IsLoggedIn.Create(ZSocialManagerFB.Instance.IsLoggedIn());
        });
        
        eventComp.Listen<GameEvents.SocialSendMessage>(delegate(GameEvents.SocialSendMessage evt)
        {
            _SendMessageToFriends(evt);
        });
        
        eventComp.Listen<GameEvents.SocialLogout>(delegate(GameEvents.SocialLogout evt)
        {
            ZSocialManagerFB.Instance.LogOut();
            _socialInfo = new ZSocial.UserInfo();
            _SaveCacheInfo();
            GetEventComp().NotifyProperty<SocialProps.IsLoggedIn>();
            GetEventComp().NotifyProperty<SocialProps.UserInfo>();
        });
        
        // Accepting applies the pending info and, for a user not yet bound, sends
        // SocialBindFbReward. Rejecting logs out of Facebook and drops the pending info.
        eventComp.Listen<GameEvents.SocialConfirmLogIn>(delegate(GameEvents.SocialConfirmLogIn evt)
        {
            _ApplyUserInfo(evt.confirmUse);
            if (evt.confirmUse)
            {
                if(!Singleton<ZGameRuntime>.Instance.userData.HasBoundFb)
                {
                    GetEventComp().Send(ZGameEventBase<GameEvents.SocialBindFbReward>.Create());
                }
            }
            else
            {
                ZSocialManagerFB.Instance.LogOut();
                _socialInfoToConfirm = null;
            }
        });
        
        eventComp.Listen<GameEvents.UserHasLoginPermission>(delegate(GameEvents.UserHasLoginPermission e)
        {
            if(e.callback == null)
            {
                return;
            }
            
            e.callback(_loginPermissions != null && _loginPermissions.Contains(e.permission));
        });

        // When a session already exists at registration, user info is fetched with no callback and
        // applied at once.
        if (ZSocialManagerFB.Instance.IsLoggedIn())
        {
            _FetchUserInfo(null);
        }
    }

    /// <summary>
    /// User info is fetched only after a successful LogIn, and the callback then comes from
    /// _FetchUserInfo with the Facebook id. On failure it gets false and an empty id.
    /// </summary>
    protected virtual void StartLogin(Action<bool, string> callback, bool manually = false)
    {
        OnBeginFBOperation();
        ZSocialManagerFB.Instance.LogIn(_loginPermissions, delegate(ZSocial.ActionResult ret)
        {
            OnEndFBOperation();
            if(ret == ZSocial.ActionResult.Success)
            {
                _FetchUserInfo(callback, manually);
            }
            else
            {
                callback(false, string.Empty);
            }
        });
    }

    protected virtual void OnBeginFBOperation()
    {}

    protected virtual void  OnEndFBOperation()
    {}
    
    void _SendMessageToFriends(GameEvents.SocialSendMessage evt)
    {
        string title = evt.title;
        // Titles of 40 characters or more are replaced by a fixed one.
        if (title.Length >= 40)
        {
            title = "App Request";
        }
        
        OnBeginFBOperation();
        
        ZSocialManagerFB.Instance.SendMessageToFriends(evt.msg, title, evt.uids, delegate(ZSocial.ActionResult arg1, List<string> arg2) 
        {
            OnEndFBOperation();
            if(evt.callback != null)
            {
                evt.callback(arg2);
            }
        });
    }
    
    /// <summary>
    /// On success the info is stored as pending and then applied, unless manually is true.
    /// </summary>
    void _FetchUserInfo(Action<bool, string> callback, bool manually = false)
    {
        OnBeginFBOperation();
        
        ZSocialManagerFB.Instance.FetchUserInfo(delegate(ZSocial.ActionResult ret, ZSocial.UserInfo userInfo) 
        {
            OnEndFBOperation();
            
            if(ret == ZSocial.ActionResult.Success)
            {
                _socialInfoToConfirm = userInfo;
                _ApplyUserInfo(!manually);
                if(callback != null)
                {
                    callback(true, userInfo.id);
                }
            }
            else
            {
                if(callback != null)
                {
                    callback(false, string.Empty);
                }
            }
        });
    }

    void SetLoginPermissions(IEnumerable<string> permissions)
    {
        _loginPermissions = new List<string>();
        
        foreach(string val in permissions)
        {
            _loginPermissions.Add(val);
        }
    }

    /// <summary>
    /// Names of len or more characters are cut to len-3 characters plus "...", so the result is
    /// exactly len long. For example, a 20-character name with len 15 becomes its first 12
    /// characters and "...". Null, empty and shorter names come back unchanged.
    /// </summary>
    public static string GetNameDescription(string name, int len = 15)
    {
        string d_name = name;
        if (!string.IsNullOrEmpty(name) && name.Length >= len)
        {
            d_name = name.Substring(0, len - "...".Length) + "...";
        }
        return d_name;
    }
}
