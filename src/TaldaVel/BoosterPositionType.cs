/*
 * Booster slots MAIN, SUB_1 and SUB_2, with implicit values 0 to 2.
 */
namespace TaldaVel
{
    public enum BoosterPositionType
    {
        MAIN,
        SUB_1,
        SUB_2,
    }
}
