using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the live roads from SceneManager's pools: the current road and the next roads at its
/// turn point (left turned -90 degrees, right +90). Turning gives the old road and the road not
/// taken back to the pools and builds the new current road's next roads.
/// </summary>
public class SceneBuilder : MonoBehaviour
{
	public static SceneBuilder m_pIns = null;

	public CreateRoadInfo m_CurrentRoad = null;
	public CreateRoadInfo m_NextLeftRoad = null;
	public CreateRoadInfo m_NextRightRoad = null;

	const int COINS_IN_LINE = 5;
	const float COIN_LINE_START = 2f;
	const float STUFF_SIDE = 0.6f;
	const float ORNAMENT_SIDE = 2f;

	// Counts every road built; names roads uniquely and is the road number for item spacing.
	private int m_RoadCount = 0;

	void Awake()
	{
		m_pIns = this;
	}

	public CreateRoadInfo GetCurrentRoad()
	{
		return m_CurrentRoad;
	}

	/// <summary>
	/// The first road starts 5 metres behind the hero's start, facing +z; in the tutorial it is
	/// the tutorial's first road, else a random one.
	/// </summary>
	public void CreateFirstRoad()
	{
		ClearAllRoads();
		RoadID id = BTutorial() ? TutorialManager.m_pIns.GetRoadIDByIndex(0) : RandomRoadID();
		m_CurrentRoad = CreateRoad(id, new Vector3(0f, 0f, Common.START_POS.z - 5f), Quaternion.identity);
		CreateNextRoads();
	}

	public void ClearAllRoads()
	{
		RecycleRoad(m_CurrentRoad);
		RecycleRoad(m_NextLeftRoad);
		RecycleRoad(m_NextRightRoad);
		m_CurrentRoad = null;
		m_NextLeftRoad = null;
		m_NextRightRoad = null;
	}

	/// <summary>
	/// A turn toward a side with no next road is ignored.
	/// </summary>
	public void MoveToDirection(ROLE_ACTION act)
	{
		CreateRoadInfo next = null;
		CreateRoadInfo other = null;
		if(act == ROLE_ACTION.ACTION_TURN_LEFT)
		{
			next = m_NextLeftRoad;
			other = m_NextRightRoad;
		}
		else if(act == ROLE_ACTION.ACTION_TURN_RIGHT)
		{
			next = m_NextRightRoad;
			other = m_NextLeftRoad;
		}
		if(next == null)
		{
			Debug.LogWarning("MoveToDirection: no road for " + act);
			return;
		}
		RecycleRoad(m_CurrentRoad);
		RecycleRoad(other);
		m_CurrentRoad = next;
		CreateNextRoads();
	}

	public void ResetCurrentRoadMonster()
	{
		MonsterManager.m_pIns.RespawnRoadMonster(m_CurrentRoad.m_Obj, RoadInfoManager.GetSingleton().GetRoadInfo(m_CurrentRoad.m_ID));
	}

	bool BTutorial()
	{
		return TutorialManager.m_pIns != null && TutorialManager.m_pIns.m_Enable;
	}

	RoadID RandomRoadID()
	{
		return (RoadID)Random.Range((int)RoadID.RoadID_01, (int)RoadID.RoadID_12 + 1);
	}

	void CreateNextRoads()
	{
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(m_CurrentRoad.m_ID);
		Transform road = m_CurrentRoad.m_Obj.transform;
		Vector3 turnPoint = road.TransformPoint(new Vector3(0f, 0f, info.GetLength()));
		// Asked once per turn: it also ends the tutorial step the hero has just finished.
		bool tutorial = BTutorial();
		RoadID tutorialID = tutorial ? TutorialManager.m_pIns.GetNextRoadID(m_CurrentRoad.m_ID) : m_CurrentRoad.m_ID;
		m_NextLeftRoad = null;
		m_NextRightRoad = null;
		if(info.m_type != RoadType.ROAD_RIGHT)
		{
			m_NextLeftRoad = CreateRoad(tutorial ? tutorialID : RandomRoadID(), turnPoint,
			                            road.rotation * Quaternion.AngleAxis(-90f, Vector3.up));
		}
		if(info.m_type != RoadType.ROAD_LEFT)
		{
			m_NextRightRoad = CreateRoad(tutorial ? tutorialID : RandomRoadID(), turnPoint,
			                             road.rotation * Quaternion.AngleAxis(90f, Vector3.up));
		}
	}

	/// <summary>
	/// Each section piece has its origin at the start of its running surface, local
	/// (0, ground height, index*SECTION_LENGTH); blocks and items stand on that surface at the
	/// section's middle, coins in a line above it, stuff at the road's edges, ornaments beyond.
	/// </summary>
	CreateRoadInfo CreateRoad(RoadID id, Vector3 pos, Quaternion rot)
	{
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(id);
		PrefabInterface prefabs = PrefabInterface.m_pIns;
		CreateRoadInfo road = new CreateRoadInfo();
		road.m_ID = id;
		road.m_Obj = Take(prefabs.m_EmptyObj);
		road.m_Obj.transform.parent = null;
		road.m_Obj.name = "Road_" + m_RoadCount;
		road.m_Obj.transform.position = pos;
		road.m_Obj.transform.rotation = rot;

		float half = RoadInfo.SECTION_LENGTH / 2f;
		for(int i = 0; i < info.m_SectionList.Count; i++)
		{
			SectionInfo section = info.m_SectionList[i];
			float y = section.GetGroundHeight();
			float z = i * RoadInfo.SECTION_LENGTH;
			// Ornaments and stuff alternate sides from section to section.
			float side = (i % 2 == 0) ? -1f : 1f;
			GameObject piece = Place(road, prefabs.getSceneObject(section.m_type), 0f, y, z);
			// Both broken sections share one piece, broken on its left; the right-broken one is laid mirrored.
			if(section.m_type == SectionType.SECTION_NORMAL_LEFT_BROKEN || section.m_type == SectionType.SECTION_NORMAL_RIGHT_BROKEN)
			{
				piece.transform.localScale = new Vector3(section.m_type == SectionType.SECTION_NORMAL_RIGHT_BROKEN ? -1f : 1f, 1f, 1f);
			}
			if(Common.GenerateSceneObj(section.m_type))
			{
				float x = Common.ROAD_WIDTH + ORNAMENT_SIDE;
				Place(road, prefabs.getRandomOrnament(section.m_type), side * x, y, z + half);
				if(i % 3 == 0)
				{
					bool wall = Common.GetSectionShapeType(section.m_type) == SectionShapeType.WALL;
					Place(road, prefabs.GetSceneObj(wall ? SceneObj_Base_Type.OBJ_TREE : SceneObj_Base_Type.OBJ_CRYSTAL), -side * x, y, z + half);
				}
			}
			if(section.m_bStuff)
			{
				Place(road, prefabs.getRoadStuff(section.m_type), -side * (Common.ROAD_WIDTH + STUFF_SIDE), y, z + half);
			}
			if(section.m_bBlock)
			{
				GameObject block = Place(road, prefabs.getRoadBlock(section.m_BlockID), 0f, y, z + half);
				if(block != null)
				{
					block.layer = Common.ROAD_BLOCK_COLLIDER;
				}
			}
			if(section.m_CoinLine != SectionInfo.COIN_NONE)
			{
				for(int k = 0; k < COINS_IN_LINE; k++)
				{
					Place(road, prefabs.getCoinPrefab(k), section.GetCoinPos(), y + Common.COIN_HEIGHT, z + COIN_LINE_START + k * Common.COIN_INTERVAL);
				}
			}
			if(section.m_bItem && RoleLogic.m_pIns.BeCanCreateItem(m_RoadCount))
			{
				Place(road, prefabs.getItem(Random.Range(0, prefabs.m_Item.Length)), 0f, y + Common.COIN_HEIGHT, z + half);
			}
		}
		MonsterManager.m_pIns.CreateRoadMonster(road.m_Obj, info);
		m_RoadCount++;
		return road;
	}

	/// <summary>
	/// A pooled copy of the prefab, active; a fresh copy when its pool has run dry (picked items
	/// are destroyed, not returned). Null for no prefab.
	/// </summary>
	GameObject Take(GameObject prefab)
	{
		if(prefab == null)
		{
			return null;
		}
		GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
		if(obj == null)
		{
			obj = (GameObject)Instantiate(prefab, SceneManager.m_pIns.m_InitPos, prefab.transform.rotation);
		}
		obj.SetActive(true);
		return obj;
	}

	GameObject Place(CreateRoadInfo road, GameObject prefab, float x, float y, float z)
	{
		GameObject obj = Take(prefab);
		if(obj == null)
		{
			return null;
		}
		Transform roadTrans = road.m_Obj.transform;
		obj.transform.parent = roadTrans;
		obj.transform.position = roadTrans.TransformPoint(new Vector3(x, y, z));
		obj.transform.rotation = roadTrans.rotation * prefab.transform.rotation;
		road.m_PieceList.Add(obj);
		return obj;
	}

	/// <summary>
	/// Gives a road's pieces and root back to the pools and removes its monsters. Pieces destroyed
	/// meanwhile, or already returned and perhaps reused (a picked coin), are no longer its
	/// children and are skipped.
	/// </summary>
	void RecycleRoad(CreateRoadInfo road)
	{
		if(road == null)
		{
			return;
		}
		MonsterManager.m_pIns.RemoveMonster(road.m_Obj.name);
		Transform roadTrans = road.m_Obj.transform;
		for(int i = 0; i < road.m_PieceList.Count; i++)
		{
			GameObject obj = road.m_PieceList[i];
			if(obj != null && obj.transform.parent == roadTrans)
			{
				SceneManager.m_pIns.RecycleGameObject(obj);
			}
		}
		road.m_PieceList.Clear();
		SceneManager.m_pIns.RecycleGameObject(road.m_Obj);
	}
}
