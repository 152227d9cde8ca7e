/*
 * Serializable level target kinds, numbered from NONE at 0 through STATUE at 19.
 */
namespace TaldaVel
{
	[System.Serializable]
	public enum ZLvTarget
	{
		NONE,
		NORMAL_A,
		NORMAL_B,
		NORMAL_C,
		NORMAL_D,
		NORMAL_E,
		NORMAL_F,
		SAND,
		JAM,
		COLLECTION,
		BALLOON,
		COIN,
		BREAD,
		TIRE,
		DIAMOND,
		BULB,
		DISH,
		PLANT,
		TOWEL,
		STATUE,
	}
}
