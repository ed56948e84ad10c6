/*
 * Boss state that opens with an "appear" clip and, whenever no clip is playing, makes the boss
 * invincible, shows a weakness object refilled to m_iWeakneassHealth, and raises speed to 1.3
 * times the game's moving speed. Each frame it steers toward a point just in front of the target
 * while weaving sideways, and it removes the boss once that point is more than 90 units away. A
 * player-layer contact starts a claw. Its damage lands by Invoke at 80% of the attack clip, and
 * the state then changes to 2. Destroying the weakness changes to state 4, and OnDisable undoes
 * the exposure and any pending claw.
 */
using UnityEngine;

public class NewAIState_Boss_Evade : NewAIState
{
	/// <summary>
	/// Distance, after subtracting m_fRadius, beyond which Update removes the boss through OnHide.
	/// </summary>
	const float c_fHideDistance = 90f;
	const float c_fExplodeDistance = 4f;
	
	public GameObject m_goWeakness;
	public int m_iWeakneassHealth = 20;
	
	private float m_fSwitchStateInterval = 10.0f;
	public float m_fHitSlowTimes = 0.9f;
	
	const string m_szReadyAnime	= "appear";
	const string m_szHurtAnime	= "hurt";
	const string m_szAttackAnime	= "attack";
	const string m_szMoveAnime	= "run";
	
	private Vector3 m_vMove = Vector3.zero;
	
	private float m_fSwitchStateTime	= 0;
	
	public float m_fTmpSpeed = 0;
	float m_fDistance			= 0;
	
	bool m_bIsAttacking;
	
	public NewAI ai;
	protected Animation m_anime;
	protected string m_szCurrentAnime;
	private FreeMovementMotor m_motor;
	
	bool m_bIsTarget1;
	Transform m_attackTarget;
	
	void Awake()
	{
		m_goWeakness.SetActive(false);
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
	}
	
	public override void StartState()
	{
		m_fSwitchStateTime	= Time.time + m_fSwitchStateInterval;
		// Keeps the motor's speed before it is replaced by the game's moving speed; this class
		// never writes it back.
		m_fTmpSpeed			= m_motor.walkingSpeed;
		m_motor.walkingSpeed	= Main.g_gameController.MovingSpeed;
		enabled 				= true;
		m_motor.enabled			= true;
		// Keeps the boss at its height and upright; OnDead and Explode clear these constraints so
		// the launch can tumble it.
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
		
		// Indexing a missing clip gives null; with no "appear" clip nothing plays, so the very
		// next Update exposes the weakness.
		if(null != m_anime[m_szReadyAnime])
		{
			m_anime.Play(m_szReadyAnime);		
		}
		
		m_motor.SetSpeedRatio(1);
	}

	/// <summary>
	/// Runs on every state change as well as on destruction, so the weak spot never stays visible,
	/// the boss never stays invincible and a pending claw never lands outside this state.
	/// </summary>
	void OnDisable()
	{
		m_goWeakness.SetActive(false);
		ai.m_health.invincible = false;
		CancelInvoke("AttackSucc");
		m_bIsAttacking = false;
	}
	
	void OnWeaknessDead()
	{
		ai.ChangeState(4);
	}
	
	public void OnDamage()
	{
        ai.PlaySound(NewAI.eSound.HURT);
        Health health   = ai.m_health;
		// Clears the pending sync amount each hit.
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
		// Launches the body 400 up and 1000 back along the target's facing, plus a random second
		// vector (X 50 to 90, Y and Z -10 to 10); removal waits 2 seconds so the fall is seen.
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, new Vector3(Random.Range(50f, 90f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
		
		Invoke("Destroy", 2.0f);
	}
	
	public void Explode()
	{
		enabled	= false;
		m_anime.Stop();
		
		m_motor.enabled	= false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, new Vector3(Random.Range(50f, 90f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
		
		Health health = m_motor.target.GetComponent<Health>();
		if(health)
		{
			// Damage pushes along -m_vMove, the reverse of the boss's last steering vector.
			health.OnDamage(true, ai.NearDamage, -m_vMove);
			
			health.PlayExplode();
		}
		Invoke("Destroy", 2.0f);
	}
	
	public void Attack()
	{
        ai.PlaySound(NewAI.eSound.ATTACK);
        
		m_bIsAttacking = true;
		
		m_anime.CrossFade(m_szAttackAnime, 0.1f);
		
		// Mirrors the sideways offset for this frame only; Update recomputes it from the sine.
		m_motor.fRightOffset = -m_motor.fRightOffset;
		
		// Damage lands at 80% of the clip, so a 1.5 s attack clip calls AttackSucc after 1.2 s.
		Invoke("AttackSucc", m_anime[m_szAttackAnime].length * 0.8f);
	}
	
	public void AttackSucc()
	{
		m_bIsAttacking	= false;
		
		m_anime.CrossFade(m_szMoveAnime, 0.1f);
		m_motor.SetSpeedRatio(0f);
		
		// Uses the collider stored by OnTriggerEnter, not the motor's target.
		Health health = m_attackTarget.GetComponent<Health>();
		Debug.Log("AttackSucc " + health + " " + transform.parent);
		if(health)
		{
			health.OnDamage(true, ai.NearDamage, -m_vMove);
		}
		ai.ChangeState(2);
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
		// Swings between -7 and 7 units, with a full cycle every π (about 3.14) seconds.
		m_motor.fRightOffset = Mathf.Sin(Time.time * 2) * 7;
		if(false == m_anime.isPlaying)
		{
			// Reached again whenever the move clip stops, which refills the weakness health each
			// time.
			m_motor.walkingSpeed = Main.g_gameController.MovingSpeed * 1.3f;
			ai.m_health.invincible	= true;
			
			Health health = m_goWeakness.GetComponent<Health>();
			if(null != health)
			{
				health.maxHealth = m_iWeakneassHealth;
				health.health = m_iWeakneassHealth;
			}
			
			m_goWeakness.SetActive(true);
			
			m_anime.Play(m_szMoveAnime);
		}
		
		if(m_motor.enabled)
		{
		
			// Aims one unit ahead of the target, since forward is a unit vector.
			m_vMove = ai.m_target.position + ai.m_target.forward - transform.position;
			
			// Stops short by m_fRadius: 10 units away with a radius of 3 leaves a 7-unit vector,
			// and inside the radius the vector is zero.
			float fDistance = m_vMove.magnitude - m_fRadius;
			if(fDistance <= 0)
			{
				m_vMove = Vector3.zero;
			}
			else
			{
				m_vMove	= m_vMove.normalized * fDistance;
			}
			
			m_fDistance = m_vMove.magnitude;
			if(m_fDistance > c_fHideDistance)
			{							
				OnHide();
			}
			else
			{
				m_vMove 	+= m_motor.fRightOffset * ai.m_target.right;
			}
			// Scaled by frame time so the motor gets a per-frame step.
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
	}
	
	public override void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.layer != Main.g_iPlayerLayer )
			return;
		
		// Ignores contacts while a claw is pending, so one swing gives one hit.
		if(m_bIsAttacking == false)
		{
			m_attackTarget = coll.transform;
			Attack();
			Debug.Log(m_attackTarget);
		}
		
	}
}
