/*
 * Drives an enemy that chases a point just in front of and beside its target, then peels off and
 * vanishes. Each frame, Update steers the FreeMovementMotor toward that point. Once the gap falls
 * under c_fRunAwayDistance, the unit runs along the target's forward direction instead. It is
 * removed once it gets more than c_fRunAwayHideDistance away, or while chasing when it is beyond
 * c_fHideDistance. OnDead and Explode disable this state, throw the body with a force and despawn
 * it two seconds later through Invoke.
 */
using UnityEngine;


public class NewAIState_Straight_Move : NewAIState
{
	private const float c_fRunAwayDistance = 3f;

	private const float c_fRunAwayHideDistance = 4f;
	private const float c_fHideDistance = 90f;
	private const float c_fExplodeDistance = 4f;
	private const string m_szHurtAnime = "hurt";
	private const string m_szAttackAnime = "attack";
	private const string m_szMoveAnime = "run";
	
	private Vector3 m_vMove = Vector3.zero;

	//技能ID
	public int m_iSkill = 0;
	//到玩家的距离
	private float m_fDistance = 0f;
	public NewAI ai;
	
	protected Animation m_anime;
	protected string m_szCurrentAnime;
	private FreeMovementMotor m_motor;
	private bool m_bIsRunAway = false;
	
	private Transform m_attackTarget;
	
	public float m_fHitSlowTimes = 0.9f;

	private void Awake()
	{
		// Both components are cached here and used later without null checks.
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
	}
	
	public override void StartState()
	{
		enabled = true;
		m_bIsRunAway = false;
		m_motor.enabled = true;
		// Keeps the unit on its ground plane and stops physics from rotating it while it chases.
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation);
		
		if(null != m_anime[m_szMoveAnime])
		{
			m_anime.Play(m_szMoveAnime);
			// A random start phase keeps several units spawned together from running in step.
			m_anime[m_szMoveAnime].time = Random.Range(0f, m_anime[m_szMoveAnime].length);
		}
	}

	public void OnDamage()
	{
		ai.PlaySound(NewAI.eSound.HURT);
		
		if(null != m_anime[m_szHurtAnime])
		{
			m_anime.Play(m_szHurtAnime);
		}

		// Slows the motor to m_fHitSlowTimes of its speed, 0.9 by default.
		m_motor.SetSpeedRatio(m_fHitSlowTimes);
		
		Health h = ai.m_health;
		// The synchronized point is cleared on every hit.
		h.synchronizedPoint = 0;
	}
	
	
	public void OnDead()
	{
		ai.OnDead();
		
		// The game controller is told at once, while the body itself is despawned two seconds
		// later by the Invoke below.
		Main.g_gameController.DestroyAI(ai.m_iID);
			
		enabled = false;
		m_anime.Stop();
		m_motor.enabled = false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		// Launches the body up and back against the target's facing, with a random spin mostly
		// about the x axis.
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, 
			new Vector3(Random.Range(50f,90f),
			Random.Range(-10f,10f),Random.Range(-10f,10f)));
		Invoke("Destroy", 2);
	}
	
	public void Explode()
	{
		enabled = false;
		m_anime.Stop();
		m_motor.enabled = false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, 
			new Vector3(Random.Range(50f,90f),
			Random.Range(-10f,10f),Random.Range(-10f,10f)));
		
		Health h = m_motor.target.GetComponent<Health>();
		if(h)
		{
			// The damage direction is opposite the last movement vector.
			h.OnDamage(true, ai.NearDamage, -m_vMove);
			h.PlayExplode();
		}
		
		if(m_iSkill != 0)
		{
			// A nonzero m_iSkill makes the main player use that skill when this unit explodes.
			Main.g_gameController.m_mainPlayer.UseSkillByID( m_iSkill );
		}
		
		Invoke("Destroy", 2);
	}
	
	private void RunAway()
	{
		m_bIsRunAway = true;
	}
	
	public void OnHide()
	{
		enabled = false;
		
		Destroy();
	}
	
	private void Destroy()
	{
		Spawner.Destroy(ai.gameObject);
	}
	
	private void Update()
	{
		// Falls back to the run animation once a hurt or other clip ends.
		if(!m_anime.isPlaying)
		{
			m_anime.Play(m_szMoveAnime);
		}
		
		if (m_bIsRunAway)
		{
			// While running away, the unit moves along the target's facing.
			m_vMove = ai.m_target.forward;
			// Distance to the aim point beside the target, less m_fRadius, as measured below.
			m_fDistance = (ai.m_target.position + ai.m_target.forward - transform.position
					+ m_motor.fRightOffset * ai.m_target.right).magnitude - m_fRadius;
			if(m_fDistance > c_fRunAwayHideDistance)
				OnHide();
			
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
		else if(m_motor.enabled)
		{
			m_vMove = ai.m_target.position + ai.m_target.forward - transform.position
					+ m_motor.fRightOffset * ai.m_target.right ;

			//calculate the distence between AI and the main actor
			float distance = m_vMove.magnitude - m_fRadius;
			if ( distance <= 0)
			{
				m_vMove = Vector3.zero;
			}
			else
			{
				m_vMove = m_vMove.normalized * distance;
			}
			
			
			m_fDistance = m_vMove.magnitude;
			if (m_fDistance > c_fHideDistance)
			{
				OnHide();
			}
			else if (m_fDistance < c_fRunAwayDistance)
			{
				RunAway();
			}

			// A longer remaining distance gives a larger movement vector, scaled by frame time.
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
	}
}
