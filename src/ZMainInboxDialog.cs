/*
 * Splits mails into a system page (content.type "system") and a friend page (every other type),
 * each sorted newest first by createdTime. The friend tab opens first only when the system page is
 * empty and the friend page is not; the tab handlers switch pages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SuperScrollView;

public class ZMainInboxDialog : ZGameDialogBase
{
	public ZMainMailPage systemPage;
	public ZMainMailPage friendPage;

	public void Init(List<ZJson.Mail> mails)
	{
		systemPage.Init(mails.Where(mail=>
			mail.content.type=="system").OrderByDescending(mail=>
			mail.createdTime).ToList());
		friendPage.Init(mails.Where(mail=>
			mail.content.type!="system").OrderByDescending(mail=>
			mail.createdTime).ToList());

		if(systemPage.GetMails().Count==0 && friendPage.GetMails().Count>0){
			systemPage.Unselect();
			friendPage.Select();
		} else {
			systemPage.Select();
			friendPage.Unselect();
		}
	}

	public void OnSystem()
	{
		systemPage.Select();
		friendPage.Unselect();
	}

	public void OnFriends()
	{
		systemPage.Unselect();
		friendPage.Select();
	}
}
