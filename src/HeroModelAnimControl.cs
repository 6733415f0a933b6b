/*
 * Plays idle joke animations at random intervals. After the first 3 seconds, and then every 4, 5
 * or 6 seconds (integer Range excludes the max), it sets ToJoke1 or ToJoke2 on the Animator. Once
 * the base layer's joke1 or joke2 state finishes a pass, it clears that bool.
 */
using UnityEngine;

public class HeroModelAnimControl : MonoBehaviour {
	
	private Animator m_animator;
	
	private float NowTime = 0;
	private bool isPlayingJoke = false;
	private float NextJokeTime = 3;
	private string NextJokeKind = "ToJoke";
	private string tAnimName = string.Empty;
	// Use this for initialization
	void Start () 
	{
		m_animator = GetComponent<Animator>();
	}
	// Update is called once per frame
	void Update () 
	{
		NowTime += Time.deltaTime;
		if(NowTime > NextJokeTime){
			int index = UnityEngine.Random.Range(1,3);
			tAnimName = NextJokeKind+index.ToString();
			m_animator.SetBool(tAnimName,true);
			NowTime = 0;
			NextJokeTime = UnityEngine.Random.Range(4,7);
			isPlayingJoke = true;
		}
		if(isPlayingJoke){
			AnimatorStateInfo ass = m_animator.GetCurrentAnimatorStateInfo(0);
			if(ass.nameHash == Animator.StringToHash("Base Layer.joke1") || ass.nameHash == Animator.StringToHash("Base Layer.joke2")){
				if (ass.normalizedTime >= 1.0f)  
		        {  
					m_animator.SetBool(tAnimName,false);
					isPlayingJoke = false;
		        } 
			}
		}
	}
}
