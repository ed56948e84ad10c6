/*
 * Boss state that heals the boss once per component when its health percent is at or below
 * m_fStartRecoverPercent. It plays "appear" (or waits 1 second if that clip is missing) and stays
 * invincible while holding m_fOffsetDistance behind the target. It then refills health and changes
 * to m_iNextState, and any other entry passes straight to m_iNextState.
 */
using UnityEngine;

public class NewAIState_Boss_Recover : NewAIState
{
	const string m_szRecoverAnime	= "appear";
	/// <summary>
	/// Reused as the time at which the recovery ends.
	/// </summary>
	public float m_fTime = 0.3f;
	public float m_fStartRecoverPercent = 0.3f;

	public int m_iNextState;
	
	private Vector3 m_vMove = Vector3.zero;
	
	public float m_fOffsetDistance = 15;
	
	protected Animation m_anime;
	
	private NewAI ai;
	private FreeMovementMotor m_motor;
	
	private bool m_bIsRecover;
	
	void Awake()
	{
		ai = transform.parent.GetComponent<NewAI>();
		m_anime = ai.GetComponentInChildren<Animation>();
		m_motor = ai.GetComponent<FreeMovementMotor>();
	}
	
	public override void StartState()
	{
		// m_bIsRecover is never cleared, so a second low-health entry passes straight through.
		if(m_bIsRecover == false && ai.m_health.m_fPercent <= m_fStartRecoverPercent)
		{
			m_bIsRecover = true;
			if(null != m_anime[m_szRecoverAnime])
			{
				m_anime.CrossFade(m_szRecoverAnime);
				m_fTime = Time.time + m_anime[m_szRecoverAnime].length;
			}
			else
			{
				m_fTime = Time.time + 1;
			}
			ai.m_health.invincible = true;
			enabled = true;
		}
		else
		{
			ai.ChangeState(m_iNextState);
		}
	}
	
	private void Update()
	{		
		if(Time.time >= m_fTime)
        {
			ai.ChangeState(m_iNextState);
			ai.m_health.invincible = false;
			// Refills health to its maximum once the wait is over.
			ai.m_health.health = ai.m_health.maxHealth;
        }
			
		
		m_vMove = ai.m_target.position - ai.m_target.forward * m_fOffsetDistance - transform.position;
		m_motor.movementDirection = m_vMove * Time.deltaTime;
	}
}
