/*
 * Ranks moves by how many obstacle layers their matches would touch. Each swap is applied to the
 * live erase map, and every cell of the move's patterns is scored with GetScore. When a pattern's
 * message notifies neighbours, the in-bounds cells around each pattern cell are scored too. The
 * swap is then reverted. The best-scoring moves with at least 1 point go through the same outcome
 * rule as the sibling decisions: a single winner sets flow.finalMove and returns true, and a tie
 * narrows flow.moves and returns false.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZAiObstacle : ZAiDecision 
    {
        public ZAiObstacle()
        {
        }

        /// <summary>
        /// Blocker groups counted on the wood, cirrus and ice layers in GetScore.
        /// </summary>
        private static bool IsObstacle(ZElementGroup gp)
        {
            switch(gp)
            {
            case ZElementGroup.CIRRUS:
            case ZElementGroup.JELLY:
            case ZElementGroup.ICE:
            case ZElementGroup.WOOD:
            case ZElementGroup.TIRE:
            case ZElementGroup.STONE:
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds one point for each layer at the cell that holds a counted element: a tire, stone or
        /// diamond object, and any obstacle group on the wood, cirrus or ice layer. A cell
        /// therefore scores from 0 to 4. Example: a stone object under ice scores 2.
        /// </summary>
        private int GetScore(ZEraseMap map, ZCoordinate co)
        {
            int score = 0;
            ZEraseElement ele = map.GetElementOrEmpty(co, ZElementLayer.OBJECT, ZCellShape.CENTER);
            if (ele.group == ZElementGroup.TIRE || ele.group == ZElementGroup.STONE || ele.group == ZElementGroup.DIAMOND)
            {
                score++;
            }

            ele = map.GetElementOrEmpty(co, ZElementLayer.WOOD, ZCellShape.CENTER);
            if (IsObstacle(ele.group))
            {
                score++;
            }

            ele = map.GetElementOrEmpty(co, ZElementLayer.CIRRUS, ZCellShape.CENTER);
            if (IsObstacle(ele.group))
            {
                score++;
            }

            ele = map.GetElementOrEmpty(co, ZElementLayer.ICE, ZCellShape.CENTER);
            if (IsObstacle(ele.group))
            {
                score++;
            }
            return score;
        }

        public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
        {
            var finalMoves = new List<ZBotAI.AIMove>();
            // Starting at 1 drops moves that touch no obstacle at all.
            int score = 1;
            foreach(var move in flow.moves)
            {
                int moveScore = 0;
                if(move.type == ZBotAI.AIMoveType.SWAP)
                {
                    // The swap is made on the live map so scoring sees the board as it would be
                    // after the move. The matching swap below restores it; skipping either call
                    // would leave later moves and decision steps reading an altered map.
                    bundle.eraseMap.SwapElement(move.coFrom, move.coTo);
                }
                foreach(var pattern in move.msgRsp.patterns)
                {
                    // For notifying patterns, the neighbours in ZEraseDefine.ALL_DIRS around each
                    // pattern cell are scored as well. A neighbour shared by two pattern cells is
                    // counted once per cell.
                    bool noti = ZMsgUtil.ShouldNotifyNeighbor(pattern.msg);
                    foreach(var co in pattern.elements)
                    {
                        moveScore += GetScore(bundle.eraseMap, co);
                        if(noti)
                        {
                            foreach(var dir in ZEraseDefine.ALL_DIRS)
                            {
                                ZCoordinate co2 = co + dir;
                                if(bundle.eraseMap.IsInside(co2))
                                {
                                    moveScore += GetScore(bundle.eraseMap, co2);
                                }
                            }
                        }
                    }
                }
                if(move.type == ZBotAI.AIMoveType.SWAP)
                {
                    bundle.eraseMap.SwapElement(move.coFrom, move.coTo);
                }

                if(moveScore > score)
                {
                    score = moveScore;
                    finalMoves.Clear();
                }
                // Runs after the raise above, so a new best move is added to the cleared list
                // along with any later ties.
                if(moveScore == score)
                {
                    finalMoves.Add(move);
                }
            }

            if(finalMoves.Count <= 0)
            {
                return false;
            }
            if(finalMoves.Count == 1)
            {
                flow.finalMove = finalMoves[0];
                return true;
            }

            flow.moves = finalMoves;
            return false;
        }

    }
}
