/*
 * Event carrying a ZUserVersionMap merge result choice and an isConflict flag; Create sets
 * isConflict to false when the caller leaves it out.
 */
namespace GameEvents
{
	public class UserLoadRemote : ZGameEventBase<UserLoadRemote>
	{
	    public ZUserVersionMap.RecordMergeResult userChoice;
	    public bool isConflict;
	    public static UserLoadRemote Create(ZUserVersionMap.RecordMergeResult userChoice, bool isConflict = false)
        {
            var evt             = UserLoadRemote.Create();
            evt.userChoice      = userChoice;
            evt.isConflict      = isConflict;
            return evt;
        }
	}
}
