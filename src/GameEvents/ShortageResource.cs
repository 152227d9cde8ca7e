/*
 * ShortageResource carries an int id and an int shortCount, set by Create in that argument order,
 * so a swap compiles silently.
 */
using TaldaVel;

namespace GameEvents
{
    public class ShortageResource : ZGameEventBase<ShortageResource>
    {
        public int id;
        public int shortCount;

        public static ShortageResource Create(int id, int shortCount)
        {
            var ret = ZGameEventBase<ShortageResource>.Create();
            ret.id = id;
            ret.shortCount = shortCount;
            return ret;
        }
    }

}
