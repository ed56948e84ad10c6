/*
 * Boss state that runs the move clip at 0.7 speed while holding 9 units behind the target with a
 * sideways weave, then changes to m_iNextStage after m_fSwitchStateInterval seconds (10 by
 * default). Hits only clear the health's synchronizedPoint, with no sound or slowdown.
 */
using UnityEngine;

public class NewAIState_Boss_Idle : NewAIState
{
	const float c_fHideDistance = 90f;
	
	public int m_iNextStage = 3;
	public float m_fSwitchStateInterval = 10.0f;
	public float m_fHitSlowTimes = 0.9f;
	
	public string m_szMoveAnime	= "run";
	const string m_szHurtAnime	= "hurt";
	
	private Vector3 m_vMove = Vector3.zero;
	
	private float m_fSwitchStateTime	= 0;
	
	public float m_fTmpSpeed = 0;
	float m_fDistance			= 0;
	
	public NewAI ai;
	protected Animation m_anime;
	protected string m_szCurrentAnime;
	private FreeMovementMotor m_motor;
	
	Transform m_attackTarget;
	
	void Awake()
	{
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
		// Captured once at Awake so every entry resets the motor to the base speed.
		m_fTmpSpeed	= m_motor.walkingSpeed;
	}
	
	public override void StartState()
	{
		m_fSwitchStateTime	= Time.time + m_fSwitchStateInterval;
		enabled 	= true;
		m_motor.enabled			= true;
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
		
		m_anime.CrossFade(m_szMoveAnime);
		Debug.Log(m_szMoveAnime);
		// Slows the run clip to 70% to match the trailing pace.
		m_anime[m_szMoveAnime].speed	= 0.7f;
		
		m_motor.walkingSpeed	= m_fTmpSpeed;
		
		m_motor.SetSpeedRatio(1);
	}

	
	public void OnDamage()
	{
        Health health   = ai.m_health;
		health.synchronizedPoint = 0;
	}
	
	public void OnDead()
	{
		ai.OnDead();
        Main.g_gameController.DestroyAI(ai.m_iID);
		
        enabled = false;
		m_anime.Stop();
		
		m_motor.enabled	= false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		// Same death launch as the other boss states: 400 up, 1000 back along the target's facing,
		// a random second vector, and removal 2 seconds later.
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, new Vector3(Random.Range(50, 90f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
		
		Invoke("Destroy", 2.0f);
	}
	
	public void OnHide()
	{
		this.enabled	= false;
		Destroy();
	}

	
	private void Destroy()
	{
		Spawner.Destroy(ai.gameObject);
	}
			
	private void Update()
	{
		// Checked before movement, so the switch happens on the first frame at or after the
		// deadline.
		if(Time.time >= m_fSwitchStateTime)
		{
			ai.ChangeState(m_iNextStage);
		}
		
		
		if(m_motor.enabled)
		{
			
			// The weave spans ±5.6 units, with a cycle of about 6.3 seconds.
			m_motor.fRightOffset = Mathf.Sin(Time.time) * 7 * 0.8f;
		
			m_vMove = ai.m_target.position - ai.m_target.forward * 9 - transform.position;
					
			m_vMove 	+= m_motor.fRightOffset * ai.m_target.right;
			
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
	}
}
