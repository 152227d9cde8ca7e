/*
 * Payload-free event; its type is the entire message.
 */
namespace GameEvents
{
	public class UserProfileChosen : ZGameEventBase<UserProfileChosen>
	{
	}
}
