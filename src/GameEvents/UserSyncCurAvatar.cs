/*
 * Event carrying the integer id of the current avatar to sync, which Create assigns.
 */
using UnityEngine;

namespace GameEvents
{
    public class UserSyncCurAvatar : ZGameEventBase<UserSyncCurAvatar>
    {
        public int id;

        public static UserSyncCurAvatar Create(int id)
        {
            var evt = UserSyncCurAvatar.Create();
            evt.id = id;
            return evt;
        }
    }
}
