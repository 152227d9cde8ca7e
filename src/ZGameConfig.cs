/*
 * Holds game-wide settings: build and version values, server and store addresses, SDK identifiers,
 * key names, per-language font paths, country codes and resource folder names. The const members
 * are fixed at compile time and copied into the code that reads them, so changing one means
 * rebuilding that code. The static fields can be reassigned at runtime. Nothing here runs logic;
 * other classes read these members directly.
 */
using System.Collections.Generic;

public static class ZGameConfig {
    public const string kProjectName = "FarmA2";
	public const int NativeVersion = 4;

    public const string GameNameForIAP = "farma2";
		
	/// <summary>
	/// Static rather than const, so tests or loaded settings can replace it.
	/// </summary>
	public static string BuildEnv = "production";        // 为方便UT，需要读取到这个配置文件中
	private const string BUILD_ENV_UNSET = "";
	public static int BuildNumber = 13;                 // 为方便UT，需要读取到这个配置文件中
	private const int BUILD_NUMBER_UNSET = 0;
	public static string AppVersion = string.Empty;
	/// <summary>
	/// Starts with one entry, so the array is not empty before servers are assigned.
	/// </summary>
	public static string[] Servers = new string[] { string.Empty };
	public static string MainServer = string.Empty;
	public static string IAPServer = string.Empty;
	public static string ShareImageUrlToFbMessenger = string.Empty;                     // 分享: fb messenger
	public static string GameName = string.Empty;
	public static string GooglePlayPublicKey = string.Empty;
	public static string SupportEmail = string.Empty; // 客服邮箱
	public static string ShopUpdateUrl = string.Empty; // 短链接url, 用来更新IAP表
	public const string ShareServer = "";
	public const string MediationServer = "";
	public const string BIServer = "";
	public const string ANDROID_PACKAGE_ID = "";
	public const string IOS_PACKAGE_ID = "";
	public const string EDITOR_PACKAGE_ID = "";
	public const string AppId = "";
	public const string AppStoreUrl = "";  // ios appstore
	public const string AdjustAppStoreUrl = "";  // ios appstore for adjust
	public const string UNITY_GAME_ID_IOS = "";
	public const string UNITY_GAME_ID_ANDROID = "";
	public const string VUNGLE_APP_ID_IOS = "";  // 同一应用ios和android的值不同
	public const string VUNGLE_APP_ID_ANDROID = ""; // 同一应用ios和android的值不同
	public const string FACEBOOK_APP_ID = "";  // 同一应用ios和android的值相同
	public const string ADMOB_APP_ID_ANDROID = ""; // 同一应用ios和android的值不同
	public const string ADMOB_APP_ID_IOS = ""; // 同一应用ios和android的值不同
	public const string INMOBI_ACCOUNT_ID = "";

    /// <summary>
    /// Fixed key names for account identifiers.
    /// </summary>
    public const string kFacebookId = "facebook_id";
    public const string kFirebaseId = "firebase_id";
    public const string kWxOpenId   = "wx_open_id";     // 微信openid kWxOpenId
    public const string kWxSessionKey = "wx_session_key";  // 微信  SessionKey  
    public const string kWxUnionId  = "wx_union_id";    // 微信unionid
    public const string kFacebookName = "facebook_name";

	/// <summary>
	/// Static strings rather than consts, so they can be set at runtime. There is one per level
	/// milestone, from 5 up to 1000.
	/// </summary>
	public static string AdjustToken = "ADJUST_APP_TOKEN";
	public static string AdjustPurchase = "ADJUST_EVENT_PURCHASE";
	public static string AdjustLevel5 = "ADJUST_EVENT_LEVEL_5";
	public static string AdjustLevel10 = "ADJUST_EVENT_LEVEL_10";
	public static string AdjustLevel20 = "ADJUST_EVENT_LEVEL_20";
	public static string AdjustLevel30 = "ADJUST_EVENT_LEVEL_30";
	public static string AdjustLevel50 = "ADJUST_EVENT_LEVEL_50";
	public static string AdjustLevel100 = "ADJUST_EVENT_LEVEL_100";
	public static string AdjustLevel200 = "ADJUST_EVENT_LEVEL_200";
	public static string AdjustLevel300 = "ADJUST_EVENT_LEVEL_300";
	public static string AdjustLevel500 = "ADJUST_EVENT_LEVEL_500";
	public static string AdjustLevel1000 = "ADJUST_EVENT_LEVEL_1000";

    public static string AdjustUseItem = "ADJUST_EVENT_USE_ITEM";

	public const string LOGGLY_TOKEN = "LOGGLY_TOKEN_PLACEHOLDER";

	public const string LOGGLY_URL = "";

	public const string FackBook_Url = "";

	public const string Twitter_Url = "";

	public const string Instagra_Url = "";
	/// <summary>
	/// Font resource paths per language. CH and JP share one font, EN, DE, FR and IT share another,
	/// and KR has its own.
	/// </summary>
	public const string FONT_CH = "Fonts/Arial Black";
	public const string FONT_EN = "Fonts/Signika-Bold";
	public const string FONT_DE = "Fonts/Signika-Bold";
	public const string FONT_FR = "Fonts/Signika-Bold";
	public const string FONT_IT = "Fonts/Signika-Bold";
	public const string FONT_JP = "Fonts/Arial Black";
	public const string FONT_KR = "Fonts/GodoB";

    public const string GDPRURL = "";

	/// <summary>
	/// readonly fixes only the list reference, so entries can still be added or removed at runtime.
	/// Entries are upper-case two-letter country codes, so lookups must use the same form.
	/// </summary>
	public readonly static List<string> EUR_COUNTRY = new List<string> 
	{ 
		"AT", //Austria
		"BE", //Belgium
		"BG", //Bulgaria
		"HR", //Croatia
		"CY", //Cyprus
		"CZ", //Czech Republic
		"DK", //Denmark
		"EE", //Estonia
		"FI", //Finland
		"FR", //France
		"DE", //Germany
		"GR", //Greece
		"HU", //Hungary
		"IE", //Ireland
		"IT", //Italy
		"LV", //Latvia
		"LT", //Lithuania
		"LU", //Luxembourg
		"MT", //Malta
		"NL", //Netherlands
		"PL", //Poland
		"PT", //Portugal
		"RO", //Romania
		"SK", //Slovakia
		"SI", //Slovenia
		"ES", //Spain
		"SE", //Sweden
		"GB", //United Kingdom
	};

	// 设置BI的应用名字
	public readonly static List<string[]> appNames = new List<string[]> 
	{
		new string[] { "en", "11" },
	};

	/// <summary>
	/// Folder names for resource groups; as consts, they are compiled into their callers.
	/// </summary>
	public const string TABLE_ROOT_PATH = "Tables";  // 表格资源的目录
	public const string ROOM_ROOT_PATH = "Rooms";    // 房间资源的目录
	public const string STORY_ROOT_PATH = "Story";   // FTE的目录
    public const string SHARE_ROOT_PATH = "Share";   // 分享图片资源的目录
	public const string SOUND_ROOT_PATH = "Sound";   //音效目录

    /// <summary>
    /// Static, so the number of A/B test groups can change at runtime.
    /// </summary>
    public static int ABTEST_GROUP_COUNT = 6;                        // 设置AB Test分几组
}
