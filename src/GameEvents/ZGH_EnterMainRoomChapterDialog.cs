/*
 * Event carrying the integer roomId whose chapter dialog should open, set by Create.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGH_EnterMainRoomChapterDialog : ZGameEventBase<ZGH_EnterMainRoomChapterDialog>
	{
		public int roomId;

	    public static ZGH_EnterMainRoomChapterDialog Create(int roomId) {
	        var evt = ZGH_EnterMainRoomChapterDialog.Create();
	        evt.roomId = roomId;
	        return evt;
	    }
	}
}
