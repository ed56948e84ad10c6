/*
 * Boss state that trails 9 units behind the target, then rushes in after m_fDefenseInterval
 * seconds. The rush shows a weakness with fresh random health, multiplies speed by
 * m_fRushSpeedRatio, applies m_fHurtRate to incoming damage and arms an attack. A player-layer
 * contact while armed plays the claw. For the main player only, it also hands the game controller
 * AttackSucc as callback along with iAttackCount, and each callback deals its share of the damage.
 * When the count runs out the state changes to m_iNextStage, while destroying the weakness first
 * changes to state 2. Damage percent returns to 1 on weakness death, on each callback and on
 * disable.
 */
using UnityEngine;

public class NewAIState_Boss_Move : NewAIState
{
	const float c_fHideDistance = 90f;
	const float c_fExplodeDistance = 4f;
	
	public int iAttackCount;
	public GameObject m_goWeakness;
	public float m_fRushSpeedRatio = 1.4f;
	public int m_iNextStage = 3;
	
	public int m_iWeakneassHealthMax = 250;
	public int m_iWeakneassHealthMin = 200;
	/// <summary>
	/// Callbacks still expected for the current claw; AttackSucc counts this down to zero.
	/// </summary>
	private int m_iLeftAttackCount	= 0;
	
	private float m_fSwitchStateInterval = 10.0f;
	public float m_fHitSlowTimes = 0.9f;
	
	public string m_szAttackAnime	= "attack";
	public string m_szMoveAnime	= "run";
	public string m_szDefenseAnime	= "run";
	const string m_szHurtAnime	= "hurt";
	
	private Vector3 m_vMove = Vector3.zero;
	
	public float m_fDefenseInterval = 3;
	/// <summary>
	/// Time of the rush; -1 means the rush has already fired during this visit.
	/// </summary>
	float m_fNextDefenseTime = -1;
	
	public float m_fTmpSpeed = 0;
	float m_fDistance			= 0;
	public float m_fHurtRate = 1;
	
	public NewAI ai;
	protected Animation m_anime;
	protected string m_szCurrentAnime;
	private FreeMovementMotor m_motor;
	
	bool m_bIsReadyToAttack;
	Transform m_attackTarget;
	
	void Awake()
	{
		if(null != m_goWeakness)
		{
			m_goWeakness.SetActive(false);
		}
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
		m_fTmpSpeed	= m_motor.walkingSpeed;
	}
	
	public override void StartState()
	{
		m_bIsReadyToAttack = false;
		
		enabled 	= true;
		m_motor.enabled			= true;
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
		
		m_anime.CrossFade(m_szMoveAnime);
		Debug.Log(m_szMoveAnime);
		m_anime[m_szMoveAnime].speed	= 0.7f;
		
		m_motor.walkingSpeed	= m_fTmpSpeed;
		
		m_motor.SetSpeedRatio(1);
		
		// Arms the rush; Update fires it once this time has passed.
		m_fNextDefenseTime = Time.time + m_fDefenseInterval;
	}
	
	void OnDisable()
	{
		ai.m_health.m_fDamagePercent = 1;
	}

	
	void OnWeaknessDead()
	{
		m_goWeakness.SetActive(false);
		ai.m_health.m_fDamagePercent = 1;
		ai.ChangeState(2);
	}
	
	public void OnDamage()
	{
		// Each hit scales motor speed by m_fHitSlowTimes (0.9 by default).
		m_motor.SetSpeedRatio(m_fHitSlowTimes);
		
        Health health   = ai.m_health;
		health.synchronizedPoint = 0;
	}
	
	public void OnDead()
	{
		if(null != m_goWeakness)
		{
			m_goWeakness.SetActive(false);
		}
		
		ai.OnDead();
        Main.g_gameController.DestroyAI(ai.m_iID);
		
        enabled = false;
		m_anime.Stop();
		
		m_motor.enabled	= false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, new Vector3(Random.Range(50, 90f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
		
		Invoke("Destroy", 2.0f);
	}
	
	public void Explode()
	{
		enabled	= false;
		m_anime.Stop();
		
		m_motor.enabled	= false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, new Vector3(Random.Range(50, 90f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
		
		Health health = m_motor.target.GetComponent<Health>();
		if(health)
		{
			health.OnDamage(true, ai.NearDamage, -m_vMove);
			
			health.PlayExplode();
		}
		Invoke("Destroy", 2.0f);

	}
	
	public void Attack()
	{
        ai.PlaySound(NewAI.eSound.ATTACK);
        
		m_bIsReadyToAttack = false;
		// The weakness is hidden for the duration of the swing.
		m_goWeakness.SetActive(false);
		m_anime.CrossFade(m_szAttackAnime, 0.1f);
		
		m_motor.fRightOffset = -m_motor.fRightOffset;
		
		Player player = m_attackTarget.GetComponent<Player>();
		// For any other player no callback is registered here, so only the clip plays.
		if(null != player && player.m_bIsMainPlayer)
		{
			m_iLeftAttackCount = iAttackCount;
			Main.g_gameController.OnBossHitMainPlayer(
														eBossAttackType.CLAW, 
														iAttackCount,
														new ZombieGameController.OnBossAttackSucc(AttackSucc)
													 );
		}
	}
	
	public void AttackSucc()
	{
		// A dead boss skips the damage and the state change but still has its damage percent reset
		// below.
		if(ai.m_health.dead == false)
		{
			m_iLeftAttackCount--;
	
			m_motor.SetSpeedRatio(0);
			m_motor.walkingSpeed	= m_fTmpSpeed;
			
			Health health = m_attackTarget.GetComponent<Health>();
			if(health)
			{
				// Splits NearDamage over the hits: 10 damage over 3 hits rounds to 3 per hit.
				health.OnDamage(true, Mathf.RoundToInt((float)ai.NearDamage / iAttackCount), -m_vMove);
			}
			
			// Only the last expected callback leaves the state.
			if(m_iLeftAttackCount == 0)
			{
				ai.ChangeState(m_iNextStage);
			}
		}
		ai.m_health.m_fDamagePercent = 1;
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
		if(false == m_anime.isPlaying)
		{
			m_anime.Play(m_szMoveAnime);
		}
		
		m_motor.fRightOffset = Mathf.Sin(Time.time) * 7 * 0.8f;
		
		// The -1 sentinel makes this block run once per visit.
		if(m_fNextDefenseTime > 0 && Time.time >= m_fNextDefenseTime)
		{
			m_fNextDefenseTime =-1;
			ai.m_health.m_fDamagePercent = m_fHurtRate;
			
			Health health = m_goWeakness.GetComponent<Health>();
			if(null != health)
			{
				// Integer Random.Range excludes the maximum, so the defaults give 200 to 249.
				health.maxHealth = Random.Range(m_iWeakneassHealthMin, m_iWeakneassHealthMax);
				health.health = health.maxHealth;
			}
			
			m_motor.walkingSpeed = m_fTmpSpeed * m_fRushSpeedRatio;
			m_goWeakness.SetActive(true);
			m_anime[m_szMoveAnime].speed	= 1.0f;
			m_anime.CrossFade(m_szDefenseAnime);
			// Only from this point does OnTriggerEnter start a claw.
			m_bIsReadyToAttack = true;
		}
		if(m_anime.IsPlaying(m_szAttackAnime))
		{
			// During the claw the boss heads for one unit in front of the target, with no weave.
			m_vMove = ai.m_target.position + ai.m_target.forward - transform.position;
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
		// A defense clip that is the move clip still rushes while ready to attack.
		else if(m_anime.IsPlaying(m_szMoveAnime) && !(m_bIsReadyToAttack && m_szDefenseAnime == m_szMoveAnime))
		{	
			m_vMove = ai.m_target.position - ai.m_target.forward * 9 - transform.position;
					
			m_vMove 	+= m_motor.fRightOffset * ai.m_target.right;
			
			m_motor.movementDirection = m_vMove * Time.deltaTime;
			
		}
		else if(m_motor.enabled)
		{
		
			m_vMove = ai.m_target.position + ai.m_target.forward - transform.position;
			
			// Stops short by m_fRadius; within the radius the vector is zero, and beyond 90 the
			// boss is removed.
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
			if(m_fDistance > c_fHideDistance )
			{							
				OnHide();
			}
			else
			{
				// The weave grows with how far the boss lags behind along the target's facing: a
				// dot of 5 gives half the offset, 10 or more the full offset, and 0 or less none.
				m_vMove 	+= Mathf.Clamp01(Vector3.Dot(m_vMove, ai.m_target.forward) * 0.1f)
							* m_motor.fRightOffset * ai.m_target.right;
			}
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
	}
	
	public override void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.layer != Main.g_iPlayerLayer )
			return;
		
		// Contacts before the rush, or after Attack clears the flag, start nothing.
		if(m_bIsReadyToAttack == true)
		{
			m_attackTarget = coll.transform;
			Attack();
			Debug.Log(m_attackTarget);
		}
		
	}
}
