/*
 * Every three seconds spawns the first prefab in PrefabInterface's effect list as a child of the
 * role, offset up 10, ahead 35 and randomly sideways.
 */
using UnityEngine;

public class LightingBuild : MonoBehaviour {
	private float m_Timer;
	// Use this for initialization
	public GameObject Camera;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		m_Timer += Time.deltaTime;
		if(m_Timer > 3.0f)
		{
			m_Timer = 0.0f;
			Vector3 p = RoleControl.m_pIns.gameObject.transform.position;
			GameObject kLight = Instantiate(PrefabInterface.m_pIns.m_EffectList[0], p, Quaternion.identity) as GameObject;
			kLight.transform.parent = RoleControl.m_pIns.gameObject.transform;
			// The integer overload yields whole values from -15 to 14.
			float randomNum = Random.Range(-15, 15);
			kLight.transform.localPosition += new Vector3(randomNum, 10, 35);
		}
	}
}
