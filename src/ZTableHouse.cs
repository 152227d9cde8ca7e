using System.Collections.Generic;

/// <summary>
/// Holds the house table; a house lists its rooms in room_1 to room_20, ended by the first id of 0.
/// </summary>
[System.Serializable]
public class ZTableHouse : ZTableBase<ZTableHouse.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_ORDER = "order";
	public static readonly string KEY_TITLE = "title";
	public static readonly string KEY_DESC = "desc";
	public static readonly string KEY_LOCKED_DESC = "locked_desc";
	public static readonly string KEY_AVATAR = "avatar";
	/// <summary>
	/// The room columns room_1 to room_20, in index order.
	/// </summary>
	public static readonly string[] KEY_ROOM = MakeKeys("room_", 20);

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public int Order { get { return _Order; } }
		public string Title { get { return _Title; } }
		public string Desc { get { return _Desc; } }
		public string LockedDesc { get { return _LockedDesc; } }
		public string Avatar { get { return _Avatar; } }
		public readonly int _RoomCount = 20;
		/// <summary>
		/// Index 0 is the room_1 column; a missing column or an index out of range gives 0.
		/// </summary>
		public int GetRoomByIndex(int idx) { if (idx >= 0 && idx < _RoomCount) { return _Room[idx]; } return 0; }

		public override int Key { get { return _Id; } }

		private int _Id;
		private int _Order;
		private string _Title = string.Empty;
		private string _Desc = string.Empty;
		private string _LockedDesc = string.Empty;
		private string _Avatar = string.Empty;
		private int[] _Room = new int[20];

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetField(ref _Order, KEY_ORDER, null);
			obj.GetFieldUnescape(ref _Title, KEY_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _Desc, KEY_DESC, string.Empty);
			obj.GetFieldUnescape(ref _LockedDesc, KEY_LOCKED_DESC, string.Empty);
			obj.GetFieldUnescape(ref _Avatar, KEY_AVATAR, string.Empty);
			for (int i = 0; i < _RoomCount; ++i)
			{
				obj.GetField(ref _Room[i], KEY_ROOM[i], null);
			}
		}
	}

	protected override string TableFile { get { return "house"; } }
}
