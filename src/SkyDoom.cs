using UnityEngine;

public class SkyDoom : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		Vector3 rolePos = RoleControl.m_pIns.transform.position;
		// Sky follows the hero in x and z at a fixed height of -2.
		transform.position = new Vector3(rolePos.x, -2.0f, rolePos.z);
	}
}
