/*
 * Fills a booster guide page with the entry's localized title, usage text and icon sprite, and
 * leaves the page unchanged for a null entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZM3BoosterGuidPage : MonoBehaviour
{
	public Text boosterName;

	public Text boosterDesc;

	public Image icon;

	public void Init(ZTableBooster.Entry entry)
	{
		if (entry != null)
		{
			ZLocalizeLabel.SetText(boosterName, entry.Title);
			ZLocalizeLabel.SetText(boosterDesc, entry.UseDesc);
			icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.Resource, false);
		}
	}
}
