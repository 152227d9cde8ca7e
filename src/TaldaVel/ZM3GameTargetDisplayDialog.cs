using UnityEngine;
using UnityEngine.UI;

namespace TaldaVel
{
    /// <summary>
    /// Shows the level's goals over the board before play starts, then closes by itself or on a
    /// tap; the game dialog starts the flow on its ClosedEvent.
    /// </summary>
    public class ZM3GameTargetDisplayDialog : ZGameDialogBase
    {
        public Text levelLabel;
        public GameObject targetGrid;
        public M3Target[] targets;
        public GameObject coinTarget;

        public readonly float DISPLAY_TIME = 2f;

        private string path = "Match3/Texture/elements/";

        public void Init(ZEraseRuntimeData runtime, bool isEditor)
        {
            levelLabel.SetText("TID_CODE_LEVEL", runtime.levelId);

            bool isCoin = runtime.goal.IsCoinGoal;
            targetGrid.SetActive(!isCoin);
            coinTarget.SetActive(isCoin);
            if (!isCoin)
            {
                UpdateTarget(runtime.goal);
            }

            // In the editor the map is played again and again, so the goals are not waited on: the
            // dialog closes on the next frame, once the game dialog has hooked its ClosedEvent.
            if (isEditor)
            {
                Invoke("OnClose", 0f);
            }
            else
            {
                Delay(DISPLAY_TIME, OnClose);
            }
        }

        private void UpdateTarget(ZEraseGoal goal)
        {
            // Slots beyond the level's goal count are hidden.
            for (int i = 0; i < targets.Length; i++)
            {
                M3Target target = targets[i];
                if (i < goal.targets.Length)
                {
                    target.root.SetActive(true);
                    var entry = ZTableManager.Instance.GetM3GoalByID(goal.targets[i].target);
                    if (entry != null && !string.IsNullOrEmpty(entry.Resource))
                    {
                        target.icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(path + entry.Resource);
                        target.icon.transform.localScale = new Vector3(entry.Scale, entry.Scale, entry.Scale);
                    }
                    target.num.text = goal.targets[i].need.ToString();
                }
                else
                {
                    target.root.SetActive(false);
                }
            }
        }
    }
}
