/*
 * On confirm, sends an ErasePrepare event with the player's current level, then closes.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SuperScrollView;

public class ZMainGetCoinDialog : ZGameDialogBase
{
	public void OnConfirm()
	{
		GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<ZGameRuntime>.Instance.userData.GetLevel()));
		OnClose();
	}
}
