/*
 * Pairs a ZLvTarget with a ZCoordinate, both set once by the constructor.
 */
namespace TaldaVel
{
    public class ItemSpadeTarget
    {
        public ZLvTarget tt;

        public ZCoordinate co;

        public ItemSpadeTarget(ZLvTarget t, ZCoordinate c)
        {
            tt = t;
            co = c;
        }
    }
}
