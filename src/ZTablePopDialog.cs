using System.Collections.Generic;

// ZPopDialogLogic imports this namespace; the pop dialog table itself stays in the global
// namespace beside the other tables.
namespace ZTable
{
}

/// <summary>
/// Holds the pop dialog table: for each ZPopDialogLogic.PopCondition, the dialogs (PopEvent) that
/// may pop, in Order. Condition and Event are stored as the enum names (or numbers); a name that is
/// not in the enum stops the load. Eat is 0 (no eat), 1 (eat: stops the chain) or 2 (be eaten:
/// skipped once an earlier dialog popped).
/// </summary>
[System.Serializable]
public class ZTablePopDialog : ZTableBase<ZTablePopDialog.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_ORDER = "order";
	public static readonly string KEY_CONDITION = "condition";
	public static readonly string KEY_EVENT = "event";
	public static readonly string KEY_EAT = "eat";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public int Order { get { return _Order; } }
		public ZPopDialogLogic.PopCondition Condition { get { return _Condition; } }
		public ZPopDialogLogic.PopEvent Event { get { return _Event; } }
		public int Eat { get { return _Eat; } }

		public override int Key { get { return _Id; } }

		private int _Id;
		private int _Order;
		private ZPopDialogLogic.PopCondition _Condition;
		private ZPopDialogLogic.PopEvent _Event;
		private int _Eat;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetField(ref _Order, KEY_ORDER, null);
			_Condition = ZTableEnumColumn.Read<ZPopDialogLogic.PopCondition>(obj, KEY_CONDITION);
			_Event = ZTableEnumColumn.Read<ZPopDialogLogic.PopEvent>(obj, KEY_EVENT);
			obj.GetField(ref _Eat, KEY_EAT, null);
		}
	}

	protected override string TableFile { get { return "pop_dialog"; } }
}
