/*
 * Required and reached counts for one level target. Coin targets never report finished; others do
 * once current reaches need.
 */
namespace TaldaVel
{


    public class ZLevelTargetData
    {
        public ZLvTarget target;
        public int need;
        public int current;

        public ZLevelTargetData ()
		{
		}

        public bool isFinished()
        {
            return target != ZLvTarget.COIN && current >= need;
        }

    }
}
