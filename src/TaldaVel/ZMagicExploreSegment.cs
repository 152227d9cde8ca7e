/*
 * Scans the flow's map when triggered, collecting each special piece on a cell that is present and
 * not frozen. Then it queues one bonus-time match segment per piece on the flow's timeline, each
 * delayed by a growing multiple of the configured interval so they go off one after another. Init
 * must run before the trigger; Reuse clears the flow reference.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    /// <summary>
    /// Bonus time: sets off every special piece left on the board, one after another,
    /// BONUS_MODE_EXPLORE_INTERVAL segments apart.
    /// </summary>
    public class ZMagicExploreSegment : ZTimelineSegmentBase
    {
        /// <summary>
        /// Set by Init, cleared by Reuse.
        /// </summary>
        private ZEraseFlow _eraseFlow;

        public ZMagicExploreSegment() : base(ETimelineSegmentType.MagicExplore)
        {
        }

        public override void Reuse()
        {
            base.Reuse();
            _eraseFlow = null;
        }

        public void Init(ZEraseFlow flow)
        {
            _eraseFlow = flow;
        }

        public override void OnSegmentTriggered()
        {
            var map = _eraseFlow.eraseMap;
            var specials = new List<ZCoordinate>();
            for (int i = 0; i < map.width; i++)
            {
                for (int j = 0; j < map.height; j++)
                {
                    var co = new ZCoordinate(i, j);
                    ZEraseCell cell = map.GetCell(co);
                    if (cell == null || cell.isFrozen)
                    {
                        continue;
                    }
                    ZEraseElement e = cell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
                    // A piece counts only at the cell its own coordinate names, so it is listed
                    // once even if other cells return it too.
                    if (e != null && ZEraseDefine.IsSpecialElement(e.group) && e.coordinate == co)
                    {
                        specials.Add(co);
                    }
                }
            }

            uint interval = ZEraseConfig.segConfig.BONUS_MODE_EXPLORE_INTERVAL;
            for (int i = 0; i < specials.Count; i++)
            {
                ZEraseMsg msg = ZPatternHelper.BonusTime(new ZCoordinate[] { specials[i] });
                msg.center = specials[i];
                msg.group_id = ZPatternHelper.GetUniqueId();
                // Piece i waits i intervals: with an interval of 4, pieces go off at 0, 4, 8 and
                // so on, in scan order, column by column with y rising.
                msg.segDelay = interval * (uint)i;
                _eraseFlow.timeline.InsertMatchSegment(_eraseFlow, msg);
            }
        }
    }
}
