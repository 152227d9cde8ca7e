/*
 * Singleton wrapper that the social logic calls for each Facebook action. It records the time of
 * the last logout so callers can refuse automatic login for 10 seconds afterwards, and it holds a
 * Binding flag that the logic sets during a manual login and LogOut clears. As written, IsLoggedIn
 * returns false, IsFbMessengerInstalled returns true, and the fetch, message and share methods do
 * not call their callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ZSocialManagerFB : Singleton<ZSocialManagerFB> 
{
    public bool IsInitialized { get; private set; }
    bool _binding = false;
    public bool Binding { 
        get { return _binding; } 
        set { _binding = value; } 
    }
    
    DateTime _lastTimeLogout;
    
    public void Init(Action<bool> callback = null)
    {
        IsInitialized = false;
    }

    /// <summary>
    /// True within 10 seconds of the last LogOut. Before any logout, _lastTimeLogout is the default
    /// DateTime, far in the past, so this is false.
    /// </summary>
    public bool IsJustLoggedOut()
    {
        return (DateTime.Now - _lastTimeLogout).TotalSeconds < 10.0;
    }

    public bool IsLoggedIn()
    {
        IsJustLoggedOut();
        return false;
    }
    
    /// <summary>
    /// Facebook is not reached here: every sign-in is refused.
    /// </summary>
    public void LogIn(List<string> permissions, Action<ZSocial.ActionResult> callback)
    {
        callback(ZSocial.ActionResult.Fail);
    }

    public void LogOut()
    {
        _lastTimeLogout = DateTime.Now;
        Binding = false;
    }
    
    /// <summary>
    /// Follows picture, then data, then url in a parsed response and returns the url text, or an
    /// empty string when a level is missing or is not a dictionary.
    /// </summary>
    string _GetPictureUrl(IDictionary<string, object> dict)
    {
        if(dict.ContainsKey("picture"))
        {
            Dictionary<string, object> dictPic = dict["picture"] as Dictionary<string, object>;
            if(dictPic != null)
            {
                Dictionary<string, object> dictData = dictPic["data"] as Dictionary<string, object>;
                if(dictData != null && dictData.ContainsKey("url"))
                {
                    return dictData["url"].ToString();
                }
            }
        }
        return string.Empty;
    }
    
    public void FetchUserInfo(Action<ZSocial.ActionResult, ZSocial.UserInfo> callback)
    {
        string fields = string.Format("id,name,first_name,last_name,link,gender,locale,email,location,picture.type(large)");
        var paramDict = new Dictionary<string, string>(){{"fields", fields}};
        UnityEngine.Debug.LogFormat("FetchUserInfo >>");
    }
    
    public void FetchFriendsInfo(Action<ZSocial.ActionResult, List<ZSocial.FriendInfo>> callback, int? count)
    {
        string fields = string.Format("id,name,picture.type(large)");
        var paramDict = new Dictionary<string, string>(){{"fields", fields}};
    }
    
    public void SendMessageToFriends(string msg, string title, List<string> fbids, Action<ZSocial.ActionResult, List<string>> callback)
    {
    }

    public bool IsFbMessengerInstalled()
    {
        return true;
    }

    public void ShareToFbMessenger(string title, string subtitle, string imageUrl, string url)
    {
    }
}
