/*
 * MatchDataSetData carries a uint count on an instance taken from the type's Pool.
 * TableConfigsEditorReset has no fields and signals by its type alone.
 */
using TaldaVel;

namespace GameEvents
{
    public class MatchDataSetData : ZGameEventBase<MatchDataSetData>
    {
        public uint count;

        public static MatchDataSetData Create(uint count)
        {
            var ret = ZGameEventBase<MatchDataSetData>.Pool.Get();
            ret.count = count;

            return ret;
        }

    }

    public class TableConfigsEditorReset : ZGameEventBase<TableConfigsEditorReset>
    {
    }
}
