/*
 * Boss state that crossfades into m_szRiseAnime over 0.2 s while holding 9 units behind the
 * target, then changes to iNextState once the clip's length has elapsed.
 */
using UnityEngine;

public class NewAIState_Boss_Rise : NewAIState
{
	public int  iNextState;
	public   string m_szRiseAnime	= "hit";

	private float m_fSwitchStateTime = 15.0f;
	
	private Vector3 m_vMove = Vector3.zero;
	
	public NewAI ai;
	protected Animation m_anime;
	private FreeMovementMotor m_motor;
	
	void Awake()
	{
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
	}
	
	public override void StartState()
	{
		enabled 				= true;
		m_motor.enabled			= true;
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
		
		if(null != m_anime[m_szRiseAnime])
		{
			// The deadline is the clip length, so a 2 s clip ends the state 2 s after entry.
			m_fSwitchStateTime = Time.time + m_anime[m_szRiseAnime].length;
			m_anime.CrossFade(m_szRiseAnime, 0.2f);
		}
		else
		{
			// Zero is already in the past, so the first Update switches state.
			m_fSwitchStateTime = 0;
		}
	}
	
	private void Update()
	{
		if(m_motor.enabled)
		{
			// Unlike the trailing states there is no weave here; the boss heads straight for the
			// spot behind the target.
			m_vMove = ai.m_target.position - ai.m_target.forward * 9 - transform.position;
					
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}

		if(m_fSwitchStateTime <= Time.time)
        {
            SwitchState();
        }
	}
	
	public void OnDamage()
	{
		// With no ai assigned, a hit does nothing.
		if(null != ai)
		{
        	ai.PlaySound(NewAI.eSound.HURT);
			Health health   = ai.m_health;
			health.synchronizedPoint = 0;
		}
	}
	
	public void OnDead()
	{
		ai.OnDead();
        Main.g_gameController.DestroyAI(ai.m_iID);
		
        enabled = false;
		m_anime.Stop();
		
		m_motor.enabled	= false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, new Vector3(Random.Range(50f, 90f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
		
		Invoke("Destroy", 2.0f);
	}
	
	private void Destroy()
	{
		Spawner.Destroy(ai.gameObject);
	}
	
    void SwitchState()
    {
		ai.ChangeState(iNextState);
    }
}
