namespace GameEvents
{
	/// <summary>
	/// Moves or time are about to be added to the level (a continue was bought).
	/// </summary>
	public class AddMoveOrTime : ZGameEventBase<AddMoveOrTime>
	{
	}
}
