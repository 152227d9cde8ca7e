/*
 * Serializable config holding a booster name, its position type and intro steps.
 */
using System;

namespace TaldaVel
{
    [Serializable]
    public class BoosterHightlightCfg
    {
        public string boosterName;

        public BoosterPositionType type;

        public string[] introSteps;
    }
}
