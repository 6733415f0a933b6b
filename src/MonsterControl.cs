/*
 * Drives one roadside monster. Each late update, while the game is unpaused and its road is the
 * current one, it checks whether the role kills it by dashing, by a killing animation or by a
 * trail wave; otherwise it moves the monster between idle and attack by distance. Distances are
 * measured along the current road's local z axis. SetRoadtObject must be called before the first
 * LateUpdate, because both the road check and the distance check read the stored road. Animation
 * events finish attacks and apply damage to the role.
 */
using UnityEngine;

public class MonsterControl : MonoBehaviour {
	//Monster State
	public enum MonsterState
	{
		IDLE = 1,
		ATTACK,
		DEAD,
	}
	public enum MonsterType
	{
		Skeleton = 0,
		Bet,
	}
	public MonsterControl.MonsterType m_monsterType;
	/// <summary>
	/// Starts as IDLE. DEAD is terminal, since nothing in this class leaves that state.
	/// </summary>
	public MonsterState m_monsterState = MonsterState.IDLE;
	private Animation m_animation;
	private GameObject m_roadObj;
	private float m_groundHeight;
	private Transform m_Root;
	private float m_attackAnimationSpeed = 2.0f;
	private float m_idleAnimationSpeed = 1.0f;
	private float m_dieAnimationSpeed = 1.0f;

	void Start () {
		//Animation Init
		m_animation = GetComponent(typeof(Animation)) as Animation;
		if(null == m_animation)
		{
			Debug.LogWarning("Missing the Animtion on the Monster");
		}
		m_animation["idle"].speed = m_idleAnimationSpeed;
		m_animation["idle"].wrapMode = WrapMode.Loop;
		m_animation.CrossFade("idle");

		// The root is the grandparent, while the parent carries the fly animation played on death.
		m_Root = transform.parent.parent;
 
		m_groundHeight = m_Root.position.y;

		// Bet monsters hover three units above the ground height recorded just before.
		if(m_monsterType == MonsterType.Bet)
		{
			m_Root.position = new Vector3(m_Root.position.x, m_groundHeight + 3, m_Root.position.z);
		}
	}
	
	void LateUpdate () {
        if(GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }

		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		// Monsters on any road other than the current one stay inert.
		if(m_roadObj.name != road.m_Obj.name)
		{
			return;
		}

		// Dash kills apply within five units ahead and, unlike the other kills, add no fever.
		if(RoleDistance() < 5.0f && m_monsterState != MonsterState.DEAD && RoleControl.m_pIns.m_bDash)
		{
			BeAttack();
			return;
		}

		if(RoleDistance() < 7.0f && m_monsterState != MonsterState.DEAD 
		   && RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKilling)
		{
			BeAttack();
			RoleLogic.m_pIns.AddFever();
			return;
		}

		// Only IDLE can enter ATTACK, and _event_AttackEnd returns the monster to IDLE.
		if(m_monsterState == MonsterState.IDLE) {
			if(roleInAttackRange(m_monsterType)) {
				m_monsterState = MonsterState.ATTACK;
				m_animation["attack"].speed = m_attackAnimationSpeed;
				if(m_monsterType == MonsterType.Skeleton)
				{
					m_animation["attack"].wrapMode = WrapMode.Once;
					m_animation.CrossFade("attack");
				}
				else if(m_monsterType == MonsterType.Bet)
				{
					m_animation.Play("attack");
				}
			}
		} else if(m_monsterState == MonsterState.ATTACK) {
			if(m_monsterType == MonsterType.Bet)
			{
				// A Bet swoops along its forward axis at 6 units per second, sinking at 3 per
				// second while above the recorded ground height.
				m_Root.position += transform.forward * Time.deltaTime * 6.0f;
				if(m_Root.position.y > m_groundHeight)
				{
					m_Root.position -= transform.up * Time.deltaTime * 3.0f;
				}
			}
		}

		// Wave kills apply only when the matching trail instance exists and reports this position
		// as in reach.
		if(DemonTrailControl.m_pIns != null)
		{
			if(RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave
			   && m_monsterState != MonsterState.DEAD 
			   && DemonTrailControl.m_pIns.CanAttackMonster(transform.position))
			{
				BeAttack();
				RoleLogic.m_pIns.AddFever();
				return;		
			}
		}

		if(RobotTrailControl.m_pIns != null)
		{
			if(RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave  
			   && m_monsterState != MonsterState.DEAD 
			   && RobotTrailControl.m_pIns.CanAttackMonster(transform.position))
			{
				BeAttack();
				RoleLogic.m_pIns.AddFever();
				return;
			}
		}
	}

	/// <summary>
	/// A positive distance means the monster is still ahead of the role, so monsters already passed
	/// never start an attack. Skeletons react within 13 units and Bets within 30.
	/// </summary>
	private bool roleInAttackRange(MonsterControl.MonsterType inType)
	{
		if(inType == MonsterType.Skeleton)
		{
			if(RoleDistance() < 13.0f && RoleDistance() > 0.0f && !RoleControl.m_pIns.m_bDead) 
			{
				return true;
			}
		}
		else if(inType == MonsterType.Bet)
		{
			if(RoleDistance() < 30.0f && RoleDistance() > 0.0f && !RoleControl.m_pIns.m_bDead) 
			{
				return true;
			}
		}

		return false;
	}

	public void SetRoadtObject(GameObject obj)
	{
		m_roadObj = obj;
	}

	/// <summary>
	/// Marks the monster DEAD, plays its death and the parent's fly animation, spawns a pick effect
	/// and counts a ghost kill. LateUpdate checks for DEAD first, so its own kills count each
	/// monster once.
	/// </summary>
	public void BeAttack()
	{
		m_animation["die"].speed = m_dieAnimationSpeed;
		m_animation["die"].wrapMode = WrapMode.ClampForever;
		m_animation.CrossFade("die");

		GameObject monster = transform.parent.gameObject;
		Animation anim = monster.GetComponent(typeof(Animation)) as Animation;
		anim.Play("fly");

		m_monsterState = MonsterState.DEAD;
		GameObject effect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_PICK);
		effect.transform.position = monster.transform.position;
		SoundController.m_pIns.PlaySoundByName("Hit");
		GameUIController.m_pIns.m_GhostKill ++;
	}

	/// <summary>
	/// Returns the monster's z minus the role's z in the current road's local space; for example, a
	/// monster at 20 and a role at 12 gives 8. It returns Infinity when this monster belongs to
	/// another road, which fails every range test.
	/// </summary>
	public float RoleDistance() 
	{			   
		if(m_roadObj.name != SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.name)
		{
			return Mathf.Infinity;
		}
		Transform local = SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform;
		Vector3 rolePos = local.InverseTransformPoint(RoleControl.m_pIns.transform.position);

		return (local.InverseTransformPoint(gameObject.transform.position).z - rolePos.z);
	}

	/// <summary>
	/// Works like RoleDistance but also logs both z values and shows them in the on-screen debug
	/// text.
	/// </summary>
	public float DebugRoleDistance() 
	{			   
		if(m_roadObj.name != SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.name)
		{
			return Mathf.Infinity;
		}
		Transform local = SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform;
		Vector3 rolePos = local.InverseTransformPoint(RoleControl.m_pIns.transform.position);
		Vector3 monsterPos = local.InverseTransformPoint(gameObject.transform.position);
		Debug.Log("rolePos  " + rolePos.z + "MonPos  " + monsterPos.z);
		TouchScreenInput.debugText = "" + rolePos.z + "  " + monsterPos.z;
		return (monsterPos.z - rolePos.z);
	}

	public bool CanbeAttack()
	{
		if(m_monsterState == MonsterState.DEAD)
		{
			return false;
		}
		return true;
	}
	//==============================================================
	//Animation Message Event
	//==============================================================
	//Animation
	private void _event_Attack_Damage()
	{
		if(m_monsterState == MonsterState.DEAD)
		{
			return;
		}
		// Damage reaches the role within 13 units on either side, a wider window than the
		// ahead-only range that starts the attack.
		if(RoleDistance() < 13.0f && RoleDistance() > -13.0f && !RoleControl.m_pIns.m_bDead) 
		{
			Debug.LogWarning("Monster Hit Hero, Monster Name: " + transform.parent.parent.gameObject.name );
			RoleControl.m_pIns.PlayHurtAnim();
		}
	}

	private void _event_AttackEnd()
	{
		if(m_monsterState == MonsterState.DEAD)
		{
			return;
		}
		m_monsterState = MonsterState.IDLE;
		m_animation["idle"].speed = m_idleAnimationSpeed;
		m_animation["idle"].wrapMode = WrapMode.Loop;
		m_animation.Play("idle");
		Debug.Log("ATTACK  END  " + Time.deltaTime + transform.parent.parent.gameObject.name);
	}
}
