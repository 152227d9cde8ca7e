/*
 * Board enums for cell shapes, the reasons a pattern check runs, and packed directions.
 */
namespace TaldaVel
{
	[System.Serializable]
	public enum ZCellShape : uint
	{
		CENTER = 0,
		WEST = 1,
		SOUTH = 2,
		COUNT,
	}

	public enum ZCheckPatternReason
	{
		INIT,
		SWAP,
		DROP,
		INIT_DROP,
		STABLIZE
	}

	/// <summary>
	/// ZDirection keeps horizontal bits in the low nibble and vertical bits in the high nibble, so
	/// LEFT_TOP is 0x11, which is TOP | LEFT.
	/// </summary>
	[System.Serializable]
	public enum ZDirection : byte
	{
		NONE,
		LEFT,
		RIGHT,
		TOP       = 0x10,
		BOTTOM    = 0x20,
		LEFT_TOP  = 0x11,
		RIGHT_TOP = 0x12,
		LEFT_BOTTOM  = 0x21,
		RIGHT_BOTTOM = 0x22,

	}
}
