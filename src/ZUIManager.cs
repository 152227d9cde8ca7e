/*
 * Keeps a stack of dialogs in _dialogs, with the last entry as the top. Push loads a prefab from
 * Resources, tells the old and new tops they lost or gained top place, and sends events. Pop
 * removes the dialog at once and then waits for its close animation. During that wait,
 * transMaskLayer covers the screen. ResetOrder makes the sibling order under the parent match the
 * list and places the dim maskLayer below the highest dialog that does not ignore the mask. Awake
 * must run first: it clears contentTrans and picks the resolution profile.
 */
using UnityEngine.Scripting; 
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text;


public class ZUIManager : Singleton<ZUIManager> {
	/// <summary>
	/// 对话框所在的面板
	/// </summary>
	public Transform contentTrans;
	/// <summary>
	/// Dim layer placed by ResetOrder. PopDialog fades its Image component and then restores the
	/// alpha.
	/// </summary>
	public GameObject maskLayer;
	/// <summary>
	/// Covers the screen from the start of a pop until its close callback runs.
	/// </summary>
	public GameObject transMaskLayer;
	GameObject introMaskLayer;

	// 当前安全区域
	Rect _safeArea;

	/// <summary>
	/// Awake picks the first profile whose aspect range holds the screen aspect ratio.
	/// </summary>
	public ZUIManager.UIResolution[] _uiResoutions;
	ZUIManager.UIResolution _currentUIResolution;

	[Serializable]
	public class UIResolution
	{
		public String name;
		public UIResolutionType type;

		[Range(0.5f, 2.0f)]
		public float minAspectRatio;

		[Range(0.5f, 2.0f)]
		public float maxAspectRatio;
		/// <summary>
		/// Appended to a prefab name so that LoadPrefab can try a variant for this resolution
		/// first.
		/// </summary>
		public string suffix;
	}

	public enum UIResolutionType
	{
		DEFAULT,
		SQUARE
	}

	/// <summary>
	/// ROOT parents an instance under this manager's transform, and CONTENT parents it under
	/// contentTrans.
	/// </summary>
	private enum DialogParentType {
		ROOT,
		CONTENT,
	}

	/// <summary>
	/// 当前所有对话框
	/// </summary>
	List<ZGameDialogBase> _dialogs = new List<ZGameDialogBase>();
	public string lastTimePushDialogName = string.Empty;
	public Rect safeArea
	{
		get
		{
			return this._safeArea;

		}
	}
	/// <summary>
	/// Masks that are not assigned become empty placeholders under this transform. contentTrans
	/// falls back to the mask layer's parent.
	/// </summary>
	void Awake() {
				//先关闭 动画遮罩 和 透明遮罩
		if (maskLayer == null) {
			maskLayer = new GameObject();
			maskLayer.transform.SetParent(transform);
		}
		if (transMaskLayer == null) {
			transMaskLayer = new GameObject();
			transMaskLayer.transform.SetParent(transform);
		}
		if (contentTrans == null) {
			contentTrans = maskLayer.transform.parent;
		}
		maskLayer.SetActive (false);
		transMaskLayer.SetActive (false);
		//先清空 上层UI

		for(int i = contentTrans.childCount-1;i >=0 ;i --)
		{
			// Every child except the two masks is destroyed, so no dialog from the scene is left
			// outside the stack.
			var child = contentTrans.GetChild (i);
			if (child.gameObject != maskLayer && child.gameObject != transMaskLayer) {
				GameObject.Destroy (child.gameObject);
			}
		}

				//初始化 分辨率
				if (_uiResoutions != null) {
						// Aspect is width over height. For example, 1080x1920 gives 0.5625, and
						// the first profile with min <= 0.5625 <= max wins. If none matches,
						// _currentUIResolution stays null and only base prefabs are loaded.
						float aspectRatio = (float)Screen.width / (float)Screen.height;
			foreach (var r in _uiResoutions) {
				if (r.minAspectRatio <= aspectRatio && aspectRatio <= r.maxAspectRatio) {
					_currentUIResolution = r;
					break;
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
		AdjustSafeArea();
	}


	public void AdjustSafeArea()
	{
	}

	/// <summary>
	/// 重置所有界面深度
	/// </summary>
	public void ResetOrder()
	{
		// With zero or one dialog, the mask is hidden and no reordering happens.
		if (_dialogs.Count <= 1) {
			maskLayer.SetActive (false);
			return;
		}
		int showDialogOffset = _dialogs.Count-1;
		//找到归类 无视 遮罩的 dlg 位置
		for(;showDialogOffset >=0 ;showDialogOffset --)
		{
			// Scans down from the top to the highest dialog that does not ignore the mask. For
			// example, in [A,B,C] where only C ignores it, the offset is 1.
			if(!_dialogs[showDialogOffset].isIgnoreMask)
				break;
		}
		// If every dialog ignores the mask, the offset clamps to 0, and the mask is hidden at
		// index 0.
		if (showDialogOffset < 0) showDialogOffset = 0;
		//设置所有 dialog 显示顺序
		for (int i = 0; i < showDialogOffset; i++) {
			_dialogs [i].transform.SetSiblingIndex (i);
		}
		// For [A,B,C] with offset 1: A goes to 0, the mask to 1, B to 2, C to 3 and transMaskLayer
		// to 4. The mask shows only when some dialog lies beneath it.
		maskLayer.SetActive (showDialogOffset >0);
		maskLayer.transform.SetSiblingIndex (showDialogOffset);
		for (int i = showDialogOffset; i < _dialogs.Count; i++) {
			_dialogs [i].transform.SetSiblingIndex (i+1);
		}
		transMaskLayer.transform.SetSiblingIndex (_dialogs.Count+1);
	}

	public void Dump()
	{
		for(int i = 0;i < _dialogs.Count;i ++)
		{
			name = _dialogs[i].dialogName;
			int depth = _dialogs[i].transform.GetSiblingIndex();
		}
	}

	public int FindDialogIndex(ZGameDialogBase dialog)
	{
		return _dialogs.IndexOf(dialog);
	}

	public bool IsDialogShow(ZGameDialogBase dialog)
	{
		int index = FindDialogIndex(dialog);
		return index >= 0;
	}

	public ZGameDialogBase GetTop()
	{
		// The last list entry is the top, and the result is null when the stack is empty.
		return _dialogs.Count == 0 ? null : _dialogs[_dialogs.Count-1];
	}
	public ZGameDialogBase FindDialogByName(string dialogName)
	{
		int n = _dialogs.Count;
		for(int i = 0;i < n;i ++)
		{
			// Returns the lowest dialog with that name.
			if(_dialogs[i].dialogName == dialogName)
			{
				return _dialogs[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns false when no dialog has this name, and in that case the callback is not called.
	/// </summary>
	public bool PopDialog(string dialogName, Action callback = null)
	{
		ZGameDialogBase dlg = FindDialogByName(dialogName);
		if (dlg != null)
		{
			PopDialog(dlg,callback);
			return true;
		}
		return false;
    }
	/// <summary>
	/// 如果正在关闭则无任何操作;
	/// 如果当前dialog为顶则进行 onLoseTop 操作
	/// dialog.OnPop 当动画关闭后回调参数
	/// </summary>
	/// <param name="dialog">Dialog.</param>
	/// <param name="callback">Callback.</param>
	public bool PopDialog(ZGameDialogBase dialog,Action callback = null)
	{
		// For a null dialog, one already closing, or one not in the stack, the callback runs at
		// once and false is returned.
		if (dialog == null || dialog.isClosing) {
			if (callback != null)
				callback ();
			return false;
		}
		int index = FindDialogIndex(dialog);
		if (index < 0)
		{
			if (callback != null)
				callback ();
			return false;
		}
		//如果关闭的对话框是当前显示中的，则通知它失去顶层
		if(dialog == GetTop())
		{
			// Only the current top gets OnLoseTop.
			dialog.OnLoseTop();
		}

		//mask Layer here
		_dialogs.RemoveAt(index);
		transMaskLayer.SetActive (true);
		transMaskLayer.transform.SetAsLastSibling ();

		// No DialogPop event is sent for this one name, but DialogPopFinish is still sent for it.
		if (!dialog.dialogName.Equals ("Main_New_Room_Dialog")) {
			GetEventComp().Send(ZUIEvents.DialogPop.Create(dialog.dialogName));
		}

		//Debug===
		GetEventComp ().Send (DebugEvents.DebugUIInfo.Create (DebugEvents.UIINFO_MODE.popDlg, dialog.dialogName));
		//Debug===

		float time = dialog.OnPop(()=>{
			//如果当前对话框栈中还有其他对话框，则最顶的对话框成为顶层
			if(_dialogs.Count > 0)
			{
				// The dialog was removed before its animation ran, so the new top is told only
				// after the close finishes.
				ZGameDialogBase top = GetTop();
				if(top)
				{
					top.OnBecomeTop();
				}
			}
			transMaskLayer.SetActive (false);
			// The order is rebuilt for the dialogs that remain, and then the caller's callback and
			// the finish event follow.
			ResetOrder();
			if(callback != null)
				callback();
			GetEventComp().Send(ZUIEvents.DialogPopFinish.Create(dialog.dialogName));
		});

		// time is the close duration returned by OnPop. When it is positive, the mask fades to 0
		// over that time and its alpha is set back afterwards for its next display.
		if (time > 0.0f) {
			var maskLayerImage = maskLayer.GetComponent<Image> ();
			maskLayerImage.DOFade (0.0f, time);
			//关闭 mask
			this.Delay (time, () => {
				maskLayerImage.color = new Color (maskLayerImage.color.r, maskLayerImage.color.g, maskLayerImage.color.b, 0.39215687f);
			});
		}
		return true;
	}

	/// <summary>
	/// Tries prefabName plus the profile suffix first, and on a hit reports that profile's type.
	/// Otherwise it loads the base name as DEFAULT, or returns null if neither exists.
	/// </summary>
	T LoadPrefab<T>(string prefabName, DialogParentType ptype, out UIResolutionType rtype) where T: UnityEngine.Object
	{
		T prefab = null;
		rtype = UIResolutionType.DEFAULT;
		if (null != _currentUIResolution) 
		{
			prefab = Resources.Load<T>(prefabName + _currentUIResolution.suffix);
		}

		if (null == prefab)
		{
			prefab = Resources.Load<T>(prefabName);
			if (null == prefab)
			{
				return null;
			}
		}
		else 
		{
			rtype = _currentUIResolution.type;
		}

		var instance = GameObject.Instantiate(prefab, ptype == DialogParentType.ROOT ? transform : contentTrans) as T;
		return instance;
	}

	public GameObject LoadPrefabToFront(string prefabName)
	{
		UIResolutionType rtype;
		// Instantiated under the manager root and never added to the dialog stack.
		GameObject dlgObject = LoadPrefab<GameObject> (prefabName, DialogParentType.ROOT, out rtype);
		if (dlgObject == null) {
			Debug.LogWarning ("Dialog load " + prefabName + " failed");
			return null;
		}
		return dlgObject;
	}

	ZGameDialogBase LoadDialog(string prefabName)
	{
		UIResolutionType rtype;
		// Resources path is "Dialogs/" plus the name. The dialog keeps the bare name, which
		// FindDialogByName matches.
		ZGameDialogBase dlg = LoadPrefab<ZGameDialogBase>("Dialogs/" + prefabName,DialogParentType.CONTENT, out rtype);
		if (dlg == null)
		{
			Debug.LogWarning("Dialog load " + prefabName + " failed");
			return null;
		}
		dlg.dialogManager = this;
		dlg.dialogName = prefabName;
		dlg.resolutionType = rtype;
		return dlg;
	}

	/// <summary>
	/// prefab的对话框不存在，则创建对话框
	/// </summary>
	/// <returns>The dialog if not exist.</returns>
	/// <param name="prefabName">Prefab name. 需与Resources下对应的prefab name一致</param>
	public ZGameDialogBase PushDialogIfNotExist(string prefabName)
	{
		// Returns null both when the name is already in the stack and when the load fails.
		var dlg = FindDialogByName (prefabName);
		if (dlg != null) {
			Debug.LogWarning( string.Format("The dialog: {0} has existed!",prefabName));
			return null;
		}
		return PushDialog (prefabName);
	}

	public ZGameDialogBase PushDialog(string prefabName,Action callback = null)
	{
		// Set before loading, so a failed push still updates it.
		lastTimePushDialogName = prefabName;
		
		ZGameDialogBase prevTop;
		ZGameDialogBase newDlg = LoadDialog(prefabName);
		if (newDlg == null)
		{
			return null;
		}
		// Order: the old top gets OnLoseTop, the new dialog is appended and gets OnBecomeTop,
		// DialogPush is sent, then OnPush runs and ResetOrder is called.
		prevTop = GetTop();
		if (prevTop != null)
		{
            prevTop.OnLoseTop();
		}

		_dialogs.Add(newDlg);
		prevTop = GetTop();
		if(prevTop)
		{
			prevTop.OnBecomeTop();
		}
        
        GetEventComp().Send(ZUIEvents.DialogPush.Create(prefabName));

        newDlg.OnPush(()=>
		{
            GetEventComp().Send(ZUIEvents.DialogPushFinish.Create(prefabName));
			if(callback != null)
				callback();
		});

		ResetOrder();
		//Debug===
		GetEventComp ().Send (DebugEvents.DebugUIInfo.Create (DebugEvents.UIINFO_MODE.pushDlg, prefabName));
		//Debug===
		return newDlg;
	}


	/// <summary>
	/// see UIDialog.InsertDialogBelow
	/// </summary>
	public ZGameDialogBase InsertDialogBelow(ZGameDialogBase below, string prefabName)
	{
		ZGameDialogBase newDlg = LoadDialog (prefabName);
		if (newDlg == null) {
			return null;
		}
		// below must be in the stack, or RemoveAt(-1) throws ArgumentOutOfRangeException. [A,B,C]
		// with below B becomes [A,C,New,B].
		_dialogs.RemoveAt (FindDialogIndex (below));
		ZGameDialogBase prevTop = GetTop ();
		if (prevTop != null) {
			prevTop.OnLoseTop();
		}
		
		_dialogs.Add (newDlg);
		_dialogs.Add (below);
		//Trigger
		
		prevTop = GetTop ();
		// below is always the top here.
		prevTop.OnBecomeTop();
        
        GetEventComp().Send(ZUIEvents.DialogPush.Create(prefabName));

        newDlg.OnPush(()=>
		{
            GetEventComp().Send(ZUIEvents.DialogPushFinish.Create(prefabName));
        });
		ResetOrder();

		return newDlg;
	}

	/// <summary>
	/// 务必确保 dialog 没有处于播放关闭动画状态 若一定需要关闭则使用 PopDialog(callback)
	/// </summary>
	/// <param name="level"></param>
	public void ClearDialogsTillLevel(int level)
	{
		// Drops dialogs from the top until Count equals level. Each one that is not closing gets
		// OnPop(null), with no waiting, no events and no OnLoseTop. A level at or above Count
		// removes nothing.
		while(_dialogs.Count > level)
		{
			ZGameDialogBase dlg = _dialogs[_dialogs.Count-1];
			_dialogs.RemoveAt(_dialogs.Count-1);
			if (!dlg.isClosing) {
				dlg.OnPop (null);
			}
		}
	
			// The remaining top gets OnBecomeTop even if it was already the top.
			if (_dialogs.Count > 0) {
				ZGameDialogBase top = GetTop();
				top.OnBecomeTop();
			}
		ResetOrder();
	}

	public void ClearDialogs()
	{
		ClearDialogsTillLevel (0);
	}

	public int GetDialogDepth()
	{
		return _dialogs.Count;
	}

	/// <summary>
	/// 由 framework 调用传入角标
	/// </summary>
	public void OnBackKey()
	{
		// Passes the key from the top downwards and stops after the first dialog that does not
		// ignore the mask. For example, [A,B] where B ignores the mask reaches B and then A.
		int index = _dialogs.Count - 1;
		for(;index>=0;index--)
		{
			ZGameDialogBase dlg = _dialogs[index];
			dlg.OnBackKey();
			if(!dlg.isIgnoreMask)
				break;
		}
	}

	public GameObject CreateIntroMaskLayer()
	{
		// Loaded once and reused. Later calls only re-parent it.
		if (introMaskLayer == null) {
			introMaskLayer = LoadPrefabToFront("Prefabs/Intro/IntroMaskLayer");
		}
		introMaskLayer.transform.SetParent (transform);
		return introMaskLayer;
	}

	//----------------------------------------

	/// <summary>
	/// 用于调试: 输出当前显示的 Dlg 们
	/// </summary>
	public string DumpUIStack()
	{
		var sb = new StringBuilder ();
		int n = _dialogs.Count;
		// Lists dialog names with the top first, one per line.
		for (int i = (n-1); i >= 0; --i) {
			sb.Append (_dialogs[i].dialogName + "\n");
		}
		return sb.ToString ();
	}
	/// <summary>
	/// 用于调试: 指定某个UI一定是最顶的, 用于叠加显示: 例如重置礼包 与 恭喜获得
	/// </summary>
	public void ForceDialogTop (string dialogName)
	{
		int naughty_index = -1;
		ZGameDialogBase naughty_dialog = null;
		// The first dialog with that name moves to the end of the list, with no OnLoseTop or
		// OnBecomeTop calls.
		for (int i = 0; i < _dialogs.Count; ++i) {
			if (_dialogs[i].dialogName == dialogName) {
				naughty_index = i;
				naughty_dialog = _dialogs[i];
				break;
			}
		}
		if (null != naughty_dialog) {
			_dialogs.RemoveAt (naughty_index);
			_dialogs.Add (naughty_dialog);
			ResetOrder ();
		}
	}

	//----------------------------------------
}
