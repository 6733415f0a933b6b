using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One live road: its root object (start point, +z the running direction), its road id and the
/// pooled pieces placed on it.
/// </summary>
public class CreateRoadInfo
{
	public GameObject m_Obj;
	public RoadID m_ID;
	public List<GameObject> m_PieceList = new List<GameObject>();
}
