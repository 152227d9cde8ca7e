using System.Collections.Generic;

/// <summary>
/// Holds the audio table: Resource is the clip name the game plays by, and the ids 1 to 3 are the
/// ZAudioEnum.ButtonSound values.
/// </summary>
[System.Serializable]
public class ZTableAudio : ZTableBase<ZTableAudio.Entry, int>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_RESOURCE = "resource";

	public class Entry : ZTableRow<int>
	{
		public int Id { get { return _Id; } }
		public string Resource { get { return _Resource; } }

		public override int Key { get { return _Id; } }

		private int _Id;
		private string _Resource = string.Empty;

		public override void Load(JSONObject obj)
		{
			obj.GetField(ref _Id, KEY_ID, null);
			obj.GetFieldUnescape(ref _Resource, KEY_RESOURCE, string.Empty);
		}
	}

	protected override string TableFile { get { return "audio"; } }
}
