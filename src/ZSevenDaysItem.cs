/*
 * Shows one day of the seven-day reward row. It switches its child objects between three looks by
 * comparing its table entry's Id with the saved counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZSevenDaysItem : ZComponentBase
{
	private GameObject but;
	private GameObject normalObj;
	private GameObject specialObj;
	private GameObject gotObj;
	private Text titleLabel;
	private Text numLabel;
	private Image iconImg;

	private ZTable7daysLogin.Entry _entry;

	private void Awake()
	{
		// The "normal" child is optional, and every later use checks it for null. The other
		// children are used without a check.
		var trans = transform.Find("normal");
		if (trans != null)
		{
			normalObj = trans.gameObject;
		}
		specialObj = transform.Find("special").gameObject;
		gotObj = transform.Find("got").gameObject;
		gotObj.SetActive(false);
		but = transform.Find("Button").gameObject;
		but.SetActive(false);
		titleLabel = transform.Find("title").GetComponent<Text>();
		numLabel = transform.Find("num").GetComponent<Text>();
		iconImg = transform.Find("icon").GetComponent<Image>();
		// Uses a copy of the material, so setting grayscale on this icon leaves other images that
		// share the original untouched.
		iconImg.material = Instantiate(iconImg.material);
	}

	/// <summary>
	/// Call this after Awake has found the children. UpdateRewardState reads _entry, so it needs
	/// Init to run first.
	/// </summary>
	public void Init(ZTable7daysLogin.Entry entry)
	{
		_entry = entry;
		iconImg.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.RewardIconRes);
		numLabel.text = "x" + entry.ItemNum;
		UpdateRewardState();
	}

	public void UpdateRewardState()
	{
		ZSevenDaysRewardData rewardData = Singleton<ZGameRuntime>.Instance.userData.sevenDaysData;
		// A day is claimable when its Id is in (lastGotDays, lastUnlockDays]. For example, with 2
		// got and 4 unlocked, days 3 and 4 are claimable, days 5 to 7 are locked, and days 1 and 2
		// show as got.
		if (_entry.Id <= rewardData.lastUnlockDays && _entry.Id > rewardData.lastGotDays)
		{
			if (normalObj != null)
			{
				normalObj.SetActive(true);
			}
			specialObj.SetActive(true);
			gotObj.SetActive(false);
			but.SetActive(true);
			titleLabel.gameObject.SetActive(true);
			this.iconImg.material.SetFloat("_grayScale", 0);
		}
		else if (_entry.Id > rewardData.lastUnlockDays)
		{
			if (normalObj != null)
			{
				normalObj.SetActive(false);
			}
			specialObj.SetActive(false);
			gotObj.SetActive(false);
			but.SetActive(false);
			titleLabel.gameObject.SetActive(false);
			this.iconImg.material.SetFloat("_grayScale", 0);
		}
		else
		{
			SetForGotState();
		}
	}

	public void SetForGotState()
	{
		if (normalObj != null)
		{
			normalObj.SetActive(false);
		}
		specialObj.SetActive(false);
		gotObj.SetActive(true);
		but.SetActive(false);
		titleLabel.gameObject.SetActive(false);
		this.iconImg.material.SetFloat("_grayScale", 1);
	}
}
