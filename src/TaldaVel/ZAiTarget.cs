/*
 * Narrows moves to those that advance unfinished level goals. FilterMoves first scans the goals to
 * learn whether a collection goal exists and whether any goal is also counted around a match
 * (diamond, plant, bread, balloon). If there is a collection goal, it gathers every collection
 * piece on the board. Each move is then applied to the map, its pattern cells and, when needed,
 * their neighbours are tested with IsTargetCell, and the swap is undone. MakeDecision turns the
 * best-scoring list into a final move or a narrowed move list, the same way the sibling decisions
 * do.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    using TaldaVel;

    public class ZAiTarget : ZAiDecision
    {
        public ZAiTarget()
        {

        }

        public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
        {
            // FilterMoves starts its best score at 0, so when no move touches a goal, every move
            // comes back tied at 0. An empty list therefore occurs only when flow.moves was empty,
            // and a single entry may be the only candidate rather than a clear winner.
            var finalMoves = FilterMoves(bundle, flow.moves);
            if (finalMoves.Count <= 0)
            {
                return false;
            }
            if (finalMoves.Count == 1)
            {
                flow.finalMove = finalMoves[0];
                return true;
            }

            flow.moves = finalMoves;
            return false;
        }

        private List<ZBotAI.AIMove> FilterMoves(ZEraseFlow bundle, List<ZBotAI.AIMove> moves)
        {
            bool hasCollectionTarget = false;
            // Set when some goal counts cells next to a match, so neighbour checks are skipped on
            // levels without such goals.
            bool needCheckNeighbor = false;
            foreach(var targetData in bundle.runtime.goal.targets)
            {
                if (targetData.target == ZLvTarget.COLLECTION)
                {
                    hasCollectionTarget = true;
                }
                else if (targetData.target == ZLvTarget.DIAMOND ||
                    targetData.target == ZLvTarget.PLANT ||
                    targetData.target == ZLvTarget.BREAD ||
                    targetData.target == ZLvTarget.BALLOON)
                {
                    needCheckNeighbor = true;
                }
            }

            // Gathered once per call so IsTargetCell does not rescan the board for every cell it
            // tests.
            var collections = new List<ZEraseElement>();
            if (hasCollectionTarget)
            {
                for (int x = 0; x < bundle.eraseMap.width; x++)
                {
                    for (int y = 0; y < bundle.eraseMap.height; y++)
                    {
                        // GetElement is the only lookup here that is null-checked, and empty
                        // coordinates are skipped.
                        ZEraseElement ele = bundle.eraseMap.GetElement(new ZCoordinate(x, y), ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if (ele != null && ele.group == ZElementGroup.COLLECTION)
                        {
                            collections.Add(ele);
                        }
                    }
                }
            }

            var finalMoves = new List<ZBotAI.AIMove>();
            int score = 0;
            foreach (var move in moves)
            {
                int moveScore = 0;
                if (move.type == ZBotAI.AIMoveType.SWAP)
                {
                    // This temporary swap is reverted below after scoring. Both calls are needed
                    // so later moves and decisions see the original board.
                    bundle.eraseMap.SwapElement(move.coFrom, move.coTo);
                }
                foreach (var pattern in move.msgRsp.patterns)
                {
                    // Neighbours are checked only when a neighbour-counted goal exists and the
                    // pattern's message notifies neighbours. A neighbour next to two pattern cells
                    // scores once for each.
                    bool noti = needCheckNeighbor && ZMsgUtil.ShouldNotifyNeighbor(pattern.msg);
                    foreach (var co in pattern.elements)
                    {
                        if (IsTargetCell(bundle, collections, pattern.msg, co))
                        {
                            moveScore++;
                        }
                        if (noti)
                        {
                            foreach (var dir in ZEraseDefine.ALL_DIRS)
                            {
                                ZCoordinate co2 = co + dir;
                                if (bundle.eraseMap.IsInside(co2))
                                {
                                    if (IsTargetCell(bundle, collections, pattern.msg, co2))
                                    {
                                        moveScore++;
                                    }
                                }
                            }
                        }
                    }
                }
                if (move.type == ZBotAI.AIMoveType.SWAP)
                {
                    bundle.eraseMap.SwapElement(move.coFrom, move.coTo);
                }
                if (moveScore > score)
                {
                    score = moveScore;
                    finalMoves.Clear();
                }
                if (moveScore == score)
                {
                    finalMoves.Add(move);
                }
            }
            return finalMoves;
        }

        /// <summary>
        /// Returns true when the cell at c counts toward any unfinished goal. Goals are checked in
        /// order, the first match wins, and each goal reads its own layer via
        /// ZTargetHelper.GetTargetLayer.
        /// </summary>
        private bool IsTargetCell(ZEraseFlow bundle, List<ZEraseElement> collections, string msg, ZCoordinate c)
        {
            foreach (var targetData in bundle.runtime.goal.targets)
            {
                if (targetData.isFinished())
                {
                    continue;
                }
                var layer = ZTargetHelper.GetTargetLayer(targetData.target);
                var ele = bundle.eraseMap.GetElementOrEmpty(c, layer, ZCellShape.CENTER);
                // A "create_jam" pattern counts only for an unfinished jam goal, and only on a
                // cell whose jam layer is empty. Every other goal is skipped for this message.
                if(msg == "create_jam")
                {
                    if(targetData.target == ZLvTarget.JAM &&
                        ele.group == ZElementGroup.EMPTY)
                    {
                        return true;
                    }
                    continue;
                }
                // A collection goal counts a cell that lies in the same column as, and below, some
                // collection piece (larger y is TOP in ZCoordinate). Example: with a piece at
                // <3,5>, cell <3,2> counts and <3,6> does not.
                if (targetData.target == ZLvTarget.COLLECTION)
                {
                    foreach(var col in collections)
                    {
                        ZCoordinate co2 = col.coordinate;
                        if(co2.x == c.x)
                        {
                            if(col.coordinate.y > c.y)
                            {
                                return true;
                            }
                        }
                    }
                    continue;
                }
                if (targetData.target == ZLvTarget.JAM)
                {
                    // With any other message, an unfinished jam goal is skipped and later goals are
                    // still looked at.
                    continue;
                }
                // Otherwise the element counts when its name maps to this goal. It also counts
                // when it is a collection generator for the collection goal, a bread machine for
                // the bread goal, or a dish for the plant goal.
                if (ZTargetHelper.GetTarget(ele.name) == targetData.target ||
                    (ele.group == ZElementGroup.COLLECTION_GEN && targetData.target == ZLvTarget.COLLECTION) ||
                    (ele.group == ZElementGroup.BREAD_MACHINE && targetData.target == ZLvTarget.BREAD) ||
                    (ele.group == ZElementGroup.DISH && targetData.target == ZLvTarget.PLANT))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
