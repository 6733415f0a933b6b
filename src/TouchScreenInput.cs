/*
 * Turns a single touch on Android or iPhone, or the left mouse button elsewhere, into role
 * commands each frame, then updates RoleControl and DeathControl. On the first frame of a press
 * the start point is recorded. Once the press moves far enough, the dominant axis picks turn left,
 * turn right or jump. A press released without a swipe dispatches an attack. m_bTouchRespond keeps
 * each press to one command, and a command queued with SetLastCommand replaces input reading for
 * one frame.
 */
using UnityEngine;

public class TouchScreenInput : MonoBehaviour {
	public  static TouchScreenInput m_pIns;
	
	//mouse x Axis max & min value
	public static float X_Axis_Max;
	public static float X_Axis_Min;
	
	// mouse y Axis max & min value
	public static float Y_Axis_Max;
	public static float Y_Axis_Min;
	

	/// <summary>
	/// Measured in screen pixels, like Input positions.
	/// </summary>
	public static float      SLIDE_DETERMINATION = 30.0f;				// swipe distance threshold
	public       Vector2     m_TouchStartPoint   = new Vector2(0,0);		// pos when touch
	public       Vector2     m_LastTouchPoint    = new Vector2(0,0);		// last pos that be touch
	public static float      TOUCH_OUT_TIME      = 1.0f;					// reset touch interval
	
	private bool m_bTouch = false;											// true: has touch, false no touch
	public  bool m_bTouchRespond    = false;								// whether touch click applies to the script
	public   string m_InputType   = "None";
	public static string debugText = "";
    
	public 	ROLE_ACTION m_lastAction = ROLE_ACTION.ACTION_NONE;
	public 	bool m_bUseLastAction = false;

	public static int attNum = 0;

	public bool m_bStart = false;
	public int m_CoinNum ;		   	//Player Total have Coin number
	public float m_Distance; 		//Distance of current run

	private float m_fMoveTimer = 0f;
	
	public int m_KillNum ; 		//kill monster number
	
	
	void Awake()
	{
		m_pIns = this;
		
		Input.multiTouchEnabled = false;

	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
   		// Clearing m_bTouch here means a press held through a pause cannot turn into an attack on
   		// release.
   		if(GameUIController.m_pIns.m_PauseGame)
		{
			m_bTouch = false;
			return;
		}
		
		if( !m_bStart )
			return;
		
		if(m_bUseLastAction)
		{
			RoleControl.m_pIns.DispatchCommand (m_lastAction);
			m_bUseLastAction = false;
		}
		else
		{
			ProcessInput();
		}

		// Controllers update after input, so a command dispatched this frame is acted on in the
		// same frame.
		RoleControl.m_pIns.CallUpdate();
		
		DeathControl.m_pIns.CallUpdate();
	}
	
	public void Reset()
	{
		m_bStart = false;
	}
	
	
	
	
	//process move
	private void ProcessInput()
	{
		if(Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if( Input.touches.Length == 0)
			{
				// A press that ends without having fired a swipe counts as a tap and becomes an
				// attack; the press state is then reset.
				if( m_bTouch && m_bTouchRespond == false )	// can be an attack
				{
					m_InputType = "attack";
					RoleControl.m_pIns.DispatchCommand (ROLE_ACTION.ACTION_ATTACK);
					m_TouchStartPoint = Vector2.zero;
					m_bTouchRespond = true;
				}
				
				m_TouchStartPoint = Vector2.zero;
				m_bTouchRespond = false;
				m_bTouch = false;
				m_fMoveTimer = 0f;
				RoleControl.m_pIns.m_bHorizontalMove = true;
				return;
			}
		}
		else
		{
			if( !Input.GetMouseButton(0))
			{
				if( m_bTouch && m_bTouchRespond == false )	// can be an attack 
				{
					m_InputType = "attack";
					RoleControl.m_pIns.DispatchCommand (ROLE_ACTION.ACTION_ATTACK);
					m_TouchStartPoint = Vector2.zero;
					m_bTouchRespond = true;
				}
				
				m_TouchStartPoint = Vector2.zero;
				m_bTouchRespond = false;
				m_bTouch = false;
				m_fMoveTimer = 0f;
				RoleControl.m_pIns.m_bHorizontalMove = true;
				return;
			}
		}

		//attack or move interval 
		m_fMoveTimer += Time.deltaTime;
		if(m_fMoveTimer > 0.2f)
		{
			RoleControl.m_pIns.m_bHorizontalMove = true;
		}
		else
		{
			RoleControl.m_pIns.m_bHorizontalMove = false;
		}
		
		if( !m_bTouch)
		{
			m_bTouch = true;
			if(Application.platform == RuntimePlatform.Android
				|| Application.platform == RuntimePlatform.IPhonePlayer)
			{
				m_TouchStartPoint = Input.touches[0].position;
			}
			else
			{
				m_TouchStartPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			}
		}
			
		Vector2 touchVec = Vector2.zero;
		if(Application.platform == RuntimePlatform.Android 
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			touchVec = Input.touches[0].position - m_TouchStartPoint;
		}
		else
		{
			touchVec = new Vector2(Input.mousePosition.x - m_TouchStartPoint.x, Input.mousePosition.y - m_TouchStartPoint.y);
		}
		
		// For example, a drag of (20,20) has length 28.3 and is ignored. A drag of (25,20) has
		// length 32.0, passes, and turns right because |x| > |y|.
		if( touchVec.magnitude < SLIDE_DETERMINATION)
		{
			return;
		}
		
		if( m_bTouchRespond )
		{
			return;
		}
		else
		{
			// When |x| equals |y|, the vertical branch is taken.
			if( Mathf.Abs(touchVec.x) > Mathf.Abs(touchVec.y) )
			{
				if(touchVec.x > 0)
				{
					m_bTouchRespond = true;
					m_InputType = "right";
					RoleControl.m_pIns.DispatchCommand (ROLE_ACTION.ACTION_TURN_RIGHT);
				}
				else
				{
					m_bTouchRespond = true;
					m_InputType = "left";
					RoleControl.m_pIns.DispatchCommand (ROLE_ACTION.ACTION_TURN_LEFT);
				}
			}
			else
			{
				if(touchVec.y > 0)
				{
					m_bTouchRespond = true;
					m_InputType = "up";
					RoleControl.m_pIns.DispatchCommand (ROLE_ACTION.ACTION_JUMP);
				}
				else
				{
					// A downward swipe dispatches nothing but still consumes the press, so no
					// attack follows on release.
					m_bTouchRespond = true;
					m_InputType = "down";
				}
				
			}
		}
	}

	/// <summary>
	/// The next started, unpaused Update dispatches this action in place of reading input.
	/// </summary>
	public void SetLastCommand(ROLE_ACTION action)
	{
		m_bUseLastAction = true;
		m_lastAction     = action;
	}

    /// <summary>
    /// Toggles timeScale between 1 and 0. Any other scale, such as 0.5, matches neither band and is
    /// left unchanged.
    /// </summary>
    public void pauseTime()
    {
        if (Time.timeScale > 0.999f && Time.timeScale <= 1.001f)
        {
            Time.timeScale = 0.0f;
        }
        else
            if (Time.timeScale > -0.001f && Time.timeScale < 0.001f)
        {
            Time.timeScale = 1.0f;
        }
		
    }
}
