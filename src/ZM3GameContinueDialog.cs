/*
 * Continue offer shown when a level runs out of moves or time. Init picks the price row for the
 * next continue, sets the title for the mode, shows the life cost and gem price, and marks whether
 * the row grants extra boosters. It also lists goal progress with the same formatting as the
 * end-game dialog. Purchase and close handling come from the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZM3GameContinueDialog : ZM3ContinueBaseDialog
{
	[Serializable]
	public class ExtraItem
	{
		public GameObject extra;

		public Image extraIcon;
	}

	public TaldaVel.M3Target[] targets;

	public GameObject time;

	public GameObject move;

	public ExtraItem extra;

	public Text power;

	public Text costGem;

	public Text title;

	private void Start()
	{
		GetEventComp().Send(GameEvents.PlaySound.Create("m_fail", 1f, null, false));
	}

	public override void Init(TaldaVel.ZEraseRuntimeData runtime, Action<bool> callback)
	{
		Debug.Log("失败————————Vivo平台播放插屏广告，其他平台看情况");
		base.Init(runtime, callback);
		// The row is keyed by the continue number: a level with 2 continues already bought looks
		// up row 3.
		int continueTimes = runtime.ContinueTimes + 1;
		TaldaVel.ZMapMode mode = runtime.mode;
		entry = ZTableManager.Instance.GetM3TimesPriceByID(continueTimes);
		// With no row for that number, the row with the highest Id is used, so with rows 1 to 5
		// the sixth and later continues cost as much as the fifth.
		if (entry == null)
		{
			List<ZTableM3TimesPrice.Entry> entries = ZTableManager.Instance.GetM3TimesPrice().entries;
			int maxId = -1;
			entries.ForEach(delegate(ZTableM3TimesPrice.Entry e)
			{
				if (e.Id > maxId)
				{
					maxId = e.Id;
				}
			});
			entry = ZTableManager.Instance.GetM3TimesPriceByID(maxId);
		}
		string titleKey = "TID_CODE_NO_MORE_STEP";
		if (mode == TaldaVel.ZMapMode.TIME)
		{
			titleKey = "TID_CODE_NO_MORE_TIME";
		}
		ZLocalizeLabel.SetText(title, titleKey);
		power.text = (-Singleton<ZGameRuntime>.Instance.GameConfig.EnterLife).ToString();
		costGem.text = entry.CostGem.ToString();
		time.SetActive(mode == TaldaVel.ZMapMode.TIME);
		move.SetActive(mode == TaldaVel.ZMapMode.MOVE);
		bool hasExtra = false;
		int index;
		// One non-empty extra booster slot is enough to show the extra marker. The icon comes from
		// the row's single ExtraBoosterIcon, not from the slot found.
		for (index = 0; index < entry._ExtraBoosterCount; index++)
		{
			string extraBoosterByIndex = entry.GetExtraBoosterByIndex(index);
			if (!string.IsNullOrEmpty(extraBoosterByIndex))
			{
				hasExtra = true;
				break;
			}
		}
		extra.extra.SetActive(hasExtra);
		if (hasExtra)
		{
			extra.extraIcon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.ExtraBoosterIcon);
		}
		TaldaVel.ZLevelTargetData[] targets = runtime.goal.targets;
		// Hides every slot first, so slots left from a level with more goals do not stay visible.
		for (index = 0; index < this.targets.Length; index++)
		{
			this.targets[index].root.SetActive(false);
		}
		string path = "Match3/Texture/elements/";
		for (int i = 0; i < targets.Length; i++)
		{
			TaldaVel.M3Target m3Target = this.targets[i];
			m3Target.root.SetActive(true);
			ZTableM3Goal.Entry m3GoalByID = ZTableManager.Instance.GetM3GoalByID(targets[i].target);
			if (m3GoalByID != null && !string.IsNullOrEmpty(m3GoalByID.Resource))
			{
				m3Target.icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(path + m3GoalByID.Resource);
				m3Target.icon.transform.localScale = new Vector3(m3GoalByID.Scale, m3GoalByID.Scale, m3GoalByID.Scale);
			}
			if (targets[i].isFinished())
			{
				m3Target.reach.SetActive(true);
				m3Target.num.text = string.Empty;
				continue;
			}
			if (targets[i].target == TaldaVel.ZLvTarget.COIN)
			{
				// Coin goals display current times ten. Other goals show current/need.
				m3Target.num.text = (targets[i].current * 10).ToString();
			}
			else
			{
				m3Target.num.text = targets[i].current + "/" + targets[i].need;
			}
			m3Target.reach.SetActive(false);
		}
	}
}
