/*
 * Animation event handlers for a role model. Attack start deals the damage set for whichever
 * attack clip is playing and raises the killing flags. The end events route to RoleControl, or to
 * DeathControl for the death model, and hide the trail hand when present.
 */
using UnityEngine;

public class RoleAnimEvent : MonoBehaviour {
	
	public bool m_bKilling = false;
	public bool m_bKillingWithWave = false;
	public bool m_IsDeathModel = false;
	
	public GameObject m_LaserEffect;
	
	public RoleAnimEvent m_RoleAnimEvent = null;
	
	public GameObject m_HeroModel = null;
	public Renderer[] m_HeroRenderers = null;
	public Transform  m_RolePosObj    = null;
	
	public void _event_Attack_Start()
	{
		// The two named clone models skip damage but still set the flags. Clip attack1 uses
		// HeroAttackPower[0], attack2 uses [1] and attack3 uses [2].
		if(gameObject.name != "ROLE5(Clone)" && gameObject.name != "ROLE6(Clone)")
		{
			if(GetComponent<Animation>().IsPlaying("attack1"))
			{
				DeathLogic.m_pIns.ProcessBeAttackMsg(Common.HeroAttackPower[0]);
			}
			else if(GetComponent<Animation>().IsPlaying("attack2"))
			{
				DeathLogic.m_pIns.ProcessBeAttackMsg(Common.HeroAttackPower[1]);
			}
			else if(GetComponent<Animation>().IsPlaying("attack3"))
			{
				DeathLogic.m_pIns.ProcessBeAttackMsg(Common.HeroAttackPower[2]);
			}
			else
			{
				Debug.LogError("_event_Attack_Start error animation");
			}
		}
		m_bKillingWithWave = true;
		
		m_bKilling = true;
		
	}
	
	public void _event_Attack_End()
	{
		m_bKilling = false;
		if(RobotTrailControl.m_pIns != null)
		{
			RobotTrailControl.m_pIns.DeActiveHand();
		}
	}

	public void _event_Animation_End()
	{
		if(!m_IsDeathModel)
		{
			RoleControl.m_pIns._event_Animation_End();
		}
		else
		{
			DeathControl.m_pIns._event_Animation_End();
		}
		
		// The wave flag stays raised from attack start until the whole animation ends, longer than
		// m_bKilling.
		m_bKillingWithWave = false;
		
		if(RobotTrailControl.m_pIns != null)
		{
			RobotTrailControl.m_pIns.DeActiveHand();
		}
	}
	
	public void _event_hurt_animation_End()
	{
		if(!m_IsDeathModel)
		{
			RoleControl.m_pIns.PlayRunAnim();
		}
		else
		{
			DeathControl.m_pIns.PlayRunAnim();
		}
	}
}
