using UnityEngine;

namespace TaldaVel
{
	/// <summary>
	/// Stored as ushort; MOVE is 0, so an unset mode means a move limit.
	/// </summary>
	[System.Serializable]
	public enum ZMapMode : ushort
	{
		/// <summary> Move limit </summary>
		MOVE,
		/// <summary> Time limit </summary>
		TIME,
	}
}
