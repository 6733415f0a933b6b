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
		Vector3 delta = RoleControl.m_pIns.transform.position - transform.position;
		if(m_State != CoinState.Coin_Sorb && !(RoleLogic.m_pIns.BeSorbCoin() && delta.magnitude <= Common.COIN_SORB_DIS))
			return;
		float step = Common.COIN_SORB_SPEED * Time.deltaTime;
		if(step >= delta.magnitude)
			PickUp();
		else
			transform.position += delta.normalized * step;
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
