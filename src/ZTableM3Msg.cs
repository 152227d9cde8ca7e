using System.Collections.Generic;

/// <summary>
/// Holds the match-3 message table. Each row is an element group's string (or one of the
/// "_notify_" rows), each column a message name, and each cell the action that group takes on
/// that message: "default", "ignore", a named special action, or empty for none. In the
/// "_notify_" rows a cell is "true" when the message is passed on.
/// </summary>
[System.Serializable]
public class ZTableM3Msg : ZTableBase<ZTableM3Msg.Entry, string>
{
	public static readonly string KEY_ID = "id";
	// Sent to each cell of a match, one message per pattern kind.
	public static readonly string KEY_THREE = "three";
	public static readonly string KEY_FOUR_ONE_LINE_H = "four_one_line_h";
	public static readonly string KEY_FOUR_ONE_LINE_V = "four_one_line_v";
	public static readonly string KEY_FIVE_ONE_LINE = "five_one_line";
	public static readonly string KEY_L_STYLE = "l_style";
	public static readonly string KEY_T_STYLE = "t_style";
	public static readonly string KEY_CROSS_STYLE = "cross_style";
	public static readonly string KEY_SQUARE = "square";
	public static readonly string KEY_SWAP = "swap";
	public static readonly string KEY_DOUBLE_TAP = "double_tap";
	public static readonly string KEY_LINE_ERASE = "line_erase";
	public static readonly string KEY_BOMB_ERASE = "bomb_erase";
	public static readonly string KEY_SAME_COLOR_ERASE = "same_color_erase";
	public static readonly string KEY_SQUARE_ERASE = "square_erase";
	public static readonly string KEY_CREATE_JAM = "create_jam";
	public static readonly string KEY_SPADE_TAP = "spade_tap";
	public static readonly string KEY_BOOMSET_TAP = "boomset_tap";
	public static readonly string KEY_SPADE_ITEM_NORMAL = "spade_item_normal";
	public static readonly string KEY_TRIGGER = "trigger";
	public static readonly string KEY_MAGIC_TURN_LINE = "magic_turn_line";
	public static readonly string KEY_MAGIC_TURN_BOMB = "magic_turn_bomb";
	public static readonly string KEY_MAGIC_TURN_SQUARE = "magic_turn_square";
	public static readonly string KEY_SQUARE_LINE_H = "square_line_h";
	public static readonly string KEY_SQUARE_LINE_V = "square_line_v";
	public static readonly string KEY_SQUARE_BOMB = "square_bomb";
	public static readonly string KEY_OTHER_LEVEL_NOTIFY = "other_level_notify";
	public static readonly string KEY_NEIGHBOR_NOTIFY = "neighbor_notify";
	public static readonly string KEY_BONUS_TIME = "bonus_time";
	public static readonly string KEY_ENERGY_BOMB = "energy_bomb";

	/// <summary>
	/// Every message column a row is read for.
	/// </summary>
	public static readonly string[] MSG_COLUMNS = new string[]
	{
		KEY_THREE, KEY_FOUR_ONE_LINE_H, KEY_FOUR_ONE_LINE_V, KEY_FIVE_ONE_LINE, KEY_L_STYLE, KEY_T_STYLE,
		KEY_CROSS_STYLE, KEY_SQUARE, KEY_SWAP, KEY_DOUBLE_TAP, KEY_LINE_ERASE, KEY_BOMB_ERASE,
		KEY_SAME_COLOR_ERASE, KEY_SQUARE_ERASE, KEY_CREATE_JAM, KEY_SPADE_TAP, KEY_BOOMSET_TAP,
		KEY_SPADE_ITEM_NORMAL, KEY_TRIGGER, KEY_MAGIC_TURN_LINE, KEY_MAGIC_TURN_BOMB, KEY_MAGIC_TURN_SQUARE,
		KEY_SQUARE_LINE_H, KEY_SQUARE_LINE_V, KEY_SQUARE_BOMB, KEY_OTHER_LEVEL_NOTIFY, KEY_NEIGHBOR_NOTIFY,
		KEY_BONUS_TIME, KEY_ENERGY_BOMB
	};

	public class Entry : ZTableColumnsRow
	{
		protected override string[] Columns{get{return MSG_COLUMNS ;}}
	}

	protected override string TableFile { get { return "m3_msg"; } }
}
