using UnityEngine;
using TaldaVel;

namespace TaldaVelEditor
{
	/// <summary>
	/// Map에서 타일 검색시 Editor_Element_Group 를 이용하여 검색하도록 합니다.
	/// </summary>
	public enum Editor_Element_Group
	{
		Cell,
		Normal,
		Booster,
		EnergyBomb,
		Collection,
		Stone,
		Bulb,
		Hanoi,
		Other
	}

	/// <summary>
	/// Map에서 타일 검색시 Editor_Layer 를 이용하여 검색하도록 합니다.
	/// </summary>
	public enum Editor_Layer
	{
		/// <summary>
		/// These values do not match ZElementLayer: Object is 0 here, while OBJECT is 5 there.
		/// </summary>
		Object,
		Sand,
		Cirrus,
		Jelly,
		Ice,
		Wood,
		WormHole,
		ItemBooster,
		CellWeight,
		Other
	}
}
