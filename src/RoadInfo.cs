using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static data of one road: its sections laid one after another along local +z, SECTION_LENGTH
/// each; the turn point is at the far end, local (0,0,GetLength()).
/// </summary>
public class RoadInfo
{
	public const float SECTION_LENGTH = 10f;

	public RoadID m_ID;
	public RoadType m_type;
	public RoadShapeType m_shapeType;
	public List<SectionInfo> m_SectionList = new List<SectionInfo>();
	// Local z of each monster along the road; MonsterManager sets its height by m_shapeType.
	public List<float> m_MonsterPosList = new List<float>();

	public float GetLength()
	{
		return m_SectionList.Count * SECTION_LENGTH;
	}

	public int CalPosInSectionIndex(Vector3 localPos)
	{
		int index = (int)(localPos.z / SECTION_LENGTH);
		if(index < 0)
		{
			index = 0;
		}
		if(index >= m_SectionList.Count)
		{
			index = m_SectionList.Count - 1;
		}
		return index;
	}

	/// <summary>
	/// True when moving step further along the road reaches or passes the turn point.
	/// </summary>
	public bool BReachTurnPoint(Vector3 localPos, float step)
	{
		return localPos.z + step >= GetLength();
	}
}
