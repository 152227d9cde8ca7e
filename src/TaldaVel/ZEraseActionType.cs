/*
 * Bit flags for erase actions; ALL combines the four bits into the value 15.
 */
namespace TaldaVel
{
	public enum ZEraseActionType : uint
	{
		NONE	= 0,
		DRAG    = 1 << 0,
		TAP     = 1 << 1,
		DOUBLE_TAP  = 1 << 2,
		SLIDE   = 1 << 3,
		ALL      = 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3,
	}
}
