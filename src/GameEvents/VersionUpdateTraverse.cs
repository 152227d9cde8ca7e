/*
 * Reports a uint current and total pair. Create fetches its instance straight from the type's Pool
 * instead of calling ZGameEventBase's Create.
 */
namespace GameEvents
{
    public class VersionUpdateTraverse : ZGameEventBase<VersionUpdateTraverse>
    {
        public uint current;
        public uint total;

        public static VersionUpdateTraverse Create(uint cur, uint total)
        {
            var ret = ZGameEventBase<VersionUpdateTraverse>.Pool.Get();
            ret.current = cur;
            ret.total = total;

            return ret;
        }
    }
}
