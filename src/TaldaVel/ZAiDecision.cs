/*
 * Base class and factory for the bot's move-choosing strategies. GetDecision lazily builds one
 * instance per AiDecisionType and caches it, so all callers share it. Each strategy's MakeDecision
 * works on a shared ZAiDecisionFlow: it either settles flow.finalMove and returns true, or may
 * narrow flow.moves for a later strategy. Composite strategies such as ZAIMergeOrTarget fetch
 * other strategies through GetDecision.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    public abstract class ZAiDecision
    {
        public enum AiDecisionType
        {
            SPECIAL_SWAP,
            MERGE_SPECIAL,
            TARGET,
            MERGE_OR_TARGET,
            OBSTACLE,
            FALL_BACK
        }

        /// <summary>
        /// Static cache: each type maps to a single instance for the whole process, so strategies
        /// should not keep per-call state in fields.
        /// </summary>
        private static Dictionary<AiDecisionType, ZAiDecision> _decisionCache = new Dictionary<AiDecisionType, ZAiDecision>();

        protected ZAiDecision()
        {
        }

        public static ZAiDecision GetDecision(AiDecisionType type)
        {
            ZAiDecision dcs;
            // A type is constructed only on its first request; later calls return the cached
            // object.
            if (!_decisionCache.TryGetValue(type, out dcs))
            {
                switch (type)
                {
                    case AiDecisionType.SPECIAL_SWAP:
                        dcs = new ZAiSpecialSwap();
                        break;
                    case AiDecisionType.MERGE_SPECIAL:
                        dcs = new ZAiMergeSpecial();
                        break;
                    case AiDecisionType.TARGET:
                        dcs = new ZAiTarget();
                        break;
                    case AiDecisionType.MERGE_OR_TARGET:
                        dcs = new ZAIMergeOrTarget();
                        break;
                    case AiDecisionType.OBSTACLE:
                        dcs = new ZAiObstacle();
                        break;
                    case AiDecisionType.FALL_BACK:
                        dcs = new ZAiFallback();
                        break;
                }
                _decisionCache.Add(type, dcs);
            }
            return dcs;
        }

        public abstract bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle);
    }
}
