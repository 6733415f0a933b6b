/*
 * Sets the PlayBackAnim clip's speed at start and pulses the green channel of a UIButton's color
 * between about 0 and 1. The value rises and falls by one unit per second, so a full cycle takes
 * about 2 seconds.
 */
using UnityEngine;

public class PlayBackAnimController : MonoBehaviour {

	public float m_PlaySpeed = 1.0f;

	public float m_GreenColor;
	public bool m_bGoUp = true;
	public bool m_bClockwise;
	public UIButton m_Color;
	// Use this for initialization
	void Start () {
	    GetComponent<Animation>()["PlayBackAnim"].speed = m_PlaySpeed;
        if (m_bClockwise)
		{
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bGoUp)
		{
			m_GreenColor += Time.deltaTime;
			if(m_GreenColor > 1.0)
			{
				m_bGoUp = false;
			}
		}
		else{
			m_GreenColor -= Time.deltaTime;
			if(m_GreenColor < 0.0)
			{
				m_bGoUp = true;
			}
		}

		m_Color.Color = new Color(m_Color.Color.r,m_GreenColor,m_Color.Color.b,m_Color.Color.a);

	}
}
