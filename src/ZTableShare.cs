/*
 * Maps each JSON row of the share table onto an Entry keyed by its string Id. Load reads the
 * order, param and unlock level as ints, and the description, image and fr_res names as text. It
 * also reads six float columns: x, y and size ratio for fr_res and for the logo.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the share table, keyed by the share id ("m3_win_constant", "get_furniture_...", ...).
/// Param is the id's threshold or the furniture (group) id it is for.
/// </summary>
[System.Serializable]
public class ZTableShare : ZTableBase<ZTableShare.Entry, string>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_ORDER = "order";
	public static readonly string KEY_PARAM = "param";
	public static readonly string KEY_UNLOCK_LEVEL = "unlock_level";
	public static readonly string KEY_DESC = "desc";
	public static readonly string KEY_IMAGE = "image";
	public static readonly string KEY_FR_RES = "fr_res";
	public static readonly string KEY_FR_RES_X = "fr_res_x";
	public static readonly string KEY_FR_RES_Y = "fr_res_y";
	public static readonly string KEY_FR_RES_SIZE_RATIO = "fr_res_size_ratio";
	public static readonly string KEY_LOGO_X = "logo_x";
	public static readonly string KEY_LOGO_Y = "logo_y";
	public static readonly string KEY_LOGO_SIZE_RATIO = "logo_size_ratio";

	public class Entry : ZTableRow<string>
	{
		public string Id { get { return _Id; } }
		/// <summary>
		/// Order is read as a plain int; nothing in this class sorts rows by it.
		/// </summary>
		public int Order { get { return _Order; } }
		public int Param { get { return _Param; } }
		public int UnlockLevel { get { return _UnlockLevel; } }
		public string Desc { get { return _Desc; } }
		public string Image { get { return _Image; } }
		public string FrRes { get { return _FrRes; } }
		/// <summary>
		/// These x, y and size-ratio values are held as floats and read through the float GetField
		/// call, so fractional table values keep their fraction.
		/// </summary>
		public float FrResX { get { return _FrResX; } }
		public float FrResY { get { return _FrResY; } }
		public float FrResSizeRatio { get { return _FrResSizeRatio; } }
		public float LogoX { get { return _LogoX; } }
		public float LogoY { get { return _LogoY; } }
		public float LogoSizeRatio { get { return _LogoSizeRatio; } }

		/// <summary>
		/// Rows are looked up by Id; Order plays no part in the key.
		/// </summary>
		public override string Key { get { return _Id; } }

		private string _Id = string.Empty;
		private int _Order;
		private int _Param;
		private int _UnlockLevel;
		private string _Desc = string.Empty;
		private string _Image = string.Empty;
		private string _FrRes = string.Empty;
		private float _FrResX;
		private float _FrResY;
		private float _FrResSizeRatio;
		private float _LogoX;
		private float _LogoY;
		private float _LogoSizeRatio;

		public override void Load(JSONObject obj)
		{
			// Each call reads its own column by name, so the order of these calls does not change
			// the result.
			obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
			obj.GetField(ref _Order, KEY_ORDER, null);
			obj.GetField(ref _Param, KEY_PARAM, null);
			obj.GetField(ref _UnlockLevel, KEY_UNLOCK_LEVEL, null);
			obj.GetFieldUnescape(ref _Desc, KEY_DESC, string.Empty);
			obj.GetFieldUnescape(ref _Image, KEY_IMAGE, string.Empty);
			obj.GetFieldUnescape(ref _FrRes, KEY_FR_RES, string.Empty);
			obj.GetField(ref _FrResX, KEY_FR_RES_X, null);
			obj.GetField(ref _FrResY, KEY_FR_RES_Y, null);
			obj.GetField(ref _FrResSizeRatio, KEY_FR_RES_SIZE_RATIO, null);
			obj.GetField(ref _LogoX, KEY_LOGO_X, null);
			obj.GetField(ref _LogoY, KEY_LOGO_Y, null);
			obj.GetField(ref _LogoSizeRatio, KEY_LOGO_SIZE_RATIO, null);
		}
	}

	protected override string TableFile { get { return "share"; } }
}
