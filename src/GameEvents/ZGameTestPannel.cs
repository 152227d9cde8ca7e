/*
 * Declares internal event types with no fields, whose type alone signals photo dialog, FTUE flag
 * and photo-mode exit actions.
 */
namespace GameEvents
{
	internal class ZGTP_ShowMainRoomPhotoDialog : ZGameEventBase<ZGTP_ShowMainRoomPhotoDialog>
	{
	}

	internal class ZGTP_CloseRoomPhotoDialog : ZGameEventBase<ZGTP_CloseRoomPhotoDialog>
	{
	}

	internal class ZGTP_ShowFtueWhenFirstEnterPhotoMode : ZGameEventBase<ZGTP_ShowFtueWhenFirstEnterPhotoMode>
	{
	}

	internal class ZGTP_ClearFtueShowFlag : ZGameEventBase<ZGTP_ClearFtueShowFlag>
	{
	}

    internal class ZGTP_ExitPhotoMode : ZGameEventBase<ZGTP_ExitPhotoMode>
    {
    }
}
