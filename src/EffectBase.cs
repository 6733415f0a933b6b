/*
 * Base for timed effects: Start calls StartEffect, each Update adds frame time to
 * m_CurrentEffectTime and then calls UpdateEffect, and Remove calls EndEffect.
 */
using UnityEngine;

public class EffectBase : MonoBehaviour {

	public EFFECT_TYPE m_EffectType;

	protected string m_EffectName = "EffectBase";

	/// <summary>
	/// Seconds since the component began updating; subclasses compare it with their lifetimes.
	/// </summary>
	protected float m_CurrentEffectTime;

	void Start () {
		StartEffect();
	}

	void Update () {
		m_CurrentEffectTime += Time.deltaTime;
		UpdateEffect();
	}

	public void Remove () {
		EndEffect ();
	}

	public virtual void StartEffect () {

	}

	public virtual void UpdateEffect () {
		
	}

	public virtual void EndEffect () {

	}

	public virtual void ProcessAnimEvent () {
		
	}
}
