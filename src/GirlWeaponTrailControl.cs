/*
 * Drives four weapon trails, three left and one right, from the shared character state.
 * InitWeaponTrail and StartRenderTrail set up and turn on all four together; each frame, jumping
 * erases their points, any state other than attacking stops emission and resets the timer, and
 * during an attack emission stops once the timer exceeds MAX_TIME.
 */
using UnityEngine;

public class GirlWeaponTrailControl : MonoBehaviour
{
    public static GirlWeaponTrailControl m_pIns;

    public static float start = 0.033333335f;  // between 0 and 1
    public static float end = 1f;
    public static float MAX_TIME = 1.2f;

    private float timer;//prepare to cancel trail

    public MeleeWeaponTrail m_WeaponTrail_Left1;
    public MeleeWeaponTrail m_WeaponTrail_Left2;
    public MeleeWeaponTrail m_WeaponTrail_Left3;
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
        m_WeaponTrail_Left1.Init();
        m_WeaponTrail_Left2.Init();
        m_WeaponTrail_Left3.Init();
        m_WeaponTrail_Right.Init();
    }

    public void ClearWeaponTrail()
    {
        //Clear weapon path
        m_WeaponTrail_Left1.ClearAllPoint();
        m_WeaponTrail_Left2.ClearAllPoint();
        m_WeaponTrail_Left3.ClearAllPoint();
        m_WeaponTrail_Right.ClearAllPoint();

        //reset timer
        timer = 0;
    }

    /// <summary>
    /// Also restarts the timer, giving the trails a fresh MAX_TIME window even mid-attack.
    /// </summary>
    public void StartRenderTrail()
    {
        m_WeaponTrail_Left1.Emit = true;
        m_WeaponTrail_Left2.Emit = true;
        m_WeaponTrail_Left3.Emit = true;
        m_WeaponTrail_Right.Emit = true;

        //reset timer
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //跳动情况下  拖影直接清理
        if (RoleControl.m_pIns.getCharacterState() == CharacterState.Jumping)
        {
            // A jump is not an attack, so the next check also stops emission in the same frame.
            ClearWeaponTrail();
        }

        //Not attacking hide trail
        if (RoleControl.m_pIns.getCharacterState() != CharacterState.Attacking)
        {
            //拖影停止渲染
            m_WeaponTrail_Left1.Emit = false;
            m_WeaponTrail_Left2.Emit = false;
            m_WeaponTrail_Left3.Emit = false;
            m_WeaponTrail_Right.Emit = false;
            //初始化定时器
            timer = 0;
            return;
        }

        // The timer counts only attack frames; with MAX_TIME 1.2 the trails stop about 1.2 s after
        // the attack began or StartRenderTrail was last called.
        timer += Time.deltaTime;
        if (timer > MAX_TIME)
        {
            //拖影停止渲染
            m_WeaponTrail_Left1.Emit = false;
            m_WeaponTrail_Left2.Emit = false;
            m_WeaponTrail_Left3.Emit = false;
            m_WeaponTrail_Right.Emit = false;
        }
    }
}
