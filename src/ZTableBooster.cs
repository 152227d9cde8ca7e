/// <summary>
/// Holds the booster table, keyed by the booster's id. Ids starting with "pre_" are chosen before
/// a level, ids starting with "in_" are used during it.
/// </summary>
[System.Serializable]
public class ZTableBooster : ZTableBase<ZTableBooster.Entry, string>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_ORDER = "order";
	public static readonly string KEY_UNLOCK_LEVEL = "unlock_level";
	public static readonly string KEY_UNLOCK_NUM = "unlock_num";
	public static readonly string KEY_BUY_NUM = "buy_num";
	public static readonly string KEY_BUY_PRICE = "buy_price";
	public static readonly string KEY_BUY_PRICE_S = "buy_price_s";
	public static readonly string KEY_TITLE = "title";
	public static readonly string KEY_DESC = "desc";
	public static readonly string KEY_USE_DESC = "use_desc";
	public static readonly string KEY_RESOURCE = "resource";
	public static readonly string KEY_RESOURCE_PCK = "resource_pck";

	public class Entry : ZTableRow<string>
	{
		public string Id{get{return _Id ;}}
		/// <summary>
		/// Position among the in-game booster buttons, ascending.
		/// </summary>
		public int Order{get{return _Order ;}}
		/// <summary>
		/// Player level at which the booster unlocks, and how many are given then.
		/// </summary>
		public int UnlockLevel{get{return _UnlockLevel ;}}
		public int UnlockNum{get{return _UnlockNum ;}}
		/// <summary>
		/// Pack size and its gem price, and the gem price of a single one.
		/// </summary>
		public int BuyNum{get{return _BuyNum ;}}
		public int BuyPrice{get{return _BuyPrice ;}}
		public int BuyPriceS{get{return _BuyPriceS ;}}
		/// <summary>
		/// Localization keys.
		/// </summary>
		public string Title{get{return _Title ;}}
		public string Desc{get{return _Desc ;}}
		public string UseDesc{get{return _UseDesc ;}}
		/// <summary>
		/// Sprite paths of the single booster and of the pack.
		/// </summary>
		public string Resource{get{return _Resource ;}}
		public string ResourcePck{get{return _ResourcePck ;}}

		public override string Key{get{return _Id ;}}

		private string _Id;
		private int _Order;
		private int _UnlockLevel;
		private int _UnlockNum;
		private int _BuyNum;
		private int _BuyPrice;
		private int _BuyPriceS;
		private string _Title;
		private string _Desc;
		private string _UseDesc;
		private string _Resource;
		private string _ResourcePck;

		public override void Load(JSONObject obj)
		{
			obj.GetFieldUnescape(ref _Id, ZTableBooster.KEY_ID, string.Empty);
			obj.GetField(ref _Order, ZTableBooster.KEY_ORDER, null);
			obj.GetField(ref _UnlockLevel, ZTableBooster.KEY_UNLOCK_LEVEL, null);
			obj.GetField(ref _UnlockNum, ZTableBooster.KEY_UNLOCK_NUM, null);
			obj.GetField(ref _BuyNum, ZTableBooster.KEY_BUY_NUM, null);
			obj.GetField(ref _BuyPrice, ZTableBooster.KEY_BUY_PRICE, null);
			obj.GetField(ref _BuyPriceS, ZTableBooster.KEY_BUY_PRICE_S, null);
			obj.GetFieldUnescape(ref _Title, ZTableBooster.KEY_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _Desc, ZTableBooster.KEY_DESC, string.Empty);
			obj.GetFieldUnescape(ref _UseDesc, ZTableBooster.KEY_USE_DESC, string.Empty);
			obj.GetFieldUnescape(ref _Resource, ZTableBooster.KEY_RESOURCE, string.Empty);
			obj.GetFieldUnescape(ref _ResourcePck, ZTableBooster.KEY_RESOURCE_PCK, string.Empty);
		}
	}

	protected override string TableFile { get { return "booster"; } }
}
