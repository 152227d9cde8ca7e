/*
 * Sells a booster pack for gems. Init stores the id and the result callback, then InitUI fills the
 * texts and icon from the table row. On a successful charge BuyBooster credits the boosters,
 * reports the result and closes the dialog. Closing reports failure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZM3BuyBoosterDialog : ZGameDialogBase
{
	public Text title;

	public Text boosterNum;

	public Text price;

	public Image icon;

	public Text desc;

	protected string _id;

	protected Action<bool, int> _callback;

	/// <summary>
	/// Must be called before OnBuy, since both purchase paths look up the row by _id.
	/// </summary>
	public void Init(string id, Action<bool, int> callback)
	{
		_id = id;
		_callback = callback;
		InitUI();
	}

	protected virtual void InitUI()
	{
		ZTableBooster.Entry boosterByID = ZTableManager.Instance.GetBoosterByID(_id);
		if (boosterByID != null)
		{
			boosterNum.text = "x" + boosterByID.BuyNum;
			price.text = boosterByID.BuyPrice.ToString();
			ZLocalizeLabel.SetText(desc, boosterByID.Desc);
			ZLocalizeLabel.SetText(title, boosterByID.Title);
			if (!string.IsNullOrEmpty(boosterByID.ResourcePck))
			{
				icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(boosterByID.ResourcePck);
			}
		}
	}

	public void OnBuy()
	{
		ZTableBooster.Entry boosterByID = ZTableManager.Instance.GetBoosterByID(_id);
		if (boosterByID != null)
		{
			BuyBooster(boosterByID.BuyNum, boosterByID.BuyPrice);
		}
	}

	protected void BuyBooster(int buyNum, int gemCost)
	{
		// A failed charge does nothing here, so the dialog stays open and the caller gets no
		// report until it closes.
		Action<bool> callback = delegate(bool succcess)
		{
			if (succcess)
			{
				TaldaVel.ZM3UserData m3UserData = Singleton<ZGameRuntime>.Instance.userData.m3UserData;
				m3UserData.AddBoosterCount(_id, buyNum);
				FinishBuy(true, gemCost);
				Singleton<ZUIManager>.Instance.PopDialog(this);
			}
		};
		GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, gemCost, callback, _id));
	}

	public override void OnClose()
	{
		base.OnClose();
		FinishBuy(false, 0);
	}

	/// <summary>
	/// Clears the callback after the first call, so the caller is notified at most once. A close
	/// after a successful purchase therefore sends no false report.
	/// </summary>
	protected void FinishBuy(bool success, int costGem)
	{
		if (_callback != null)
		{
			_callback(success, costGem);
			_callback = null;
		}
	}
}
