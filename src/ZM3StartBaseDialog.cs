using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the dialogs that start a level: loads the level's map pages, shows its number and
/// goals, and lets the player choose the pre-game boosters to take in.
/// </summary>
public class ZM3StartBaseDialog : ZGameDialogBase
{
	public Text levelTitle;

	public TaldaVel.M3Target[] targets;

	public Transform boosterGrid;

	public ZM3BoosterItem boosterTemplate;

	protected int _levelId;

	protected bool _isCoinLevel;

	protected TaldaVel.ZEraseMapData[] _eraseMapDatas;

	private List<ZM3BoosterItem> _boosterItems = new List<ZM3BoosterItem>();

	private string path = "Match3/Texture/elements/";

	public virtual void Init(int levelId)
	{
		_levelId = levelId;
		_eraseMapDatas = LoadMapDatas(levelId);
		// The goals shown are the first page's, the ones the level opens with.
		TaldaVel.ZEraseGoal goal = new TaldaVel.ZEraseGoal();
		goal.Load(_eraseMapDatas[0]);
		_isCoinLevel = goal.IsCoinGoal;
		ZLocalizeLabel.SetText(levelTitle, "TID_CODE_LEVEL", _levelId);
		UpdateTarget(goal);
		InitBoosters();
	}

	/// <summary>
	/// The map column holds one Resources path per page, separated by commas.
	/// </summary>
	private TaldaVel.ZEraseMapData[] LoadMapDatas(int levelId)
	{
		ZTableM3Level.Entry level = ZTableManager.Instance.GetM3LevelByID(levelId);
		string[] pages = level.Map.Split(',');
		TaldaVel.ZEraseMapData[] mapDatas = new TaldaVel.ZEraseMapData[pages.Length];
		for (int i = 0; i < pages.Length; i++)
		{
			TextAsset text = Resources.Load<TextAsset>(pages[i].Trim());
			mapDatas[i] = JsonUtility.FromJson<TaldaVel.ZEraseMapData>(text.text);
		}
		return mapDatas;
	}

	private void UpdateTarget(TaldaVel.ZEraseGoal goal)
	{
		// Slots beyond the level's goal count are hidden.
		for (int i = 0; i < targets.Length; i++)
		{
			TaldaVel.M3Target m3Target = targets[i];
			if (i < goal.targets.Length)
			{
				m3Target.root.SetActive(true);
				ZTableM3Goal.Entry m3GoalByID = ZTableManager.Instance.GetM3GoalByID(goal.targets[i].target);
				if (m3GoalByID != null && !string.IsNullOrEmpty(m3GoalByID.Resource))
				{
					m3Target.icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(path + m3GoalByID.Resource);
					m3Target.icon.transform.localScale = new Vector3(m3GoalByID.Scale, m3GoalByID.Scale, m3GoalByID.Scale);
				}
				m3Target.num.text = goal.targets[i].need.ToString();
			}
			else
			{
				m3Target.root.SetActive(false);
			}
		}
	}

	private void InitBoosters()
	{
		boosterTemplate.gameObject.SetActive(false);
		List<ZTableBooster.Entry> boosters = ZTableManager.Instance.GetBooster().entries;
		List<ZTableBooster.Entry> items = new List<ZTableBooster.Entry>();
		for (int i = 0; i < boosters.Count; i++)
		{
			// Only the pre-game boosters are offered here, in ascending Order.
			if (boosters[i].Id.StartsWith("pre_"))
			{
				items.Add(boosters[i]);
			}
		}
		items.Sort((A, B) => A.Order - B.Order);
		for (int i = 0; i < items.Count; i++)
		{
			// Items are reused by index when Init runs again; new ones are cloned from the template.
			if (i >= _boosterItems.Count)
			{
				GameObject go = Instantiate(boosterTemplate.gameObject, boosterGrid);
				go.SetActive(true);
				ZM3BoosterItem item = go.GetComponent<ZM3BoosterItem>();
				item.button.onClick.AddListener(delegate
				{
					OnBooster(item.boosterId);
				});
				_boosterItems.Add(item);
			}
			_boosterItems[i].UpdateUI(items[i]);
		}
	}

	/// <summary>
	/// A tap on a booster item: one unlocked and in stock is chosen or unchosen, and the choice is
	/// kept for the next level; one unlocked but used up opens the booster shop; a locked one does
	/// nothing.
	/// </summary>
	public void OnBooster(string boosterId)
	{
		ZM3BoosterItem item = GetBoosterItem(boosterId);
		if (item == null)
		{
			return;
		}
		TaldaVel.ZM3UserData m3UserData = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
		if (!m3UserData.IsBoosterUnlocked(boosterId))
		{
			return;
		}
		ZTableBooster.Entry booster = ZTableManager.Instance.GetBoosterByID(boosterId);
		if (m3UserData.GetBoosterCount(boosterId) > 0)
		{
			item.selected = !item.selected;
			PlayerPrefs.SetInt("m3.booster." + boosterId, item.selected ? 1 : 0);
			item.UpdateUI(booster);
		}
		else
		{
			// The item's count is refreshed by BoosterChange once the purchase is made.
			ZM3BuyBoosterDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Buy_Booster_Dialog") as ZM3BuyBoosterDialog;
			dialog.Init(boosterId, null);
		}
	}

	private ZM3BoosterItem GetBoosterItem(string boosterId)
	{
		for (int i = 0; i < _boosterItems.Count; i++)
		{
			if (_boosterItems[i].boosterId == boosterId)
			{
				return _boosterItems[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Ids of the chosen pre-game boosters, in the items' order.
	/// </summary>
	protected string[] GetUsedBoosters()
	{
		List<string> used = new List<string>();
		for (int i = 0; i < _boosterItems.Count; i++)
		{
			if (_boosterItems[i].selected)
			{
				used.Add(_boosterItems[i].boosterId);
			}
		}
		return used.ToArray();
	}
}
