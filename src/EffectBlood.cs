/*
 * Blood effect that sets its type and name on start, then destroys its GameObject once more than 3
 * seconds have gone by.
 */
using UnityEngine;

public class EffectBlood : EffectBase
{
	private float m_EffectLastingTime = 3.0f;

	public override void StartEffect () {
		m_EffectType = EFFECT_TYPE.EFFECT_BLOOD;
		m_EffectName = "EffectBlood";
	}
	
	public override void UpdateEffect () {
		if (m_EffectLastingTime < m_CurrentEffectTime)
		{
			Remove ();
		}
	}
	
	public override void EndEffect () {
		Destroy (this.gameObject);
	}

	public override void ProcessAnimEvent () {
		
	}
}
