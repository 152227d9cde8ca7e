/*
 * Shows one mail's title, message and reward items, and on the button hands collection back to the
 * mail's list item before closing. Init sets labels through that item's SetLableString, which
 * takes both plain text and id-and-parameter forms of each label.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SuperScrollView;

public class ZMainInboxDetailDialog : ZGameDialogBase
{
	public Text titleLabel;
	public Text messageLabel;
	public GameObject itemPrefab;
	public GameObject itemRoot;
	public Text buttonText;

	private ZJson.Mail _mail;
	private ZMainMailItem _mailItem;

	public void Init(ZMainMailItem mailItem, ZJson.Mail mail)
	{
		_mail = mail;
		_mailItem = mailItem;
		var content = _mail.content;

		mailItem.SetLableString(titleLabel, content.title, content.title_id, content.title_params);
		mailItem.SetLableString(messageLabel, content.message, content.message_id, content.message_params);

		InitItems();
	}


	/// <summary>
	/// With no rewards, the item area is hidden and the button reads confirm. Otherwise the button
	/// reads collect, and one copy of the hidden template is added for each reward.
	/// </summary>
	private void InitItems()
	{
		itemPrefab.SetActive(false);
		if (_mail.content.data == null || _mail.content.data.rewards == null || _mail.content.data.rewards.Count==0) 
		{
			itemRoot.SetActive(false);
			ZLocalizeLabel.SetText(buttonText, "TID_UI_MAIL_DETAIL_CONFIRM");
			return;
		}

		ZLocalizeLabel.SetText(buttonText, "TID_UI_MAIL_DETAIL_COLLECT");
		var datas = _mail.content.data.rewards;
		for (int i = 0; i < datas.Count; i++)
		{
			var itemInfo = datas[i];
			AddItem(itemInfo.itemId, itemInfo.itemCount);
		}
	}

	/// <summary>
	/// A reward whose item id is not in the table is skipped. Each copy is placed under the
	/// template's parent and shows "x" plus the count, for example "x5". If the icon sprite fails
	/// to load, the template's image is kept.
	/// </summary>
	private void AddItem(int itemId, int count)
	{
		ZTableItem.Entry item = ZTableManager.Instance.GetItemByID(itemId);
		if (item == null)
		{
			return;
		}

		GameObject go = GameObject.Instantiate(itemPrefab, itemPrefab.transform.parent, false);
		go.SetActive(true);

		Text label = go.transform.Find("Text").GetComponent<Text>();
		label.text = "x" + count;
		Image image = go.transform.Find("Image").GetComponent<Image>();

		Sprite sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(item.Icon, false);
		if (sprite != null)
		{
			image.overrideSprite = sprite;
		}
	}

	public void OnCollect()
	{
		_mailItem.OnCollect();
		OnClose();
	}
}
