/*
 * Prefers swaps that put two special pieces side by side. It collects the non-tap moves whose
 * source and destination object elements are both special. With none it returns false, and with
 * exactly one that move becomes final. With several, each is scored by erased count plus modified
 * count plus the cell count of all its patterns, and the top score becomes the final move.
 */
using System;
using System.Collections.Generic;

namespace TaldaVel
{
	public class ZAiSpecialSwap : ZAiDecision 
    {
        public ZAiSpecialSwap()
        {
        }

		public override bool MakeDecision (ZAiDecisionFlow flow, ZEraseFlow bundle)
		{
			var finalMoves = new List<ZBotAI.AIMove>();
			foreach(var move in flow.moves)
			{
				if(move.type != ZBotAI.AIMoveType.TAP)
				{
					// Read from the unswapped map, so these are the two pieces the move would
					// exchange.
					ZEraseElement eleFrom = bundle.eraseMap.GetElementOrEmpty(move.coFrom, ZElementLayer.OBJECT, ZCellShape.CENTER);
					ZEraseElement eleTo = bundle.eraseMap.GetElementOrEmpty(move.coTo, ZElementLayer.OBJECT, ZCellShape.CENTER);
					if(ZEraseDefine.IsSpecialElement(eleFrom.group) && ZEraseDefine.IsSpecialElement(eleTo.group))
					{
						finalMoves.Add(move);
					}
				}
			}
            if (finalMoves.Count <= 0)
            {
                return false;
            }
            if (finalMoves.Count == 1)
            {
                flow.finalMove = finalMoves[0];
                return true;
            }

            ZBotAI.AIMove finalMove = null;
            // The strict comparison below means that on a tie the earlier move in flow.moves is
            // kept.
            int score = 0;
            foreach(var move in finalMoves)
            {
                int moveScore = 0;
                moveScore += move.msgRsp.erases.Count;
                moveScore += move.msgRsp.modifes.Count;
                foreach(var pattern in move.msgRsp.patterns)
                {
                    moveScore += pattern.elements.Length;
                }
                if(moveScore > score)
                {
                    score = moveScore;
                    finalMove = move;
                }
            }
            flow.finalMove = finalMove;
            return true;
        }
	}
}
