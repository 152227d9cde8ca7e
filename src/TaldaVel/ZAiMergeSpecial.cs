using System;
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZAiMergeSpecial : ZAiDecision
    {
        /// <summary>
        /// Indexed by the ZMergePattern value; sized for nine patterns, so a pattern value of 9 or
        /// more would throw here.
        /// </summary>
        private static int[] patternScore;

        public ZAiMergeSpecial ()
        {
            // Rebuilt by every constructor call because the table is static; all instances share
            // the one copy.
            patternScore = new int[9];
            patternScore [(int)ZMergePattern.FLY] = 0;
            patternScore [(int)ZMergePattern.SLINE] = 6;
            patternScore [(int)ZMergePattern.CROSS] = 4;
            patternScore [(int)ZMergePattern.BOMB] = 4;
            patternScore [(int)ZMergePattern.CYLINDER] = 4;
            patternScore [(int)ZMergePattern.BIRD_S] = 2;
            patternScore [(int)ZMergePattern.BIRD_B] = 2;
            patternScore [(int)ZMergePattern.LIGHTNING] = 2;
            patternScore [(int)ZMergePattern.ROCKET] = 0;
        }

        public override bool MakeDecision (ZAiDecisionFlow flow, ZEraseFlow bundle)
        {
            var finalMoves = new List<ZBotAI.AIMove> ();
            // Starting at 1 means a move must score at least 1 to be kept; moves made only of FLY
            // or ROCKET patterns score 0 and are dropped.
            int score = 1;
            foreach (var move in flow.moves) {
                if (move.type != ZBotAI.AIMoveType.TAP) {
                    int moveScore = 0;
                    foreach (var pattern in move.msgRsp.patterns) {
                        if (pattern.name != ZMergePattern.NONE) {
                            moveScore += patternScore [(int)pattern.name];
                        }
                    }
                    if(moveScore > score)
                    {
                        finalMoves.Clear();
                        score = moveScore;
                    }
                    // Runs after a new best resets the list, so the new best move is added here as
                    // well as any later ties.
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

            // Several moves tie, so the list narrows to them and later decisions choose among
            // them.
            flow.moves = finalMoves;
            return false;
        }
    }
}
