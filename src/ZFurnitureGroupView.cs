/*
 * Shows one furniture slot in a room, either as a placeholder icon with a click outline or as a
 * furniture prefab loaded from the art path of the chosen table entry. Awake finds the child
 * transforms and Start wires their clicks. SetData drives UpdateUI, which picks the furniture
 * through GetFurnitureEntry, loads it through SetFurnitureByName and ChangePrefab, and decides
 * which buttons show. Clicks go to the room view's SelectFurniture unless the data is locked. The
 * selected flag is stored so the outline keeps its state across prefab swaps.
 */
using System;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using LitJson;

public class ZFurnitureGroupView : ZComponentBase {
	private Transform _furnitureTrans;
	private Transform _iconButtonTrans;
	private Transform _outlineButtonTrans;
	private string _curFurnitureName;
	private Image _furnitureImage;
	private Transform _furnitureOutlineTrans;
	private ZRoomView _roomView;
	private string _groupName;
	private ZFurnitureGroupData _data;
	private bool _isSelected;

	/// <summary>
	/// Created on first need as a child of the icon button, and only toggled after that.
	/// </summary>
	private GameObject redPoint;

	public bool isEmtpty {
		get { return string.IsNullOrEmpty(_curFurnitureName); }
	}

	public string groupName {
		get { return _groupName; }
	}

	public void Init(ZRoomView roomView) {
		_roomView = roomView;
	}

	/// <summary>
	/// The red point shows only while the group is decorated and its selected show id is invalid.
	/// Nothing happens when the room view has no red point template.
	/// </summary>
	void UpdateRedPoint(){
		if (_roomView.iconRedPoint == null) { return; }

		if (_data.decorated && _data.selectShowIdInvalid) {
			if (redPoint == null) {
				redPoint = Instantiate (_roomView.iconRedPoint, _iconButtonTrans, false);
			}

			redPoint.SetActive (true);
		} else if (redPoint != null) {
			redPoint.SetActive (false);
		}
	}

	private void SetIconVisible(bool iconVisible, bool outlineVisible) {
		// Previous state; the red point is refreshed only when the icon goes from hidden to shown.
		bool tmp = _iconButtonTrans.gameObject.activeSelf;
		_iconButtonTrans.gameObject.SetActive(iconVisible);
		_outlineButtonTrans.gameObject.SetActive(outlineVisible);

		if (tmp == false) {
			if (iconVisible) {
				UpdateRedPoint ();
			}
		}
	}

	private void SetFurnitureByName(string resPath) {
		// The same path returns at once, so repeated UpdateUI calls keep the loaded prefab. Before
		// any furniture is set, a null path also matches and returns here.
		if (_curFurnitureName == resPath) { return; }

		_curFurnitureName = resPath;

		// 清除之前的模型
		GameUtils.RemoveAllChildren(_furnitureTrans);
		_furnitureImage = null;
		_furnitureOutlineTrans = null;

		// 如果是个空的资源路径
		if (isEmtpty) {
			SetIconVisible(true, false);
			_furnitureTrans.gameObject.SetActive(false);
		} else {
			_furnitureTrans.gameObject.SetActive(true);
			SetIconVisible(false, false);
			// Loads synchronously, so the prefab is in place when this method returns.
			GameObject prefab = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>(resPath);
			ChangePrefab(prefab);
		}
	}

	private void ChangePrefab(GameObject obj) {
		if (gameObject == null) {
			return;
		}
		if (obj != null) {
			obj.transform.SetParent(_furnitureTrans, false);
			obj.transform.localPosition = Vector3.zero;
			// The prefab must have an "image" child, because its GameObject is read without a
			// check.
			_furnitureImage = obj.transform.Find("image").gameObject.GetComponent<Image>();
			_furnitureOutlineTrans = obj.transform.Find("outline");
			if (_furnitureOutlineTrans != null) {
				Image outlineImage = _furnitureOutlineTrans.gameObject.GetComponent<Image>();
				if (outlineImage != null) {
					// The outline overlay takes no raycasts, so clicks reach the image beneath it.
					outlineImage.raycastTarget = false;
				}
				// Carries the current selection over to the new prefab's outline.
				_furnitureOutlineTrans.gameObject.SetActive(_isSelected);
			}

			Transform _targetTrans = _furnitureImage.transform;
			AddButton(_furnitureImage.transform, true);

			Transform _autoDetectTrans = obj.transform.Find("click");
			if (_autoDetectTrans != null) {
				// An optional "click" child gets a plain button as an extra click area.
				AddButton (_autoDetectTrans, false);
			}
		}
	}

	void Awake() {
		_furnitureTrans = transform.Find("furniture");
		_iconButtonTrans = transform.Find("icon_button");
		_outlineButtonTrans = transform.Find("outline_button");
		_groupName = gameObject.name;

		// Without a furniture child one is created, so later code always has a parent for prefabs.
		if (_furnitureTrans == null) {
			GameObject furniture = new GameObject("furniture");
			_furnitureTrans = furniture.transform;
			_furnitureTrans.SetParent(transform, false);
		} else {
			_furnitureOutlineTrans = _furnitureTrans.Find("outline");
		}

		// Both buttons start hidden until UpdateUI decides.
		SetIconVisible(false, false);
	}

	void Start() {
		AddButton(_iconButtonTrans, false);
		AddButton(_outlineButtonTrans, false);
	}

	public ZFurnitureGroupData GetData() {
		return _data;
	}

	/// <summary>
	/// Nothing is added unless the root has a Graphic. With pixelClick, the sprite is replaced by a
	/// copy built from the same texture, rect, pivot and pixels per unit. The alpha threshold is
	/// then set so only pixels with alpha of at least 0.1 take clicks.
	/// </summary>
	private void AddButton(Transform root, bool pixelClick) {
		Graphic rootGraphic = root.gameObject.GetComponent<Graphic>();
		if (rootGraphic == null) { return; }
		Button btn = GameUtils.GetOrAddComponent<Button>(rootGraphic.gameObject);
		if (pixelClick && btn.targetGraphic && btn.targetGraphic is Image) {
			Image image = btn.targetGraphic as Image;
			Sprite origin = image.sprite;
			Sprite sprite = Sprite.Create(origin.texture, origin.rect, origin.pivot, origin.pixelsPerUnit);
			image.sprite = sprite;
			// 为了兼容原有功能，原有功能只支持1的alphaHitTestMinimumThreshold，这里修改为不是1就可以了
			image.alphaHitTestMinimumThreshold = 0.1f;
		}
		btn.onClick.AddListener(OnClickButton);
	}

	/// <summary>
	/// UpdateUI runs before SetIcon, and SetIcon reads _data.entry without a null check. So a null
	/// entry stops here after UpdateUI has hidden the view.
	/// </summary>
	public void SetData(ZFurnitureGroupData data) {
		_data = data;
		UpdateUI();
		if (_data == null || _data.entry == null) { return; }
		SetIcon();
	}

	private void OnClickButton() {
		if (_data == null || _data.locked) { return; }
		if (_roomView != null) {
			_roomView.SelectFurniture(this);
		}
	}

	private void SetIcon() {
		int typeId = _data.entry.Type;
		ZTableFurnitureType.Entry furnitureType = ZTableManager.Instance.GetFurnitureTypeByID(typeId);
		if (furnitureType == null) { return; }

		string iconPath = furnitureType.UnshowedIcon;
		Image image = _iconButtonTrans.gameObject.GetComponent<Image>();
		Sprite sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconPath, false);
		// overrideSprite shows the table's icon and leaves the image's assigned sprite unchanged.
		image.overrideSprite = sprite;
	}

	public void SetSelected(bool selected) {
		_isSelected = selected;
		// The flag is stored even without an outline, so ChangePrefab and UpdateUI can apply it
		// later.
		if (_furnitureOutlineTrans) {
			_furnitureOutlineTrans.gameObject.SetActive(selected);
		}
	}

	public void UpdateUI() {
		if (_data == null || _data.entry == null) {
			Debug.LogFormat("can NOT find the furniture group data of furniture view (GameObject name: {0})", gameObject.name);
			gameObject.SetActive(false);
			return;
		}

		if (!_data.visible) {
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		// A null entry makes SetFurniture look up the entry itself.
		SetFurniture(null);

		// 已解锁或已装修&&可替换 显示图标并且显示点击区域
		ZTableFurniture.Entry furnitureEntry = GetFurnitureEntry();
		// For example, unlocked false with decorated and selectShowIdInvalid both true still gives
		// a visible icon. Locked false with no furniture entry also shows the outline button.
		bool iconVisible = (_data.unlocked || (_data.decorated && _data.selectShowIdInvalid));
		bool outlineVisible = (!_data.locked && furnitureEntry == null);
		SetIconVisible(iconVisible, outlineVisible);

		if (_furnitureOutlineTrans != null) {
			_furnitureOutlineTrans.gameObject.SetActive(_isSelected);
		}
	}

	private void SetFurniture(ZTableFurniture.Entry furnitureEntry) {
		if (furnitureEntry == null) {
			furnitureEntry = GetFurnitureEntry();
		}

		if (furnitureEntry == null) {
			SetFurnitureByName(null);
		} else {
			SetFurnitureByName(furnitureEntry.ArtRes);
		}
	}

	private ZTableFurniture.Entry GetFurnitureEntry() {
		ZTableFurnitureGroup.Entry groupEntry = _data.entry;
		// A stored decorated entry wins; the location-based fallback runs only without one.
		ZTableFurniture.Entry furnitureEntry = _data.decoratedFurnitureEntry;
		if (furnitureEntry == null) {
			bool isInMySweetHome = false;
			// isInMySweetHome changes only if Send runs the callback before returning. Otherwise
			// it stays false and the entry comes from getDecoratedFurnitureEntry(1).
			Singleton<ZEventManager>.Instance.Send(GameEvents.IsInMySweetHome.Create( ( isInMyHome, data ) => {
				isInMySweetHome = isInMyHome;
			}));
			if (isInMySweetHome) {
				furnitureEntry = ZTableManager.Instance.GetFurnitureByID(groupEntry.DefaultShow);
			}else {
				furnitureEntry = _data.getDecoratedFurnitureEntry(1);
			}
		}
		return furnitureEntry;
	}

	public void UpdateDecoratedFurniture(ZTableFurniture.Entry entry = null) {
		// Ignored until SetData has supplied data.
		if (_data == null) { return; }
		SetFurniture(entry);
	}

	public void UpdateRoomView() {
		_roomView.UpdateFurnitureGroups(this);
	}

	public Vector3 GetIconWorldPos() {
		// Returns the world origin when the icon button is missing.
		if (_iconButtonTrans != null) {
			return _iconButtonTrans.position;
		} else {
			return Vector3.zero;
		}
	}

	public Rect GetBoundRect(Transform parentTrans) {
		RectTransform rectTransform;
		if (_iconButtonTrans != null && _iconButtonTrans.gameObject.activeSelf) {
			// 优先使用icon的区域
			rectTransform = _iconButtonTrans as RectTransform;
		} else if (_furnitureImage == null) {
			// 没有图片的情况（家具还没装修/已装修）使用点击区域
			rectTransform = _outlineButtonTrans as RectTransform;
		} else {
			// 使用图片区域
			rectTransform = _furnitureImage.transform as RectTransform;
		}

		return GameUtils.GetRelativeBoundRect(parentTrans, rectTransform);
	}

	public void HideAllUIs() {
		SetIconVisible(false, false);
		if (_furnitureOutlineTrans != null) {
			_furnitureOutlineTrans.gameObject.SetActive(false);
		}
	}

	public void PlayAppearFx() {
		if (_furnitureOutlineTrans == null) {
			return;
		}

		// The effect object is found as a sibling of the outline under the prefab root. Toggling
		// it off and then on restarts it.
		Transform t = _furnitureOutlineTrans.parent.Find("fx");
		GameObject fx = t == null ? null : t.gameObject;
		if (fx != null) {
			fx.SetActive(false);
			fx.SetActive(true);
		}

		GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture_buy"));
	}

	private void PlayIconAnim() {
		if (_roomView == null) {
			return;
		}
		AnimationClip clip = _roomView.iconShowAnim;
		if (clip == null) {
			return;
		}

		Animation anim = GameUtils.GetOrAddComponent<Animation>(gameObject);
		// The clip is added only when the Animation has no clips yet, so later calls do not add it
		// again.
		if (anim.GetClipCount() == 0) {
			anim.AddClip(clip, clip.name);
		}

		anim.Play(clip.name);
	}
}
