/*
 * Lets the player pick one of a furniture group's display variants. initialize binds the view and
 * builds FurnitureNode entries once, from numbered children of furnitureGroup ("1", "2", ...)
 * paired with the group data's available select show ids. It then refreshes each node's
 * backgrounds, icon, price or owned label and beauty value, and places the panel above or below
 * the view. Clicking a node previews that variant on the view, reports the beauty change against
 * the variant that was selected when the panel opened, and updates the price and button state.
 * onCancel and onConfirm send FinishDecorationSelect with the view, the chosen id and this object.
 * Select show ids are 1-based: table index i is id i + 1, and price lookups use id - 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZDecorationSelectPanel : ZDecorationPanelBase 
{
	public GameObject furnitureGroup;
	public GameObject topTriangle;
	public GameObject bottomTriangle;
	public UnityEngine.UI.Button button;
	public GameObject coinIcon;
	public GameObject gemIcon;
	public UnityEngine.UI.Text price;
	public GameObject spendMoneyButtonGo;
	public GameObject cantSelectButtonGo;
	public GameObject ownedButtonGo;

	/// <summary>
	/// One slot per available select show id. A slot stays null when its numbered child is missing,
	/// which is why every loop skips nulls.
	/// </summary>
	private FurnitureNode[] _furnitureNodes;

	ZFurnitureGroupView _view;
	/// <summary>
	/// The variant currently previewed, as a 1-based select show id.
	/// </summary>
	int _currentSelectShowId;
	/// <summary>
	/// Beauty of the variant that was selected when updateFurnitureNodes last ran; it is the
	/// baseline for the beauty delta events.
	/// </summary>
	int _originBeautyValue;

	public class FurnitureNode
	{
		public GameObject normal;
		public GameObject higher;
		public GameObject choice;
		public GameObject icon;
		public GameObject preview;
		public UnityEngine.UI.Text owned;

		/// <summary>
		/// Taken from availableSelectShowIds at the same index as the child, and passed to
		/// selectFurniture when the node is clicked.
		/// </summary>
		public int selectShowId;

		public GameObject coinIcon;
		public GameObject gemIcon;
		public UnityEngine.UI.Text price;
        public UnityEngine.UI.Text beautyValue;
	}

    private void Awake()
	{
	}

    public void initialize(ZFurnitureGroupView view, bool firstSet)
    {
        _view = view;
        
        // Nodes and their click listeners are built only on the first call; later calls keep the
        // existing array and only refresh it.
        if(_furnitureNodes == null)
            initializeFurnitureNodes();
        
        updateFurnitureNodes();

		movable.transform.localScale = Vector3.one;
        InitPositionTopBottom(view, topTriangle, bottomTriangle);

		button.enabled = true;
		// Cleared here so a panel that was hidden and then reused accepts clicks again.
		_isClosing = false;
    }

	public void selectFurniture(ZTableFurniture.Entry furnitureEntry)
	{
		if(furnitureEntry == null)
			return;
        
		ZTableFurnitureGroup.Entry entry = _view.GetData().entry;
        
		// Maps a furniture table id to its 1-based position in the group's select show list. E.g.
		// a match at index 2 gives 3. An id not in the list, or a null entry, changes nothing.
		int selectId = -1;
		for(int i = 0; i < entry._SelectShowCount; ++i) {
			if(entry.GetSelectShowByIndex(i) == furnitureEntry.Id) {
				selectId = i + 1;
				break;
			}
        }
        
		if(selectId == -1)
			return;
        
		selectFurniture(selectId);
	}

    private void initializeFurnitureNodes()
    {
        ZFurnitureGroupData data = _view.GetData();
        ZTableFurnitureGroup.Entry entry = data.entry;
        List<int> selectIds = data.availableSelectShowIds;
        
        // Children are found by position name, so child "k" is paired with the k-th available id,
        // which need not be id k.
        _furnitureNodes = new FurnitureNode[selectIds.Count];

		for(int i = 0; i < _furnitureNodes.Length; ++i)
        {
            Transform childTransform = furnitureGroup.transform.Find((i + 1).ToString());
            
            if(childTransform == null)
            {
                Debug.LogFormat("can NOT find the furniture group gameobject {0}", i + 1);
                continue;
            }
            
            FurnitureNode node = new FurnitureNode();
            Transform normalTransform = childTransform.Find("normal_bg");
            node.normal = normalTransform == null ? null : normalTransform.gameObject;
            Transform higherTransform = childTransform.Find("higher_bg");
            node.higher = higherTransform == null ? null : higherTransform.gameObject;
            Transform chooseBgTransform = childTransform.Find("choose_bg");
            node.choice = chooseBgTransform == null ? null : chooseBgTransform.gameObject;
            Transform iconTransform = childTransform.Find("icon");
            node.icon = iconTransform == null ? null : iconTransform.gameObject;
            Transform ownedTransform = childTransform.Find("owned");
            node.owned = ownedTransform == null ? null : ownedTransform.GetComponent<UnityEngine.UI.Text>();
            node.selectShowId = selectIds[i];
            
            // The delegate captures this node, so each child's button passes its own select show
            // id.
            childTransform.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate(){ onClick(node.selectShowId); });
            
            _furnitureNodes[i] = node;

            Transform previewTransform = childTransform.Find("preview");
            node.preview = previewTransform == null ? null : previewTransform.gameObject;
            
            // Unlike the optional parts above, "coin and gem", its coin, gem and num children and
            // "beauty/Text" are used without null checks.
            GameObject coinAndGemGo = childTransform.Find("coin and gem").gameObject; // price tag under decorate icon
            node.coinIcon = coinAndGemGo.transform.Find("coin").gameObject;
            node.gemIcon = coinAndGemGo.transform.Find("gem").gameObject;
            node.price = coinAndGemGo.transform.Find("num").GetComponent<UnityEngine.UI.Text>();
            
            node.beautyValue = childTransform.transform.Find("beauty/Text").GetComponent<UnityEngine.UI.Text>();
            
            Transform transformBeauty = childTransform.transform.Find("beauty");
            UnityEngine.UI.Image[] inChildWithParentImages = childTransform.GetComponentsInChildren<UnityEngine.UI.Image>();

            // GetComponentsInChildren includes the child's own Image, so every image on and under
            // the node has raycasting turned off.
            foreach(var image in inChildWithParentImages)
            {
                image.raycastTarget = false;
            }
         }
    }

    private void onClick(int selectShowId)
    {
        selectFurniture(selectShowId);
    }
    
    private void selectFurniture(int selectShowId)
    {
        // Clicking the variant already shown does nothing: no sound, event or refresh.
        if(_currentSelectShowId == selectShowId)
            return ;

        _currentSelectShowId = selectShowId;
        // The view shows the new variant first, then the beauty delta is sent, then node
        // highlights and the bottom price are refreshed.
        UpdateFurnitureGroupView();
		UpdateBeautyValueDelta ();

        for(int i = 0; i < _furnitureNodes.Length; ++i)
        {
            if(_furnitureNodes[i] == null)
                continue;
            // choice is used without a null check, while preview is optional.
            _furnitureNodes[i].choice.SetActive(_furnitureNodes[i].selectShowId == selectShowId);
            if(_furnitureNodes[i].preview != null)
                _furnitureNodes[i].preview.SetActive(_furnitureNodes[i].selectShowId == selectShowId);
        }

        UpdatePrice();
        
		GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture_chose"));
	}

	public void onCancel()
	{
        if (_isClosing)
            return;
        // Cancel also reports the current preview id; this method does not hide the panel itself.
        GetEventComp().Send(GameEvents.FinishDecorationSelect.Create(false, _view, _currentSelectShowId, gameObject));
	}

	public void onConfirm()
	{
        if (_isClosing)
            return;
        // Ids without a decorated furniture entry cannot be confirmed, and nothing is sent.
        if (_view.GetData().getDecoratedFurnitureEntry(_currentSelectShowId) == null)
            return ;
        
        var isOwned = _view.GetData().hasOwnedSelectShowId(_currentSelectShowId);
        int priceType = _view.GetData().entry.GetShowPriceTypeByIndex(_currentSelectShowId - 1);
        // An owned variant can be confirmed even if its price type is 2; only unowned ones are
        // refused.
        if(!isOwned && priceType == 2)
        {
            ZEventManager.Instance.Send (GameEvents.PromptShowTip.Create (ZLocalizationManager.Instance.Translate ("TID_CODE_FURNITURE_LOCKED")));
            return;
        }
        GetEventComp().Send(GameEvents.FinishDecorationSelect.Create(true, _view, _currentSelectShowId, gameObject));
	}

	private void updateFurnitureNodes()
    {
        // Resets the preview to the data's saved selection, so any preview that was never
        // confirmed is dropped when the panel opens again.
        _currentSelectShowId = _view.GetData().selectShowId;

		InitializeOriginalBeautyValue ();

		foreach (FurnitureNode node in _furnitureNodes)
		{
			if(node == null)
				continue;
			ZTableFurniture.Entry ef = _view.GetData().getDecoratedFurnitureEntry(node.selectShowId);
			if(ef == null) {
				Debug.LogErrorFormat("Incorrect configuration of the furniture group (id: {0}), select show id: ({1}).", _view.GetData().entry.Id, node.selectShowId);
                continue;
            }

            // The normal and higher backgrounds mark the saved selection, while choice and preview
            // mark the current preview; right after the reset above they match.
            node.normal.SetActive(node.selectShowId != _view.GetData().selectShowId);
            node.higher.SetActive(node.selectShowId == _view.GetData().selectShowId);
            node.choice.SetActive(_currentSelectShowId == node.selectShowId);
            if(node.preview != null)
                node.preview.SetActive(_currentSelectShowId == node.selectShowId);
            node.icon.SetActive(true);
            SetIcon(node, ef);

            var isOwned = _view.GetData().hasOwnedSelectShowId(node.selectShowId);
            // Owned variants hide the price entirely and show the owned text on the owned label.
            if(isOwned) {
                node.coinIcon.SetActive(false);
                node.gemIcon.SetActive(false);
                node.price.gameObject.SetActive(false);
                node.owned.gameObject.SetActive(true);
                ZLocalizeLabel.SetText(node.owned, "TID_UI_OWNED");
            }
            else
            {
                ZTableFurnitureGroup.Entry furnitureGroupEntry = _view.GetData().entry;
			
                int priceType = furnitureGroupEntry.GetShowPriceTypeByIndex(node.selectShowId - 1);
                int priceNum = furnitureGroupEntry.GetShowPriceNumByIndex(node.selectShowId - 1);
                
                // A price shows only for coin or gem with a positive amount. E.g. type 0 with num
                // 0 shows the owned label with owned text; type 2 with num 50 shows the owned
                // label with the price description, if one is set.
                node.coinIcon.SetActive(priceType == 0 && priceNum > 0);
                node.gemIcon.SetActive(priceType == 1 && priceNum > 0);
                node.price.gameObject.SetActive((priceType == 0 || priceType == 1) && priceNum > 0);
                node.price.text = furnitureGroupEntry.GetShowPriceNumByIndex(node.selectShowId - 1).ToString();
                
                node.owned.gameObject.SetActive(priceType == 2 || priceNum == 0);
                if(priceNum == 0) 
                {
                    ZLocalizeLabel.SetText(node.owned, "TID_UI_OWNED");
                }
                else 
                {
                    string priceDesc = furnitureGroupEntry.GetShowPriceDescByIndex(node.selectShowId - 1);
                    if(!string.IsNullOrEmpty(priceDesc) && priceDesc != "_null")   
                        ZLocalizeLabel.SetText(node.owned, priceDesc);
                }
            }
            
			node.beautyValue.text = ef.Beauty.ToString ();
		}

		UpdateFurnitureGroupView ();
		UpdatePrice ();
	}

	private void SetIcon(FurnitureNode node, ZTableFurniture.Entry entry)
	{
		string strDecorateIconName = entry.Icon;
		
        UnityEngine.UI.Image image = node.icon.GetComponent<UnityEngine.UI.Image>();

        // Loads the sprite named by the entry's Icon synchronously through the resource manager.
        Sprite prefab = ZResourceManager.Instance.CreateSync<Sprite>(strDecorateIconName);

        image.sprite = prefab;
	}

	private void UpdateFurnitureGroupView()
	{
		// An id with no decorated entry leaves the view showing whatever it had before.
		ZTableFurniture.Entry ef = _view.GetData ().getDecoratedFurnitureEntry (_currentSelectShowId);
		if (ef != null) {
			_view.UpdateDecoratedFurniture (ef);
		}
	}

	private void InitializeOriginalBeautyValue()
	{
		ZTableFurniture.Entry ef = _view.GetData ().getDecoratedFurnitureEntry (_currentSelectShowId);
		if (ef == null) {
			_originBeautyValue = 0;
		} else {
			_originBeautyValue = ef.Beauty;
		}
	}

	private void UpdateBeautyValueDelta()
	{
		ZFurnitureGroupData data = _view.GetData ();
		ZTableFurniture.Entry ef = data.getDecoratedFurnitureEntry (_currentSelectShowId);
		// If the data's selection is invalid or the previewed variant is not owned, the event
		// carries current beauty minus the baseline, e.g. 25 - 10 = 15; a missing entry counts as
		// 0. Owned variants report 0.
		if(data.selectShowIdInvalid || !data.hasOwnedSelectShowId(_currentSelectShowId))
		{
			GetEventComp().Send(GameEvents.BeautyChangedDueToFurnitureGroupSelection.Create((ef == null ? 0 : ef.Beauty) - _originBeautyValue));
		}
		else
		{
			GetEventComp().Send(GameEvents.BeautyChangedDueToFurnitureGroupSelection.Create(0));
		}
	}

	private void UpdatePrice()
	{
		// An unknown id shows only the can't-select button.
		if (_view.GetData ().getDecoratedFurnitureEntry (_currentSelectShowId) == null) {
			coinIcon.SetActive(false);
			gemIcon.SetActive(false);
			price.gameObject.SetActive(false);
			ownedButtonGo.SetActive(false);
			spendMoneyButtonGo.SetActive(false);
			cantSelectButtonGo.SetActive(true);
			return;
		}

		// A free variant of coin or gem type counts as owned. A zero price with type 2 falls
		// through to the general rule below.
		if (_view.GetData ().entry.GetShowPriceNumByIndex (_currentSelectShowId - 1) == 0) {
			List<int> priceType = new List<int>();
			priceType.Add(0);
			priceType.Add(1);
			if (priceType.Contains(_view.GetData ().entry.GetShowPriceTypeByIndex (_currentSelectShowId - 1))) {
				coinIcon.SetActive(false);
				gemIcon.SetActive(false);
				price.gameObject.SetActive(false);
				ownedButtonGo.SetActive(true);
				spendMoneyButtonGo.SetActive(false);
				cantSelectButtonGo.SetActive(false);
				return;
			}
		}

		bool isOwned = _view.GetData ().hasOwnedSelectShowId (_currentSelectShowId);
		int showPriceType = _view.GetData ().entry.GetShowPriceTypeByIndex (_currentSelectShowId - 1);
		// General rule: the owned button if owned; otherwise the price and spend button for coin
		// or gem, or the can't-select button for type 2.
		coinIcon.SetActive(!isOwned && showPriceType == 0);
		gemIcon.SetActive(!isOwned && showPriceType == 1);
		price.gameObject.SetActive(!isOwned && (showPriceType == 0 || showPriceType == 1));
		price.text = _view.GetData ().entry.GetShowPriceNumByIndex (_currentSelectShowId - 1).ToString();
		ownedButtonGo.SetActive(isOwned);
		spendMoneyButtonGo.SetActive(!isOwned && (showPriceType == 0 || showPriceType == 1));
		cantSelectButtonGo.SetActive(!isOwned && showPriceType == 2);
	}
}
