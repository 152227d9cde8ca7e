/*
 * Serializable target UI slot; displayNum is still serialized but is hidden in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TaldaVel
{
	[System.Serializable]
	public struct M3Target
	{
		public GameObject root;
		public Image icon;
		public Text num;
		[HideInInspector]
		public int displayNum;
		public GameObject reach;
	}

}
