/*
 * Dialog that lists the seven reward days and, on confirm, plays the claim animation before
 * closing.
 */
using UnityEngine;

public class ZSevenDaysRewardDialog : ZGameDialogBase
{
	public ZSevenDaysItem[] items;

	private bool isAnimating;

	private void Start()
	{
		var items = ZTableManager.Instance.Get7daysLogin().entries;
		for (int i = 0; i < items.Count; ++i)
		{
			if (i >= this.items.Length) break;
			this.items[i].Init(items[i]);
		}
	}

	public void OnComfirm()
	{
		// If the user is offline, the dialog is popped instead of claiming.
		GetEventComp().Send(GameEvents.CheckUserOffline.Create(isOnline =>
		{
			if (isOnline)
			{
				if (isAnimating) return;
				var data = Singleton<ZGameRuntime>.Instance.userData.sevenDaysData;
				if (!data.HasNewReward())
				{
					CloseDialog();
					return;
				}
				var diff = data.lastUnlockDays - data.lastGotDays;
				for (int i = data.lastGotDays; i < data.lastUnlockDays; ++i)
				{
					if (i >= items.Length) break;
					// Items are staggered by 0.3 s. With 1 got and 3 unlocked, items 1 and 2 turn
					// at 0 s and 0.3 s, and the close below fires at 2 × 0.3 + 0.2 = 0.8 s.
					MonoBehaviourExt.Delay(this, (i - data.lastGotDays) * 0.3f, items[i].SetForGotState);
				}
				isAnimating = true;
				GetEventComp().Send(GameEvents.SevenRewardReceive.Create(index =>
				{
					if (index < items.Length)
						return items[index].transform;
					return null;
				}));
				MonoBehaviourExt.Delay(this, diff * 0.3f + 0.2f, CloseDialog);
			}
			else
				Singleton<ZUIManager>.Instance.PopDialog("Main_7days_Dialog", null);
		}));
	}

	public override void OnClose()
	{
		// While isAnimating is set, this returns before calling RefRed or the base close.
		if (isAnimating)
		{
			return;
		}
		ZMainDialog.instance.RefRed();
		base.OnClose();
	}
}
