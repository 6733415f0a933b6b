/*
 * Drives the camera through a state machine run from LateUpdate: it waits in START_STAY, then
 * flies in perspective toward a fixed point while looking at the role. It keeps looking until the
 * role is more than 8 units ahead in z, then hands the pitch to a child object and follows the
 * focus object. Shakes jitter the position for a timed span, then snap back to a saved position
 * and switch to FIX or FOLLOW. Other scripts reach the instance through the static m_pIns and
 * change state with StartAnim_Begin, StartShake, FixCamera or ResetToInit.
 */
using UnityEngine;

/// <summary>
/// Camera modes read by LateUpdate; FIX runs nothing, so the camera stays where it was left.
/// </summary>
public enum CameraState
{
	START_STAY,
	START_ANIM,
	START_ANIM_END,
	FOLLOW,
	SHAKE,
	FIX,
	SHAKE_FOLLOW,

}


public class CameraFocus : MonoBehaviour {

	/// <summary>
	/// Target of the opening fly-in; its y of 5.93 matches the height cap in Follow and the WALL
	/// height from Common.GetSectionCameraHeight.
	/// </summary>
	public static Vector3 Cam_Start_To_Pos = new Vector3(4.0f,5.93f,-25);
	public static float Cam_Orthographic_Size = 5;
	/// <summary>
	/// Recorded in Start and restored by ResetToInit; being static, the last instance to run Start
	/// sets it.
	/// </summary>
	public static Vector3 Cam_Init_Pos;
	private bool Cam_InitAnim_Arrive = false;
	public static float Cam_Start_Speed = 1;
	public GameObject m_FocusObj;
	public GameObject m_ChildObj;
	/// <summary>
	/// False until the first chase in Follow reaches its target; after that Follow tracks x and z
	/// directly and eases only y.
	/// </summary>
	private bool m_HaveChased = false;
	private Vector3 m_StartShakePos;
	private Quaternion m_OriRotation;
	private float m_RotateSpeed = 5f;
	/// <summary>
	/// Offset from the focus object in the camera's local axes; Follow and Reset place the camera
	/// at the focus position minus this offset turned into world space.
	/// </summary>
	public Vector3 m_FocusDelta;
	private float m_ShakeTimer;
	private CameraState m_State = CameraState.START_STAY;
	public static CameraFocus m_pIns;
	void Awake()
	{
		m_pIns = this;
	}

	// Use this for initialization
	void Start () {
		m_OriRotation = gameObject.transform.localRotation;
		Cam_Init_Pos = gameObject.transform.position;
	}

	/// <summary>
	/// Switches to a 60 degree perspective view and restores the rotation from Start; the movement
	/// itself happens on later LateUpdate calls.
	/// </summary>
	public void StartAnim_Begin()
	{
		m_State = CameraState.START_ANIM;
		Camera.main.orthographic = false;
		Camera.main.fieldOfView = 60;
		gameObject.transform.localRotation = m_OriRotation;
	}
	//相机开场开始移动 
	void StartAnim_Move()
	{
		// Steps toward Cam_Start_To_Pos at role speed plus 1 per second; if this frame's step
		// reaches or passes the target, the camera lands exactly on it instead. For example, with
		// 0.3 left and a 0.5 step, it snaps and enters START_ANIM_END.
		Vector3 delta = Cam_Start_To_Pos - transform.position;
		Vector3 dir = delta.normalized;
		float speed = RoleControl.m_pIns.getRoleSpeed() + 1;
		Vector3 culMove = dir * Time.deltaTime * speed;
		if(culMove.magnitude >=  delta.magnitude)
		{
			transform.position = Cam_Start_To_Pos;
			m_State = CameraState.START_ANIM_END;
		}else{
			transform.position += culMove;
		}
		Vector3 lookAtPos = RoleLogic.m_pIns.m_CurrentRolePosTransform.position;
		transform.LookAt(lookAtPos);
	}
	void StartAnim_End_LookAt(){
		
		Vector3 lookAtPos = RoleLogic.m_pIns.m_CurrentRolePosTransform.position;
		transform.LookAt(lookAtPos);
		// Once the role is more than 8 units ahead in world z, the look rotation moves to the
		// child and the root resets to identity, so Follow can lerp the root toward the focus
		// rotation while the child keeps the pitch.
		float distance = lookAtPos.z - transform.position.z;
		if(distance > 8){
			m_ChildObj.transform.localRotation = transform.localRotation;
			transform.localRotation = Quaternion.identity;
			m_State = CameraState.FOLLOW;
		}
	}


	void StopShake(CameraState state)
	{
		transform.position = m_StartShakePos;
		m_State = state;
	}
	// Update is called once per frame
	void LateUpdate () {

		// While paused nothing moves and shake timers stop counting, since Shake counts down by
		// deltaTime here.
		if(GameUIController.m_pIns.m_PauseGame == true)
			return;
		if(m_State == CameraState.START_STAY)
		{
			return;
		}
		else if(m_State == CameraState.START_ANIM)
		{
			StartAnim_Move();
		}	
		else if(m_State == CameraState.START_ANIM_END)
		{
			StartAnim_End_LookAt();
		}
		else if(m_State == CameraState.FOLLOW)
		{
			Follow();
		}
		else if(m_State == CameraState.SHAKE)
		{
			// A plain shake ends in FIX, so the camera stays at the saved position until another
			// call changes state.
			Shake(CameraState.FIX);
		}
		else if(m_State == CameraState.FIX)
		{

		}
		else if(m_State == CameraState.SHAKE_FOLLOW)
		{
			Follow();
			m_StartShakePos = transform.position;
			Shake(CameraState.FOLLOW);
		}
	}
	public void StartShake()
	{
		// In SHAKE_FOLLOW the saved position is renewed after each Follow, so StopShake returns to
		// where the camera follows now.
		m_StartShakePos = transform.position;
		m_State = CameraState.SHAKE;
		// 0.4 seconds of jitter; StartShakeFollow uses 0.2 unless it is given a time.
		m_ShakeTimer = 0.4f;
	}
	public void StartShakeFollow()
	{
		m_StartShakePos = transform.position;
		m_State = CameraState.SHAKE_FOLLOW;
		m_ShakeTimer = 0.2f;
	}

	public void StartShakeFollow(float shakeTime)
	{
		m_StartShakePos = transform.position;
		m_State = CameraState.SHAKE_FOLLOW;
		m_ShakeTimer = shakeTime;
	}

	public void StartMove()
	{
		m_State = CameraState.FOLLOW;
	}
	public void FixCamera()
	{
		m_State = CameraState.FIX;
	}

	public void ResetToInit(){

		// Clearing the chase flag makes the next Follow chase again instead of tracking directly.
		m_HaveChased = false;
		Cam_InitAnim_Arrive = false;
		m_State = CameraState.START_STAY;
		transform.position = Cam_Init_Pos;
		Camera.main.orthographic = true;
		Camera.main.orthographicSize = 4;
		gameObject.transform.localRotation = m_OriRotation;
		m_ChildObj.transform.localRotation = Quaternion.identity;
		
	}
	public void Reset()
	{

		
		// Jumps straight to the follow position with no chase; m_HaveChased is left unchanged.
		Vector3 delta = transform.TransformDirection(m_FocusDelta);
		transform.position = m_FocusObj.transform.position - delta;
		StartMove();
	}

	void CameraAnim()
	{
	}

	void Follow()
	{

		transform.localRotation = Quaternion.Lerp(transform.localRotation,m_FocusObj.transform.localRotation,Time.deltaTime*m_RotateSpeed);//把相机的localRotation设置为Role的
		Vector3 delta = transform.TransformDirection(m_FocusDelta);
		Vector3 posTarget = m_FocusObj.transform.position - delta;

		// Chase phase: moves at role speed plus 2 toward the target, with y capped at 5.93. When a
		// step would pass the target, it snaps onto it, marks the chase done and calls
		// ResetAnimDoorBreak once.
		if(m_HaveChased == false)
		{
			if(posTarget.y > 5.93f)
			{
				posTarget.y = 5.93f;
			}
			Vector3 roadDelta = posTarget - transform.position;
			Vector3 dir = roadDelta.normalized;
			float speed = RoleControl.m_pIns.getRoleSpeed() + 2;
			Vector3 culMove = dir * Time.deltaTime * speed;
			
			if(culMove.magnitude > roadDelta.magnitude)
			{
				m_HaveChased = true;
				transform.position = posTarget;
				SceneStartObj.m_pIns.ResetAnimDoorBreak();
			}else{
				transform.position += culMove;
			}
		}else{
			// Tracking phase: x and z follow the target at once, while y moves toward the road
			// section's camera height at 1 unit per second. For example, going from 5.93 to a HIGH
			// section at 7.93 takes about 2 seconds.
			Vector3 newAimPos = new Vector3(posTarget.x,transform.position.y,posTarget.z);
			float sectionHeight = GetRoadSectionHeight();
			float heightDelta = sectionHeight - transform.position.y;
			
			// Within 0.001 the height counts as reached and is set exactly, so the sign below
			// never divides by zero.
			if(Mathf.Abs(heightDelta) < 0.001f)
			{
				transform.position = new Vector3(newAimPos.x,sectionHeight,newAimPos.z);
			}else{
				
				float dir = heightDelta / Mathf.Abs(heightDelta);
				
				float culMove = dir * Time.deltaTime * 1;
				
				if(Mathf.Abs(culMove) > Mathf.Abs(heightDelta))
				{
					transform.position = new Vector3(newAimPos.x,sectionHeight,newAimPos.z);
					
				}else{
					
					transform.position = new Vector3(newAimPos.x,newAimPos.y + culMove,newAimPos.z);
				}
			}
		}
		// Eases the child toward a 25 degree pitch about x, at the same rate as the root rotation.
		Quaternion RotatePitch =  Quaternion.AngleAxis(25,Vector3.right);
		Quaternion ChildRotation = m_ChildObj.transform.localRotation;
		m_ChildObj.transform.localRotation = Quaternion.Lerp(ChildRotation,RotatePitch,Time.deltaTime*m_RotateSpeed);
	}

	void Shake(CameraState state)
	{
		// Counts down the timer and, once it drops below zero, restores the saved position and
		// takes the given state. Until then, x and y get random offsets of up to 0.1 added to the
		// current position, and the z range is zero.
		float interval = Time.deltaTime;
		m_ShakeTimer -= interval;
		
		if(m_ShakeTimer < 0)
		{ 
			StopShake(state);
			return;
		}
		
		float force = 0.03f;
		
		Vector3 magnitude = new Vector3(0.1f,0.1f,0f);
		
		if(magnitude.x >= 0)
		{
			Vector3 newPos = transform.position;
			
			newPos.x += UnityEngine.Random.Range(-magnitude.x,magnitude.x);
			transform.position = newPos;
			magnitude.x -= force * interval;
		}
		
		if(magnitude.y >=0 )
		{
			Vector3 newPos = transform.position;
			
			newPos.y += UnityEngine.Random.Range(-magnitude.y,magnitude.y);
			transform.position = newPos;
			magnitude.y -= force * interval;
		}
		if(magnitude.z >= 0)
		{
			Vector3 newPos = transform.position;
			
			newPos.z += UnityEngine.Random.Range(-magnitude.z,magnitude.z);
			transform.position = newPos;
			magnitude.z -= force * interval;
		}
	}


	float GetRoadSectionHeight()
	{

		CreateRoadInfo createRoadInfo = SceneBuilder.m_pIns.GetCurrentRoad();
		Transform target = createRoadInfo.m_Obj.transform;
		// Converts the focus position into the current road's local space, finds the section it
		// lies in and returns that section's camera height; a road without RoadInfo gives 5.93.
		Vector3 focusPosInRoad = target.InverseTransformPoint(m_FocusObj.transform.position);//转成模型内坐标

		RoadInfo road = RoadInfoManager.GetSingleton().GetRoadInfo(createRoadInfo.m_ID);
		if(road == null)
			return 5.93f;

		int sectionIndex = road.CalPosInSectionIndex(focusPosInRoad);
		SectionInfo section = road.m_SectionList[sectionIndex];

		return Common.GetSectionCameraHeight(section.m_type);
	}
}
