using UnityEngine;

/// <summary>
/// A jewel dropped by the reaper. Set to Jewel_Sorb it flies to the hero, adds one jewel and
/// destroys itself.
/// </summary>
public class Jewel : MonoBehaviour {

	JewelState m_State = JewelState.Jewel_Normal;
	bool m_bGot = false;

	public void SetState(JewelState state)
	{
		m_State = state;
	}

	void Update () {
		if(m_State != JewelState.Jewel_Sorb || GameUIController.m_pIns.m_PauseGame || RoleControl.m_pIns == null)
			return;
		if(Coin.FlyToHero(transform))
			PickUp();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
			PickUp();
	}

	void PickUp()
	{
		if(m_bGot)
			return;
		m_bGot = true;
		GameUIController.m_pIns.m_JewelNum += 1;
		GameUIController.m_pIns.UpdateGameNumberDisplay();
		Destroy(gameObject);
	}
}
