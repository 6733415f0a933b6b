using UnityEngine;

/// <summary>
/// The robot hero's hand strike: the attack clip's event ActiveHand shows the hand object,
/// DeActiveHand (attack or clip end) hides it, and while shown it hits monsters near it.
/// </summary>
public class RobotTrailControl : MonoBehaviour
{
    public static RobotTrailControl m_pIns;

    public GameObject m_Hand;

    void Awake()
    {
        m_pIns = this;
    }

    void Start()
    {
        DeActiveHand();
    }

    public void ActiveHand()
    {
        m_Hand.SetActive(true);
    }

    public void DeActiveHand()
    {
        m_Hand.SetActive(false);
    }

    public bool CanAttackMonster(Vector3 targetPos)
    {
        // Like the demon's waves: only a shown hand hits, within 2 world units.
        if (!m_Hand.activeSelf)
        {
            return false;
        }
        return Vector3.Distance(m_Hand.transform.position, targetPos) < 2;
    }
}
