/*
 * Groups pop-dialog table entries by condition, ordered by their Order field. When a triggering
 * event arrives, walks that condition's list and offers each entry through a TryPopDialog event. A
 * shown dialog continues the walk only after it closes. The Eat type of an entry decides whether a
 * shown dialog ends the walk, or whether the entry is skipped once an earlier dialog has popped.
 * Walks stop while the intro or a story runs, and any PopQueryPrevent handler can block an offer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZPopDialogLogic : ZLogicBase
{
    /// <summary>
    /// NoEat has no effect on the walk. Eat ends the walk when its dialog is shown. BeEaten is
    /// skipped if an earlier entry in the same walk already showed a dialog.
    /// </summary>
    private static class EatType
    {
        public const int NoEat = 0;
        public const int Eat = 1;
        public const int BeEaten = 2;
    }

    public enum PopEvent
    {
        beginner_pack,
        energy_dialog,
        seven_days,
        fb_guide,
        fb_bind_reward,
        monthly_signin,
        remove_ads,
        new_feature,
        rate_us,
        m3_clear,
        unimplement,
    }

    public enum PopCondition
    {
        none,
        enter_home,
        m3_retry_no_energy,
        logged_in,
        m3_pass,
        
        unlock_home,
        m3_fail,
    }

    private Dictionary<PopCondition, List<ZTablePopDialog.Entry>> _popEvents = null;

    protected override void registerEvents()
    {
        var queue = new Dictionary<PopCondition, List<ZTablePopDialog.Entry>>();
        // Every condition gets a list, even an empty one, so the lookups in PopDialogs find a key
        // for every enum value.
        foreach (PopCondition value in System.Enum.GetValues(typeof(PopCondition)))
        {
            queue.Add(value, new List<ZTablePopDialog.Entry>());
        }

        foreach (var entry in ZTableManager.Instance.GetPopDialog().entries)
        {
            queue[entry.Condition].Add(entry);
        }

        _popEvents = new Dictionary<PopCondition, List<ZTablePopDialog.Entry>>();
        foreach (var kvp in queue)
        {
            // OrderBy is a stable sort, so entries with equal Order keep their table order.
            _popEvents.Add(kvp.Key, kvp.Value.OrderBy(e => e.Order).ToList());
        }

        var eventComp = GetEventComp();

        eventComp.Listen<GameEvents.LoginFinished>(evt =>
        {
            // The login walk runs only when there is no erase controller.
            if (Singleton<TaldaVel.ZEraseManager>.Instance.eraseController == null)
            {
                PopDialogs(PopCondition.logged_in, 0, false);
            }
        });

        eventComp.Listen<GameEvents.NewRoomUnlocked>(evt => { PopDialogs(PopCondition.unlock_home, 0, false); });

        eventComp.Listen<GameEvents.PopCondition>(evt => { PopDialogs(evt.condition, 0, false); });
    }

    /// <summary>
    /// Processes one entry and then recurses. index is the position in the condition's list, and
    /// hasPopped records whether an earlier entry in this walk showed a dialog. For example, take
    /// [A NoEat, B BeEaten, C Eat]: A shows; on close B is skipped; C is offered, and if C shows
    /// the walk ends.
    /// </summary>
    private void PopDialogs(PopCondition condition, int index, bool hasPopped)
    {
        // These checks also run on the chained calls made when a dialog closes, so a later intro
        // or story cuts off the rest of the walk.
        if (Singleton<ZIntroManager>.Instance.IsIntroRunning)
            return;

        var storyLogic = Singleton<ZGameRuntime>.Instance.GetLogic<ZStoryLogic>();
        if (storyLogic.HasStoryRunning)
            return;

        if (index >= _popEvents[condition].Count)
            return;

        var pop = _popEvents[condition][index];

        var hasHandler = false;
        // A BeEaten entry is only ever skipped after something has popped; otherwise it is offered
        // like any other entry.
        if (!hasPopped || pop.Eat != EatType.BeEaten)
        {
            var prevented = false;
            // The flag is read right after Send returns, so only a callback invoked during Send
            // blocks the offer.
            GetEventComp().Send(GameEvents.PopQueryPrevent.Create(() => { prevented = true; }));
            if (!prevented)
            {
                Debug.LogFormat("pop dialog {0} {1}, {2}", condition, pop.Event, index);
                // A non-null dlg means the dialog was shown. An Eat entry then stops the walk; any
                // other entry resumes at the next index with hasPopped true once the dialog
                // closes. A null dlg means it was not shown, so the walk advances at once.
                GetEventComp().Send(GameEvents.TryPopDialog.Create(condition, pop.Event, index, dlg =>
                    {
                        hasHandler = true;
                        if (dlg != null)
                        {
                            if (pop.Eat == EatType.Eat)
                                return;

                            dlg.ClosedEvent += () => PopDialogs(condition, index + 1, true);
                        }
                        else
                        {
                            PopDialogs(condition, index + 1, hasPopped);
                        }
                    }));
            }
        }

        // If no handler answered during Send, or the entry was skipped or prevented, the walk
        // moves to the next entry.
        if (!hasHandler)
        {
            PopDialogs(condition, index + 1, hasPopped);
        }
    }
}
