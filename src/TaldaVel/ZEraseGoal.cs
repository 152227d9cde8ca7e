/*
 * Tracks a level's goal targets. Load builds one counter per map target starting at 0 and flags
 * any coin target, gameplay calls advance the matching counters, and IsTargetFinished reports
 * whether every counter is done.
 */
namespace TaldaVel
{
    public class ZEraseGoal
    {
        private ZLevelTargetData[] _targets;
        private bool _coinGoal;

        public ZLevelTargetData[] targets
        {
            get { return _targets; }
        }

        public bool IsCoinGoal
        {
            get { return _coinGoal; }
        }

        public void Load(ZEraseMapData mapData)
        {
            int count = mapData.targets.Count;
            _targets = new ZLevelTargetData[count];
            _coinGoal = false;
            for (int i = 0; i < count; i++)
            {
                var targetKind = GameUtils.ParseEnum<ZLvTarget>(mapData.targets[i].name, false);
                if (targetKind == ZLvTarget.COIN)
                {
                    _coinGoal = true;
                }
                var target = mapData.targets[i].count;
                var data = new ZLevelTargetData();
                data.target = targetKind;
                data.need = target;
                data.current = 0;
                _targets[i] = data;
            }
        }

        /// <summary>
        /// Every target of the given kind advances, so duplicate kinds each receive the count.
        /// </summary>
        public void IncreaseTarget(ZLvTarget target, int count=1)
        {
            foreach (var levelTargetData in _targets)
            {
                if (levelTargetData.target == target)
                {
                    levelTargetData.current += count;
                }
            }
        }

        public void CollectElement(ZElementName nm)
        {
            // Elements that map to no target are ignored.
            ZLvTarget target = ZTargetHelper.GetTarget(nm);
            if(target != ZLvTarget.NONE){
                IncreaseTarget(target,1);
            }
        }

        public void GenerateElement(ZElementName nm)
        {
            var target = ZTargetHelper.GetTarget(nm);
            // Only generated jam counts; other generated elements leave the targets unchanged.
            if (target == ZLvTarget.JAM)
            {
                IncreaseTarget(target, 1);
            }
        }

        /// <summary>
        /// An empty target list counts as finished.
        /// </summary>
        public bool IsTargetFinished()
        {
            foreach (var levelTargetData in _targets)
            {
                if (!levelTargetData.isFinished())
                    return false;
            }
            return true;
        }
    }
}
