/*
 * Network events made up of signals with no fields, one event carrying a status string, and
 * factories that take instances directly from each type's Pool rather than from ZGameEventBase's
 * Create.
 */
namespace GameEvents
{
    /// <summary>
    /// The NetAomDing cancel, dialog reset, edit and refresh events have no members and signal by
    /// type alone.
    /// </summary>
    public class NetAomDingCancel : ZGameEventBase<NetAomDingCancel>
    {

    }

    public class NetAomDingDialogReset : ZGameEventBase<NetAomDingDialogReset>
    {
    }

    public class NetAomDingEdit : ZGameEventBase<NetAomDingEdit> { }

    public class NetAomDingRefresh : ZGameEventBase<NetAomDingRefresh>
    {
    }

    public class NetAomDingSendMessageEnd : ZGameEventBase<NetAomDingSendMessageEnd>
    {
        public string msgEndStatus;

        public static NetAomDingSendMessageEnd Create(string status)
        {
            // status is stored in msgEndStatus unchanged, including null or empty text.
            var ret = ZGameEventBase<NetAomDingSendMessageEnd>.Pool.Get();
            ret.msgEndStatus = status;
            return ret;
        }
    }
    public class NetAomDingSendMessageBegin : ZGameEventBase<NetAomDingSendMessageBegin>
    {
        /// <summary>
        /// These parameterless factories only fetch from Pool, which ZGameEventSystem.Do&lt;T&gt;
        /// also reads until Get returns null.
        /// </summary>
        public static NetAomDingSendMessageBegin Create()
        {
            var ret = ZGameEventBase<NetAomDingSendMessageBegin>.Pool.Get();
            return ret;
        }
    }


    public class NetConnectCheckDone : ZGameEventBase<NetConnectCheckDone>
    {
        public static NetConnectCheckDone Create()
        {
            var ret = ZGameEventBase<NetConnectCheckDone>.Pool.Get();
            return ret;
        }
    }

    /// <summary>
    /// NetLeaderboardDataInited declares no factory, unlike its neighbours.
    /// </summary>
    public class NetLeaderboardDataInited : ZGameEventBase<NetLeaderboardDataInited> { }
    
    public class NetPackRefresh : ZGameEventBase<NetPackRefresh>
    {
        public static NetPackRefresh Create()
        {
            var ret = ZGameEventBase<NetPackRefresh>.Pool.Get();
            return ret;
        }
    }

    public class NetPackHistoryRefresh : ZGameEventBase<NetPackHistoryRefresh>
    {
        public static NetPackHistoryRefresh Create()
        {
            var ret = ZGameEventBase<NetPackHistoryRefresh>.Pool.Get();

            return ret;
        }
    }

    /// <summary>
    /// NetPackPacking and NetPackPacked are separate types, so each needs its own listener.
    /// </summary>
    public class NetPackPacking : ZGameEventBase<NetPackPacking>
    {
        public static NetPackPacking Create()
        {
            var ret = ZGameEventBase<NetPackPacking>.Pool.Get();

            return ret;
        }
    }

    public class NetPackPacked : ZGameEventBase<NetPackPacked>
    {
        public static NetPackPacked Create()
        {
            var ret = ZGameEventBase<NetPackPacked>.Pool.Get();

            return ret;
        }
    }
}
