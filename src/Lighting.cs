using UnityEngine;

public class Lighting : MonoBehaviour {

	private float m_Timer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		m_Timer += Time.deltaTime;
		
		// Destroys its object just over 1 s after the first frame.
		if(m_Timer > 1.0f)
		{
			Destroy(gameObject);
		}
	}
}
