/*
 * Spawns a road's monsters, files them under the road's name, and later finds and kills the
 * nearest living monster ahead of the hero. Awake publishes the instance and creates the map; the
 * other methods use that map, so they depend on Awake having run. Both spawn methods turn each z
 * offset in the road's list into a world position, pick a prefab by run distance and tell the
 * monster which road it belongs to. RemoveMonster destroys a road's group. getNextMonster scans
 * only the current road's group, and AttackMonster kills that monster when it is under 13 units
 * ahead.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps spawned monsters grouped by road name so a whole road's monsters can be removed together.
/// </summary>
public class MonsterManager : MonoBehaviour {
	/// <summary>
	/// The most recent Awake overwrites this static reference.
	/// </summary>
	public static MonsterManager m_pIns = null;
	//roadid<=>list
	public Dictionary<string, List<GameObject>> m_MonsterMap = null;

	void Awake() {
		m_pIns = this;
		m_MonsterMap = new Dictionary<string, List<GameObject>>();
	}

	/// <summary>
	/// Only the references are dropped; monsters already spawned stay in the scene and can no
	/// longer be removed by road name.
	/// </summary>
	public void Clear() {
		m_MonsterMap.Clear();
	}

	/// <summary>
	/// The first monster for a key creates that key's list; later ones are appended.
	/// </summary>
	private void addMonster(string key, GameObject obj) {
		if(m_MonsterMap.ContainsKey(key))
		{
			m_MonsterMap[key].Add(obj);
			return;
		}
		List<GameObject> monsterList = new List<GameObject>();
		monsterList.Add(obj);
		m_MonsterMap.Add(key, monsterList);
	}

	public void RemoveMonster(string key)
	{
		// An unknown road name does nothing.
		if(!m_MonsterMap.ContainsKey(key))
		{
			return;//key==road.name
		}
		// Entries are nulled after Destroy, then the whole list is dropped with its key.
		for (int i=0;i<m_MonsterMap[key].Count ;i++) 
		{
			Destroy(m_MonsterMap[key][i]);
			m_MonsterMap[key][i] = null;
		}
		m_MonsterMap.Remove(key);
	}

	//=================================================
	// Create  Road  Monster
	//=================================================
	public void CreateRoadMonster(GameObject road, RoadInfo info)
	{
		// One monster is spawned per entry in m_MonsterPosList, and the entry becomes the local z
		// offset. An empty list spawns nothing.
		for (int i=0;i < info.m_MonsterPosList.Count ;i++)
		{
			Vector3 monsterPos = Vector3.zero;

			// The shape type picks the height offset. Any other shape leaves monsterPos at zero,
			// so the monster spawns at the road's origin.
			switch(info.m_shapeType)
			{
			case RoadShapeType.ROAD_LOW:
				monsterPos = new Vector3(0.0f, Common.Enemy_Low_Road_Y_Adjust, info.m_MonsterPosList[i]);
				break;
			case RoadShapeType.ROAD_WALL:
				monsterPos = new Vector3(0.0f, Common.Enemy_Normal_Road_Y_Adjust, info.m_MonsterPosList[i]);
				break;
			case RoadShapeType.ROAD_HIGH:
				monsterPos = new Vector3(0.0f, Common.Enemy_High_Road_Y_Adjust, info.m_MonsterPosList[i]);
				break;
			}

			// Offset is rotated into road space before adding the road position; scale is not
			// applied.
			monsterPos = road.transform.TransformDirection(monsterPos);
            monsterPos += road.transform.position;

            // The road's local rotation is used as the monster's world rotation.
            Quaternion Qua = road.transform.localRotation;
			GameObject monster = null;
			// Under 1000 distance only prefab 0 spawns, from 1000 to under 3000 a coin flip
			// between 0 and 1, beyond that only prefab 1.
			if(GameUIController.m_pIns.m_Distance < 1000.0f)
			{
				monster = Instantiate(PrefabInterface.m_pIns.m_MonsterArray[0], 
				                monsterPos, 
				                Qua) as GameObject;
			}
			else if(GameUIController.m_pIns.m_Distance >= 1000.0f 
			        && GameUIController.m_pIns.m_Distance < 3000.0f)
			{
				// The integer overload excludes the upper bound, so randVal is 0 or 1.
				int randVal = Random.Range(0, 2);
				int monsterIndex = 0;
				if(randVal == 0)
				{
					monsterIndex = 0;
				}
				else
				{
					monsterIndex = 1;
				}
				
				monster = Instantiate(PrefabInterface.m_pIns.m_MonsterArray[monsterIndex], 
				                monsterPos, 
				                Qua) as GameObject;
			}
			else 
			{
				monster = Instantiate(PrefabInterface.m_pIns.m_MonsterArray[1], 
				                monsterPos, 
				                Qua) as GameObject;
			}
		
			// MonsterControl sits on a child object. If none is found, the monster is still named
			// and stored, just without a road.
			MonsterControl mon = monster.GetComponentInChildren(typeof(MonsterControl)) as MonsterControl;
			if(null != mon)
			{
				mon.SetRoadtObject(road);
			}
			// Names include the road name and index, so they are unique per road.
			monster.name = "Mons_" + road.name + " _ " + i;
			addMonster(road.name, monster);
		}
	}

	public void RespawnRoadMonster(GameObject road, RoadInfo info)
	{
		// Respawn clears the road's old monsters first, so keys never collect duplicates.
		RemoveMonster(road.name);
		for (int i=0;i < info.m_MonsterPosList.Count ;i++)
		{
			Vector3 monsterPos = Vector3.zero;

			switch(info.m_shapeType)
			{
			case RoadShapeType.ROAD_LOW:
				monsterPos = new Vector3(0.0f, Common.Enemy_Low_Road_Y_Adjust, info.m_MonsterPosList[i]);
				break;
			case RoadShapeType.ROAD_WALL:
				monsterPos = new Vector3(0.0f, Common.Enemy_Normal_Road_Y_Adjust, info.m_MonsterPosList[i]);
				break;
			case RoadShapeType.ROAD_HIGH:
				monsterPos = new Vector3(0.0f, Common.Enemy_High_Road_Y_Adjust, info.m_MonsterPosList[i]);
				break;
			}

			// Example: a road at (100, 0, 50) turned 90 degrees about y maps the offset (0, h, 10)
			// to (10, h, 0), which gives (110, h, 50).
			monsterPos = road.transform.TransformDirection(monsterPos);
			monsterPos += road.transform.position;

			Quaternion Qua = road.transform.localRotation;
			GameObject monster = null;
			if(GameUIController.m_pIns.m_Distance < 1000.0f)
			{
				monster = Instantiate(PrefabInterface.m_pIns.m_MonsterArray[0],   //Skeleton
				                      monsterPos, 
				                      Qua) as GameObject;
			}
			else if(GameUIController.m_pIns.m_Distance >= 1000.0f 
			        && GameUIController.m_pIns.m_Distance < 3000.0f)
			{
				int randVal = Random.Range(0, 2);
				int monsterIndex = 0;
				if(randVal == 0)
				{
					monsterIndex = 0;
				}
				else
				{
					monsterIndex = 1;
				}
				
				monster = Instantiate(PrefabInterface.m_pIns.m_MonsterArray[monsterIndex], 
				                      monsterPos, 
				                      Qua) as GameObject;
			}
			else
			{
				monster = Instantiate(PrefabInterface.m_pIns.m_MonsterArray[1],   //Bet
				                      monsterPos, 
				                      Qua) as GameObject;
			}

			MonsterControl mon = monster.GetComponentInChildren(typeof(MonsterControl)) as MonsterControl;
			if(null != mon)
			{
				mon.SetRoadtObject(road);
			}
			monster.name = "Mons_" + road.name + " _ " + i;
			addMonster(road.name, monster);
		}
	}

	/// <summary>
	/// Returns the nearest living monster still ahead on the current road, or null.
	/// </summary>
	public GameObject getNextMonster() {
		// Starting at Infinity lets any finite distance win; ret stays null if nothing qualifies.
		float minDistance = Mathf.Infinity;
		GameObject ret = null;
		foreach(KeyValuePair<string, List<GameObject>> entry in m_MonsterMap) {
			// Only the current road's group is searched, matched by name.
			if(entry.Key != SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.name)
			{
				continue;
			}
			for(int i=0;i<entry.Value.Count;i++) {
				MonsterControl mon = entry.Value[i].GetComponentInChildren(typeof(MonsterControl)) as MonsterControl;
				if(null == mon || !mon.CanbeAttack()) {
					continue;
				}
				float dis = mon.RoleDistance();
				// A negative distance means the hero has already passed this monster.
				if(dis < 0.0f) {
					continue;
				}
				if(dis < minDistance) {
					minDistance = dis;
					ret = entry.Value[i];
				}
			}
		}

		return ret;
	}

	public void AttackMonster() 
	{
		// The counter goes up on every call, even when no target is found.
		TouchScreenInput.attNum++;
		GameObject mon = getNextMonster();
		if(null == mon) {
			return;
		}
		MonsterControl mCtrl = mon.GetComponentInChildren(typeof(MonsterControl)) as MonsterControl;
		if(null == mCtrl) {
			return;
		}
		if(!mCtrl.CanbeAttack()) {
			return;
		}
		// DebugRoleDistance returns the same value as RoleDistance, but also logs it and writes
		// the debug text.
		if(mCtrl.DebugRoleDistance() < 13.0f)	
		{
			mCtrl.BeAttack();
		}
	}
}
