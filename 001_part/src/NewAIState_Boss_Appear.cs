/*
 * Boss entry state: the boss runs toward a point m_fOffsetDistance behind its target while
 * invincible at 1 HP. Within 5 units it plays the appear clip and follows a point ahead of the
 * target. When the clip ends, it regains full health, becomes vulnerable, gets its walking speed
 * back and switches to m_iNextState. Without an appear clip, it switches as soon as it arrives.
 */
using UnityEngine;

public class NewAIState_Boss_Appear : NewAIState {
	private const string m_szMoveAnime = "run";
	private const string m_szAppearAnime = "appear";
	private bool m_bIsStartPlayAppear;
	public NewAI ai;
	protected Animation m_anime;
	private FreeMovementMotor m_motor;
	private Vector3 m_vMove;
	public int m_iNextState;
	public float m_fSwitchStateTime = 15.0f;
	public float m_fTmpSpeed;
	public float m_fOffsetDistance = 15.0f;
	public GameObject m_goParticle;

	void Awake()
	{
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
		if(null != m_goParticle)
		{
			m_goParticle.SetActive(false);
		}
	}
	
	public override void StartState()
	{
		// Saves the speed set by SetGO so SwitchState can restore it after the appear phase runs
		// at the game's moving speed.
		m_fTmpSpeed = m_motor.walkingSpeed;
		enabled = true;
		m_bIsStartPlayAppear = false;
		m_motor.enabled = true;
		m_motor.SetConstraints(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
		ai.m_health.health = 1.0f;
		ai.m_health.invincible = true;
		if(null != m_anime[m_szMoveAnime])
		{
			m_anime.Play(m_szMoveAnime);
			m_anime[m_szMoveAnime].time = Random.Range(0.0f, m_anime[m_szMoveAnime].length);
		}
	}
	
	// Update is called once per frame
	void Update () {	
		if(m_motor.enabled)
		{
			if(!m_bIsStartPlayAppear)
			{
				m_vMove = ai.m_target.position - ai.m_target.forward * m_fOffsetDistance - transform.position;
				// The direction is the remaining offset times the frame time, so it shrinks as the
				// boss closes in.
				m_motor.movementDirection = m_vMove * Time.deltaTime;
				if(m_vMove.magnitude < 5.0f)
				{
					if(null != m_anime[m_szAppearAnime])
					{
						// The switch time is absolute: the current time plus the clip length.
						m_fSwitchStateTime = Time.time + m_anime[m_szAppearAnime].length;
						Debug.Log(Time.time + " " + m_fSwitchStateTime);
						m_anime.CrossFade(m_szAppearAnime, 0.1f);
						m_bIsStartPlayAppear = true;
						m_motor.walkingSpeed = Main.g_gameController.MovingSpeed;
						if(null != m_goParticle)
						{
							m_goParticle.SetActive(true);
						}
					}
					else
					{
						SwitchState();
					}
				}
			}
			else
			{
				m_vMove = ai.m_target.position + ai.m_target.forward * m_fOffsetDistance - transform.position;
				m_motor.movementDirection = m_vMove * Time.deltaTime;
			}
		}

		if(m_bIsStartPlayAppear && m_fSwitchStateTime <= Time.time)
		{
			SwitchState();			
		}
	}
	
	private void SwitchState()
	{
		if(null != m_goParticle)
		{
			m_goParticle.SetActive(false);
		}
		m_motor.walkingSpeed = m_fTmpSpeed;
		ai.m_health.health = ai.m_health.maxHealth;
		ai.m_health.invincible = false;
		Debug.Log(ai.m_health.health + " " + ai.m_health.maxHealth);
		ai.ChangeState(m_iNextState);
	}
}
