using System;

/// <summary>
/// Reads a column that holds an enum, written either as the member's name (any case) or as its
/// number.
/// </summary>
public static class ZTableEnumColumn
{
	/// <summary>
	/// Throws when the column is missing or its text names no member, so a bad row stops the load
	/// instead of turning into the enum's zero value.
	/// </summary>
	public static T Read<T>(JSONObject obj, string key) where T : struct, Enum
	{
		string text = string.Empty;
		obj.GetFieldUnescape(ref text, key, string.Empty);
		text = text.Trim();
		T value;
		if (text.Length > 0 && Enum.TryParse<T>(text, true, out value))
		{
			return value;
		}
		throw ZTableException.ErrorReader("Column {0}: \"{1}\" is not a {2}", key, text, typeof(T).Name);
	}
}
