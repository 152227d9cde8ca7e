/*
 * Picks between target and merge-special strategies by game progress. It tries both in an order
 * set by the runtime's progress value and returns the first success.
 */
namespace TaldaVel
{
    public class ZAIMergeOrTarget : ZAiDecision
    {
        public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
        {
            AiDecisionType[] order = new AiDecisionType[2];
            // At or below 0.3, targets come first. For example, 0.25 tries TARGET then
            // MERGE_SPECIAL, while 0.5 tries MERGE_SPECIAL first.
            if (bundle.runtime.GetMoveOrTimeProcess() <= 0.3f)
            {
                order[0] = AiDecisionType.TARGET;
                order[1] = AiDecisionType.MERGE_SPECIAL;
            }
            else
            {
                order[0] = AiDecisionType.MERGE_SPECIAL;
                order[1] = AiDecisionType.TARGET;
            }
            var success = false;

            // Stops at the first strategy that reports success; if both fail, false is returned.
            foreach (AiDecisionType m in order)
            {
                var decision = ZAiDecision.GetDecision(m);
                success = decision.MakeDecision(flow, bundle);
                if (success) break;
            }
            return success;
        }
    }
}
