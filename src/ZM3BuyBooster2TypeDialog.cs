/*
 * Extends the pack purchase dialog with a single-booster option at BuyPriceS. It also shows what
 * BuyNum singles would cost for comparison with the pack price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZM3BuyBooster2TypeDialog : ZM3BuyBoosterDialog
{
	public Image oneImage;

	public Text onePrice;

	public Text originalPrice;

	protected override void InitUI()
	{
		base.InitUI();
		ZTableBooster.Entry boosterByID = ZTableManager.Instance.GetBoosterByID(_id);
		if (boosterByID != null)
		{
			onePrice.text = boosterByID.BuyPriceS.ToString();
			// For example, BuyPriceS 10 and BuyNum 5 show 50.
			originalPrice.text = (boosterByID.BuyPriceS * boosterByID.BuyNum).ToString();
			if (!string.IsNullOrEmpty(boosterByID.Resource))
			{
				oneImage.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(boosterByID.Resource);
			}
		}
	}

	public void OnBuyOne()
	{
		ZTableBooster.Entry boosterByID = ZTableManager.Instance.GetBoosterByID(_id);
		if (boosterByID != null)
		{
			// Reuses the base purchase flow with quantity 1, so gem charging, crediting and the
			// callback behave like the pack purchase.
			BuyBooster(1, boosterByID.BuyPriceS);
		}
	}
}
