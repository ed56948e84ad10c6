/*
 * Boss state that plays the "hit" clip at the boss's base walking speed, trails 9 units behind the
 * target with a gentle weave, and changes to m_iNextStage after 5 seconds.
 */
using UnityEngine;

public class NewAIState_Boss_Hurt : NewAIState
{
	const string m_szHurtAnime	= "hit";

	public float m_fSwitchStateTime = 15.0f;
	
	public  int m_iNextStage = 3;
	
	private Vector3 m_vMove = Vector3.zero;
	
	private float m_fTmpSpeed = 0;
	
	public NewAI ai;
	protected Animation m_anime;
	private FreeMovementMotor m_motor;
	
	void Awake()
	{
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
		// Read once here; StartState restores it, undoing faster speeds set by other states.
		m_fTmpSpeed	= m_motor.walkingSpeed;
	}
	
	public override void StartState()
	{
		m_motor.walkingSpeed	= m_fTmpSpeed;
		enabled 	= true;
		m_motor.enabled			= true;
		m_motor.SetSpeedRatio(1.0f);
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
		
		if(null != m_anime[m_szHurtAnime])
		{
			m_anime.Play(m_szHurtAnime);		
		}
		
		// Always 5 seconds from entry; the serialized 15 is overwritten before Update reads it.
		m_fSwitchStateTime = Time.time + 5.0f;
	}
	
	private void Update()
	{
		if(m_motor.enabled)
		{
			// Ranges from -5.6 to 5.6 units, with one cycle about every 6.3 seconds.
			m_motor.fRightOffset = Mathf.Sin(Time.time) * 7 * 0.8f;
		
			// Targets a point 9 units behind the target, plus the sideways offset added below.
			m_vMove = ai.m_target.position - ai.m_target.forward * 9 - transform.position;
					
			m_vMove 	+= m_motor.fRightOffset * ai.m_target.right;
			
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
		
		if(m_fSwitchStateTime <= Time.time)
		{
			SwitchState();
		}
	}
	
	public void OnDamage()
	{
        ai.PlaySound(NewAI.eSound.HURT);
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
		ai.ChangeState(m_iNextStage);
    }
}
