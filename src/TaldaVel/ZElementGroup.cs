/*
 * Element classification enums for groups, layers, names and match patterns, each of which ends in
 * COUNT. Members without an explicit value take the previous value plus one, so inserting or
 * reordering a member renumbers every later member and anything stored by its number.
 */
namespace TaldaVel
{
	[System.Serializable]
	public enum ZElementGroup : uint
	{
		NULL = 0,
		EMPTY,
		NORMAL,
		LINE_H,
		LINE_V,
		BOMB,
		COLOR_ERASE,
		SQUARE_ERASE,
		BALLOON,
		COIN,
		BREAD_MACHINE,
		SAND,
		CIRRUS,
		JELLY,
		ICE,
		BULB,
		WOOD,
		TIRE,
		HANOI,
		TREASURE_ICE,
		DIAMOND,
		STONE,
		JAM,
		COLLECTION,
		COLLECTION_GEN,
		DISH,
		ENERGY_BOMB,
		RAINBOW_CAKE,
		GIFT_BOX,
		STATUE,
		JAM_BAG,
		/// <summary>
		/// COUNT takes the value 31, one past JAM_BAG at 30.
		/// </summary>
		COUNT
	}

	[System.Serializable]
	public enum ZElementLayer : uint
	{
		NULL = 0,
		CIRRUS,
		JELLY,
		WOOD,
		ICE,
		OBJECT,
		SAND,
		/// <summary>
		/// COUNT takes the value 7, one past SAND at 6.
		/// </summary>
		COUNT
	}

	[System.Serializable]
	public enum ZElementName : uint
	{
		NULL = 0,
		AIR,
		EMPTY,
		RANDOM,
		NORMAL_A,
		NORMAL_B,
		NORMAL_C,
		NORMAL_D,
		NORMAL_E,
		NORMAL_F, 
		/// <summary>
		/// ENERGYBOMB_A is 10, six after NORMAL_A at 4, so each lettered pair differs by six; for
		/// example, NORMAL_C is 6 and ENERGYBOMB_C is 12.
		/// </summary>
		ENERGYBOMB_A,
		ENERGYBOMB_B,
		ENERGYBOMB_C,
		ENERGYBOMB_D,
		ENERGYBOMB_E,
		ENERGYBOMB_F,
		LINE_H,
		LINE_V,
		BOMB,
		COLOR_ERASE,
		SQUARE_ERASE,
		BALLOON,
		COIN,
		SAND_L1,
		SAND_L2,
		SAND_L3,
		CIRRUS_L1,
		CIRRUS_L2,
		CIRRUS_L3,
		JELLY_L1,
		JELLY_L2,
		TIRE,
		HANOI_L1,
		HANOI_L2,
		HANOI_L3,
		STONE_L1,
		STONE_L2,
		ICE_1,
		ICE_2,
		WOOD_1,
		WOOD_2,
		WOOD_3,
		BULB_1,
		BULB_2,
		DIAMOND,
		JAM,
		COLLECTION1,
		COLLECTION2,
		COLLECTION3,
		BREAD,
		BREAD_MACHINE,
		COLLECTION1_GEN1,
		COLLECTION1_GEN2,
		COLLECTION2_GEN1,
		COLLECTION2_GEN2,
		COLLECTION3_GEN1,
		COLLECTION3_GEN2,
		DISH,
		PLANT,
		RAINBOW_CAKE,
		GIFT_BOX1,
		GIFT_BOX2,
		GIFT_BOX3,
		STATUE_1,
		STATUE_2,
		STATUE_3,
		JAM_BAG1,
		JAM_BAG2,
		JAM_BAG3,
		TOWEL,
		COUNT
	}

	public enum PatternName
	{
		NONE,
		FIVE_ONE_LINE,
		FOUR_ONE_LINE_H,
		FOUR_ONE_LINE_V,
		L_STYLE,
		T_STYLE,
		CROSS_STYLE,
		SQUARE,
		THREE,
		COUNT,
	}

}
