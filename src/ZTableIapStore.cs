/*
 * Loads a JSON array of in-app store product rows into typed entries, then finds them by numeric
 * id or by a store product identifier. LoadTable parses the text through LoadFromStr and requires
 * an array. It builds one Entry per element with Entry.Load and registers it in both an ordered
 * list and an id dictionary. Each Entry holds every column three ways: raw text by column name for
 * GetValue, raw text by _ID position in strCol, and a typed field behind a read-only property.
 * Lookups find nothing until LoadTable has run, and each call replaces the previous rows.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class ZTableIapStore : ZTableInterface
{
	/// <summary>
	/// Name returned by GetInstanceFile; LoadTable itself takes already-read text, not this name.
	/// </summary>
	private const string TAB_FILE_DATA = "iap_store";
		    
	/// <summary>
	/// Each KEY_ constant is used as the JSON field name read in Entry.Load and as the key into
	/// each entry's strDic for GetValue. The booster columns also pass it out as the id in
	/// ForAllBoosters, so renaming one changes every use.
	/// </summary>
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NAME = "name";
	public static readonly string KEY_TYPE = "type";
	// 排序
	public static readonly string KEY_ORDER = "order";
	// 默认显示顺序
	public static readonly string KEY_DEFAULT_SHOW = "default_show";
	// 取消默认推送之后的显示
	public static readonly string KEY_IS_SHOW = "is_show";
	// 是否支持独立恢复
	public static readonly string KEY_RESTORE = "restore";
	public static readonly string KEY_TITLE = "title";
	public static readonly string KEY_DESCRIPTION = "description";
	public static readonly string KEY_ICON_RES = "icon_res";
	// 商品标签显示类型　0表示无标记　1表示BEST VALUE　2表示HOT酷　3表示ON SALE
	public static readonly string KEY_MARK_TYPE = "mark_type";
	// 本物品购买之后几倍奖励有效
	public static readonly string KEY_FIRST_DOUBLE = "first_double";
	// 额外赠送按照现金金额的百分比
	public static readonly string KEY_EXTRA_PERCENT = "extra_percent";
	// 可以购买几次　0不限制 1表示只能购买首次 2可以周期购买　在限制时间后购买 3表示所有日期之内每天可以购买一次 
	public static readonly string KEY_BUY_LIMIT_TYPE = "buy_limit_type";
	// 在buy_limit_type==2的时候填写时间间隔
	public static readonly string KEY_LIMITD_TIME = "limitd_time";
	// 商品价格　单位是美元
	public static readonly string KEY_PURCHASE_DOLLAR = "purchase_dollar";
	// 赠送钻石
	public static readonly string KEY_GEM_NUM = "gem_num";
	// 购买玩家之后几小时体力无限时间
	public static readonly string KEY_UNLIMITED_ENERGY = "unlimited_energy";
	// 购买之后关卡开始前预先的免费双倍爆炸次数
	public static readonly string KEY_PRE_DOUBLE_BOMB = "pre_double_bomb";
	// 购买之后关卡开始前预先的免费横竖条消除次数
	public static readonly string KEY_PRE_LINE_ERASE = "pre_line_erase";
	// 购买之后关卡开始前预先的免费颜色消除炸弹次数
	public static readonly string KEY_PRE_COLOR_ERASE = "pre_color_erase";
	// 游戏中免费发放爆竹炸弹的次数
	public static readonly string KEY_IN_ONE_ERASE = "in_one_erase";
	// 游戏中免费发放直线炸弹的次数
	public static readonly string KEY_IN_LINE_ERASE = "in_line_erase";
	// 游戏中免费发送土气炸弹的次数
	public static readonly string KEY_IN_BOMB_SET = "in_bomb_set";
	// 游戏中免费发送颜色消除器的赠送次数
	public static readonly string KEY_IN_SHUFFLE = "in_shuffle";
	// 游戏中购买本礼物之后剩余的体力上限时间变成小时后开始恢复
	public static readonly string KEY_FILL_ENERGY = "fill_energy";
	// 购买本商品之后那些商品可以直接转换成去除广告的商品
	public static readonly string KEY_REMOVE_ADS_ORDER_1 = "remove_ads_order_1";
	public static readonly string KEY_REMOVE_ADS_ORDER_2 = "remove_ads_order_2";
	// ios商店ＩＤ
	public static readonly string KEY_PRODUCT_IDENTIFIER_IOS = "product_identifier_ios";
	// 安卓商店ID
	public static readonly string KEY_PRODUCT_IDENTIFIER_ANDROID = "product_identifier_android";
	// Facebook ID
	public static readonly string KEY_PRODUCT_IDENTIFIER_FACEBOOK = "product_identifier_facebook";
	/// <summary>
	/// Column positions used to index Entry.strCol, following the KEY_ column order from 0 for id
	/// to 30 for product_identifier_facebook.
	/// </summary>
	public enum _ID
	{
		/// <summary>
		/// -1 lies outside strCol's 0..30 index range.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_NAME = 1,
		ID_TYPE = 2,
		ID_ORDER = 3,
		ID_DEFAULT_SHOW = 4,
		ID_IS_SHOW = 5,
		ID_RESTORE = 6,
		ID_TITLE = 7,
		ID_DESCRIPTION = 8,
		ID_ICON_RES = 9,
		ID_MARK_TYPE = 10,
		ID_FIRST_DOUBLE = 11,
		ID_EXTRA_PERCENT = 12,
		ID_BUY_LIMIT_TYPE = 13,
		ID_LIMITD_TIME = 14,
		ID_PURCHASE_DOLLAR = 15,
		ID_GEM_NUM = 16,
		ID_UNLIMITED_ENERGY = 17,
		ID_PRE_DOUBLE_BOMB = 18,
		ID_PRE_LINE_ERASE = 19,
		ID_PRE_COLOR_ERASE = 20,
		ID_IN_ONE_ERASE = 21,
		ID_IN_LINE_ERASE = 22,
		ID_IN_BOMB_SET = 23,
		ID_IN_SHUFFLE = 24,
		ID_FILL_ENERGY = 25,
		ID_REMOVE_ADS_ORDER_1 = 26,
		ID_REMOVE_ADS_ORDER_2 = 27,
		ID_PRODUCT_IDENTIFIER_IOS = 28,
		ID_PRODUCT_IDENTIFIER_ANDROID = 29,
		ID_PRODUCT_IDENTIFIER_FACEBOOK = 30,
		/// <summary>
		/// A count, not a column: Entry.Load sizes strCol with it, so a new column needs a new
		/// value before it and MAX_RECORD raised by one.
		/// </summary>
		MAX_RECORD = 31,
	};
    /// <summary>
    /// One product row, filled only by Load; before Load runs, strCol is null and GetValue has no
    /// dictionary to read.
    /// </summary>
    public class Entry
	{
        /// <summary>
        /// Raw column text indexed by (int)_ID, length MAX_RECORD; it is public, so callers can
        /// read or overwrite any slot.
        /// </summary>
        public string[] strCol;	
		
        /// <summary>
        /// Raw column text keyed by KEY_ name; Load creates a new dictionary on each call, so a
        /// second Load discards the first set of values.
        /// </summary>
        private Dictionary<string, string> strDic = null;
				
		/// <summary>
		/// Must equal the length of _RemoveAdsOrder, since GetRemoveAdsOrderByIndex bounds its
		/// index with this count.
		/// </summary>
		public readonly int _RemoveAdsOrderCount = 2;
		/// <summary>
		/// Slot 0 holds remove_ads_order_1 and slot 1 holds remove_ads_order_2; these two columns
		/// have no fields or properties of their own.
		/// </summary>
		private int[] _RemoveAdsOrder = new int[2];
				    
		/// <summary>
		/// Typed column values, set only by Load and exposed through the read-only properties
		/// below.
		/// </summary>
		private int _Id; 		
		private string _Name; 		
		private string _Type; 		
		private int _Order; 		
		private int _DefaultShow; 		
		private int _IsShow; 		
		private int _Restore; 		
		private string _Title; 		
		private string _Description; 		
		private string _IconRes; 		
		private int _MarkType; 		
		private int _FirstDouble; 		
		private int _ExtraPercent; 		
		private int _BuyLimitType; 		
		private int _LimitdTime; 		
		/// <summary>
		/// The only float column; every other numeric column is an int.
		/// </summary>
		private float _PurchaseDollar; 		
		private int _GemNum; 		
		private int _UnlimitedEnergy; 		
		private int _PreDoubleBomb; 		
		private int _PreLineErase; 		
		private int _PreColorErase; 		
		private int _InOneErase; 		
		private int _InLineErase; 		
		private int _InBombSet; 		
		private int _InShuffle; 		
		private int _FillEnergy; 		
		private string _ProductIdentifierIos; 		
		private string _ProductIdentifierAndroid; 		
		private string _ProductIdentifierFacebook; 		
        public int Id
        {
            get { return _Id; }
        }		
        public string Name
        {
            get { return _Name; }
        }		
        public string Type
        {
            get { return _Type; }
        }		
        public int Order
        {
            get { return _Order; }
        }		
        public int DefaultShow
        {
            get { return _DefaultShow; }
        }		
        public int IsShow
        {
            get { return _IsShow; }
        }		
        public int Restore
        {
            get { return _Restore; }
        }		
        public string Title
        {
            get { return _Title; }
        }		
        public string Description
        {
            get { return _Description; }
        }		
        public string IconRes
        {
            get { return _IconRes; }
        }		
        public int MarkType
        {
            get { return _MarkType; }
        }		
        public int FirstDouble
        {
            get { return _FirstDouble; }
        }		
        public int ExtraPercent
        {
            get { return _ExtraPercent; }
        }		
        public int BuyLimitType
        {
            get { return _BuyLimitType; }
        }		
        public int LimitdTime
        {
            get { return _LimitdTime; }
        }		
        public float PurchaseDollar
        {
            get { return _PurchaseDollar; }
        }		
        public int GemNum
        {
            get { return _GemNum; }
        }		
        public int UnlimitedEnergy
        {
            get { return _UnlimitedEnergy; }
        }		
        public int PreDoubleBomb
        {
            get { return _PreDoubleBomb; }
        }		
        public int PreLineErase
        {
            get { return _PreLineErase; }
        }		
        public int PreColorErase
        {
            get { return _PreColorErase; }
        }		
        public int InOneErase
        {
            get { return _InOneErase; }
        }		
        public int InLineErase
        {
            get { return _InLineErase; }
        }		
        public int InBombSet
        {
            get { return _InBombSet; }
        }		
        public int InShuffle
        {
            get { return _InShuffle; }
        }		
        public int FillEnergy
        {
            get { return _FillEnergy; }
        }		
        public int GetRemoveAdsOrderByIndex(int idx)
        {
            // Example: idx 0 gives remove_ads_order_1, idx 1 gives remove_ads_order_2, and idx 2
            // or -1 gives -1 instead of throwing.
            if (idx>=0 && idx < _RemoveAdsOrderCount)
                return _RemoveAdsOrder[idx];
            return -1;
        }		
        public string ProductIdentifierIos
        {
            get { return _ProductIdentifierIos; }
        }		
        public string ProductIdentifierAndroid
        {
            get { return _ProductIdentifierAndroid; }
        }		
        public string ProductIdentifierFacebook
        {
            get { return _ProductIdentifierFacebook; }
        }

        /// <summary>
        /// The product id of the store this build sells through: the iOS id on an iPhone, the
        /// Android id everywhere else.
        /// </summary>
        public string GetPlatformIdentifier()
        {
            // The platform is checked on every call, so in the editor or any non-iPhone player the
            // Android id comes back; the Facebook id is never returned here.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                return ProductIdentifierIos;
            }
            return ProductIdentifierAndroid;
        }

        /// <summary>
        /// Calls action once per booster column, in column order, with the booster id (the column
        /// name, e.g. "pre_double_bomb") and the count the product gives, 0 included.
        /// </summary>
        public void ForAllBoosters(Action<string, int> action)
        {
            if (action == null)
            {
                return;
            }
            // Only these seven columns are reported; gem_num, unlimited_energy and fill_energy are
            // left out and must be read through their own properties.
            action(ZTableIapStore.KEY_PRE_DOUBLE_BOMB, _PreDoubleBomb);
            action(ZTableIapStore.KEY_PRE_LINE_ERASE, _PreLineErase);
            action(ZTableIapStore.KEY_PRE_COLOR_ERASE, _PreColorErase);
            action(ZTableIapStore.KEY_IN_ONE_ERASE, _InOneErase);
            action(ZTableIapStore.KEY_IN_LINE_ERASE, _InLineErase);
            action(ZTableIapStore.KEY_IN_BOMB_SET, _InBombSet);
            action(ZTableIapStore.KEY_IN_SHUFFLE, _InShuffle);
        }
        		
        public void Load(JSONObject obj)
        {
            // Pre-filling every slot with string.Empty keeps strCol free of the null references a
            // new string array starts with.
            strCol = new string[(int)_ID.MAX_RECORD];
            for (int i = 0; i < strCol.Length; i++)
            {
                strCol[i] = string.Empty;
            }
            strDic = new Dictionary<string, string>();
            
            // Each column below follows the same steps. It resets tempValue, reads the text into
            // it and adds it to strDic, then reads it again into its strCol slot. Finally it reads
            // the typed field with GetField for numbers or GetFieldUnescape for text. A new column
            // needs all of these steps plus a KEY_ constant and an _ID value.
            string tempValue = string.Empty;
			
			// id
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_ID, string.Empty);
			// Dictionary.Add throws on a repeated key. The keys are distinct constants and strDic
			// is new per Load, so this holds as long as no column is added twice.
			strDic.Add(ZTableIapStore.KEY_ID, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_ID], ZTableIapStore.KEY_ID, string.Empty);
			// This typed id is the key LoadTable uses for GetEntryByID.
			obj.GetField(ref _Id, ZTableIapStore.KEY_ID);
						
			// name
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_NAME, string.Empty);
			strDic.Add(ZTableIapStore.KEY_NAME, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_NAME], ZTableIapStore.KEY_NAME, string.Empty);
			obj.GetFieldUnescape(ref _Name, ZTableIapStore.KEY_NAME, string.Empty);
								
			// type
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_TYPE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_TYPE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_TYPE], ZTableIapStore.KEY_TYPE, string.Empty);
			obj.GetFieldUnescape(ref _Type, ZTableIapStore.KEY_TYPE, string.Empty);
								
			// order
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_ORDER, string.Empty);
			strDic.Add(ZTableIapStore.KEY_ORDER, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_ORDER], ZTableIapStore.KEY_ORDER, string.Empty);
			obj.GetField(ref _Order, ZTableIapStore.KEY_ORDER);
						
			// default_show
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_DEFAULT_SHOW, string.Empty);
			strDic.Add(ZTableIapStore.KEY_DEFAULT_SHOW, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_DEFAULT_SHOW], ZTableIapStore.KEY_DEFAULT_SHOW, string.Empty);
			obj.GetField(ref _DefaultShow, ZTableIapStore.KEY_DEFAULT_SHOW);
						
			// is_show
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_IS_SHOW, string.Empty);
			strDic.Add(ZTableIapStore.KEY_IS_SHOW, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_IS_SHOW], ZTableIapStore.KEY_IS_SHOW, string.Empty);
			obj.GetField(ref _IsShow, ZTableIapStore.KEY_IS_SHOW);
						
			// restore
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_RESTORE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_RESTORE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_RESTORE], ZTableIapStore.KEY_RESTORE, string.Empty);
			obj.GetField(ref _Restore, ZTableIapStore.KEY_RESTORE);
						
			// title
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_TITLE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_TITLE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_TITLE], ZTableIapStore.KEY_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _Title, ZTableIapStore.KEY_TITLE, string.Empty);
								
			// description
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_DESCRIPTION, string.Empty);
			strDic.Add(ZTableIapStore.KEY_DESCRIPTION, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_DESCRIPTION], ZTableIapStore.KEY_DESCRIPTION, string.Empty);
			obj.GetFieldUnescape(ref _Description, ZTableIapStore.KEY_DESCRIPTION, string.Empty);
								
			// icon_res
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_ICON_RES, string.Empty);
			strDic.Add(ZTableIapStore.KEY_ICON_RES, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_ICON_RES], ZTableIapStore.KEY_ICON_RES, string.Empty);
			obj.GetFieldUnescape(ref _IconRes, ZTableIapStore.KEY_ICON_RES, string.Empty);
								
			// mark_type
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_MARK_TYPE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_MARK_TYPE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_MARK_TYPE], ZTableIapStore.KEY_MARK_TYPE, string.Empty);
			obj.GetField(ref _MarkType, ZTableIapStore.KEY_MARK_TYPE);
						
			// first_double
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_FIRST_DOUBLE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_FIRST_DOUBLE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_FIRST_DOUBLE], ZTableIapStore.KEY_FIRST_DOUBLE, string.Empty);
			obj.GetField(ref _FirstDouble, ZTableIapStore.KEY_FIRST_DOUBLE);
						
			// extra_percent
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_EXTRA_PERCENT, string.Empty);
			strDic.Add(ZTableIapStore.KEY_EXTRA_PERCENT, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_EXTRA_PERCENT], ZTableIapStore.KEY_EXTRA_PERCENT, string.Empty);
			obj.GetField(ref _ExtraPercent, ZTableIapStore.KEY_EXTRA_PERCENT);
						
			// buy_limit_type
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_BUY_LIMIT_TYPE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_BUY_LIMIT_TYPE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_BUY_LIMIT_TYPE], ZTableIapStore.KEY_BUY_LIMIT_TYPE, string.Empty);
			obj.GetField(ref _BuyLimitType, ZTableIapStore.KEY_BUY_LIMIT_TYPE);
						
			// limitd_time
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_LIMITD_TIME, string.Empty);
			strDic.Add(ZTableIapStore.KEY_LIMITD_TIME, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_LIMITD_TIME], ZTableIapStore.KEY_LIMITD_TIME, string.Empty);
			obj.GetField(ref _LimitdTime, ZTableIapStore.KEY_LIMITD_TIME);
						
			// purchase_dollar
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_PURCHASE_DOLLAR, string.Empty);
			strDic.Add(ZTableIapStore.KEY_PURCHASE_DOLLAR, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_PURCHASE_DOLLAR], ZTableIapStore.KEY_PURCHASE_DOLLAR, string.Empty);
			// For a value such as 0.99, strDic and strCol keep the text exactly as written, while
			// PurchaseDollar holds the parsed float.
			obj.GetField(ref _PurchaseDollar, ZTableIapStore.KEY_PURCHASE_DOLLAR);
						
			// gem_num
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_GEM_NUM, string.Empty);
			strDic.Add(ZTableIapStore.KEY_GEM_NUM, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_GEM_NUM], ZTableIapStore.KEY_GEM_NUM, string.Empty);
			obj.GetField(ref _GemNum, ZTableIapStore.KEY_GEM_NUM);
						
			// unlimited_energy
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_UNLIMITED_ENERGY, string.Empty);
			strDic.Add(ZTableIapStore.KEY_UNLIMITED_ENERGY, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_UNLIMITED_ENERGY], ZTableIapStore.KEY_UNLIMITED_ENERGY, string.Empty);
			obj.GetField(ref _UnlimitedEnergy, ZTableIapStore.KEY_UNLIMITED_ENERGY);
						
			// pre_double_bomb
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_PRE_DOUBLE_BOMB, string.Empty);
			strDic.Add(ZTableIapStore.KEY_PRE_DOUBLE_BOMB, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_PRE_DOUBLE_BOMB], ZTableIapStore.KEY_PRE_DOUBLE_BOMB, string.Empty);
			obj.GetField(ref _PreDoubleBomb, ZTableIapStore.KEY_PRE_DOUBLE_BOMB);
						
			// pre_line_erase
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_PRE_LINE_ERASE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_PRE_LINE_ERASE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_PRE_LINE_ERASE], ZTableIapStore.KEY_PRE_LINE_ERASE, string.Empty);
			obj.GetField(ref _PreLineErase, ZTableIapStore.KEY_PRE_LINE_ERASE);
						
			// pre_color_erase
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_PRE_COLOR_ERASE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_PRE_COLOR_ERASE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_PRE_COLOR_ERASE], ZTableIapStore.KEY_PRE_COLOR_ERASE, string.Empty);
			obj.GetField(ref _PreColorErase, ZTableIapStore.KEY_PRE_COLOR_ERASE);
						
			// in_one_erase
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_IN_ONE_ERASE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_IN_ONE_ERASE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_IN_ONE_ERASE], ZTableIapStore.KEY_IN_ONE_ERASE, string.Empty);
			obj.GetField(ref _InOneErase, ZTableIapStore.KEY_IN_ONE_ERASE);
						
			// in_line_erase
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_IN_LINE_ERASE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_IN_LINE_ERASE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_IN_LINE_ERASE], ZTableIapStore.KEY_IN_LINE_ERASE, string.Empty);
			obj.GetField(ref _InLineErase, ZTableIapStore.KEY_IN_LINE_ERASE);
						
			// in_bomb_set
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_IN_BOMB_SET, string.Empty);
			strDic.Add(ZTableIapStore.KEY_IN_BOMB_SET, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_IN_BOMB_SET], ZTableIapStore.KEY_IN_BOMB_SET, string.Empty);
			obj.GetField(ref _InBombSet, ZTableIapStore.KEY_IN_BOMB_SET);
						
			// in_shuffle
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_IN_SHUFFLE, string.Empty);
			strDic.Add(ZTableIapStore.KEY_IN_SHUFFLE, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_IN_SHUFFLE], ZTableIapStore.KEY_IN_SHUFFLE, string.Empty);
			obj.GetField(ref _InShuffle, ZTableIapStore.KEY_IN_SHUFFLE);
						
			// fill_energy
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_FILL_ENERGY, string.Empty);
			strDic.Add(ZTableIapStore.KEY_FILL_ENERGY, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_FILL_ENERGY], ZTableIapStore.KEY_FILL_ENERGY, string.Empty);
			obj.GetField(ref _FillEnergy, ZTableIapStore.KEY_FILL_ENERGY);
						
			// remove_ads_order_1
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_REMOVE_ADS_ORDER_1, string.Empty);
			strDic.Add(ZTableIapStore.KEY_REMOVE_ADS_ORDER_1, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_REMOVE_ADS_ORDER_1], ZTableIapStore.KEY_REMOVE_ADS_ORDER_1, string.Empty);			
			// The array slot is passed by ref, so GetRemoveAdsOrderByIndex(0) returns this column.
			obj.GetField(ref _RemoveAdsOrder[0], ZTableIapStore.KEY_REMOVE_ADS_ORDER_1);
			// remove_ads_order_2
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_REMOVE_ADS_ORDER_2, string.Empty);
			strDic.Add(ZTableIapStore.KEY_REMOVE_ADS_ORDER_2, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_REMOVE_ADS_ORDER_2], ZTableIapStore.KEY_REMOVE_ADS_ORDER_2, string.Empty);			
			// Slot 1 of the same array, returned by GetRemoveAdsOrderByIndex(1).
			obj.GetField(ref _RemoveAdsOrder[1], ZTableIapStore.KEY_REMOVE_ADS_ORDER_2);
						
			// product_identifier_ios
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_PRODUCT_IDENTIFIER_IOS, string.Empty);
			strDic.Add(ZTableIapStore.KEY_PRODUCT_IDENTIFIER_IOS, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_PRODUCT_IDENTIFIER_IOS], ZTableIapStore.KEY_PRODUCT_IDENTIFIER_IOS, string.Empty);
			obj.GetFieldUnescape(ref _ProductIdentifierIos, ZTableIapStore.KEY_PRODUCT_IDENTIFIER_IOS, string.Empty);
								
			// product_identifier_android
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_PRODUCT_IDENTIFIER_ANDROID, string.Empty);
			strDic.Add(ZTableIapStore.KEY_PRODUCT_IDENTIFIER_ANDROID, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_PRODUCT_IDENTIFIER_ANDROID], ZTableIapStore.KEY_PRODUCT_IDENTIFIER_ANDROID, string.Empty);
			obj.GetFieldUnescape(ref _ProductIdentifierAndroid, ZTableIapStore.KEY_PRODUCT_IDENTIFIER_ANDROID, string.Empty);
								
			// product_identifier_facebook
			tempValue = string.Empty;
			obj.GetFieldUnescape(ref tempValue, ZTableIapStore.KEY_PRODUCT_IDENTIFIER_FACEBOOK, string.Empty);
			strDic.Add(ZTableIapStore.KEY_PRODUCT_IDENTIFIER_FACEBOOK, tempValue);
			obj.GetFieldUnescape(ref strCol[(int)ZTableIapStore._ID.ID_PRODUCT_IDENTIFIER_FACEBOOK], ZTableIapStore.KEY_PRODUCT_IDENTIFIER_FACEBOOK, string.Empty);
			obj.GetFieldUnescape(ref _ProductIdentifierFacebook, ZTableIapStore.KEY_PRODUCT_IDENTIFIER_FACEBOOK, string.Empty);
						}
		
		/// <summary>
		/// Returns the raw text stored under a KEY_ column name. An unknown key yields null,
		/// because TryGetValue sets value to its default on a miss.
		/// </summary>
		public string GetValue(string key)
		{
			string value = string.Empty;
			strDic.TryGetValue(key, out value);
			return value; 
		}
	}
	
	/// <summary>
	/// Returns this table's constant data name; loading itself goes through LoadTable with text
	/// that has already been read.
	/// </summary>
	public string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}
	
	/// <summary>
	/// Rows in JSON array order. The getter hands out the live list, so changes made by callers
	/// also affect the identifier lookups that loop over it.
	/// </summary>
	private List<Entry> _entries = new List<Entry>();
	public List<Entry> entries
	{
		get { return _entries; }
	}
	/// <summary>
	/// The same Entry objects keyed by Id, filled alongside _entries by LoadTable.
	/// </summary>
	private Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();
	
	public Entry GetEntryByID(int id)
	{
		Entry value = null;
		// Unknown ids give null, including every id before LoadTable has run.
		if (_entryByID.TryGetValue(id, out value))
		{
			return value;
		}
		return null;
	}

	/// <summary>
	/// The row whose product id is this store product id: the platform's own id first, then the
	/// iOS, Android and Facebook ids of every row. Null when none has it.
	/// </summary>
	public Entry GetIapEntryByIdentifier(string identifier)
	{
		if (string.IsNullOrEmpty(identifier))
		{
			return null;
		}
		// In the first pass, a row whose own platform id matches wins even if an earlier row
		// matches on another store's id. Example on an iPhone with row A (Android id "x") before
		// row B (iOS id "x"): looking up "x" returns B here, though the second pass alone would
		// return A.
		foreach (Entry entry in _entries)
		{
			if (entry.GetPlatformIdentifier() == identifier)
			{
				return entry;
			}
		}
		foreach (Entry entry in _entries)
		{
			// In the second pass, the first row in list order with any matching id wins.
			if (entry.ProductIdentifierIos == identifier || entry.ProductIdentifierAndroid == identifier || entry.ProductIdentifierFacebook == identifier)
			{
				return entry;
			}
		}
		return null;
	}

	/// <summary>
	/// The id of the row with this store product id, or 0 when no row has it.
	/// </summary>
	public int GetIapIdByIdentifier(string identifier)
	{
		Entry entry = GetIapEntryByIdentifier(identifier);
		if (entry == null)
		{
			return 0;
		}
		return entry.Id;
	}
	
	public void LoadTable(string content)
	{		
		// Clearing both collections first makes each call a full replace, and leaves the table
		// empty if parsing then fails.
		_entries.Clear();
		_entryByID.Clear();

		// Null here means JSONObject.Create threw and the message was logged; the table is then
		// left empty and no exception reaches the caller.
		JSONObject obj = LoadFromStr(content);
		if (obj != null)
		{
			// A root that is not an array, such as a single object, throws after both collections
			// have already been cleared.
			if (obj.type != JSONObject.Type.ARRAY)
			{
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}", obj.type);
			}
			
			for (int i = 0; i < obj.Count; i++)
			{
				Entry en = new Entry();
				en.Load(obj[i]);
				
				// Dictionary.Add throws on a repeated id. Because it runs before _entries.Add,
				// rows before the duplicate stay loaded and the duplicate and later rows do not.
				// Example: ids 1, 2, 2 leave two rows and throw on the third.
				_entryByID.Add(en.Id, en);
				_entries.Add(en);
			}
		}
	}
	
	public JSONObject LoadFromStr(string jsonStr)
	{
        try 
        {
			JSONObject obj = JSONObject.Create(jsonStr);
			return obj;
		}
        catch (System.Exception e)
        {
            // Only the exception message is logged; the caller just receives null.
            UnityEngine.Debug.LogError(e.Message);
			return null;
		}
	}	
}
