using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An in-game booster button of the game dialog: shows the booster's stock, picks the booster
/// for the next tap on the board, or opens the booster shop when none is left.
/// </summary>
public class ZM3BoosterBtn : ZComponentBase
{
	public Button button;

	public Image icon;

	public Text num;

	public GameObject buy;

	public GameObject locked;

	public GameObject choose;

	public GameObject mask;

	public GameObject[] subBoosters;

	[HideInInspector]public string boosterId;

	private TaldaVel.ZEraseGameDialog _dialog;

	private ZTableBooster.Entry _booster;

	// In the map editor every booster is free to use, whatever the player holds.
	private bool _isEditor;

	private bool _inited;

	private void Start()
	{
		ZEventListenerForEvent<GameEvents.BoosterChange>.EventDelegate handler = delegate(GameEvents.BoosterChange evt)
		{
			if (_booster != null && boosterId == evt.boosterId)
			{
				UpdateUI();
			}
		};
		GetEventComp().Listen<GameEvents.BoosterChange>(handler);
	}

	public void Init(TaldaVel.ZEraseGameDialog dialog, ZTableBooster.Entry booster, bool isEditor)
	{
		_dialog = dialog;
		_booster = booster;
		_isEditor = isEditor;
		boosterId = booster.Id;
		// The listener is added once, as the dialog may init a reused button again.
		if (!_inited)
		{
			_inited = true;
			button.onClick.AddListener(OnClick);
		}
		icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(booster.Resource);
		choose.SetActive(false);
		mask.SetActive(false);
		UpdateUI();
	}

	private void UpdateUI()
	{
		TaldaVel.ZM3UserData m3UserData = _isEditor ? null : Singleton<ZGameRuntime>.Instance.userData.m3UserData;
		bool unlocked = _isEditor || m3UserData.IsBoosterUnlocked(boosterId);
		int boosterCount = _isEditor ? 0 : m3UserData.GetBoosterCount(boosterId);
		locked.SetActive(!unlocked);
		// No count is shown in the editor, nor while the booster is locked.
		num.text = "x" + boosterCount;
		num.gameObject.SetActive(unlocked && !_isEditor && boosterCount > 0);
		buy.SetActive(unlocked && !_isEditor && boosterCount <= 0);
	}

	/// <summary>
	/// A tap picks the booster when one is held, and a second tap puts it back; with none left the
	/// shop opens. A locked booster, or a tap while another booster is picked, does nothing.
	/// </summary>
	public void OnClick()
	{
		if (_dialog == null)
		{
			return;
		}
		if (boosterId == _dialog.boosterId)
		{
			FinishBooster();
			return;
		}
		if (!string.IsNullOrEmpty(_dialog.boosterId))
		{
			return;
		}
		if (_isEditor)
		{
			SelectBooster();
			return;
		}
		TaldaVel.ZM3UserData m3UserData = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
		if (!m3UserData.IsBoosterUnlocked(boosterId))
		{
			return;
		}
		if (m3UserData.GetBoosterCount(boosterId) > 0)
		{
			SelectBooster();
		}
		else
		{
			// The count is refreshed by BoosterChange once the purchase is made.
			ZM3BuyBoosterDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Buy_Booster_Dialog") as ZM3BuyBoosterDialog;
			dialog.Init(boosterId, null);
		}
	}

	private void SelectBooster()
	{
		// The board's next tap uses the booster the dialog holds; the mask keeps the rest of the
		// screen from taps meanwhile.
		_dialog.boosterId = boosterId;
		choose.SetActive(true);
		_dialog.SetBoosterMask();
		_dialog.SetOtherBoosterMask(boosterId, true);
		_dialog.SetBoosterGuidPage(_booster, true);
	}

	/// <summary>
	/// Ends the use of this booster, used or not: the dialog holds no booster any more.
	/// </summary>
	public void FinishBooster()
	{
		if (_dialog == null)
		{
			return;
		}
		if (_dialog.boosterId == boosterId)
		{
			_dialog.boosterId = null;
		}
		choose.SetActive(false);
		_dialog.SetMaskDisable();
		_dialog.SetOtherBoosterMask(boosterId, false);
		_dialog.SetBoosterGuidPage(null, false);
	}

	public void SetMask(bool enable)
	{
		mask.SetActive(enable);
		button.interactable = !enable;
	}

	public GameObject GetSubBooster(int index)
	{
		return subBoosters[index];
	}
}
