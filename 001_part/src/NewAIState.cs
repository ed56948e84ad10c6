/*
 * Base for enemy states: StartState enables the component, and the damage and contact hooks do
 * nothing unless overridden.
 */
using UnityEngine;

public class NewAIState : MonoBehaviour {
	public float m_fRadius = 1.0f;

	public virtual void StartState()
	{
		enabled = true;
	}

	public virtual void OnDamage()
	{
		
	}

	public virtual void OnTriggerEnter(Collider coll)
	{
		
	}
	
	public virtual void OnCollisionEnter(Collision coll)
	{
		
	}
}
