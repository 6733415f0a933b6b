/*
 * Models a chasing enemy as an abstract gap, m_Distance, from 0 to m_MaxDistance. While the enemy
 * is far away the gap shrinks by 5 each second; at 10 or less it becomes ready, and the next hero
 * turn passed to HeroTurningMsg spawns it on the upcoming left or right road. CallUpdate, called
 * from outside once per frame, runs either the tutorial or the normal update. Both ease a hurting
 * progress bar toward m_Distance/m_MaxDistance, and while the enemy is on screen they scale its
 * run speed from the hero's to keep it about 4 to 8 units away. Damage from ProcessBeAttackMsg or
 * BeAttack counts toward rising thresholds that drop jewels, coins or a treasure, and RunAway
 * pushes the gap back to a larger maximum until Dismiss hides the enemy.
 */
using UnityEngine;

public class DeathLogic : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; other scripts reach this single instance through it.
	/// </summary>
	static public DeathLogic m_pIns = null;

	/// <summary>
	/// States run FAR_AWAY, then NEED_APPEAR (gap at 10 or less), then APPEARING (Appear), then
	/// RUNNING_AWAY (RunAway), then back to FAR_AWAY (Dismiss).
	/// </summary>
	public enum DEATH_APPEAR_STATUS{
		FAR_AWAY=0,
		NEED_APPEAR,
		APPEARING,
		RUNNING_AWAY,
	}

	/// <summary>
	/// m_Damage is the running total; the other two counters are zeroed whenever their reward
	/// fires.
	/// </summary>
	private int m_Damage;
	private int m_SmallRewardDamage;
	private int m_DeathRewardDamage;
	
	/// <summary>
	/// Thresholds grow after each reward: small goes 30, 50, 70 and so on, death goes 110, 160, 210
	/// and so on, until LogicInfoInit restores 30 and 110.
	/// </summary>
	private int SMALL_REWARD_NEED = 30;
	private int SMALL_REWARD_NEED_EX = 20;
	private int DEATH_REWARD_NEED = 110;
	private int DEATH_REWARD_NEED_EX = 50;
	/// <summary>
	/// m_MaxDistance grows by m_DistanceEx on every RunAway, so each escape makes the next approach
	/// take longer.
	/// </summary>
	private int m_MaxDistance = 150;
	private int m_DistanceEx = 50;
	private int m_Distance = 150;
	/// <summary>
	/// World-space distance to the hero, refreshed only while APPEARING or RUNNING_AWAY;
	/// ProcessBeAttackMsg reads whatever value was measured last.
	/// </summary>
	private float m_RealDistance = 100.0f;

	private float m_CurrentExistTime;
	/// <summary>
	/// Normal mode only: seconds on screen before the enemy runs away, and the timeout is held back
	/// while it is Injuring.
	/// </summary>
	private float m_TotalExistTime = 12.0f;
	private DEATH_APPEAR_STATUS m_AppearStatus;
	/// <summary>
	/// Collects frame time; each whole second spent FAR_AWAY costs 5 of the gap.
	/// </summary>
	private float m_HuntingTimeCounter;
	
	/// <summary>
	/// At 8 or more the enemy slows to 0.8 of hero speed, at 4 or less it speeds to 1.2, and in
	/// between it matches; beyond 20 (normal mode) it runs away, and hits count only within 8.
	/// </summary>
	private float APPEAR_MAX_DIS = 8.0f;
	private float APPEAR_MIN_DIS = 4.0f;
	private float APPEAR_CAN_ATTACK_DIS = 8.0f;
	private float APPEAR_RUNAWAY_DIS = 20.0f;
	
	private float SLOW_DOWN_EX = 0.8f;
	private float SPEED_UP_EX = 1.2f;
	
	/// <summary>
	/// While running away it moves at twice hero speed until it is more than 40 units off, and then
	/// it is dismissed.
	/// </summary>
	private float RUNGING_SPEED_UP_DIS = 40.0f;
	private float RUNNING_SPEED_EX = 2.0f;
	
	public GameObject DeathModel;

	/// <summary>
	/// While Injuring, a hit reward drops every 0.2 s; the check is greater than 15, so 16 drops
	/// fall before the run animation plays and the count resets.
	/// </summary>
	private float m_InjuringDropTimer;
	private float m_CurrentDropCount;
	private float INJURING_DROP_CD = 0.2f;
	private float MAX_INJURE_DROP_NUM = 15.0f;
	
	public enum REWARD_TYPE{
		HitReward=0,
		SmallReward,
		DeathReward,
	}

	/// <summary>
	/// LogicInfoInit reads GameUIController.m_pIns, so that instance must already be set when Start
	/// runs.
	/// </summary>
	void Start ()
	{
		LogicInfoInit ();
	}
	
	/// <summary>
	/// Restores the base maximum, thresholds and timers for a new run and shows a full bar at once
	/// instead of easing toward it.
	/// </summary>
	public void LogicInfoInit () {
		m_Damage = 0;
		m_SmallRewardDamage = 0;
		m_DeathRewardDamage = 0;
		
		m_MaxDistance = 150;
		m_Distance = 150;
		SMALL_REWARD_NEED = 30;
		DEATH_REWARD_NEED = 110;
		m_RealDistance = 100.0f;
		m_TotalExistTime = 12.0f;
		
		m_CurrentExistTime = 0.0f;
		m_AppearStatus = DEATH_APPEAR_STATUS.FAR_AWAY;
		m_ObjProgress = 1.0f;
		m_CurrentProgress = 1.0f;
		GameUIController.m_pIns.SetHurtingProgress (1.0f);
		m_HuntingTimeCounter = 0.0f;
	}
	
	/// <summary>
	/// m_ObjProgress is the target ratio set by SetHuntingDistance and ChangeHuntingDistance;
	/// m_CurrentProgress is the displayed value easing toward it.
	/// </summary>
	private float m_ObjProgress = 1.0f;
	private float m_CurrentProgress = 1.0f;
	private float m_ProgressMoveSpeed = 0.3f;
	private int DISTANCE_REDUCE_PER_SECOND = 5;
	/// <summary>
	/// The bar falls at 5/m_MaxDistance per second (about 0.033 with a maximum of 150) and rises at
	/// 0.3 per second, and each step is clamped so it never passes the target; the 0.0001 tolerance
	/// stops updates once the two values meet.
	/// </summary>
	public void UpdateHunting () {
		
		bool isChange = false;
		if (m_CurrentProgress - m_ObjProgress > 0.0001f)
		{
			float DistanceReduce = DISTANCE_REDUCE_PER_SECOND * Time.deltaTime / m_MaxDistance;
			if (m_CurrentProgress - DistanceReduce < m_ObjProgress)
			{
				m_CurrentProgress = m_ObjProgress;
			}
			else
			{
				m_CurrentProgress = m_CurrentProgress - DistanceReduce;
			}
			isChange = true;
		}
		else if (m_ObjProgress - m_CurrentProgress > 0.0001f)
		{
			float DistanceIncrease = m_ProgressMoveSpeed * Time.deltaTime;
			if (m_CurrentProgress + DistanceIncrease > m_ObjProgress)
			{
				m_CurrentProgress = m_ObjProgress;
			}
			else
			{
				m_CurrentProgress = m_CurrentProgress + DistanceIncrease;
			}
			
			isChange = true;
		}
		
		if (isChange)
		{
			GameUIController.m_pIns.SetHurtingProgress(m_CurrentProgress);
		}

		// From 150 it takes 28 one-second ticks (150 - 28*5 = 10) to reach NEED_APPEAR.
		if(m_AppearStatus == DEATH_APPEAR_STATUS.FAR_AWAY)
		{
			m_HuntingTimeCounter += Time.deltaTime;
			if(m_HuntingTimeCounter >= 1.0f)
			{
				m_HuntingTimeCounter -= 1.0f;
				ChangeHuntingDistance(-DISTANCE_REDUCE_PER_SECOND);
			}
		}
		else
		if(m_AppearStatus == DEATH_APPEAR_STATUS.APPEARING)
		{
			m_CurrentExistTime += Time.deltaTime;
			if(DeathControl.m_pIns.m_characterState != CharacterState.Injuring 
			&& m_CurrentExistTime > m_TotalExistTime)
			{
				m_CurrentExistTime = 0.0f;
				RunAway();
			}
			
			// Measured every frame so the speed band below and the hit range in ProcessBeAttackMsg
			// follow the real positions.
			m_RealDistance = Vector3.Distance(DeathControl.m_pIns.transform.position,RoleControl.m_pIns.transform.position);
			
			if(m_RealDistance > APPEAR_RUNAWAY_DIS)
			{
				m_CurrentExistTime = 0.0f;
				RunAway();
			}
			else
			if(m_RealDistance >= APPEAR_MAX_DIS)
			{
				DeathControl.m_pIns.m_runSpeed = SLOW_DOWN_EX * RoleControl.m_pIns.m_runSpeed;
			}
			else
			if(m_RealDistance <= APPEAR_MIN_DIS)
			{
				DeathControl.m_pIns.m_runSpeed = SPEED_UP_EX * RoleControl.m_pIns.m_runSpeed;
			}
			else
			{
				DeathControl.m_pIns.m_runSpeed = RoleControl.m_pIns.m_runSpeed;
			}
		}
		else
		if(m_AppearStatus == DEATH_APPEAR_STATUS.RUNNING_AWAY)
		{
			m_RealDistance = Vector3.Distance(DeathControl.m_pIns.transform.position,RoleControl.m_pIns.transform.position);
			// The speed boost keeps the escape brief; once past 40 units, the hero's speed is
			// restored before Dismiss hides the enemy.
			if(m_RealDistance <= RUNGING_SPEED_UP_DIS)
			{
				DeathControl.m_pIns.m_runSpeed = RUNNING_SPEED_EX * RoleControl.m_pIns.m_runSpeed;
			}
			else
			{
				DeathControl.m_pIns.m_runSpeed = RoleControl.m_pIns.m_runSpeed;
				Dismiss();
			}
		}
	}

	/// <summary>
	/// Status is set to FAR_AWAY before SetHuntingDistance(35), so the gap reaches 10 after 5
	/// ticks; the bar is snapped to the target rather than eased.
	/// </summary>
	public void StartTutorialHunting(){
		m_AppearStatus = DEATH_APPEAR_STATUS.FAR_AWAY;
		Debug.Log("StartTutorialHunting");
		TutorialManager.m_pIns.SetEnableDeathAppear(true);
		
		SetHuntingDistance(35);
		m_CurrentProgress = m_ObjProgress;
		GameUIController.m_pIns.SetHurtingProgress (m_CurrentProgress);
	}

	public void FnishTutorialHunting(){
		TutorialManager.m_pIns.SetEnableDeathAppear(false);
	}

	/// <summary>
	/// Tutorial variant: same easing and ticking, but there is no on-screen timeout and no escape
	/// for being too far ahead, and a dismissal also sends DEATH_DIE to TutorialManager.
	/// </summary>
	public void TutorialUpdateHunting () {
		
		bool isChange = false;
		if (m_CurrentProgress - m_ObjProgress > 0.0001f)
		{
			float DistanceReduce = DISTANCE_REDUCE_PER_SECOND * Time.deltaTime / m_MaxDistance;
			if (m_CurrentProgress - DistanceReduce < m_ObjProgress)
			{
				m_CurrentProgress = m_ObjProgress;
			}
			else
			{
				m_CurrentProgress = m_CurrentProgress - DistanceReduce;
			}
			isChange = true;
		}
		else if (m_ObjProgress - m_CurrentProgress > 0.0001f)
		{
			float DistanceIncrease = m_ProgressMoveSpeed * Time.deltaTime;
			if (m_CurrentProgress + DistanceIncrease > m_ObjProgress)
			{
				m_CurrentProgress = m_ObjProgress;
			}
			else
			{
				m_CurrentProgress = m_CurrentProgress + DistanceIncrease;
			}
			
			isChange = true;
		}
		
		if (isChange)
		{
			GameUIController.m_pIns.SetHurtingProgress(m_CurrentProgress);
		}
		
		if(m_AppearStatus == DEATH_APPEAR_STATUS.FAR_AWAY)
		{
			m_HuntingTimeCounter += Time.deltaTime;
			if(m_HuntingTimeCounter >= 1.0f)
			{
				m_HuntingTimeCounter -= 1.0f;
				ChangeHuntingDistance(-DISTANCE_REDUCE_PER_SECOND);
			}
		}
		else
		if(m_AppearStatus == DEATH_APPEAR_STATUS.APPEARING)
		{
			m_RealDistance = Vector3.Distance(DeathControl.m_pIns.transform.position,RoleControl.m_pIns.transform.position);
			
			if(m_RealDistance >= APPEAR_MAX_DIS)
			{
				DeathControl.m_pIns.m_runSpeed = SLOW_DOWN_EX * RoleControl.m_pIns.m_runSpeed;
			}
			else
				if(m_RealDistance <= APPEAR_MIN_DIS)
			{
				DeathControl.m_pIns.m_runSpeed = SPEED_UP_EX * RoleControl.m_pIns.m_runSpeed;
			}
			else
			{
				DeathControl.m_pIns.m_runSpeed = RoleControl.m_pIns.m_runSpeed;
			}
		}
		else
		if(m_AppearStatus == DEATH_APPEAR_STATUS.RUNNING_AWAY)
		{
			m_RealDistance = Vector3.Distance(DeathControl.m_pIns.transform.position,RoleControl.m_pIns.transform.position);
			if(m_RealDistance <= RUNGING_SPEED_UP_DIS)
			{
				DeathControl.m_pIns.m_runSpeed = RUNNING_SPEED_EX * RoleControl.m_pIns.m_runSpeed;
			}
			else
			{
				DeathControl.m_pIns.m_runSpeed = RoleControl.m_pIns.m_runSpeed;
				Dismiss();
				TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.DEATH_DIE);
			}
		}
	}

	/// <summary>
	/// Sets the gap outright, clamped to 0..m_MaxDistance (200 with a maximum of 150 becomes 150,
	/// target 1.0), and restarts the one-second tick.
	/// </summary>
	public void SetHuntingDistance (int inDistance) {
		m_HuntingTimeCounter = 0.0f;
		m_Distance = inDistance;
		
		if (m_Distance < 0)
		{
			m_Distance = 0;
		}
		if (m_Distance > m_MaxDistance)
		{
			m_Distance = m_MaxDistance;
		}
		
		// The change to NEED_APPEAR happens only from FAR_AWAY, so a gap set while the enemy is on
		// screen or escaping has no effect on its state.
		if(m_AppearStatus == DEATH_APPEAR_STATUS.FAR_AWAY 
			&& m_Distance <= 10)
		{
			m_AppearStatus = DEATH_APPEAR_STATUS.NEED_APPEAR;
		}
		
		m_ObjProgress = (float)m_Distance / (float)m_MaxDistance;
	}

	/// <summary>
	/// Adds to the gap with the same clamp and state rule; for example 12 plus -5 gives 7, which
	/// sets NEED_APPEAR and a target of 7/150, about 0.047.
	/// </summary>
	public void ChangeHuntingDistance (int inDistance) {
		m_HuntingTimeCounter = 0.0f;
		m_Distance = m_Distance + inDistance;

		if (m_Distance < 0)
		{
			m_Distance = 0;
		}
		if (m_Distance > m_MaxDistance)
		{
			m_Distance = m_MaxDistance;
		}
		
		if(m_AppearStatus == DEATH_APPEAR_STATUS.FAR_AWAY 
			&& m_Distance <= 10)
		{
			m_AppearStatus = DEATH_APPEAR_STATUS.NEED_APPEAR;
		}
		
		m_ObjProgress = (float)m_Distance / (float)m_MaxDistance;
	}
	
	/// <summary>
	/// Plays music track 3, has DeathControl spawn at the given transform, and starts the APPEARING
	/// logic.
	/// </summary>
	public void Appear (Transform AppearTrans) {
		MusicController.m_pIns.PlayMusicByIndex(3);
		Debug.Log ("Death Appear:" + AppearTrans.position);
		DeathControl.m_pIns.SpawnAtPosition (AppearTrans);
		m_AppearStatus = DEATH_APPEAR_STATUS.APPEARING;
	}
	
	/// <summary>
	/// Plays music track 2 and parks the model; the gap keeps the value RunAway left it at.
	/// </summary>
	public void Dismiss () {
		MusicController.m_pIns.PlayMusicByIndex(2);
		Debug.Log ("Death Dismiss");
		DeathControl.m_pIns.MoveToFarAway ();
		m_AppearStatus = DEATH_APPEAR_STATUS.FAR_AWAY;
	}

	/// <summary>
	/// Acts only in NEED_APPEAR; any action other than ACTION_TURN_LEFT spawns on the next right
	/// road.
	/// </summary>
	public void HeroTurningMsg (ROLE_ACTION inTurnAction) {
		if (m_AppearStatus == DEATH_APPEAR_STATUS.NEED_APPEAR)
		{
			Transform DeathAppearPoint = null;
			if (inTurnAction == ROLE_ACTION.ACTION_TURN_LEFT)
			{
				DeathAppearPoint = SceneBuilder.m_pIns.m_NextLeftRoad.m_Obj.transform;
			}
			else
			{
				DeathAppearPoint = SceneBuilder.m_pIns.m_NextRightRoad.m_Obj.transform;
			}
			
			Appear (DeathAppearPoint);
		}
	}

	void Awake () {
		m_pIns = this;
	}
	
	/// <summary>
	/// With a maximum of 150 it becomes 200, then adding 200 and clamping sets the gap to 200 and
	/// the target to 1.0, whatever the gap was before; the status changes first, so NEED_APPEAR
	/// cannot be set here.
	/// </summary>
	public void RunAway () {
		m_AppearStatus = DEATH_APPEAR_STATUS.RUNNING_AWAY;
		m_MaxDistance = m_MaxDistance + m_DistanceEx;
		ChangeHuntingDistance(m_MaxDistance);
	}
	
	/// <summary>
	/// Damage counts only while APPEARING and within 8 units as of the last distance measurement.
	/// </summary>
	public void ProcessBeAttackMsg (int inDamage) {
		if(m_AppearStatus == DEATH_APPEAR_STATUS.APPEARING
			&& m_RealDistance <= APPEAR_CAN_ATTACK_DIS)
		{
			BeAttack (inDamage);
		}
	}

	/// <summary>
	/// In the tutorial nothing runs until TutorialManager enables the enemy; the normal path adds
	/// the timed reward drops while the enemy is Injuring.
	/// </summary>
	public void CallUpdate () {
		if(TutorialManager.m_pIns.m_Enable)
		{
			if(!TutorialManager.m_pIns.GetEnableDeathAppear())
				return;
			
			TutorialUpdateHunting();
		}
		else
		{
			UpdateHunting ();
			if (DeathControl.m_pIns.m_characterState == CharacterState.Injuring)
			{
				if(m_CurrentDropCount > MAX_INJURE_DROP_NUM)
				{
					DeathControl.m_pIns.PlayRunAnim();
					m_CurrentDropCount = 0.0f;
				}
				else
				{
					m_InjuringDropTimer += Time.deltaTime;
					if(m_InjuringDropTimer > INJURING_DROP_CD)
					{
						m_InjuringDropTimer = 0.0f;
						DropRewards (REWARD_TYPE.HitReward);
						m_CurrentDropCount += 1.0f;
					}
				} 
			}
			else
			{
				// Zeroing the count outside Injuring makes each injured spell start a fresh
				// 16-drop run.
				m_CurrentDropCount = 0.0f;
			}
		}
	}

	public void InitRoleModel () {
		DeathControl.m_pIns.RefreshAnimation ();
	}

	public void BeAttack (int inDamage) {
		ComputeDamage (inDamage);
	}
	
	/// <summary>
	/// Death is checked first, so a hit that crosses both thresholds gives only the death reward
	/// and clears both counters; for example hits of 20 give a hit reward at 20 and a small reward
	/// at 40, after which small needs 50 more.
	/// </summary>
	public void ComputeDamage (int inDamage) {
		m_Damage += inDamage;
		m_DeathRewardDamage += inDamage;
		m_SmallRewardDamage += inDamage;
		
		if (m_DeathRewardDamage >= DEATH_REWARD_NEED)
		{
			DropRewards (REWARD_TYPE.DeathReward);
			// Escape after a death reward happens only when TutorialManager reports the enemy's
			// appearance enabled.
			if(TutorialManager.m_pIns.GetEnableDeathAppear())
			{
				RunAway();
			}
			DeathControl.m_pIns.PlayInjureAnim();
			EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_DEATH_DIE,transform.position, transform.rotation);
			DEATH_REWARD_NEED += DEATH_REWARD_NEED_EX;
			m_DeathRewardDamage = 0;
			m_SmallRewardDamage = 0;
		}
		else
		if (m_SmallRewardDamage >= SMALL_REWARD_NEED)
		{
			// In the tutorial two jewels stand in for the random small reward.
			if(TutorialManager.m_pIns.m_Enable)
			{
				DropRewards (REWARD_TYPE.HitReward);
				DropRewards (REWARD_TYPE.HitReward);
			}
			else
			{
				DropRewards (REWARD_TYPE.SmallReward);
			}
			DeathControl.m_pIns.PlayHurtAnim();
			EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_DEATH_HURT,transform.position, transform.rotation);
			SMALL_REWARD_NEED += SMALL_REWARD_NEED_EX;
			m_SmallRewardDamage = 0;
		}
		else
		{
			DeathControl.m_pIns.PlayHurtAnim();
			DropRewards (REWARD_TYPE.HitReward);
		}
	}
	
	/// <summary>
	/// HitReward instantiates one jewel prefab and sends it SetState Jewel_Sorb; DeathReward places
	/// a pooled treasure at this position; SmallReward picks one of three drops at random.
	/// </summary>
	public void DropRewards (REWARD_TYPE type) {
		switch (type)
		{
		case REWARD_TYPE.HitReward:
		{
			GameObject newJewel = (GameObject)Instantiate(PrefabInterface.m_pIns.GetJewelPrefab(0),transform.position, Quaternion.identity);
			newJewel.SendMessage("SetState", JewelState.Jewel_Sorb);
		}
			break;
		case REWARD_TYPE.SmallReward:
		{
				// The integer Random.Range excludes its upper bound, so the values are 0, 1 or 2
				// with equal odds: a spin item 3 ahead, five green coins, or four blue coins with
				// a red one in the middle.
				int dropType = Random.Range(0,3);
				if(dropType == 0)
				{
					// This is the only pooled fetch here that checks for null before use.
					GameObject newTreasure = SceneManager.m_pIns.GetGameObj("ItemSpin");
					if (newTreasure != null)
					{
						newTreasure.SetActive(true);;
						newTreasure.transform.position = transform.position + transform.forward * 3.0f;
						newTreasure.transform.rotation = transform.rotation;
					}
				}
				else
				if(dropType == 1)
				{
					GameObject newCoin = SceneManager.m_pIns.GetGameObj("CoinGreen");
					newCoin.SetActive(true);;
					// The coins form a plus shape 1 unit ahead: plus and minus 3 up, plus and
					// minus 3 right, and one in the centre, each set to Coin_Sorb.
					newCoin.transform.position = transform.position + transform.up * 3.0f + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
					newCoin = SceneManager.m_pIns.GetGameObj("CoinGreen");
					newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.up * -3.0f + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
					newCoin = SceneManager.m_pIns.GetGameObj("CoinGreen");
					newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.right * 3.0f + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
					newCoin = SceneManager.m_pIns.GetGameObj("CoinGreen");
					newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.right * -3.0f + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
					
					newCoin = SceneManager.m_pIns.GetGameObj("CoinGreen");
					newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
				}
				else
				{
					GameObject newCoin = SceneManager.m_pIns.GetGameObj("CoinBlue");
					newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.up * 3.0f + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
					newCoin = SceneManager.m_pIns.GetGameObj("CoinBlue");
					newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.up * -3.0f + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
					newCoin = SceneManager.m_pIns.GetGameObj("CoinBlue");
					newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.right * 3.0f + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
					newCoin = SceneManager.m_pIns.GetGameObj("CoinBlue");
					newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.right * -3.0f + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;
					
					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
					
						newCoin = SceneManager.m_pIns.GetGameObj("CoinRed");
						newCoin.SetActive(true);;
					newCoin.transform.position = transform.position + transform.forward * 1.0f;
					newCoin.transform.rotation = Quaternion.identity;

					newCoin.SendMessage("SetState", CoinState.Coin_Sorb);
				}
				}
			break;
		case REWARD_TYPE.DeathReward:
		{
				GameObject newTreasure = SceneManager.m_pIns.GetGameObj("ItemTreasure");
				newTreasure.SetActive(true);;
				newTreasure.transform.position = transform.position;
				newTreasure.transform.rotation = transform.rotation;
		}
			break;
		// Runs only for a value cast outside the three enum members; it logs a warning and drops
		// one green coin.
		default:
			Debug.LogWarning("DropRewards error: type:" + type);
			GameObject newCoin2 = SceneManager.m_pIns.GetGameObj("CoinGreen");
			newCoin2.SetActive(true);;
			newCoin2.transform.position = transform.position;
			newCoin2.transform.rotation = Quaternion.identity;
			break;
		}
	}
}
