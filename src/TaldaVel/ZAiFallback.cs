/*
 * Last-resort strategy that always settles a move when any candidate exists. It scores each
 * candidate, keeps the cheapest ones and takes the first if several tie.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZAiFallback : ZAiDecision
    {
        /// <summary>
        /// Indexed by each ZElementName's integer value, so every name used here must be below 70.
        /// Names not set below cost 0. Each constructor call rebuilds this shared static array.
        /// </summary>
        private static int[] elementCost;

        public ZAiFallback()
        {
            elementCost = new int[70];
            for(int i = 0; i < elementCost.Length; ++i) {
                elementCost[i] = 0;
            }
     
            elementCost[(int)ZElementName.LINE_H] = 10;

            elementCost[(int)ZElementName.BOMB] = 5;

            elementCost[(int)ZElementName.LINE_V] = 5;

            elementCost[(int)ZElementName.SQUARE_ERASE] = 4;
        }

        /// <summary>
        /// Cost of a move is the sum, over every coordinate its patterns erase, of that
        /// coordinate's y plus the cost of the object at the cell centre. For example, erasing
        /// (0,2),(1,2) with plain objects costs 4, while erasing (0,1) holding a LINE_H plus
        /// (1,1),(2,1) costs 1+1+1+10 = 13. So the first move wins.
        /// </summary>
        private bool FilterMoves(ZAiDecisionFlow flow, ZEraseFlow bundle)
        {
            List<ZBotAI.AIMove> movesCopy = new List<ZBotAI.AIMove>();
            int minCost = 10000000;
            foreach (ZBotAI.AIMove mv in flow.moves)
            {
                int cost = 0;
                foreach (ZEraseMsg msg in mv.msgRsp.patterns)
                {
                    foreach (ZCoordinate co in msg.elements)
                    {
                        cost += co.y;
                        ZEraseElement ele = bundle.eraseMap.GetElementOrEmpty(co, ZElementLayer.OBJECT, ZCellShape.CENTER);
                        if (ele != null)
                        {
                            cost += elementCost[(int)ele.name];
                        }
                    }
                }

                // A new lowest cost drops all earlier candidates; the check below then adds this
                // move.
                if(cost < minCost) {
                    minCost = cost;
                    movesCopy.Clear();
                }

                // Moves equal to the current minimum accumulate, so ties are all kept.
                if(minCost == cost) {
                    movesCopy.Add(mv);
                }
            }

            // With a single cheapest move it becomes final; otherwise flow.moves is replaced by
            // the tied moves and false tells the caller to keep choosing.
            if (movesCopy.Count == 1)
            {
                flow.finalMove = movesCopy[0];
                return true;
            }
            else
            {
                flow.moves = movesCopy;
                return false;
            }
        }

        public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
        {
            // No candidates means no decision; one candidate is taken as is without scoring.
            if (flow.moves.Count <= 0)
            {
                return false;
            }
            else if (flow.moves.Count == 1)
            {
                flow.finalMove = flow.moves[0];
                return true;
            }
            else
            {
                if (FilterMoves(flow, bundle))
                {
                    return true;
                }
                // After filtering, flow.moves holds only the tied cheapest moves, so the first of
                // those is picked.
                flow.finalMove = flow.moves[0];
                return true;
            }
        }
    }
}
