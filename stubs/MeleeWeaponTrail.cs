// Stands in for the melee weapon trail renderer plug-in: it keeps the trail's points (no mesh drawn).
using System.Collections.Generic;
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	public bool Emit;
	Transform m_Root;
	readonly List<Vector3> m_Points = new List<Vector3>();


	public void Init()
	{
		Emit = false;
		m_Points.Clear();
	}

	public void SetRoot(Transform root)
	{
		m_Root = root;
	}

	public void ClearAllPoint()
	{
		m_Points.Clear();
	}

	void Update()
	{
		if (Emit)
			m_Points.Add((m_Root != null ? m_Root : transform).position);
	}
}
