/*
 * Base for the out-of-moves or out-of-time dialog that offers buying a continue with gems.
 * Subclasses must set entry before OnPurchase. Buying pops the dialog and then grants extra moves
 * or time. Closing pops it and asks the game to try ending the level.
 */
using System;

public class ZM3ContinueBaseDialog : ZGameDialogBase
{
	protected ZTableM3TimesPrice.Entry entry;

	protected TaldaVel.ZEraseRuntimeData runtimeData;

	protected Action<bool> callback;

	public virtual void Init(TaldaVel.ZEraseRuntimeData runtime, Action<bool> callback)
	{
		runtimeData = runtime;
		this.callback = callback;
	}

	public void OnPurchase()
	{
		// The analytics key is capped at 5: ContinueTimes 0 gives "continue1", and 7 gives
		// "continue5".
		string bi_key = "continue" + Math.Min(runtimeData.ContinueTimes + 1, 5);
		GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, entry.CostGem, delegate(bool success)
		{
			if (success)
			{
				Singleton<ZUIManager>.Instance.PopDialog(this, delegate
				{
					Singleton<ZEventManager>.Instance.Send(ZGameEventBase<GameEvents.AddMoveOrTime>.Create());
					Singleton<ZEventManager>.Instance.Send(GameEvents.PurchaseContinue.Create(entry, runtimeData.mode));
					runtimeData.increaseContinueTimes();
					runtimeData.CostGemInGame(entry.CostGem);
				});
			}
			// Sent whether or not the gem charge succeeded.
			GetEventComp().Send(GameEvents.ZGB_SendBoosterUseBi.Create(runtimeData.UUID, bi_key, 0, 0));
		}, bi_key));
	}

	public override void OnClose()
	{
		Singleton<ZUIManager>.Instance.PopDialog(this, delegate
		{
			GetEventComp().Send(GameEvents.EraseTryEndGame.Create(runtimeData, callback));
		});
	}
}
