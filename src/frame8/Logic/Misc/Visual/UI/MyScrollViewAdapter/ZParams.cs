using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.MyScrollViewAdapter
{
    /// <summary>
	/// <para>This is where most of the magic should be happening - define all your list params (except the ones defined in the super <see cref="ScrollRectItemsAdapter.BaseParams"/> class)
    /// that you want to change in the Unity Editor when debugging</para> 
    /// <para>You could also make them runtime parameters, by setting them from another MonoBehaviour</para>
    /// </summary>
    [System.Serializable] // <-   Don't forget this attribute! Not serializing this params object means unity serializer will fail, discarding ALL your data !!
    public class ZParams : ScrollRectItemsAdapter.BaseParams
	{
		// We need a prefab to be instantiated every time we need a new cell
		// NOTE: If using MonoBehaviours to provide the views that are created, instead of using a prefab from which to instantiate them,
		// we can get rid of this (you'll also need to remove the references in the inspector, of course)
		public RectTransform prefab;
		/// <summary>
		/// Set in the Inspector, or at runtime from another MonoBehaviour as the summary above
		/// allows.
		/// </summary>
		public int NumberOfItems;
	}
}
