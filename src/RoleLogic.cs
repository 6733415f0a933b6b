/*
 * Holds the active hero's stats, model and combo state as a scene-wide singleton. Awake reads the
 * saved hero choice, and Start loads HP, attack and soul from saved prefs and builds the model;
 * ChangeHero and ChangeTutorialHero redo this for another hero. Stat setters forward each change
 * to GameUIController, and fever is clamped to the Common range. Monsters call AddFever on kills,
 * and ItemManager is ticked on each unpaused frame.
 */
using UnityEngine;

public class RoleLogic : MonoBehaviour {
    private string _ID;
    private int _HP;
    private int _Attack;
    private int _Soul;
    private int _Money;
    private int _Fever;
    public float m_fLastAttackTime = 0f;
    private AttackLevel m_attackLevel = AttackLevel.Level_None;
    ItemManager m_ItemManager = new ItemManager();

    /// <summary>
    /// Set in Awake, and other components reach this instance through it.
    /// </summary>
    public static RoleLogic m_pIns = null;
    /// <summary>
    /// Role type whose model is currently loaded. It is compared with m_RoleType so that
    /// InitRoleModel only rebuilds when the hero changes.
    /// </summary>
    public RoleType m_PreRoleType = new RoleType();

    /// <summary>
    /// Sound prefixes are indexed by the RoleType value minus one, so value 1 maps to Hero1_ and
    /// value 6 to Robot_.
    /// </summary>
    string[] HeroTypeNameArr = { "Hero1_",
                                "Hero2_",
                                "Dancer_",
                                "Magician_",
                                "Demon_",
                                "Robot_"};

    
    private RoleType _RoleType;

    //Hero Modle
    public Transform m_ModelRoot;
    public GameObject m_CurrentModel;
    public Renderer[] m_CurrentRenderer;
    public GameObject m_CurrentLaserEffect;
    public Transform m_CurrentRolePosTransform;
    public RoleAnimEvent m_CurrentAnimEvent;
    string m_TeachHeroID;
    string m_TeachHeroName;
    public RoleType m_TeachRoleType = RoleType.MAN_HERO;

    [HideInInspector]
    public string m_ID
    {
        set
        {
            _ID = value;
        }
        get
        {
            return _ID;
        }
    }

    public int m_HP
    {
        get
        {
            return _HP;
        }
        // Every HP change refreshes both the in-game and the shop HP displays.
        private set
        {
            _HP = value;
            GameUIController.m_pIns.UpdateHPDisplay(value);
            GameUIController.m_pIns.UpdateHPShopDisplay(value);
        }
    }

    public int m_Attack
    {
        get
        {
            return _Attack;
        }
        private set
        {
            _Attack = value;
            GameUIController.m_pIns.UpdateAttackDisplay(value);
        }

    }

    public int m_Soul
    {
        get
        {
            return _Soul;
        }
        private set
        {
            _Soul = value;
            GameUIController.m_pIns.UpdateSoulDisplay(value);
        }
    }

    public int m_Money
    {
        get
        {
            return _Money;
        }
        // Unlike the other stats, money updates no display.
        private set
        {
            _Money = value;
            
        }
    }

    public int m_Fever
    {
        get
        {
            return _Fever;
        }
        // Clamps the value into Common.MIN_FEVER to MAX_FEVER before updating the fever bar, so
        // callers may add without bounds checks.
        private set
        {
            if (value < Common.MIN_FEVER)
                _Fever = Common.MIN_FEVER;
            else if (value > Common.MAX_FEVER)
                _Fever = Common.MAX_FEVER;
            else
                _Fever = value;
            UpdateFeverDisplay();
        }
    }
    
    public RoleType m_RoleType
    {
        set
        {
            _RoleType = value;
        }
        get
        {
            return _RoleType;
        }
    }

    void Awake() 
	{
        m_pIns = this;
		// The saved hero index is zero-based while RoleType is offset by one; for example, a saved
		// 2 becomes RoleType value 3 and ID ROLE3.
		m_RoleType = (RoleType)(DataEncry.PrefsIntGet("ACTIVE_ROLE", GameUIController.DefaultUseHero) + 1);
		m_ID = "ROLE" + (int)m_RoleType;
		InitTutorial();
	}

    void InitTutorial()
    {
        m_TeachHeroID = "ROLE" + (int)m_TeachRoleType;
        // The teach role type value minus one picks its name, matching HeroTypeNameArr's offset.
        m_TeachHeroName = HeroTypeNameArr[(int)m_TeachRoleType - 1];
    }

	// Use this for initialization
	void Start () {
        LogicInfoInit();
    }

    void Update()
    {
        if(GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }
        m_ItemManager.Update();
    }

    public Renderer[] GetCurrentHeroRenderer()
    {
        return m_CurrentRenderer;
    }

    public void LogicInfoInit()
    {
		// Recomputed because ChangeHero may have replaced m_RoleType, or ChangeTutorialHero may
		// have replaced m_ID, since Awake.
		m_ID = "ROLE" + (int)m_RoleType;
        string keyHp = m_ID + Common.HPID;
        // Each stat key is the role ID plus a Common suffix, so every hero keeps its own saved
        // stats; Common.ProfileOne is passed as the default.
        m_HP = DataEncry.PrefsIntGet(keyHp, Common.ProfileOne);

        string keyAtk = m_ID + Common.ATTACKID;
        m_Attack = DataEncry.PrefsIntGet(keyAtk, Common.ProfileOne);

        string keySoul = m_ID + Common.SOULID;
        m_Soul = DataEncry.PrefsIntGet(keySoul, Common.ProfileOne);

        //Fever
        m_Fever = Common.MIN_FEVER;

        InitRoleModel();
        //Item Clear
        m_ItemManager.EndAllItem();
    }
	
	public void InitRoleModel()
    {
        // Rebuilds only when the hero changed or the tutorial is on; otherwise only the rotations
        // below are reset.
        if(m_PreRoleType != m_RoleType || TutorialManager.m_pIns.m_Enable)
        {
            // The old model is destroyed and unused assets are freed when the tutorial replaces a
            // non-MAN_HERO model, or, outside the tutorial, when the hero type changed.
            if((TutorialManager.m_pIns.m_Enable && m_CurrentModel != null && m_PreRoleType != RoleType.MAN_HERO)
                || (m_PreRoleType != m_RoleType && !TutorialManager.m_pIns.m_Enable && m_CurrentModel != null))
            {
                Destroy(m_CurrentModel);
                m_CurrentModel = null;
                m_CurrentRenderer = null;
                m_CurrentAnimEvent = null;
                m_CurrentLaserEffect = null;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
            // In tutorial mode the teach hero's ID replaces m_ID, so the load below picks the
            // teach hero's prefab.
            if(TutorialManager.m_pIns.m_Enable)
            {
                m_PreRoleType = m_TeachRoleType;
                m_ID = m_TeachHeroID;
            }
            else
            {
                m_PreRoleType = m_RoleType;
            }
			if(m_CurrentModel == null)
			{
                // Loads the prefab from Resources by ID, so ROLE3 loads Prefabs/Hero/ROLE3. It
                // then copies the prefab's renderer list and hands its animation, laser effect and
                // position marker to the other singletons.
                m_CurrentModel = Instantiate(Resources.Load("Prefabs/Hero/" + m_ID,typeof(GameObject))) as GameObject;
				
				RoleAnimEvent kEvent = m_CurrentModel.GetComponent<RoleAnimEvent>();
				m_CurrentRenderer = new Renderer[kEvent.m_HeroRenderers.Length];
				for(int i=0; i<kEvent.m_HeroRenderers.Length; i++)
				{
					m_CurrentRenderer[i] = kEvent.m_HeroRenderers[i];
				}
				SpeedManager.m_pIns.SetRenderer(m_CurrentRenderer);
				m_CurrentAnimEvent = kEvent.m_RoleAnimEvent;
				m_CurrentLaserEffect = kEvent.m_LaserEffect;
				m_CurrentRolePosTransform = kEvent.m_RolePosObj;
				RoleControl.m_pIns.m_animation = kEvent.GetComponent<Animation>();
				RoleControl.m_pIns.RefreshAnimation();
				//Parent
				m_CurrentModel.transform.parent = m_ModelRoot;
				// Parented under m_ModelRoot and centred at its origin.
				m_CurrentModel.transform.localPosition = new Vector3(0,0,0);
			}
        }
		//Angular
		m_ModelRoot.transform.localRotation = Quaternion.identity;
		// Rotations are reset on every call, even when no model is rebuilt.
		m_CurrentModel.transform.localRotation = Quaternion.identity;
    }

    public void ChangeHero(RoleType kRoleType)
    {
        m_RoleType = kRoleType;
        LogicInfoInit();
    }

    public void ChangeTutorialHero()
    {
        m_ID = m_TeachHeroID;
        // The tutorial hero gets maximum HP and attack and one soul, and nothing here writes these
        // values to prefs.
        m_HP = Common.MAX_HP;
        m_Attack = Common.MAX_ATTACK;
        m_Soul = 1;
        m_Fever = Common.MIN_FEVER;
        InitRoleModel();
        if(WeaponTrailControl.m_pIns != null)
        {
            WeaponTrailControl.m_pIns.InitWeaponTrail();
        }
    }
	
    public void AddFever()
    {
        // Reseeds from level time; a draw above 65 (66 to 99, about a third of draws) then plays
        // one of three cheers.
        Random.seed = (int)(Time.timeSinceLevelLoad * 1468.0f);
        int rand = Random.Range(0, 100);
        if (rand > 65)
        {
            Random.seed = (int)(Time.timeSinceLevelLoad * 643.0f);
            int soundRand = Random.Range(0, 3);
            Debug.Log("play which Random:" + soundRand);
            switch (soundRand)
            {
                case 0:
                    PlayHeroSound("Cheer1");
                    break;
                case 1:
                    PlayHeroSound("Cheer2");
                    break;
                case 2:
                    PlayHeroSound("Cheer3");
                    break;
            }
        }

        // Cheers may play while dashing, but dashing adds no fever.
        if (RoleControl.m_pIns.m_bDash)
        {
            return;
        }
        //Item
        if (GameUIController.m_pIns.m_BuffDoubleSoul)
        {
            // The double-soul buff doubles the soul-based gain, and the setter clamps the result
            // either way.
            m_Fever += 2 * Common.FeverNum(m_Soul);
        }
        else
            m_Fever += Common.FeverNum(m_Soul);
        if (m_Fever >= Common.MAX_FEVER)
        {
            m_Fever = Common.MAX_FEVER;
        }
    }

    void UpdateFeverDisplay()
    {
        // Bar fill fraction; for example, fever at half of MAX_FEVER gives 0.5.
        float ratio = (float)m_Fever / (float)Common.MAX_FEVER;
        GameUIController.m_pIns.UpdateFeverRatio(ratio);
    }

    public void SetFeverValue(int fever)
    {
        m_Fever = fever;
    }

    public void BeAttack(DEATH_TYPE inDeathType)
    {
        // Each hit costs one HP. At zero or below, the camera shakes and RoleControl enters death
        // with the given type.
        m_HP--;
        
        if (m_HP <= 0)
        {
            Debug.LogWarning("BeKilled  " + Time.time);
            CameraFocus.m_pIns.StartShake();
            RoleControl.m_pIns.enterDeath(inDeathType);
        }
        else
        {
            PlayHeroSound("BeAttack");        
        }
        GameUIController.m_pIns.UpdateHPDisplay(m_HP);
    }

    public void EnterDeath()
    {
        PlayHeroSound("Death");
        m_ItemManager.EndAllItem();
    }
	
	/// <summary>
	/// Combo: each call within 1.5 s of the last advances through attack1, attack2 and attack3,
	/// where step two needs m_Attack above 1 and step three needs it above 2. A slower call
	/// restarts at attack1.
	/// </summary>
	public string GetAttackAnim()
	{
		string attname = "attack";
		if(m_fLastAttackTime + 1.5f > Time.time)
		{
			if(m_attackLevel == AttackLevel.Level_None)
			{
                SoundController.m_pIns.PlaySoundByName("Swing1");
				attname = "attack" + (int)AttackLevel.Level_One;
				m_attackLevel = AttackLevel.Level_One;
            }
			else if(m_attackLevel == AttackLevel.Level_One && m_Attack > 1)
			{
                SoundController.m_pIns.PlaySoundByName("Swing2");
                attname = "attack" + (int)AttackLevel.Level_Two;
				m_attackLevel = AttackLevel.Level_Two;
            }
			else if(m_attackLevel == AttackLevel.Level_Two && m_Attack > 2)
			{
                SoundController.m_pIns.PlaySoundByName("Swing3");
                attname = "attack" + (int)AttackLevel.Level_Three;
				m_attackLevel = AttackLevel.Level_None;
            }
            else
            {
				// When the combo cannot advance, it resets and returns attack1 with no swing sound
				// and without updating the timer.
				m_attackLevel = AttackLevel.Level_None;
				return attname + (int)AttackLevel.Level_One;
            }
        }
        else
        {
            SoundController.m_pIns.PlaySoundByName("Swing1");
            attname = "attack" + (int)AttackLevel.Level_One;
            m_attackLevel = AttackLevel.Level_One;
        }
		// When the level's number equals m_Attack, the combo wraps so that the next quick call
		// starts again at attack1.
		if((int)m_attackLevel == m_Attack)
		{
			m_attackLevel = AttackLevel.Level_None;
		}
		m_fLastAttackTime = Time.time;
		return attname;
	}

    public void AddItem(Item_Type type)
    {
        m_ItemManager.AddItem(type);
    }

    public void SetEnableSorbCoin(bool able)
    {
        // Coin absorption shows the laser effect renderer and sets ItemManager's flag together.
        m_CurrentLaserEffect.GetComponent<Renderer>().enabled = able;
        m_ItemManager.m_bSorbCoin = able;
    }

    public bool BeSorbCoin()
    {
        return m_ItemManager.m_bSorbCoin;
    }

    public bool BeCanCreateItem(int roadID)
    {
        return m_ItemManager.BeCanCreateItem(roadID);
    }

    public void PlayHeroSound(string soundName)
    {
        string heroStr = string.Empty;
        RoleType roleType = m_TeachRoleType;
        // In the tutorial the teach hero's voice is used; for example, RoleType value 3 with Death
        // plays Dancer_Death.
        if(!TutorialManager.m_pIns.m_Enable)
        {
            roleType = m_RoleType;
        }
        heroStr = HeroTypeNameArr[(int)roleType - 1];
        SoundController.m_pIns.PlaySoundByName(heroStr + soundName);
    }
}
