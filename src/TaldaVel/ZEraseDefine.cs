using UnityEngine;

namespace TaldaVel
{
	/// <summary>
	/// Fixed rules of the board: element classes, table keys for groups and patterns, directions,
	/// draw orders and what boosters turn into.
	/// </summary>
	public static class ZEraseDefine
	{
		/// <summary>
		/// The render layer of every board object, seen by the match-3 camera.
		/// </summary>
		public const int M3_Layer = 8;

		/// <summary>
		/// Side of one cell in board units.
		/// </summary>
		public const int Element_Size = 128;

		/// <summary>
		/// The four cells sharing an edge.
		/// </summary>
		public static readonly ZDirection[] ALL_DIRS =
		{
			ZDirection.TOP,
			ZDirection.RIGHT,
			ZDirection.BOTTOM,
			ZDirection.LEFT,
		};

		/// <summary>
		/// The 3x3 box: the cell itself and its eight neighbours.
		/// </summary>
		public static readonly ZDirection[] ALL_DIRS_BOX =
		{
			ZDirection.NONE,
			ZDirection.TOP,
			ZDirection.RIGHT_TOP,
			ZDirection.RIGHT,
			ZDirection.RIGHT_BOTTOM,
			ZDirection.BOTTOM,
			ZDirection.LEFT_BOTTOM,
			ZDirection.LEFT,
			ZDirection.LEFT_TOP,
		};

		public static bool IsNormalElement(ZElementName name)
		{
			return name >= ZElementName.NORMAL_A && name <= ZElementName.NORMAL_F;
		}

		/// <summary>
		/// The pieces a pattern makes; they explode when matched, tapped or swapped.
		/// </summary>
		public static bool IsSpecialElement(ZElementGroup group)
		{
			switch (group)
			{
				case ZElementGroup.LINE_H:
				case ZElementGroup.LINE_V:
				case ZElementGroup.BOMB:
				case ZElementGroup.COLOR_ERASE:
				case ZElementGroup.SQUARE_ERASE:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Blockers that are worn down by hits around or on them.
		/// </summary>
		public static bool IsObstacleElement(ZElementGroup group)
		{
			switch (group)
			{
				case ZElementGroup.BALLOON:
				case ZElementGroup.CIRRUS:
				case ZElementGroup.JELLY:
				case ZElementGroup.ICE:
				case ZElementGroup.BULB:
				case ZElementGroup.WOOD:
				case ZElementGroup.TIRE:
				case ZElementGroup.HANOI:
				case ZElementGroup.TREASURE_ICE:
				case ZElementGroup.STONE:
				case ZElementGroup.GIFT_BOX:
				case ZElementGroup.STATUE:
				case ZElementGroup.JAM_BAG:
					return true;
			}
			return false;
		}

		/// <summary>
		/// A real element kind, as opposed to the placeholders NULL (no cell), AIR (an empty cell),
		/// EMPTY (nothing on the layer) and RANDOM (rolled by the creator).
		/// </summary>
		public static bool IsFixedElement(ZElementName name)
		{
			switch (name)
			{
				case ZElementName.NULL:
				case ZElementName.AIR:
				case ZElementName.EMPTY:
				case ZElementName.RANDOM:
				case ZElementName.COUNT:
					return false;
			}
			return name < ZElementName.COUNT;
		}

		/// <summary>
		/// Whether a saved object-layer name leaves a cell on the board.
		/// </summary>
		public static bool HasCell(ZElementName name)
		{
			return name != ZElementName.NULL && name != ZElementName.EMPTY;
		}

		/// <summary>
		/// The row key of a group in the msg and swap tables, e.g. LINE_H gives "line_h".
		/// </summary>
		public static string GetGroupString(ZElementGroup group)
		{
			return group.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// The message a pattern sends, e.g. FOUR_ONE_LINE_H gives "four_one_line_h".
		/// </summary>
		public static string MsgFromPattern(PatternName pattern)
		{
			return pattern.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// Coins a special piece is worth when it explodes in bonus time; 0 for other kinds.
		/// </summary>
		public static int MagicToCoin(ZElementName name)
		{
			switch (name)
			{
				case ZElementName.LINE_H:
				case ZElementName.LINE_V:
				case ZElementName.SQUARE_ERASE:
					return 2;
				case ZElementName.BOMB:
					return 3;
				case ZElementName.COLOR_ERASE:
					return 5;
			}
			return 0;
		}

		/// <summary>
		/// Sorting order on the board: ground below pieces, covers above them in the order of
		/// ZElementLayer (CIRRUS on top). The ground part of a layer draws just under it.
		/// </summary>
		public static int ElementLayerToOrder(ZElementLayer layer, bool isGround = false)
		{
			int order = ((int)ZElementLayer.COUNT - (int)layer) * 100;
			if (isGround)
			{
				order -= 50;
			}
			return order;
		}

		/// <summary>
		/// Rockets of a colour-less line use the plain effect; a coloured one (an energy bomb's)
		/// carries its colour index.
		/// </summary>
		public static string GetRocketFxByColor(int color)
		{
			if (color <= 0)
			{
				return "fx_rocket";
			}
			return "fx_rocket_" + color;
		}

		/// <summary>
		/// The direction of a drag along its longer axis; y points up, as on the board.
		/// </summary>
		public static ZDirection MakeDirection(Vector2 from, Vector2 to)
		{
			float dx = to.x - from.x;
			float dy = to.y - from.y;
			if (dx == 0 && dy == 0)
			{
				return ZDirection.NONE;
			}
			if (Mathf.Abs(dx) >= Mathf.Abs(dy))
			{
				return dx > 0 ? ZDirection.RIGHT : ZDirection.LEFT;
			}
			return dy > 0 ? ZDirection.TOP : ZDirection.BOTTOM;
		}

		/// <summary>
		/// The pieces a booster puts on the board; tap boosters (hammer, shuffle...) give none.
		/// </summary>
		public static ZElementName[] BoosterToElements(string boosterId)
		{
			switch (boosterId)
			{
				case "pre_line_erase":
					return new ZElementName[] { ZEraseRandom.Range(0, 1) == 0 ? ZElementName.LINE_H : ZElementName.LINE_V };
				case "pre_double_bomb":
					return new ZElementName[] { ZElementName.BOMB, ZElementName.BOMB };
				case "pre_color_erase":
					return new ZElementName[] { ZElementName.COLOR_ERASE };
			}
			return new ZElementName[0];
		}
	}
}
