using System.Collections.Generic;

/// <summary>
/// The road table. Tutorial roads teach in TutorialManager's order: turns (01-10), jumping blocks
/// (13), tilting for side coins (16), attacking monsters (19), the reaper (22, 25). Normal roads
/// are sized so that three live roads fit SceneManager's pools: per road at most one of each
/// pooled piece whose pool holds 4 (links, high and low pieces, blocks 3-6), four coin lines.
/// </summary>
public class RoadInfoManager
{
	private static RoadInfoManager m_pIns = null;

	private Dictionary<RoadID, RoadInfo> m_RoadDic = new Dictionary<RoadID, RoadInfo>();

	const SectionType NC = SectionType.SECTION_NORMAL_COMPLETE;
	const SectionType NK = SectionType.SECTION_NORMAL_LINK;
	const SectionType NL = SectionType.SECTION_NORMAL_LEFT_TURNING;
	const SectionType NR = SectionType.SECTION_NORMAL_RIGHT_TURNING;
	const SectionType NB = SectionType.SECTION_NORMAL_BOTH_TURNING;
	const SectionType BL = SectionType.SECTION_NORMAL_LEFT_BROKEN;
	const SectionType BR = SectionType.SECTION_NORMAL_RIGHT_BROKEN;
	const SectionType HK = SectionType.SECTION_HIGH_LINK;
	const SectionType HC = SectionType.SECTION_HIGH_COMPLETE;
	const SectionType HL = SectionType.SECTION_HIGH_LEFT_TURNING;
	const SectionType HS = SectionType.SECTION_HIGH_SLOPE;
	const SectionType LK = SectionType.SECTION_LOW_LINK;
	const SectionType LC = SectionType.SECTION_LOW_COMPLETE;
	const SectionType LR = SectionType.SECTION_LOW_RIGHT_TURNING;
	const SectionType LB = SectionType.SECTION_LOW_BOTH_TURNING;
	const SectionType LS = SectionType.SECTION_LOW_SLOPE;
	const int CL = SectionInfo.COIN_LEFT;
	const int CC = SectionInfo.COIN_CENTER;
	const int CR = SectionInfo.COIN_RIGHT;
	const RoadType LEFT = RoadType.ROAD_LEFT;
	const RoadType RIGHT = RoadType.ROAD_RIGHT;
	const RoadType BOTH = RoadType.ROAD_BOTH_TURN;
	const RoadShapeType WALL = RoadShapeType.ROAD_WALL;
	const RoadShapeType HIGH = RoadShapeType.ROAD_HIGH;
	const RoadShapeType LOW = RoadShapeType.ROAD_LOW;

	public static RoadInfoManager GetSingleton()
	{
		if(m_pIns == null)
		{
			m_pIns = new RoadInfoManager();
		}
		return m_pIns;
	}

	/// <summary>
	/// Null for a road id the table does not hold.
	/// </summary>
	public RoadInfo GetRoadInfo(RoadID id)
	{
		RoadInfo info = null;
		m_RoadDic.TryGetValue(id, out info);
		return info;
	}

	private RoadInfoManager()
	{
		// Tutorial: turning.
		Add(RoadID.RoadID_Tutorial_01, LEFT, WALL, null,
			S(NC), S(NC), S(NC, CC), S(NC), S(NC, CC), S(NC), S(NC, CC), S(NC), S(NC), S(NL));
		Add(RoadID.RoadID_Tutorial_04, RIGHT, WALL, null,
			S(NC), S(NC, CC), S(NC), S(NK), S(NC, CC), S(NC), S(NC), S(NR));
		Add(RoadID.RoadID_Tutorial_07, LEFT, WALL, null,
			S(NC), S(NC, CC), S(NC), S(NC), S(NC, CC), S(NK), S(NC), S(NL));
		Add(RoadID.RoadID_Tutorial_10, RIGHT, WALL, null,
			S(NC), S(NC, CC), S(NC), S(NC, CC), S(NC), S(NC), S(NC), S(NR));
		// Tutorial: jumping over blocks, after the jump tips have gone.
		Add(RoadID.RoadID_Tutorial_13, LEFT, WALL, null,
			S(NC), S(NC), S(NC, CC), S(NC), S(NC), S(NC), S(NC, b: 1), S(NC), S(NC, b: 2), S(NC), S(NC, b: 3), S(NL));
		// Tutorial: tilting for coins at the sides.
		Add(RoadID.RoadID_Tutorial_16, RIGHT, WALL, null,
			S(NC), S(NC), S(NC), S(NC), S(NC, CL), S(NC, CL), S(NC, CR), S(NC, CR), S(NC), S(NC), S(NR));
		// Tutorial: monsters to attack, met while the attack tips show; the road runs on until the
		// step's soul tip (8 s of tips, then 7 s) has come and gone, after a retry too.
		Add(RoadID.RoadID_Tutorial_19, LEFT, WALL, new float[] { 75f, 95f, 115f },
			S(NC), S(NC), S(NC, CC), S(NC), S(NC), S(NC), S(NC), S(NC), S(NC), S(NC), S(NC), S(NC),
			S(NC), S(NC), S(NC), S(NC), S(NC), S(NC), S(NC), S(NC), S(NC), S(NL));
		// Tutorial: the reaper; road 25 repeats until he is beaten.
		Add(RoadID.RoadID_Tutorial_22, LEFT, WALL, null,
			S(NC), S(NC, CC), S(NC), S(NC, CC), S(NC), S(NC, CC), S(NC), S(NL));
		Add(RoadID.RoadID_Tutorial_25, BOTH, WALL, null,
			S(NC), S(NC, CC), S(NC), S(NC, CC), S(NC), S(NC), S(NC), S(NB));

		// Normal roads.
		Add(RoadID.RoadID_01, LEFT, WALL, new float[] { 75f },
			S(NC), S(NC, CC), S(NC), S(NC, b: 4), S(NC, CL), S(NK), S(NC, CR, stuff: true), S(NC), S(NL));
		Add(RoadID.RoadID_02, RIGHT, WALL, new float[] { 65f },
			S(NC), S(NC, CC), S(NC, item: true), S(NC, b: 5), S(NC, CC), S(NC, stuff: true), S(NC), S(NC, CR), S(NR));
		Add(RoadID.RoadID_03, BOTH, WALL, new float[] { 65f },
			S(NC), S(NC, CC), S(NC), S(NK), S(NC, b: 6), S(NC, CL), S(NC, stuff: true), S(NB));
		Add(RoadID.RoadID_04, LEFT, WALL, null,
			S(NC), S(NC, CC), S(BL, CR), S(NC), S(BR, CL), S(NC, b: 3), S(NC, item: true), S(NL));
		Add(RoadID.RoadID_05, RIGHT, HIGH, new float[] { 45f },
			S(NC), S(NC, CC), S(HS), S(HK, CC), S(HC), S(HS, b: 4), S(NC, CC), S(NC, item: true), S(NR));
		Add(RoadID.RoadID_06, LEFT, HIGH, new float[] { 55f },
			S(NC), S(NC, CC), S(HS), S(HK, CL), S(HS, b: 5), S(HS), S(HL));
		Add(RoadID.RoadID_07, BOTH, HIGH, new float[] { 35f },
			S(NC), S(HS), S(HK, CC), S(HC), S(HS, CR), S(NC, b: 6), S(NC, stuff: true), S(NB));
		Add(RoadID.RoadID_08, LEFT, LOW, new float[] { 45f },
			S(NC), S(NC, CC), S(LS), S(LK, CL), S(LC), S(NC, CR), S(NC, b: 4), S(NC, stuff: true), S(NL));
		Add(RoadID.RoadID_09, RIGHT, LOW, new float[] { 55f },
			S(NC), S(NC, CC), S(NC, b: 5), S(NC, item: true), S(LS), S(LK, CC), S(LR));
		Add(RoadID.RoadID_10, BOTH, LOW, new float[] { 35f },
			S(NC), S(NC, CC), S(LS), S(LK, CC), S(NC, b: 6), S(NC, CR), S(LB));
		Add(RoadID.RoadID_11, LEFT, WALL, new float[] { 65f },
			S(NC), S(NC, CC), S(NC, CL), S(NC, CR), S(NC, b: 3), S(NC, item: true), S(NC), S(NK, stuff: true), S(NL));
		Add(RoadID.RoadID_12, RIGHT, WALL, new float[] { 65f },
			S(NC), S(NC, CC), S(NC, b: 4), S(NC, CC), S(NC, b: 5), S(NC, CC), S(NC, stuff: true), S(NR));
	}

	private void Add(RoadID id, RoadType type, RoadShapeType shape, float[] monsters, params SectionInfo[] sections)
	{
		RoadInfo info = new RoadInfo();
		info.m_ID = id;
		info.m_type = type;
		info.m_shapeType = shape;
		info.m_SectionList.AddRange(sections);
		if(monsters != null)
		{
			info.m_MonsterPosList.AddRange(monsters);
		}
		m_RoadDic.Add(id, info);
	}

	/// <summary>
	/// b is the block number 1..6 (BLOCK_01..BLOCK_06), 0 for none.
	/// </summary>
	private static SectionInfo S(SectionType type, int coin = SectionInfo.COIN_NONE, int b = 0, bool stuff = false, bool item = false)
	{
		SectionInfo section = new SectionInfo();
		section.m_type = type;
		section.m_CoinLine = coin;
		section.m_bBlock = b > 0;
		if(b > 0)
		{
			section.m_BlockID = (BlockID)(b - 1);
		}
		section.m_bStuff = stuff;
		section.m_bItem = item;
		return section;
	}
}
