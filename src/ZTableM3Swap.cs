using System.Collections.Generic;

/// <summary>
/// Holds the match-3 swap table. Each row is the moved piece's group string, each column the
/// target piece's group string, and each cell the swap action's name. A missing row or an empty
/// cell means the ordinary swap.
/// </summary>
[System.Serializable]
public class ZTableM3Swap : ZTableBase<ZTableM3Swap.Entry, string>
{
	public static readonly string KEY_ID = "id";
	public static readonly string KEY_NORMAL = "normal";
	public static readonly string KEY_LINE_H = "line_h";
	public static readonly string KEY_LINE_V = "line_v";
	public static readonly string KEY_BOMB = "bomb";
	public static readonly string KEY_COLOR_ERASE = "color_erase";
	public static readonly string KEY_SQUARE_ERASE = "square_erase";

	/// <summary>
	/// Every target-group column a row is read for.
	/// </summary>
	public static readonly string[] GROUP_COLUMNS = new string[]
	{
		KEY_NORMAL, KEY_LINE_H, KEY_LINE_V, KEY_BOMB, KEY_COLOR_ERASE, KEY_SQUARE_ERASE
	};

	public class Entry : ZTableColumnsRow
	{
		protected override string[] Columns{get{return GROUP_COLUMNS ;}}
	}

	protected override string TableFile { get { return "m3_swap"; } }
}
