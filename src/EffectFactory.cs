/*
 * Singleton set in Awake that maps each EFFECT_TYPE to a prefab set in the inspector and
 * instantiates it at the given position and rotation. It returns the new GameObject.
 */
using UnityEngine;

public class EffectFactory : MonoBehaviour
{
	public static EffectFactory m_pInstance = null;
	public GameObject EffectBlood;
	public GameObject EffectPick;
	public GameObject EffectHIT;
	public GameObject EffectRevive;
	public GameObject EffectDeathHurt;
	public GameObject EffectDeathDie;
	public GameObject EffectMagicianFire;
	public GameObject EffectMagicianIce;
	public GameObject EffectMagicianHoly;
	public GameObject EffectDoorBroken;
	
	void Awake () {
		m_pInstance = this;
	}

	/// <summary>
	/// Spawns at the world origin with no rotation.
	/// </summary>
	public GameObject CreateEffect (EFFECT_TYPE EffectType) {
		return CreateEffect (EffectType, Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// Each case clones its own prefab field, so a prefab left unset in the inspector affects only
	/// that effect type.
	/// </summary>
	public GameObject CreateEffect (EFFECT_TYPE EffectType, Vector3 position, Quaternion rotation) {
		switch (EffectType)
		{
		case EFFECT_TYPE.EFFECT_BLOOD:
			return (GameObject)Instantiate (EffectBlood, position, rotation);
		case EFFECT_TYPE.EFFECT_PICK:
			return (GameObject)Instantiate (EffectPick, position, rotation);
		case EFFECT_TYPE.EFFECT_HIT:
			return (GameObject)Instantiate (EffectHIT, position, rotation);
		case EFFECT_TYPE.EFFECT_REVIVE:
			return (GameObject)Instantiate (EffectRevive, position, rotation);
		case EFFECT_TYPE.EFFECT_DEATH_HURT:
			return (GameObject)Instantiate (EffectDeathHurt, position, rotation);
		case EFFECT_TYPE.EFFECT_DEATH_DIE:
			return (GameObject)Instantiate (EffectDeathDie, position, rotation);
		case EFFECT_TYPE.EFFECT_MAGICIAN_FIRE:
			return (GameObject)Instantiate (EffectMagicianFire, position, rotation);
		case EFFECT_TYPE.EFFECT_MAGICIAN_ICE:
			return (GameObject)Instantiate (EffectMagicianIce, position, rotation);
		case EFFECT_TYPE.EFFECT_MAGICIAN_HOLY:
			return (GameObject)Instantiate (EffectMagicianHoly, position, rotation);
		case EFFECT_TYPE.EFFECT_DOOR_BROKEN:
			return (GameObject)Instantiate (EffectDoorBroken, position, rotation);
		// A type with no case returns null, and callers must allow for it.
		default:
			return null;
		}
	}
}
