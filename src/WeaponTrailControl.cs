/*
 * Drives one MeleeWeaponTrail from RoleControl's state each frame. StartRenderTrail turns emission
 * on and zeroes the timer; Update only ever turns it off, outside an attack or once an attack
 * passes MAX_TIME seconds.
 */
using UnityEngine;

/// <summary>
/// Sword trail of the first heroes: emitted while attacking, for at most MAX_TIME, cleared in a
/// jump.
/// </summary>
public class WeaponTrailControl : MonoBehaviour
{
    public static WeaponTrailControl m_pIns;

    public static float MAX_TIME = 1.2f;

    private float timer;

    public MeleeWeaponTrail m_WeaponTrail;

    void Awake()
    {
        m_pIns = this;
    }

    public void InitWeaponTrail()
    {
        m_WeaponTrail.Init();
    }

    public void ClearWeaponTrail()
    {
        m_WeaponTrail.ClearAllPoint();
        timer = 0;
    }

    public void StartRenderTrail()
    {
        m_WeaponTrail.Emit = true;
        timer = 0;
    }

    void Update()
    {
        // A jump also stops emission below, since Jumping is not Attacking.
        if (RoleControl.m_pIns.getCharacterState() == CharacterState.Jumping)
        {
            ClearWeaponTrail();
        }

        if (RoleControl.m_pIns.getCharacterState() != CharacterState.Attacking)
        {
            m_WeaponTrail.Emit = false;
            timer = 0;
            return;
        }

        timer += Time.deltaTime;
        // With MAX_TIME 1.2, emission ends on the first frame past 1.2 seconds of attacking.
        if (timer > MAX_TIME)
        {
            m_WeaponTrail.Emit = false;
        }
    }
}
