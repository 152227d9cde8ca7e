/*
 * Lets a scene component drive a recycled scrolling list with plain delegates instead of
 * subclassing the list adapter. ZScrollRectLoop.Init fills the shared ZParams, builds a
 * ZScrollRectAdapter, copies the four delegates onto it and sets the item count. The adapter then
 * calls back for each item's size, creation and filling. ScrollTo and GetItemViewsHolder use that
 * adapter without a null check, so Init has to come first; Refresh does nothing until then.
 */
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using UnityEngine;
using UnityEngine.UI;
using frame8.Logic.Misc.Visual.UI.MonoBehaviours;
using frame8.Logic.Misc.Visual.UI.MyScrollViewAdapter;

public class ZScrollRectAdapter : ScrollRectItemsAdapter8<ZParams, ZItemViewsHolder>
{
	public ZScrollRectLoop.OnCreateItem CreateItem;
	public ZScrollRectLoop.OnUpdateViewsHolder FillItem;
	public ZScrollRectLoop.GetItemHeight GetHeight;
	public ZScrollRectLoop.GetItemWidth GetWidth;
	#region ItemsAdapter implementation
	/// <summary>
	/// Without a height delegate, every item takes the prefab's rect height, which gives a uniform
	/// list.
	/// </summary>
	protected override float GetItemHeight(int index)
	{
		if (GetHeight != null)
		{
			return GetHeight(index);
		}
		return _Params.prefab.rect.height;
	}
	protected override float GetItemWidth(int index)
	{
		if (GetWidth != null)
		{
			return GetWidth(index);
		}
		return _Params.prefab.rect.width;
	}
	/// <summary>
	/// The default path builds a holder from the shared prefab and calls Init on it. A custom
	/// factory's result is returned as is, without that Init call.
	/// </summary>
	protected override ZItemViewsHolder CreateViewsHolder(int itemIndex)
	{
		ZItemViewsHolder instance;
		if (CreateItem != null)
		{
			instance = CreateItem(itemIndex);
		}
		else
		{
			instance = new ZItemViewsHolder();
			instance.Init(_Params.prefab, itemIndex, true, true);
		}
		return instance;
	}
	protected override void UpdateViewsHolder(ZItemViewsHolder newOrRecycled)
	{
		if (FillItem != null)
		{
			FillItem(newOrRecycled);
		}
	}
	#endregion
}
public class ZScrollRectLoop : MonoBehaviour
{
	public delegate ZItemViewsHolder OnCreateItem(int index);
	public delegate void OnUpdateViewsHolder(ZItemViewsHolder item);
	public delegate float GetItemHeight(int index);
	public delegate float GetItemWidth(int index);

	public ZParams adapterParams;
	private ZScrollRectAdapter adapter;

	public void Init(int count, RectTransform prefab, OnCreateItem createItem, OnUpdateViewsHolder fillItem, GetItemHeight getHeight = null, GetItemWidth getWidth = null)
	{
		// Brings the canvas layout up to date before the adapter is initialised.
		Canvas.ForceUpdateCanvases();
		adapterParams.NumberOfItems = count;
		if (prefab != null)
		{
			adapterParams.prefab = prefab;
		}
		else
		{
			// Only logs an error. Setup continues with whatever prefab the parameters already
			// held.
			Debug.LogError("must have a prefab");
		}
		adapter = new ZScrollRectAdapter();
		adapter.CreateItem = createItem;
		adapter.FillItem = fillItem;
		adapter.GetHeight = getHeight;
		adapter.GetWidth = getWidth;
		adapter.Init(adapterParams);
		adapter.ChangeItemCountTo(adapterParams.NumberOfItems);
	}

	public ZItemViewsHolder GetItemViewsHolder(int index)
	{
		return adapter.GetItemViewsHolderIfVisible(index);
	}

	public void Refresh(int count)
	{
		if (adapter != null)
		{
			adapterParams.NumberOfItems = count;
			adapter.ChangeItemCountTo(count);
		}
	}

	public void ScrollTo(int index, bool immediately)
	{
		if (immediately)
		{
			adapter.ScrollTo(index, 0.5f, 0.5f);
		}
		else
		{
			adapter.SmoothScrollTo(index, 1, 0.5f, 0.5f);
		}
	}

	/// <summary>
	/// Deactivates every child under the content transform. Does nothing if the parameters or the
	/// content are null.
	/// </summary>
	public void SetContentDirty()
	{
		if (adapterParams != null && adapterParams.content != null)
		{
			for (int i = 0; i < adapterParams.content.childCount; ++i)
			{
				adapterParams.content.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	void OnDestroy()
	{
		if (adapter != null)
		{
			adapter.Dispose();
		}
	}
}
