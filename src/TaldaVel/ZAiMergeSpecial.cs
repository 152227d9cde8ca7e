/*
 * Picks among candidate moves by how many valuable match shapes each swap would form. Each non-tap
 * move adds up a fixed weight for every pattern it produces, and only moves tied for the highest
 * total are kept, with a minimum total of 1. A single survivor becomes the flow's final move and
 * the method returns true. Several survivors replace flow.moves and the method returns false, so a
 * later decision step can narrow them. With no survivors the flow is left untouched.
 */
using System;
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZAiMergeSpecial : ZAiDecision
    {
        /// <summary>
        /// Weights indexed by the numeric PatternName value. The array is static, so every instance
        /// shares it, and each constructor call rebuilds it.
        /// </summary>
        private static int[] patternScore;

        public ZAiMergeSpecial ()
        {
            patternScore = new int[9];
            patternScore [(int)PatternName.THREE] = 0;
            patternScore [(int)PatternName.FIVE_ONE_LINE] = 6;
            patternScore [(int)PatternName.CROSS_STYLE] = 4;
            patternScore [(int)PatternName.T_STYLE] = 4;
            patternScore [(int)PatternName.L_STYLE] = 4;
            patternScore [(int)PatternName.FOUR_ONE_LINE_H] = 2;
            patternScore [(int)PatternName.FOUR_ONE_LINE_V] = 2;
            patternScore [(int)PatternName.SQUARE] = 2;
            patternScore [(int)PatternName.NONE] = 0;
        }

        public override bool MakeDecision (ZAiDecisionFlow flow, ZEraseFlow bundle)
        {
            var finalMoves = new List<ZBotAI.AIMove> ();
            // Starting at 1 means a move made only of zero-weight patterns, such as a plain THREE,
            // never qualifies. Example: FIVE_ONE_LINE (6) plus SQUARE (2) scores 8, which clears
            // any earlier moves that scored 4.
            int score = 1;
            foreach (var move in flow.moves) {
                if (move.type != ZBotAI.AIMoveType.TAP) {
                    int moveScore = 0;
                    foreach (var pattern in move.msgRsp.patterns) {
                        if (pattern.name != PatternName.NONE) {
                            moveScore += patternScore [(int)pattern.name];
                        }
                    }
                    if(moveScore > score)
                    {
                        finalMoves.Clear();
                        score = moveScore;
                    }
                    // This runs after the raise above, so it adds a new best move to the
                    // just-cleared list as well as adding moves that tie.
                    if(score == moveScore)
                    {
                        finalMoves.Add(move);
                    }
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
