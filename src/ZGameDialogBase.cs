/*
 * Base for dialogs run by the UI manager. OnPush sets up the open and close clips on an Animation
 * component, plays the open sound and calls Appear. OnPop plays the close sound and calls
 * Disappear, which destroys the dialog by default. After any animation ends, or at once without a
 * clip, Appear and Disappear run the caller's callback and the overridable finish hooks, and
 * Disappear also raises ClosedEvent. Subclasses override the virtual hooks for visibility, back
 * key and setup.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ZGameDialogBase : ZComponentBase {
	public event Action ClosedEvent;

	public bool isClosing {
		get { return _isClosing; }
	}

	public bool isIgnoreMask {
		get {
			return _isIgnoreMask;
		}
		set {
			// The order is rebuilt only when the value actually changes.
			if(_isIgnoreMask != value) {
				_isIgnoreMask = value;
				Singleton<ZUIManager>.Instance.ResetOrder();
			}
		}
	}

	public string dialogName {
		get {
			return _dialogName;
		}
		set {
			_dialogName = value;
		}
	}

	public ZUIManager dialogManager {
		set {
			_manager = value;
		}
		get {
			return _manager;
		}
	}

	public ZUIManager.UIResolutionType resolutionType {
		set {
			_resolutionType = value;
		}
		get {
			return _resolutionType;
		}
	}

	protected bool _isPushed = false;
	protected ZUIManager _manager;
	protected bool _isClosing = false; // 是否正在关闭中
	protected bool _isIgnoreMask = false; // 是否忽略遮罩的排序
	protected ZUIManager.UIResolutionType _resolutionType;

	// Dialog名字
	private string _dialogName;

	// Dialog的打开关闭动画
	public ButtonSound openSound = ButtonSound.Open;						//按钮音效
	public ButtonSound closeSound = ButtonSound.Close;						//关闭按钮音效
	public AnimationClip openAnim;
	public AnimationClip closeAnim;
	private string openAnimName;
	private string closeAnimName;

	// 是否showing banner
	private bool m_bannerShowing = false;

	/// <summary>
	/// Adds the clip only if no clip by that name exists, so repeated pushes add no duplicates. A
	/// null clip yields string.Empty, which Appear and Disappear treat as no animation.
	/// </summary>
	private string InitAnimClip(AnimationClip clip) {
		if (clip == null) { return string.Empty; }

		var anim = GetComponent<Animation>();
		if (anim == null) {
			anim = gameObject.AddComponent<Animation>();
		}

		if (anim.GetClip(clip.name) == null) {
			anim.AddClip(clip, clip.name);
		}
		return clip.name;
	}

	private void InitAnimation() {
		openAnimName = InitAnimClip(openAnim);
		closeAnimName = InitAnimClip(closeAnim);
	}

	/// <summary>
	/// Must run before Appear or Disappear, because it sets the clip names they check.
	/// </summary>
	public virtual void OnPush(Action callback) {
		InitAnimation();

		_isPushed = true;
		_isClosing = false;

		if (openSound != ButtonSound.None) {
			GetEventComp().Send(GameEvents.PlaySound.Create(openSound));
		}

		Action tmp = () => {
			if(callback != null) {
				callback();
			}

			TryShowBanner();
		};

		Appear(tmp);
	}

	/// <summary>
	/// Returns the value from PlayAnimation when a close clip plays, and 0 otherwise.
	/// </summary>
	public virtual float OnPop(Action callback) {
		_isPushed = false;

		if(closeSound != ButtonSound.None) {
			GetEventComp().Send(GameEvents.PlaySound.Create(closeSound));
		}

		TryHideBanner();

		return Disappear(callback, true);
	}

	public virtual void OnLoseTop() {
	}

	public virtual void OnBecomeTop() {
		TryShowBanner();
	}

	public virtual void OnBackKey() {
		// The back key is ignored while the intro runs.
		if (Singleton<ZIntroManager>.Instance.IsIntroRunning)
			return;

		var back = GameUtils.FindChildTypeRecursive<ZBackButton>(transform);
		if (back == null)
			return;

		if (!back.IsValid())
			return;
		
		var btn = back.GetComponent<Button>();
		if (btn != null) {
			// Invokes the back button's click handlers as if it were tapped. Nothing happens
			// without a valid ZBackButton.
			btn.onClick.Invoke();
		}
	}

	public virtual void SetVisible(bool b) {
		gameObject.SetActive(b);

		OnVisible(b);
	}

	protected virtual void OnVisible(bool isVisible) {
	}

	public virtual void Appear(Action callback) {
		SetVisible(true);
		if (openAnimName != string.Empty) {
			PlayAnimation(openAnimName, () => {
				if (callback != null) { callback(); }
				OnAppearFinished();
			});
		} else {
			if (callback != null) { callback(); }
			OnAppearFinished();
		}
	}

	public virtual float Disappear(Action callback, bool needDestroy = true) {
		// An inactive dialog skips the close clip and closes at once.
		if (closeAnimName != string.Empty && gameObject.activeSelf) {
			_isClosing = true;
			return PlayAnimation(closeAnimName, () => {
				// Unity destroys the object at the end of the frame, so the callback and
				// ClosedEvent still run while it exists.
				if (needDestroy) { Destroy(gameObject); }
				_isClosing = false;
				OnDisappearFinished();
				if (callback != null) { callback(); }
				if (ClosedEvent != null) { ClosedEvent(); }
			});
		} else {
			if (needDestroy) { Destroy(gameObject); }
			if (callback != null) { callback(); }
			if (ClosedEvent != null) { ClosedEvent(); }
		}

		return 0f;
	}

    public void CloseDialog()
    {
        Singleton<ZUIManager>.Instance.PopDialog(this);
    }

    public virtual void OnClose()
    {
        CloseDialog();
    }

	private void TryShowBanner() {
		Action callback = () => {
			m_bannerShowing = true;
		};
	}

	private void TryHideBanner() {
		Debug.LogFormat("[ZGameDialogBase.TryHideBanner] is called. m_bannerShowing is {0}.", m_bannerShowing ? "true" : "false");

		if (!m_bannerShowing) { return; }
		m_bannerShowing = false;
	}

	public void PlaySound(string name) {
		GetEventComp().Send(GameEvents.PlaySound.Create(name));
	}

	public virtual void InitForFTE(string storyId) {
	}

	public virtual void InitForDailyTask(int dailyTaskId) {
	}

	protected virtual void OnAppearFinished() {
	}

	protected virtual void OnDisappearFinished() {
	}

	/// <summary>
	/// Raises ClosedEvent without closing or destroying the dialog.
	/// </summary>
	public void CallCloseEvent() {
		if(ClosedEvent != null) {
			ClosedEvent();
		}
	}
}
