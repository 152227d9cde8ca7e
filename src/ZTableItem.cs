using System.Collections.Generic;

/// <summary>
/// Holds the item table. Type is the lower-case name of a ZUserData.ItemType value (e.g. "coin",
/// "unlimited_energy", "furniture_group"); TypeParam is the booster, furniture or group id it
/// stands for, as text.
/// </summary>
[System.Serializable]
public class ZTableItem : ZTableBase<ZTableItem.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_TYPE = "type";
	public static readonly string KEY_TYPE_PARAM = "type_param";
	public static readonly string KEY_TITLE = "title";
	public static readonly string KEY_ICON = "icon";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public string Type { get { return _Type; } }
		public string TypeParam { get { return _TypeParam; } }
		public string Title { get { return _Title; } }
		public string Icon { get { return _Icon; } }

		public override int Key { get { return _Id; } }

		private int _Id;
		private string _Type = string.Empty;
		private string _TypeParam = string.Empty;
		private string _Title = string.Empty;
		private string _Icon = string.Empty;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetFieldUnescape(ref _Type, KEY_TYPE, string.Empty);
			obj.GetFieldUnescape(ref _TypeParam, KEY_TYPE_PARAM, string.Empty);
			obj.GetFieldUnescape(ref _Title, KEY_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _Icon, KEY_ICON, string.Empty);
		}
	}

	protected override string TableFile { get { return "item"; } }
}
