using UnityEngine;

/// <summary>
/// Moves the hero along the current road: running, tilting sideways, jumping, turning at the turn
/// point, attacking and dying. TouchScreenInput drives it through CallUpdate and DispatchCommand.
/// </summary>
public class RoleControl : MonoBehaviour {
	public static RoleControl m_pIns = null;

	public Animation m_animation;
	public float m_runSpeed = 0f;
	public bool m_bDash = false;
	public bool m_bDead = false;
	public bool m_bHorizontalMove = true;

	static float JUMP_HEIGHT = 2.5f;
	static float GRAVITY = 25.0f;
	static float SIDE_SPEED = 8.0f;			// sideways metres per second toward the tilt target
	static float TIP_BLOCK_DIS = 10.0f;		// tutorial: a block this close ahead shows the up tip
	static float REVIVE_TURN_BACK = 10.0f;	// a miss at the turn point revives this far before it

	private CharacterState m_state = CharacterState.Running;
	private bool m_bJumping = false;
	private float m_height = 0f;			// height above the ground of the section
	private float m_vSpeed = 0f;
	private float m_lastAcc = 0f;
	private Collider m_ReviveIgnore = null;	// the block or hazard he died on, passed after a revive
	private CreateRoadInfo m_TipTurnRoad = null;
	private CreateRoadInfo m_TipBlockRoad = null;
	private int m_TipBlockIndex = -1;

	void Awake()
	{
		m_pIns = this;
	}

	public CharacterState getCharacterState()
	{
		return m_state;
	}

	public float getRoleSpeed()
	{
		return m_runSpeed;
	}

	public void Reset()
	{
		transform.position = Common.START_POS;
		transform.rotation = Quaternion.identity;
		m_bDead = false;
		m_bDash = false;
		m_bJumping = false;
		m_height = 0f;
		m_vSpeed = 0f;
		m_lastAcc = 0f;
		m_ReviveIgnore = null;
		ClearTips();
		ClearKillFlags();
		PlayRunAnim();
		Shadow.m_pIns.SetRenderEnable(true);
	}

	/// <summary>
	/// Ground height of the section under localPos, relative to the road object.
	/// </summary>
	public static float GroundHeight(RoadInfo info, Vector3 localPos)
	{
		return info.m_SectionList[info.CalPosInSectionIndex(localPos)].GetGroundHeight();
	}

	static float BlockZ(int sectionIndex)
	{
		return sectionIndex * RoadInfo.SECTION_LENGTH + RoadInfo.SECTION_LENGTH / 2;
	}

	public void CallUpdate()
	{
		float dt = Time.deltaTime;
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(road.m_ID);
		Transform rt = road.m_Obj.transform;
		Vector3 local = rt.InverseTransformPoint(transform.position);

		if(!m_bDead)
		{
			float step = m_runSpeed * dt;
			if(info.BReachTurnPoint(local, step))
			{
				// A dash cannot miss a turn: it takes the first way the road offers.
				if(m_bDash && Turn(SceneBuilder.m_pIns.m_NextLeftRoad != null ? ROLE_ACTION.ACTION_TURN_LEFT : ROLE_ACTION.ACTION_TURN_RIGHT))
					return;
				step = Mathf.Max(0f, info.GetLength() - local.z);
				local.z += step;
				GameUIController.m_pIns.m_Distance += step;
				transform.position = rt.TransformPoint(local);
				enterDeath(DEATH_TYPE.BLOCK);
				return;
			}
			local.z += step;
			GameUIController.m_pIns.m_Distance += step;
			GameUIController.m_pIns.UpdateGameNumberDisplay();

			if(m_bHorizontalMove)
			{
				float acc = Input.acceleration.x;
				if(Mathf.Abs(acc - m_lastAcc) > Common.ACCLERATION_DELTA_THREHOLD)
				{
					m_lastAcc = acc;
				}
				// At the default sensitivity 0.5 a tilt of ACCLERATION_RANGE reaches the road's edge.
				float ratio = Mathf.Clamp(m_lastAcc * GameUIController.m_pIns.m_SensitivityRate * 2f / Common.ACCLERATION_RANGE, -1f, 1f);
				local.x = Mathf.MoveTowards(local.x, ratio * Common.ROAD_WIDTH, SIDE_SPEED * dt);
			}
			local.x = Mathf.Clamp(local.x, -Common.ROAD_WIDTH, Common.ROAD_WIDTH);
		}

		if(m_bJumping)
		{
			m_height += m_vSpeed * dt;
			m_vSpeed -= GRAVITY * dt;
			if(m_height <= 0f)
			{
				m_height = 0f;
				m_bJumping = false;
				if(m_state == CharacterState.Jumping)
				{
					PlayRunAnim();
				}
			}
		}
		local.y = GroundHeight(info, local) + m_height;
		transform.position = rt.TransformPoint(local);

		if(!m_bDead && TutorialManager.m_pIns.m_Enable)
		{
			TutorialTips(road, info, local);
		}
	}

	void TutorialTips(CreateRoadInfo road, RoadInfo info, Vector3 local)
	{
		if(m_TipTurnRoad != road && info.GetLength() - local.z <= Common.TURN_COMMAND_DISTANCE)
		{
			m_TipTurnRoad = road;
			if(info.m_type != RoadType.ROAD_RIGHT)
				TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.SHOW_TIP_LEFT);
			if(info.m_type != RoadType.ROAD_LEFT)
				TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.SHOW_TIP_RIGHT);
		}
		for(int i = info.CalPosInSectionIndex(local); i < info.m_SectionList.Count; i++)
		{
			float dis = BlockZ(i) - local.z;
			if(dis > TIP_BLOCK_DIS)
				break;
			if(dis > 0f && info.m_SectionList[i].m_bBlock && (m_TipBlockRoad != road || i > m_TipBlockIndex))
			{
				m_TipBlockRoad = road;
				m_TipBlockIndex = i;
				TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.SHOW_TIP_UP);
			}
		}
	}

	void ClearTips()
	{
		m_TipTurnRoad = null;
		m_TipBlockRoad = null;
		m_TipBlockIndex = -1;
	}

	public void DispatchCommand(ROLE_ACTION act)
	{
		if(m_bDead)
			return;
		switch(act)
		{
		case ROLE_ACTION.ACTION_TURN_LEFT:
		case ROLE_ACTION.ACTION_TURN_RIGHT:
			Turn(act);
			break;
		case ROLE_ACTION.ACTION_JUMP:
			if(m_bJumping)
			{
				TouchScreenInput.m_pIns.SetLastCommand(act);
				return;
			}
			m_bJumping = true;
			m_height = 0f;
			m_vSpeed = Common.CalculateJumpVerticalSpeed(JUMP_HEIGHT, GRAVITY);
			m_state = CharacterState.Jumping;
			ClearKillFlags();
			PlayAnim("jump");
			break;
		case ROLE_ACTION.ACTION_ATTACK:
			if(m_bJumping)
			{
				TouchScreenInput.m_pIns.SetLastCommand(act);
				return;
			}
			m_state = CharacterState.Attacking;
			PlayAnim(RoleLogic.m_pIns.GetAttackAnim());
			StartWeaponTrail();
			break;
		}
	}

	/// <summary>
	/// Turns onto the next road when the turn point is within TURN_COMMAND_DISTANCE and the road
	/// turns that way; an earlier or unmatched turn is ignored.
	/// </summary>
	bool Turn(ROLE_ACTION act)
	{
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(road.m_ID);
		Vector3 local = road.m_Obj.transform.InverseTransformPoint(transform.position);
		if(info.GetLength() - local.z > Common.TURN_COMMAND_DISTANCE || !Common.TURN_MATCH_ROAD(info.m_type, act))
			return false;
		CreateRoadInfo next = act == ROLE_ACTION.ACTION_TURN_LEFT ? SceneBuilder.m_pIns.m_NextLeftRoad : SceneBuilder.m_pIns.m_NextRightRoad;
		if(next == null)
			return false;
		Transform nt = next.m_Obj.transform;
		Vector3 pos = nt.TransformPoint(new Vector3(local.x, 0f, 0f));
		pos.y = transform.position.y;
		transform.position = pos;
		transform.rotation = nt.rotation;
		m_ReviveIgnore = null;
		ClearTips();
		// Before the road window moves on, DeathLogic still finds this road as the next one and
		// makes the reaper appear on it.
		DeathLogic.m_pIns.HeroTurningMsg(act);
		SceneBuilder.m_pIns.MoveToDirection(act);
		return true;
	}

	void StartWeaponTrail()
	{
		if(WeaponTrailControl.m_pIns != null)
			WeaponTrailControl.m_pIns.StartRenderTrail();
		if(GirlWeaponTrailControl.m_pIns != null)
			GirlWeaponTrailControl.m_pIns.StartRenderTrail();
		if(DancerTrailControl.m_pIns != null)
			DancerTrailControl.m_pIns.StartRenderTrail();
		if(DemonTrailControl.m_pIns != null)
			DemonTrailControl.m_pIns.StartRenderTrail();
	}

	// An attack cut short by a jump, a hit or death never reaches its end event.
	void ClearKillFlags()
	{
		RoleAnimEvent ev = RoleLogic.m_pIns.m_CurrentAnimEvent;
		if(ev != null)
		{
			ev.m_bKilling = false;
			ev.m_bKillingWithWave = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(m_bDead || m_bDash || other == m_ReviveIgnore)
			return;
		int layer = other.gameObject.layer;
		if(layer == Common.ROAD_BLOCK_COLLIDER)
		{
			m_ReviveIgnore = other;
			enterDeath(DEATH_TYPE.BLOCK);
		}
		else if(layer == Common.DEATH)
		{
			m_ReviveIgnore = other;
			enterDeath(DEATH_TYPE.BURN);
		}
	}

	/// <summary>
	/// A monster's hit: one HP (RoleLogic kills at 0), else the hurt animation with blood. A dash
	/// is invincible.
	/// </summary>
	public void PlayHurtAnim()
	{
		if(m_bDead || m_bDash)
			return;
		RoleLogic.m_pIns.BeAttack(DEATH_TYPE.MONSTER);
		if(m_bDead)
			return;
		EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_BLOOD, transform.position + Vector3.up, transform.rotation);
		if(!m_bJumping)
		{
			m_state = CharacterState.Injuring;
			ClearKillFlags();
			PlayAnim("hurt");
		}
	}

	public void enterDeath(DEATH_TYPE type)
	{
		if(m_bDead)
			return;
		m_bDead = true;
		m_state = CharacterState.Dead;
		ClearKillFlags();
		PlayAnim("death");
		RoleLogic.m_pIns.EnterDeath();
		GameUIController.m_pIns.EnterDeath(type);
		Shadow.m_pIns.SetRenderEnable(false);
	}

	/// <summary>
	/// Alive again where he fell on the current road, but before its turn point and not behind a
	/// block he had already passed.
	/// </summary>
	public void Revive()
	{
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(road.m_ID);
		Transform rt = road.m_Obj.transform;
		Vector3 local = rt.InverseTransformPoint(transform.position);
		float z = Mathf.Min(local.z, info.GetLength() - REVIVE_TURN_BACK);
		for(int i = 0; i < info.m_SectionList.Count; i++)
		{
			if(info.m_SectionList[i].m_bBlock && BlockZ(i) < local.z && BlockZ(i) + 1f > z)
				z = BlockZ(i) + 1f;
		}
		local.z = z;
		m_bJumping = false;
		m_height = 0f;
		m_vSpeed = 0f;
		local.y = GroundHeight(info, local);
		transform.position = rt.TransformPoint(local);
		m_bDead = false;
		// Full HP again, as at the start of a run (the tutorial hero's in the tutorial); the fever
		// he has earned stays, and his items already ended with his death.
		int fever = RoleLogic.m_pIns.m_Fever;
		if(TutorialManager.m_pIns.m_Enable)
			RoleLogic.m_pIns.ChangeTutorialHero();
		else
			RoleLogic.m_pIns.LogicInfoInit();
		RoleLogic.m_pIns.SetFeverValue(fever);
		ClearTips();
		PlayRunAnim();
		Shadow.m_pIns.SetRenderEnable(true);
	}

	void PlayAnim(string name)
	{
		m_animation[name].time = 0f;
		m_animation.Play(name);
	}

	public void PauseAnim()
	{
		m_animation.enabled = false;
	}

	public void ContinueAnim()
	{
		m_animation.enabled = true;
	}

	public void PlayRunAnim()
	{
		if(m_bDead)
			return;
		if(m_bJumping)
		{
			m_state = CharacterState.Jumping;
			return;
		}
		m_state = CharacterState.Running;
		m_animation.CrossFade("run");
	}

	/// <summary>
	/// Sets up the states of a new hero model; RoleLogic hands its Animation over first.
	/// </summary>
	public void RefreshAnimation()
	{
		m_animation["run"].wrapMode = WrapMode.Loop;
		m_animation["jump"].wrapMode = WrapMode.ClampForever;
		m_animation["hurt"].wrapMode = WrapMode.Once;
		m_animation["death"].wrapMode = WrapMode.ClampForever;
		for(int i = (int)AttackLevel.Level_One; i <= (int)AttackLevel.Level_Three; i++)
		{
			m_animation["attack" + i].wrapMode = WrapMode.Once;
		}
		if(m_bDead)
			PlayAnim("death");
		else
			PlayRunAnim();
	}

	/// <summary>
	/// End of an attack (or hurt) clip: back to running, and the demon's waves are put away.
	/// </summary>
	public void _event_Animation_End()
	{
		if(DemonTrailControl.m_pIns != null)
		{
			DemonTrailControl.m_pIns.UnActiveWaveObjects();
		}
		if(m_state == CharacterState.Attacking || m_state == CharacterState.Injuring)
		{
			PlayRunAnim();
		}
	}
}
