/*
 * Maps each JSON row of the new-feature table onto an Entry whose string Id is both the feature
 * name and the key the table is looked up by. Load fills the unlock level and the title,
 * description and icon texts.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the new feature table, keyed by the feature name ("daily_quest", "monthly_sign_in",
/// "seven_days_login"); a feature opens at UnlockLevel.
/// </summary>
[System.Serializable]
public class ZTableNewFeature : ZTableBase<ZTableNewFeature.Entry, string>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_UNLOCK_LEVEL = "unlock_level";
	public static readonly string KEY_FEATURE_TITLE = "feature_title";
	public static readonly string KEY_FEATURE_DESC = "feature_desc";
	public static readonly string KEY_FEATURE_ICON = "feature_icon";

	public class Entry : ZTableRow<string>
	{
		public string Id { get { return _Id; } }
		public int UnlockLevel { get { return _UnlockLevel; } }
		public string FeatureTitle { get { return _FeatureTitle; } }
		public string FeatureDesc { get { return _FeatureDesc; } }
		public string FeatureIcon { get { return _FeatureIcon; } }

		/// <summary>
		/// Keyed by the string Id, so two rows with the same name produce the same key.
		/// </summary>
		public override string Key { get { return _Id; } }

		/// <summary>
		/// Starts as string.Empty, so Key returns an empty string rather than null for an Entry
		/// that Load has not filled.
		/// </summary>
		private string _Id = string.Empty;
		private int _UnlockLevel;
		private string _FeatureTitle = string.Empty;
		private string _FeatureDesc = string.Empty;
		private string _FeatureIcon = string.Empty;

		public override void Load(JSONObject obj)
		{
			obj.GetFieldUnescape(ref _Id, KEY_ID, string.Empty);
			obj.GetField(ref _UnlockLevel, KEY_UNLOCK_LEVEL, null);
			obj.GetFieldUnescape(ref _FeatureTitle, KEY_FEATURE_TITLE, string.Empty);
			obj.GetFieldUnescape(ref _FeatureDesc, KEY_FEATURE_DESC, string.Empty);
			obj.GetFieldUnescape(ref _FeatureIcon, KEY_FEATURE_ICON, string.Empty);
		}
	}

	protected override string TableFile { get { return "new_feature"; } }
}
