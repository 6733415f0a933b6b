/*
 * Moves its object forward along its own facing at speed units per second. Once a scene builder
 * exists, it asks the current road's info whether this frame's step reached the turn point; if so,
 * it turns the scene builder the road's way and yaws itself 90 degrees to match. An on-screen
 * Start button sets z to -10.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

	public float speed = 20;
	// Use this for initialization
	void Start () {
	
		Debug.Log("CameraMove");
	}
	
	// Update is called once per frame
	void Update () {

		// 让镜头朝自己的正前方移动。
		Vector3 pos = gameObject.transform.position;
		Vector3 dir = speed * Time.deltaTime * transform.forward;
		pos += dir;
		gameObject.transform.position = pos;


		if(null != SceneBuilder.m_pIns
		) {
			Transform target = SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform;
			Vector3 posInRoad = target.InverseTransformPoint(gameObject.transform.position);//转成模型内坐标

			RoadInfo road = RoadInfoManager.GetSingleton().GetRoadInfo(SceneBuilder.m_pIns.m_CurrentRoad.m_ID);
			if(road != null && road.BReachTurnPoint(posInRoad,dir.magnitude)) {

				Debug.LogWarning("BBBBBBBBBBBBBB   转弯点");
				float roleRotate = 0.0f;
				// Any road type other than ROAD_LEFT takes the right turn.
				if(road.m_type == RoadType.ROAD_LEFT) {
					SceneBuilder.m_pIns.MoveToDirection(ROLE_ACTION.ACTION_TURN_LEFT);
					roleRotate = -90.0f;
				} else {
					SceneBuilder.m_pIns.MoveToDirection(ROLE_ACTION.ACTION_TURN_RIGHT);
					roleRotate = 90.0f;
				}

				Quaternion quat = Quaternion.AngleAxis(roleRotate, Vector3.up);
				gameObject.transform.localRotation *= quat;

				Debug.LogWarning("CCCCCCCCCCCCCC   " + SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform.position);
			}
		}
	}

	
	void OnGUI()
	{
		if (GUI.Button(new Rect(100, 100,100,100), "Start"))
		{
			Vector3 end = gameObject.transform.position;

			end.z = -10;
			gameObject.transform.position = end;
		}
		
	}
}
