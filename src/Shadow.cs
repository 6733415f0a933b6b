/*
 * Each late update, casts a ray down from one unit above the role, ignoring the coin layer, and
 * places this shadow 0.1 above the hit point.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	public static Shadow m_pIns = null;
	void Awake()
	{
		m_pIns = this;
	}

	void LateUpdate()
	{
		Vector3 pos = RoleControl.m_pIns.transform.position;
		pos += Vector3.up;
		RaycastHit hit;
		int mask = (1 << Common.COIN_LAYER);
		mask = ~mask;
		if (Physics.Raycast(pos, -Vector3.up, out hit, 100.0f, mask))
		{
			transform.position = hit.point + new Vector3(0,0.1f,0);
		}
	}
	public void SetRenderEnable(bool able)
	{
		GetComponent<Renderer>().enabled = able;
	}
}
