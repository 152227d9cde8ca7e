/*
 * Keeps a list of FriendInfo records. When built with needSerialize true, it persists the list in
 * PlayerPrefs as JSON of the form {friends: [...]} under a key that joins a fixed prefix with the
 * current user's id. load replaces the list from storage. save runs from copyFrom and
 * updateFriendInfo, while populateFriends replaces the list without saving. With needSerialize
 * false, load and save do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZSocial
{
    public class Friends
    {
        private const string KEY_LS_FRIENDS = "zsl.ls.friends";
        private const string KEY_FRIENDS = "friends";
        private List<FriendInfo> m_friends = new List<FriendInfo>();
        private bool m_fetched = false;
        private bool m_needSerialize = false;

        public Friends(bool needSerialize)
        {
            m_needSerialize = needSerialize;
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers can change it without triggering a save.
        /// </summary>
        public List<FriendInfo> friends
        {
            get
            {
                return m_friends;
            }
        }

        public bool fetched
        {
            get
            {
                return m_fetched;
            }
        }

        public void copyFrom(Friends theFriends)
        {
            m_friends.Clear();
            // Copies references from the other list, so both collections then share the same
            // FriendInfo objects.
            m_friends.AddRange(theFriends.friends);
            save();
        }

        public void populateFriends(List<FriendInfo> friends)
        {
            m_friends.Clear();
            m_friends.AddRange(friends);
        }

        public FriendInfo getFriend(string fbId)
        {
            return m_friends.Find(
                delegate (FriendInfo friend)
                {
                    return friend.id == fbId;
                });
        }

        /// <summary>
        /// Only sets the fetched flag; no data is retrieved here.
        /// </summary>
        public void fetch()
        {
            m_fetched = true;
        }

        public void updateFriendInfo(FriendInfo friendInfo)
        {
            // Saves the whole list only when the given object is in it, so changes already made to
            // that object are what get written.
            if (m_friends.Contains(friendInfo))
            {
                save();
            }
        }

        public void load()
        {
            if (!m_needSerialize)
            {
                return;
            }
            
            string localStorageKey = getLocalStorageKey();
            if (!PlayerPrefs.HasKey(localStorageKey))
            {
                return;
            }

            string jsonString = PlayerPrefs.GetString(localStorageKey);
            if (string.IsNullOrEmpty(jsonString))
            {
                return;
            }

            JSONObject theJsonObject = JSONObject.Create(jsonString);
            JSONObject theFriendsJsonObject = theJsonObject.GetField(KEY_FRIENDS);
            // A missing, null or non-array friends field leaves the current list unchanged; only a
            // valid array clears and rebuilds it.
            if (theFriendsJsonObject == null || theFriendsJsonObject.IsNull || !theFriendsJsonObject.IsArray)
            {
                return;
            }

            m_friends.Clear();
            for (int i = 0; i < theFriendsJsonObject.Count; ++i)
            {
                JSONObject friendJsonObject = theFriendsJsonObject[i];
                FriendInfo info = new FriendInfo();
                info.fromJson(friendJsonObject);
                m_friends.Add(info);
            }
        }

        private void save()
        {
            if (!m_needSerialize)
            {
                return;
            }

            JSONObject theJsonObject = new JSONObject(JSONObject.Type.OBJECT);
            JSONObject friendsJsonObject = JSONObject.Create(JSONObject.Type.ARRAY);
            foreach (FriendInfo friend in m_friends)
            {
                friendsJsonObject.Add(friend.toJson());
            }

            theJsonObject.SetField(KEY_FRIENDS, friendsJsonObject);
            PlayerPrefs.SetString(getLocalStorageKey(), theJsonObject.ToString());
        }

        private string getLocalStorageKey()
        {
            // The key includes the current user's id, so each user on the device gets a separate
            // stored list.
            return string.Format("{0}_{1}", KEY_LS_FRIENDS, Singleton<ZGameRuntime>.Instance.userData.GetUserId());
        }

    }
}
