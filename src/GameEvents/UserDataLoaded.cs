/*
 * Event type with no fields; only its type matters.
 */
namespace GameEvents
{
	public class UserDataLoaded : ZGameEventBase<UserDataLoaded>
	{
	}
}
