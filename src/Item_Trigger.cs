/*
 * Pickup collider that, on player contact, plays a sound, grants its item type, spawns an effect
 * and destroys itself.
 */
using UnityEngine;

public class Item_Trigger : MonoBehaviour 
{
	public Item_Type m_Type;
	
	void OnTriggerEnter(Collider other)
	{ 
		if(other.gameObject.tag == "Player")
		{
			SoundController.m_pIns.PlaySoundByName("GetItem");
			RoleLogic.m_pIns.AddItem(m_Type);
			
			EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_PICK, other.transform.position, other.transform.rotation);
			
			Destroy(gameObject);
		}
		else
		{
			// Other colliders stop reporting contact with this pickup.
			Physics.IgnoreCollision(other, gameObject.GetComponent<Collider>());
		}
	}
}
