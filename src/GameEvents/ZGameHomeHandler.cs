/*
 * Defines event payload classes for home-screen room hints, room unlocks, entering rooms, main
 * dialog state and friend updates. Each event with data has a static Create that gets an instance
 * from the base class's parameterless Create, sets its one field, and returns it.
 */
namespace GameEvents
{
	public class ZGH_NewRoomHintChanged : ZGameEventBase<ZGH_NewRoomHintChanged>
	{
		public ZGameHomeLogic.NewRoomHint newRoomHint;


		public static ZGH_NewRoomHintChanged Create(ZGameHomeLogic.NewRoomHint newRoomHint)
		{
			// Gets the instance from the inherited parameterless Create of ZGameEventBase; the
			// payload is assigned only after that call returns.
			var e = Create();
			e.newRoomHint = newRoomHint;

			return e;
		}
	}

	public class ZGH_UnlockANewRoom : ZGameEventBase<ZGH_UnlockANewRoom>
	{
		public int roomId;


		public static ZGH_UnlockANewRoom Create(int roomId)
		{
			var e = Create();
			e.roomId = roomId;

			return e;
		}
	}


	public class ZGH_TryClearNewRoomHintWhenEnterRoom : ZGameEventBase<ZGH_TryClearNewRoomHintWhenEnterRoom>
	{
		public int roomId;


		public static ZGH_TryClearNewRoomHintWhenEnterRoom Create(int roomId)
		{
			var e = Create();
			e.roomId = roomId;

			return e;
		}
	}

	/// <summary>
	/// Carries no fields; the event's type alone is the signal.
	/// </summary>
	public class ZGH_MainDialogDestroyed : ZGameEventBase<ZGH_MainDialogDestroyed>
	{

	}

	public class ZGH_ProtectMainDialogFromInterrupting : ZGameEventBase<ZGH_ProtectMainDialogFromInterrupting>
	{
		public bool protecting;


		public static ZGH_ProtectMainDialogFromInterrupting Create(bool protecting)
		{
			var e = Create();
			e.protecting = protecting;

			return e;
		}
	}
}

namespace GameEvents
{
	/// <summary>
	/// Same pattern, carrying one friend's info.
	/// </summary>
	public class ZGS_UpdateSerializedFriends : ZGameEventBase<ZGS_UpdateSerializedFriends>
	{
		public ZSocial.FriendInfo friendInfo;


		public static ZGS_UpdateSerializedFriends Create(ZSocial.FriendInfo friendInfo)
		{
			var e = Create();
			e.friendInfo = friendInfo;

			return e;
		}
	}
}
