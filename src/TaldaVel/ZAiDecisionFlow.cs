/*
 * Shared state passed between strategies: the candidate moves and the chosen move.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZAiDecisionFlow
    {
        public ZEraseFlow bundle;

        public List<ZBotAI.AIMove> moves;

        public ZBotAI.AIMove finalMove;

        /// <summary>
        /// Resets moves and finalMove but keeps bundle.
        /// </summary>
        public void Clear()
        {
            moves = null;
            finalMove = null;
        }
    }
}
