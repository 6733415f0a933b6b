/*
 * Turns two gears in opposite directions by 120 degrees per StartRotate call, at 360 degrees per
 * second.
 */
using UnityEngine;

public class UI_RotateGear : MonoBehaviour
{
    public static UI_RotateGear m_pIns = null;
    public GameObject m_GearSmall;
    public GameObject m_GearLarge;

    void Awake()
    {
        m_pIns = this;
    }

    float m_angle = 0;
    bool m_bStart = false;
    float m_angleTarget = 0;

    public void StartRotate()
    {
        // The target is relative to the current angle, so a call mid-turn extends the turn; the
        // angle accumulates without wrapping.
        m_angleTarget = m_angle + 120;
        m_bStart = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!m_bStart)
            return;

        m_angle += Time.deltaTime * 360f;
        // Clamps the last step so the turn stops exactly on the target, about a third of a second
        // after starting.
        if (m_angle > m_angleTarget)
        {
            m_angle = m_angleTarget;
            m_bStart = false;
        }
        m_GearLarge.transform.localRotation = Quaternion.AngleAxis(-m_angle, Vector3.forward);
        m_GearSmall.transform.localRotation = Quaternion.AngleAxis(m_angle, Vector3.forward);
	}
}
