using UnityEngine;

/// <summary>
/// A pooled coin. Its tier is the index of its tag in PrefabInterface.m_CoinArray (the
/// CoinListLevel order), and it is worth tier + 1 coins.
/// </summary>
public class Coin : MonoBehaviour {

	CoinState m_State = CoinState.Coin_Normal;

	public void SetState(CoinState state)
	{
		m_State = state;
	}

	void Update () {
		if(GameUIController.m_pIns.m_PauseGame || RoleControl.m_pIns == null)
			return;
		if(m_State != CoinState.Coin_Sorb && !(RoleLogic.m_pIns.BeSorbCoin() && Vector3.Distance(RoleControl.m_pIns.transform.position, transform.position) <= Common.COIN_SORB_DIS))
			return;
		if(FlyToHero(transform))
			PickUp();
	}

	/// <summary>
	/// Moves t toward the hero at COIN_SORB_SPEED; true once this step reaches him.
	/// </summary>
	public static bool FlyToHero(Transform t)
	{
		Vector3 delta = RoleControl.m_pIns.transform.position - t.position;
		float step = Common.COIN_SORB_SPEED * Time.deltaTime;
		if(step >= delta.magnitude)
			return true;
		t.position += delta.normalized * step;
		return false;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
			PickUp();
	}

	void PickUp()
	{
		if(!gameObject.activeSelf)
			return;
		int tier = 0;
		GameObject[] coins = PrefabInterface.m_pIns.m_CoinArray;
		for(int i = 0; i < coins.Length; i++)
		{
			if(coins[i].tag == gameObject.tag)
				tier = i;
		}
		m_State = CoinState.Coin_Normal;
		GameUIController.m_pIns.m_CoinNum += tier + 1;
		GameUIController.m_pIns.UpdateGameNumberDisplay();
		CoinAnim.m_pIns.AddOneCoin(tier);
		SoundController.m_pIns.PlaySoundByName("GetCoin");
		SceneManager.m_pIns.RecycleGameObject(gameObject);
	}
}
