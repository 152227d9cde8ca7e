/*
 * Classifies level goals: GetTarget folds a board element name into the goal it counts toward, and
 * GetTargetLayer gives the board layer that goal lives on, so the two chain from element to layer.
 * For example, SAND_L2 gives SAND and then the SAND layer, while BREAD_MACHINE gives BREAD and
 * then OBJECT.
 */
namespace TaldaVel
{
    public static class ZTargetHelper
    {
        public static ZElementLayer GetTargetLayer(ZLvTarget t)
        {
            switch (t)
            {
                case ZLvTarget.NORMAL_A:
                case ZLvTarget.NORMAL_B:
                case ZLvTarget.NORMAL_C:
                case ZLvTarget.NORMAL_D:
                case ZLvTarget.NORMAL_E:
                case ZLvTarget.NORMAL_F:
                case ZLvTarget.COLLECTION:
                case ZLvTarget.BALLOON:
                case ZLvTarget.COIN:
                case ZLvTarget.BREAD:
                case ZLvTarget.TIRE:
                case ZLvTarget.DIAMOND:
                case ZLvTarget.BULB:
                case ZLvTarget.PLANT:
                    return ZElementLayer.OBJECT;
                case ZLvTarget.SAND:
                // JAM keeps its own goal but shares the SAND layer with sand.
                case ZLvTarget.JAM:
                    return ZElementLayer.SAND;
                // Anything not listed, NONE included, has no layer, so
                // GetTargetLayer(GetTarget(e)) gives NULL for an element that counts toward no
                // goal.
                default:
                    return ZElementLayer.NULL;
            }
        }
        public static ZLvTarget GetTarget(ZElementName e)
        {
            switch (e)
            {
                case ZElementName.NORMAL_A: return ZLvTarget.NORMAL_A;
                case ZElementName.NORMAL_B: return ZLvTarget.NORMAL_B;
                case ZElementName.NORMAL_C: return ZLvTarget.NORMAL_C;
                case ZElementName.NORMAL_D: return ZLvTarget.NORMAL_D;
                case ZElementName.NORMAL_E: return ZLvTarget.NORMAL_E;
                case ZElementName.NORMAL_F: return ZLvTarget.NORMAL_F;
                // Several element variants collapse into one goal, so all three collection kinds
                // count toward the same COLLECTION total.
                case ZElementName.COLLECTION1:
                case ZElementName.COLLECTION2:
                case ZElementName.COLLECTION3:
                    return ZLvTarget.COLLECTION;
                case ZElementName.BALLOON: return ZLvTarget.BALLOON;
                case ZElementName.COIN: return ZLvTarget.COIN;
                case ZElementName.BREAD_MACHINE:
                case ZElementName.BREAD: return ZLvTarget.BREAD;
                case ZElementName.TIRE: return ZLvTarget.TIRE;
                case ZElementName.DIAMOND: return ZLvTarget.DIAMOND;
                case ZElementName.BULB_1:
                case ZElementName.BULB_2:
                    return ZLvTarget.BULB;
                case ZElementName.PLANT: return ZLvTarget.PLANT;
                case ZElementName.JAM: return ZLvTarget.JAM;

                // All three sand variants count toward one SAND goal.
                case ZElementName.SAND_L1:
                case ZElementName.SAND_L2:
                case ZElementName.SAND_L3:
                    return ZLvTarget.SAND;
                default:
                    return ZLvTarget.NONE;
            }
        }
    }
}
