namespace TaldaVel
{
    /// <summary>
    /// How a piece reached its cell in the last drop step.
    /// </summary>
    public class ZDropInfo
    {
        /// <summary>
        /// Made by a creator in the last step rather than fallen from a cell above.
        /// </summary>
        public bool isGen;
    }
}
