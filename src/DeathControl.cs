using UnityEngine;

/// <summary>
/// Moves the reaper (on the same object as DeathLogic). While spawned it stays on the hero's road,
/// facing him, at a gap ahead that grows or shrinks by its speed against the hero's; DeathLogic
/// sets m_runSpeed to hold that gap.
/// </summary>
public class DeathControl : MonoBehaviour {
	public static DeathControl m_pIns = null;

	public float m_runSpeed = 0f;
	public CharacterState m_characterState = CharacterState.Running;

	static float SPAWN_GAP = 6.0f;			// appears in the middle of DeathLogic's 4..8 band

	private Animation m_animation;
	private bool m_bSpawned = false;
	private float m_Gap = 0f;

	void Awake()
	{
		m_pIns = this;
	}

	void Start()
	{
		DeathLogic.m_pIns.InitRoleModel();
		Reset();
	}

	public void CallUpdate()
	{
		DeathLogic.m_pIns.CallUpdate();
		if(!m_bSpawned)
			return;
		Transform hero = RoleControl.m_pIns.transform;
		m_Gap += (m_runSpeed - RoleControl.m_pIns.m_runSpeed) * Time.deltaTime;
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		Transform rt = road.m_Obj.transform;
		Vector3 local = rt.InverseTransformPoint(hero.position);
		local.z += m_Gap;
		local.y = RoleControl.GroundHeight(RoadInfoManager.GetSingleton().GetRoadInfo(road.m_ID), local);
		transform.position = rt.TransformPoint(local);
		transform.rotation = rt.rotation * Quaternion.AngleAxis(180f, Vector3.up);
	}

	/// <summary>
	/// trans is the start of the road the hero is turning onto, where he is put.
	/// </summary>
	public void SpawnAtPosition(Transform trans)
	{
		transform.position = trans.TransformPoint(new Vector3(0f, 0f, SPAWN_GAP));
		transform.rotation = trans.rotation * Quaternion.AngleAxis(180f, Vector3.up);
		m_Gap = SPAWN_GAP;
		m_runSpeed = RoleControl.m_pIns.m_runSpeed;
		m_bSpawned = true;
		PlayRunAnim();
	}

	public void MoveToFarAway()
	{
		m_bSpawned = false;
		transform.position = Common.ROLE_DEAD_POS;
	}

	public void Reset()
	{
		MoveToFarAway();
		m_runSpeed = 0f;
		m_Gap = 0f;
		PlayRunAnim();
	}

	public void PlayRunAnim()
	{
		m_characterState = CharacterState.Running;
		m_animation.CrossFade("run");
	}

	/// <summary>
	/// A hit; it does not cut short the injured state, in which DeathLogic drops the jewels.
	/// </summary>
	public void PlayHurtAnim()
	{
		if(m_characterState == CharacterState.Injuring)
			return;
		m_animation["hurt"].time = 0f;
		m_animation.Play("hurt");
	}

	public void PlayInjureAnim()
	{
		m_characterState = CharacterState.Injuring;
		m_animation.Play("injure");
	}

	public void RefreshAnimation()
	{
		m_animation = DeathLogic.m_pIns.DeathModel.GetComponent<Animation>();
		m_animation["run"].wrapMode = WrapMode.Loop;
		m_animation["hurt"].wrapMode = WrapMode.Once;
		m_animation["injure"].wrapMode = WrapMode.Loop;
	}

	public void _event_Animation_End()
	{
		if(m_characterState != CharacterState.Injuring)
		{
			PlayRunAnim();
		}
	}
}
