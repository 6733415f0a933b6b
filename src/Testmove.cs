using UnityEngine;

public class Testmove : MonoBehaviour {

	public Vector3 dir;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 20 units per second times the length of dir, in world space.
		transform.position += dir*20*Time.deltaTime;
	}
}
