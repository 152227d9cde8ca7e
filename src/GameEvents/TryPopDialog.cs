/*
 * Event asking for a dialog to pop: a ZPopDialogLogic condition and event type, an index, and a
 * trigger callback that receives the dialog. Create takes condition first, then eventType, index
 * and trigger.
 */
using System;
using UnityEngine;

namespace GameEvents
{
	public class TryPopDialog : ZGameEventBase<TryPopDialog>
	{
		public ZPopDialogLogic.PopEvent     eventType;
		public Action<ZGameDialogBase>      trigger;
        public ZPopDialogLogic.PopCondition condition;
        public int                          index;

		public static TryPopDialog Create(ZPopDialogLogic.PopCondition condition, ZPopDialogLogic.PopEvent eventType, int index, Action<ZGameDialogBase> trigger)
		{
			var evt = TryPopDialog.Create();
			evt.eventType = eventType;
			evt.trigger = trigger;
		    evt.condition = condition;
		    evt.index     = index;
			return evt;
		}
	}
}
