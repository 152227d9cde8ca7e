/*
 * Events for the player's social state, login status and friend list, each filled by a Create
 * overload built on the base Create; UserInfo carries no fields.
 */
using System.Collections.Generic;

/// <summary>
/// The player's social properties, defined by the social logics.
/// </summary>
namespace SocialProps
{
    public class IsLoggedIn : ZGameEventBase<IsLoggedIn>
    {
        public bool isLoggedIn;

        public static IsLoggedIn Create(bool isLoggedIn)
        {
            var evt = Create();
            evt.isLoggedIn = isLoggedIn;
            return evt;
        }
    }

    public class UserInfo : ZGameEventBase<UserInfo>
    {
    }

    public class Friends : ZGameEventBase<Friends>
    {
        public List<ZSocial.FriendInfo> friends;

        public static Friends Create(List<ZSocial.FriendInfo> friends)
        {
            var evt = Create();
            // The list reference is stored as given, not copied, so later changes to that list
            // show through this event.
            evt.friends = friends;
            return evt;
        }
    }
}
