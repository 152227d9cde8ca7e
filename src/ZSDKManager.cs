/*
 * Turns platform callbacks for notification permission, native sharing, gallery saves, gallery
 * permission and Fbm sharing into events, and runs GDPR actions that other code registers. Start
 * caches the event component in m_Ec. Every forwarding method sends through m_Ec, so each one
 * depends on Start having run. The three GDPR actions are stored together by SetGdprCallbacks and
 * are only invoked, never sent as events.
 */
using System;
using UnityEngine;

public class ZSDKManager : Singleton<ZSDKManager>
{
	private ZGameEventComponent m_Ec;

	/// <summary>
	/// Each GDPR action may be null; if it is, the matching method only logs.
	/// </summary>
	private Action m_onGdprAgree;
	private Action m_onGdprCancel;
	private Action m_onGdprOpenUrl;

	/// <summary>
	/// Both notification callbacks set this value. It is true only when the payload is exactly
	/// "authorized", and false for any other string or null.
	/// </summary>
	public bool SysNotificationSwitch { get; set; }

	private void Start()
	{
		m_Ec = GetEventComp();
	}

	/// <summary>
	/// Replaces all three actions at once. Passing null for one of them clears it.
	/// </summary>
	public void SetGdprCallbacks(Action onGdprAgree, Action onGdprCancel, Action onGdprOpenUrl)
	{
		m_onGdprAgree = onGdprAgree;
		m_onGdprCancel = onGdprCancel;
		m_onGdprOpenUrl = onGdprOpenUrl;
	}

	public void ElsaDex_RequestIosNotificationAuthorization(string param)
	{
		SysNotificationSwitch = param == "authorized";
		// The raw payload goes out with the event, so listeners can still tell the other status
		// strings apart.
		m_Ec.Send(SDKManagerEvents.SDKManagerCB.Create(SDKManagerEvents.CBType.ElsaDex_RequestIosNotificationAuthorization, param));
	}

	public void ElsaDex_GetNotificationSettings(string param)
	{
		SysNotificationSwitch = param == "authorized";
		m_Ec.Send(SDKManagerEvents.SDKManagerCB.Create(SDKManagerEvents.CBType.ElsaDex_GetNotificationSettings, param));
	}

	public void ElsaDex_NativeShareDone(string param)
	{
		m_Ec.Send(SDKManagerEvents.SDKManagerCB.Create(SDKManagerEvents.CBType.ElsaDex_NativeShareDone, param));
	}

	public void ElsaDex_SucceedInSavingImageToGallery()
	{
		m_Ec.Send(SDKManagerEvents.SaveImageToGalleryDone.Create(true));
	}

	public void ElsaDex_FailedToSaveImageToGallery()
	{
		m_Ec.Send(SDKManagerEvents.SaveImageToGalleryDone.Create(false));
	}

	public void ElsaDex_SucceedInSavingVideoToGallery()
	{
		m_Ec.Send(SDKManagerEvents.SaveVideoToGalleryDone.Create(true));
	}

	public void ElsaDex_FailedToSaveVideoToGallery()
	{
		m_Ec.Send(SDKManagerEvents.SaveVideoToGalleryDone.Create(false));
	}

	public void ElsaDex_SucceedInGrantingPermissionToGallery()
	{
		m_Ec.Send(SDKManagerEvents.SucceedInGrantingPermissionToGallery.Create());
	}

	public void ElsaDex_FailedToGrantPermissionToGallery()
	{
		m_Ec.Send(SDKManagerEvents.FailedToGrantPermissionToGallery.Create());
	}

	public void ElsaDex_FailedToShareFbm(string errorMessage)
	{
		Debug.LogFormat("ElsaDex_FailedToShareFbm(errorMessage: {0})", errorMessage);
		m_Ec.Send(SDKManagerEvents.FailedToShareFbm.Create(errorMessage));
	}

	public void ElsaDex_SucceedInSharingFbm()
	{
		Debug.LogFormat("ElsaDex_SucceedInSharingFbm");
		m_Ec.Send(SDKManagerEvents.SucceedInSharingFbm.Create());
	}

	public void ElsaDex_CancelShareFbm()
	{
		Debug.LogFormat("ElsaDex_CancelShareFbm");
		m_Ec.Send(SDKManagerEvents.CancelShareFbm.Create());
	}

	public void ElsaDex_GdprAgree()
	{
		Debug.LogFormat("ElsaDex_GdprAgree");
		if (m_onGdprAgree != null)
		{
			m_onGdprAgree();
		}
	}

	public void ElsaDex_GdprCancel()
	{
		Debug.LogFormat("ElsaDex_GdprCancel");
		if (m_onGdprCancel != null)
		{
			m_onGdprCancel();
		}
	}

	public void ElsaDex_OpenGdprUrl()
	{
		Debug.LogFormat("ElsaDex_OpenGdprUrl");
		if (m_onGdprOpenUrl != null)
		{
			m_onGdprOpenUrl();
		}
	}
}
