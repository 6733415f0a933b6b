/*
 * Scrolls m_Mat's main texture offset along v by m_Speed units per second, independent of frame
 * rate.
 */
using UnityEngine;

public class UVMoveAnim : MonoBehaviour {
	
	public Material m_Mat;
	public float m_Speed;
	void Update() {
		Vector2 currentOffset = m_Mat.mainTextureOffset;
		currentOffset.y += Time.deltaTime * m_Speed;
		m_Mat.mainTextureOffset = currentOffset;
	}
}
