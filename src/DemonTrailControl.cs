/*
 * Drives the weapon trail and the wave attack objects from the shared character state. Each frame,
 * jumping erases the trail's points, any state other than attacking stops emission and resets the
 * timer, and during an attack emission stops once the timer passes MAX_TIME. Wave objects are
 * switched on in stages by ActiveWaveObject, all switched off at Start or by UnActiveWaveObjects,
 * and CanAttackMonster measures range from whichever of them is active.
 */
using UnityEngine;

public class DemonTrailControl : MonoBehaviour
{
    public static DemonTrailControl m_pIns;

    public static float start = 0.033333335f;  // between 0 and 1
    public static float end = 1f;
    public static float MAX_TIME = 1.2f;

    private float timer;//prepare to cancel trail

    public Material[] WeaponTrailMats;
    public MeleeWeaponTrail m_WeaponTrail_Right;

    public GameObject m_Wave1Attack1;
    public GameObject m_Wave2Attack1;
    public GameObject m_Wave2Attack2;
    public GameObject m_Wave3Attack1;
    public GameObject m_Wave3Attack2;

    public void InitWeaponTrail()
    {
        m_WeaponTrail_Right.Init();
    }

    public void ClearWeaponTrail()
    {
        //Clear weapon path
        m_WeaponTrail_Right.ClearAllPoint();

        //reset timer
        timer = 0;
    }

    public void StartRenderTrail()
    {
        m_WeaponTrail_Right.Emit = true;

        //reset timer
        timer = 0;
    }

    void Awake()
    {
        m_pIns = this;
		// Needs RoleLogic.m_pIns already assigned when this Awake runs, since the trail is rooted
		// to that transform.
		m_WeaponTrail_Right.SetRoot (RoleLogic.m_pIns.transform);
    }

    // Use this for initialization
    void Start()
    {

		UnActiveWaveObjects();
    }

	/// <summary>
	/// Each stage only switches objects on, so earlier stages stay active until
	/// UnActiveWaveObjects; an index outside 1 to 3 changes nothing.
	/// </summary>
	public void ActiveWaveObject(int index)
	{
		/*
		1  ---->  魔王刚出来，刚放波浪之前
		2  ----> 波浪出现1段
		3  ----> 波浪出现2段
		*/

		if (index == 1) {
			m_Wave1Attack1.SetActive (true);
		}
		else if (index == 2) {
			m_Wave2Attack1.SetActive (true);
			m_Wave2Attack2.SetActive (true);
		}
		else if (index == 3) {
			m_Wave3Attack1.SetActive (true);
			m_Wave3Attack2.SetActive (true);
		}
	}

	public void UnActiveWaveObjects()
	{
		m_Wave1Attack1.SetActive (false);
		m_Wave2Attack1.SetActive (false);
		m_Wave2Attack2.SetActive (false);
		m_Wave3Attack1.SetActive (false);
		m_Wave3Attack2.SetActive (false);
	}

	//可以或者说可以能够击飞怪物
	public bool CanAttackMonster(Vector3 targetPos)
	{
		Vector3 thisPos;
		// The first active object in this order supplies the position; m_Wave2Attack2 is not
		// consulted, and with none active the answer is false.
		if (m_Wave1Attack1.activeSelf) {
			thisPos = m_Wave1Attack1.transform.position;
		}
		else if (m_Wave2Attack1.activeSelf) {
			thisPos = m_Wave2Attack1.transform.position;
		}
		else if (m_Wave3Attack1.activeSelf) {
			thisPos = m_Wave3Attack1.transform.position;
		}
		else if (m_Wave3Attack2.activeSelf) {
			thisPos = m_Wave3Attack2.transform.position;
		}
		else {
			return false;
		}

		float distance = Vector3.Distance (thisPos, targetPos);
		// Strictly under 2 units: a target exactly 2 away returns false.
		if (distance < 2) {
			return true;
		}

		return false;
	}

    // Update is called once per frame
    void Update()
    {
        //魔王跳动情况下  拖影直接清理
        if (RoleControl.m_pIns.getCharacterState() == CharacterState.Jumping)
        {
            // A jump is not an attack, so the check below also stops emission in this same frame.
            ClearWeaponTrail();
        }

        //Not attacking hide trail
        if (RoleControl.m_pIns.getCharacterState() != CharacterState.Attacking)
        {
            //拖影停止渲染
            m_WeaponTrail_Right.Emit = false;
            //初始化定时器
            timer = 0;
            return;
        }

        // The timer restarts only on leaving the attack state, ClearWeaponTrail or
        // StartRenderTrail, so with MAX_TIME 1.2 emission ends about 1.2 s into a continuous
        // attack.
        timer += Time.deltaTime;
        if (timer > MAX_TIME)
        {
            //拖影停止渲染
            m_WeaponTrail_Right.Emit = false;
        }
    }
}
