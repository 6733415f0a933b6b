/*
 * Every fixed step, unless the game is paused, reads which of three attack clips the parent's
 * Animation is playing. If one is playing within 2 units of the enemy while the hero's anim event
 * has m_bKillingWithWave set, it deals the matching Common.HeroAttackPower entry once per attack
 * type.
 */
using UnityEngine;

public class DemonWaveControl : MonoBehaviour {

	private int lastAttackType;
	private int currentAttackType;
	void FixedUpdate() {

		if(GameUIController.m_pIns.m_PauseGame)
			return;
		Animation anim = transform.parent.GetComponent<Animation>();
		if(anim.IsPlaying("attack1"))
		{
			currentAttackType = 1;
		}
		else 
		if(anim.IsPlaying("attack2"))
		{
			currentAttackType = 2;
		}
		else 
		if(anim.IsPlaying("attack3"))
		{
			currentAttackType = 3;
		}
		else
			currentAttackType = 0;

		if(currentAttackType > 0)
		{
			float dis = Vector3.Distance(transform.position, DeathControl.m_pIns.gameObject.transform.position);
			if(dis < 2.0f 
			   && lastAttackType != currentAttackType
			   && RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave
			   )
			{
				// Attack types 1..3 map to array indices 0..2.
				DeathLogic.m_pIns.BeAttack(Common.HeroAttackPower[currentAttackType-1]);
				lastAttackType = currentAttackType;
			}
		}

		// lastAttackType clears only when the flag drops, so one swing hits once, while a switch
		// to another attack type during the same flag can hit again.
		if(!RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave)
		{
			if(lastAttackType != 0)
			lastAttackType = 0;
		}

	}

}
