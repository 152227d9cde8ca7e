using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;

/// <summary>
/// Views holder of ZScrollRectLoop's items: the root copied from the prefab and the item index;
/// the fill callback finds the item's own views under root.
/// </summary>
public class ZItemViewsHolder : BaseItemViewsHolder
{
}
