/*
 * Asks the player to confirm leaving a level and lists each goal's progress in fixed target slots.
 * OnEnd pops the dialog and then reports the level as failed. OnPlay closes the settings dialog
 * and this one, returning to play. Init must be called with the runtime before the dialog is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZM3EndGameDialog : ZGameDialogBase
{
	public TaldaVel.M3Target[] targets;

	private TaldaVel.ZEraseRuntimeData _runtime;

	[SerializeField]
	private Text _showMsg;

	[SerializeField]
	private Text _energy;

	private string path = "Match3/Texture/elements/";

	public void Init(TaldaVel.ZEraseRuntimeData runtime)
	{
		_runtime = runtime;
		UpdateTarget();
		ZEventListenerForEvent<GameEvents.EraseGameEnergyStatus>.EventDelegate handler = delegate
		{
			// Shows the entry cost from config row 1 as a negative number, so EnterLife 5 displays
			// "-5".
			int enterLife = ZTableManager.Instance.GetGameConfigByID(1).EnterLife;
			_energy.text = (0 - enterLife).ToString();
		};
		ZEventListener obj = GetEventComp().Listen<GameEvents.EraseGameEnergyStatus>(handler);
		GetEventComp().RemoveListener(obj);
	}

	private void UpdateTarget()
	{
		for (int i = 0; i < targets.Length; i++)
		{
			TaldaVel.M3Target m3Target = targets[i];
			// Slots beyond the number of level goals are hidden.
			if (i < _runtime.goal.targets.Length)
			{
				m3Target.root.SetActive(true);
				ZTableM3Goal.Entry m3GoalByID = ZTableManager.Instance.GetM3GoalByID(_runtime.goal.targets[i].target);
				if (m3GoalByID != null)
				{
					m3Target.icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(path + m3GoalByID.Resource);
					m3Target.icon.transform.localScale = new Vector3(m3GoalByID.Scale, m3GoalByID.Scale, m3GoalByID.Scale);
				}
				// A finished goal shows its reached marker with no number.
				if (_runtime.goal.targets[i].isFinished())
				{
					m3Target.reach.SetActive(true);
					m3Target.num.text = string.Empty;
					continue;
				}
				if (_runtime.goal.targets[i].target == TaldaVel.ZLvTarget.COIN)
				{
					// Coin goals show current times ten, so 7 displays "70". Other goals show
					// progress such as "3/10".
					m3Target.num.text = (_runtime.goal.targets[i].current * 10).ToString();
				}
				else
				{
					m3Target.num.text = _runtime.goal.targets[i].current + "/" + _runtime.goal.targets[i].need;
				}
				m3Target.reach.SetActive(false);
			}
			else
			{
				m3Target.root.SetActive(false);
			}
		}
	}

	public void OnEnd()
	{
		Singleton<ZUIManager>.Instance.PopDialog(this, delegate
		{
			GetEventComp().Send(GameEvents.EraseGameFailed.Create(_runtime.levelId, false));
		});
	}

	public void OnPlay()
	{
		Singleton<ZUIManager>.Instance.PopDialog("Game_Settings_Dialog");
		OnClose();
	}
}
