/*
 * Defines the erase end outcomes, and a listener that is told when erasing ends or when input is
 * awaited.
 */
namespace TaldaVel
{
	public enum EraseEndType
	{
		BONUS_TIME,
		SUCCESS,
		FAILED
	}

	public interface IEraseFlowListener
	{
		void EraseEnd(EraseEndType type);
		void WaitForInput();
	}
}
