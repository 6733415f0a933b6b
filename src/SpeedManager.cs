using UnityEngine;

/// <summary>
/// The hero's running speed: it grows over a run up to a maximum and is written into
/// RoleControl.m_runSpeed; 0 while disabled or paused, Common.DASH_SPEED while dashing.
/// </summary>
public class SpeedManager : MonoBehaviour {
	public static SpeedManager m_pIns = null;

	public static float REVIVE_TEST_SPEED = 14.0f;
	public static float REVIVE_REDUCE_SPEED = 2.0f;

	static float START_SPEED = 10.0f;
	static float MAX_SPEED = 18.0f;
	static float ACCELERATION = 0.05f;		// metres per second, per second
	static float BLINK_INTERVAL = 0.15f;

	private float m_Speed = START_SPEED;
	private bool m_bEnable = false;
	private bool m_bPause = false;
	private float m_DashTime = 0f;			// seconds left of a timed dash
	private float m_BoostDis = 0f;			// metres left of a head boost
	private bool m_bBoostTip = false;
	private float m_BlinkTimer = 0f;
	private Renderer[] m_Renderers;

	void Awake()
	{
		m_pIns = this;
	}

	public float speed
	{
		get
		{
			return m_Speed;
		}
	}

	public void Reset(bool start)
	{
		m_Speed = START_SPEED;
		m_bEnable = start;
		m_bPause = false;
		m_DashTime = 0f;
		m_BoostDis = 0f;
		EndDash();
	}

	public void SetEnable(bool enable)
	{
		m_bEnable = enable;
		Apply();
	}

	public void Pause(bool pause)
	{
		m_bPause = pause;
		Apply();
	}

	public void ChangeSpeed(float delta)
	{
		m_Speed = Mathf.Clamp(m_Speed + delta, START_SPEED, MAX_SPEED);
		Apply();
	}

	public void StartDash(float seconds)
	{
		m_DashTime = Mathf.Max(m_DashTime, seconds);
		BeginDash();
	}

	/// <summary>
	/// Dashes the given metres; HeadBoostNearEnd at DASH_STOP_DIS_TIP metres from the end,
	/// HeadBoostEnd at the end.
	/// </summary>
	public void HeadBoost(float metres)
	{
		m_BoostDis = metres;
		m_bBoostTip = false;
		BeginDash();
	}

	public void SetRenderer(Renderer[] renderers)
	{
		m_Renderers = renderers;
	}

	void BeginDash()
	{
		RoleControl.m_pIns.m_bDash = true;
		m_BlinkTimer = 0f;
		Apply();
	}

	void EndDash()
	{
		RoleControl.m_pIns.m_bDash = false;
		SetVisible(true);
		Apply();
	}

	void SetVisible(bool visible)
	{
		if(m_Renderers == null)
			return;
		for(int i = 0; i < m_Renderers.Length; i++)
		{
			m_Renderers[i].enabled = visible;
		}
	}

	void Apply()
	{
		float s = m_Speed;
		if(!m_bEnable || m_bPause)
			s = 0f;
		else if(RoleControl.m_pIns.m_bDash)
			s = Common.DASH_SPEED;
		RoleControl.m_pIns.m_runSpeed = s;
	}

	void Update()
	{
		if(!m_bEnable || m_bPause)
			return;
		float dt = Time.deltaTime;
		if(RoleControl.m_pIns.m_bDash)
		{
			if(m_BoostDis > 0f)
			{
				m_BoostDis -= Common.DASH_SPEED * dt;
				if(!m_bBoostTip && m_BoostDis <= Common.DASH_STOP_DIS_TIP)
				{
					m_bBoostTip = true;
					GameUIController.m_pIns.HeadBoostNearEnd();
				}
				if(m_BoostDis <= 0f)
				{
					GameUIController.m_pIns.HeadBoostEnd();
				}
			}
			if(m_DashTime > 0f)
			{
				m_DashTime -= dt;
			}
			if(m_DashTime <= 0f && m_BoostDis <= 0f)
			{
				EndDash();
				return;
			}
			// The hero blinks once every running dash is within its last stretch.
			if(m_DashTime <= Common.DASH_STOP_TIP && m_BoostDis <= Common.DASH_STOP_DIS_TIP)
			{
				m_BlinkTimer += dt;
				SetVisible((int)(m_BlinkTimer / BLINK_INTERVAL) % 2 == 1);
			}
		}
		else
		{
			m_Speed = Mathf.Min(m_Speed + ACCELERATION * dt, MAX_SPEED);
		}
		Apply();
	}
}
