/*
 * Plain record of a pattern name, its cell coordinates and centre.
 */
namespace TaldaVel
{
    public class ZErasePattern
    {
        public PatternName name;
        public ZCoordinate[] elements;
        public ZCoordinate center;
    }
}
