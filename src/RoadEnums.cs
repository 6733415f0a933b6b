// Road, section and scene-piece kinds. GetSectionShapeType reads SectionType by ranges:
// SECTION_WALL_TOP..SECTION_LEFT_ROAD_BROKEN is WALL, then the HIGH run, then the LOW run.
public enum RoadID
{
	/// <summary>
	/// RoadInfoManager's table holds an entry for each of these ids, so GetRoadInfo returns
	/// non-null for any of them.
	/// </summary>
	RoadID_Tutorial_01, RoadID_Tutorial_04, RoadID_Tutorial_07, RoadID_Tutorial_10, RoadID_Tutorial_13,
	RoadID_Tutorial_16, RoadID_Tutorial_19, RoadID_Tutorial_22, RoadID_Tutorial_25,
	RoadID_01, RoadID_02, RoadID_03, RoadID_04, RoadID_05, RoadID_06,
	RoadID_07, RoadID_08, RoadID_09, RoadID_10, RoadID_11, RoadID_12
}

public enum RoadType
{
	ROAD_LEFT,
	ROAD_RIGHT,
	/// <summary>
	/// TutorialTips shows the left tip for any type but ROAD_RIGHT and the right tip for any but
	/// ROAD_LEFT, so this shows both.
	/// </summary>
	ROAD_BOTH_TURN
}

public enum RoadShapeType
{
	ROAD_LOW,
	ROAD_WALL,
	ROAD_HIGH
}

public enum SectionShapeType
{
	WALL,
	HIGH,
	LOW
}

public enum SectionType
{
	SECTION_WALL_TOP,
	SECTION_NORMAL_COMPLETE,
	SECTION_NORMAL_LINK,
	SECTION_NORMAL_LEFT_TURNING,
	SECTION_NORMAL_RIGHT_TURNING,
	SECTION_NORMAL_BOTH_TURNING,
	SECTION_NORMAL_LEFT_BROKEN,
	SECTION_NORMAL_RIGHT_BROKEN,
	SECTION_LEFT_ROAD_BROKEN,
	SECTION_HIGH_LINK,
	SECTION_HIGH_COMPLETE,
	SECTION_HIGH_LEFT_TURNING,
	SECTION_HIGH_RIGHT_TURNING,
	SECTION_HIGH_BOTH_TURNING,
	SECTION_HIGH_SLOPE,
	SECTION_LOW_LINK,
	SECTION_LOW_COMPLETE,
	SECTION_LOW_LEFT_TURNING,
	SECTION_LOW_RIGHT_TURNING,
	SECTION_LOW_BOTH_TURNING,
	SECTION_LOW_SLOPE
}

// Index into PrefabInterface.m_BlockList (six block prefabs).
public enum BlockID
{
	BLOCK_01,
	BLOCK_02,
	BLOCK_03,
	BLOCK_04,
	BLOCK_05,
	BLOCK_06
}

public enum SceneObj_Base_Type
{
	OBJ_TORCH,
	OBJ_BIRD,
	OBJ_STONE1,
	OBJ_STONE2,
	OBJ_TREE,
	OBJ_CRYSTAL
}

public enum CoinListLevel
{
	/// <summary>
	/// Coin.PickUp takes the last index whose prefab tag matches, so a coin tagged as
	/// m_CoinArray[2] adds 3; an unmatched tag counts as index 0.
	/// </summary>
	COIN_ONE,
	COIN_TWO,
	COIN_THREE,
	COIN_FOUR,
	COIN_FIVE
}

public enum CoinState
{
	/// <summary>
	/// A normal coin still flies to the hero within COIN_SORB_DIS while BeSorbCoin holds; Coin_Sorb
	/// flies from any distance, and pickup sets it back to normal.
	/// </summary>
	Coin_Normal,
	Coin_Sorb
}

public enum JewelState
{
	/// <summary>
	/// A normal jewel is got only by touching the hero.
	/// </summary>
	Jewel_Normal,
	Jewel_Sorb
}
