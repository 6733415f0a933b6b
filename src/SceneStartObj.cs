using UnityEngine;

/// <summary>
/// The start area with its door and its first road piece.
/// </summary>
public class SceneStartObj : MonoBehaviour {

	public static SceneStartObj m_pIns = null;
	public GameObject m_StartArea;
	public GameObject m_FirstRoad;
	public Animation m_DoorAnim;
	public string m_DoorBreakClip = "DoorBreak";

	void Awake () {
		m_pIns = this;
	}

	public void PlayAnimDoorBreak()
	{
		m_DoorAnim.Play(m_DoorBreakClip);
	}

	public void ResetAnimDoorBreak()
	{
		// Back to the first frame of the break clip, so the door stands closed again.
		m_DoorAnim.Stop();
		m_DoorAnim[m_DoorBreakClip].time = 0f;
	}

	public void SetActive(bool active)
	{
		m_StartArea.SetActive(active);
	}

	public void SetFirstRoadActive(bool active)
	{
		m_FirstRoad.SetActive(active);
	}
}
