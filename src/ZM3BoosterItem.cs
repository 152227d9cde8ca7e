/*
 * Shows one booster slot on the level start screen: its icon, the owned count or a buy marker, a
 * lock state and a selection mark. UpdateUI is the entry point. Its first call sets boosterId and
 * restores the saved selection once. Later BoosterChange events for that id call it again. The
 * selection in the public selected field is only restored and cleared here, and another component
 * reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZM3BoosterItem : ZComponentBase
{
	public Button button;

	public Image icon;

	public Text num;

	public GameObject buy;

	public GameObject locked;

	public GameObject choose;

	public Animation ani;

	/// <summary>
	/// Empty until the first UpdateUI call, so BoosterChange events are ignored until then.
	/// </summary>
	[HideInInspector]public string boosterId;

	[HideInInspector]public bool selected;

	private bool inited;

	private void Start()
	{
		// Plays the add animation only for gains (changeCount > 0), then refreshes the slot from
		// the table row.
		ZEventListenerForEvent<GameEvents.BoosterChange>.EventDelegate handler = delegate(GameEvents.BoosterChange evt)
		{
			if (boosterId == evt.boosterId)
			{
				if (ani != null && evt.changeCount > 0)
				{
					ani.Play("UI_game_booster_add");
				}
				ZTableBooster.Entry boosterByID = ZTableManager.Instance.GetBoosterByID(boosterId);
				UpdateUI(boosterByID);
			}
		};
		GetEventComp().Listen<GameEvents.BoosterChange>(handler);
	}

	/// <summary>
	/// Restores a saved choice only if the stored flag is 1, the booster is unlocked and at least
	/// one is owned. A saved choice for a booster now at count 0 stays unselected.
	/// </summary>
	private void Init(ZTableBooster.Entry booster)
	{
		int savedChoice = PlayerPrefs.GetInt("m3.booster." + booster.Id, 0);
		bool unlocked = Singleton<ZGameRuntime>.Instance.userData.m3UserData.IsBoosterUnlocked(booster.Id);
		int boosterCount = Singleton<ZGameRuntime>.Instance.userData.m3UserData.GetBoosterCount(booster.Id);
		if (savedChoice == 1 && unlocked && boosterCount > 0)
		{
			selected = true;
		}
	}

	public void UpdateUI(ZTableBooster.Entry booster)
	{
		boosterId = booster.Id;
		// Runs Init once per component, so later refreshes keep the current selection instead of
		// re-reading PlayerPrefs.
		if (!inited)
		{
			inited = true;
			Init(booster);
		}
		icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(booster.Resource);
		bool unlocked = Singleton<ZGameRuntime>.Instance.userData.m3UserData.IsBoosterUnlocked(booster.Id);
		string userId = Singleton<ZGameRuntime>.Instance.userData.GetUserId();
		// This per-user, per-booster flag is set to 1 on every unlocked refresh, so the unlock
		// animation plays at most once for each user and booster.
		string key = "booster" + userId + boosterId;
		bool firstUnlock = unlocked && PlayerPrefs.GetInt(key, 0) == 0;
		if (unlocked)
		{
			TaldaVel.ZM3UserData m3UserData = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
			int boosterCount = m3UserData.GetBoosterCount(booster.Id);
			PlayerPrefs.SetInt(key, 1);
			// On a first unlock with stock, the unlock animation runs and the button is disabled
			// for 1.6 seconds. A first unlock with zero stock goes straight to the buy marker.
			if (firstUnlock && boosterCount > 0)
			{
				selected = false;
				num.text = "x" + boosterCount;
				ani.Play("UI_Game_Start_booster_unlock");
				DoAnimation(1.6f);
			}
			else if (boosterCount > 0)
			{
				num.text = "x" + boosterCount;
				num.gameObject.SetActive(true);
				buy.gameObject.SetActive(false);
			}
			else
			{
				num.gameObject.SetActive(false);
				buy.gameObject.SetActive(true);
			}
			choose.SetActive(selected);
		}
		else
		{
			selected = false;
			choose.SetActive(false);
			ani.Play("UI_Game_Start_booster_lock");
		}
	}

	public void DoAnimation(float duration)
	{
		button.enabled = false;
		this.Delay(duration, delegate
		{
			button.enabled = true;
		});
	}
}
