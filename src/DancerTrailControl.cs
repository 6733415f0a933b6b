using UnityEngine;

/// <summary>
/// Weapon trails for a character with two blades. Trails show only while attacking, for at most
/// MAX_TIME.
/// </summary>
public class DancerTrailControl : MonoBehaviour
{
    public static DancerTrailControl m_pIns;

    public static float start = 0.033333335f;  // between 0 and 1
    public static float end = 1f;
    public static float MAX_TIME = 1.2f;

    private float timer;//prepare to cancel trail

    public MeleeWeaponTrail m_WeaponTrail_Left;
    public MeleeWeaponTrail m_WeaponTrail_Right;

    void Awake()
    {
        m_pIns = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    public void InitWeaponTrail()
    {
    }

    public void ClearWeaponTrail()
    {
        //Clear weapon path
        m_WeaponTrail_Left.ClearAllPoint();
        m_WeaponTrail_Right.ClearAllPoint();

        //reset timer
        timer = 0;
    }

    public void StartRenderTrail()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //男版跳动情况下  拖影直接清理
        if (RoleControl.m_pIns.getCharacterState() == CharacterState.Jumping)
        {
            ClearWeaponTrail();
        }

        //Not attacking hide trail
        if (RoleControl.m_pIns.getCharacterState() != CharacterState.Attacking)
        {
            //拖影停止渲染
            m_WeaponTrail_Left.Emit = false;
            m_WeaponTrail_Right.Emit = false;
            //初始化定时器
            timer = 0;
            return;
        }

        timer += Time.deltaTime;
        // Emission is cut after 1.2 s of continuous attacking. The timer keeps counting until the
        // attack ends.
        if (timer > MAX_TIME)
        {
            //拖影停止渲染
            m_WeaponTrail_Left.Emit = false;
            m_WeaponTrail_Right.Emit = false;
        }
    }
}
