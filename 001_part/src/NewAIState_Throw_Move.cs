/*
 * Keeps a thrower enemy running behind its target while it fires projectiles on a timer. Each
 * Update aims the motor at a point m_fOffsetDistance minus one units behind the target, and
 * matches the target's heading. It adds the fRightOffset sideways shift except on frames when it
 * fires. Attack plays the attack clip and schedules GenerateProjectile, which switches state after
 * spawning when m_iNextStage is zero or more. OnDamage and OnDead do nothing once the state is
 * disabled.
 */
using UnityEngine;

public class NewAIState_Throw_Move : NewAIState
{
	private const float c_fHideDistance = 90f;
	private const float c_fExplodeDistance = 4f;
	private const string m_szHurtAnime = "hurt";
	private const string m_szAttackAnime = "attack";
	private const string m_szMoveAnime = "run";
	
	private Vector3 m_vMove = Vector3.zero;

	//到玩家的距离
	private float m_fDistance = 0f;
	//attack speical
	public GameObject bulletPrefab;
	
	public NewAI ai;
	
	protected Animation m_anime;
	protected string m_szCurrentAnime;
	private FreeMovementMotor m_motor;
	private bool m_bIsAttacking = false;
	
	private Transform m_attackTarget;
	
	private float m_fNextFireTime = 5;
	public float m_fFireInterval = 5;
	public float m_fStartFireOffset = 0.5f;
	
	//下一个状态
	public int m_iNextStage = -1;
	//left position offset and broadcasting distance
	public float m_fOffsetDistance = 5;
	
	public float m_fHitSlowTimes = 0.9f;

	private void Awake()
	{
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
	}
	
	public override void StartState()
	{
		// The first shot comes m_fStartFireOffset seconds after entry, 0.5 s by default.
		m_fNextFireTime = Time.time + m_fStartFireOffset;
		enabled = true;
		
		m_motor.enabled = true;
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation);
			
		if(null != m_anime[m_szMoveAnime])
		{
			m_anime.Play(m_szMoveAnime);
			m_anime[m_szMoveAnime].time = Random.Range(0f, m_anime[m_szMoveAnime].length);
		}
	}
	
	public void OnDamage()
	{
		// Hits are ignored while the state is disabled.
		if(enabled)
		{
		ai.PlaySound(NewAI.eSound.HURT);
		
		if(null != m_anime[m_szHurtAnime])
		{
			m_anime.Play(m_szHurtAnime);
		}
		
		m_motor.SetSpeedRatio(m_fHitSlowTimes);
		
		Health h = ai.m_health;
		h.synchronizedPoint = 0;
		}
	}
	
	
	public void OnDead()
	{
		// After the first death call disables the state, any later call does nothing.
		if(enabled)
		{
			ai.OnDead();
			
			Main.g_gameController.DestroyAI(ai.m_iID);
				
			enabled = false;
			m_anime.Stop();
			m_motor.enabled = false;
			m_motor.SetConstraints(RigidbodyConstraints.None);
			m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, 
				new Vector3(Random.Range(50f,90f),
				Random.Range(-10f,10f),Random.Range(-10f,10f)));
			Invoke("Destroy", 2);
		}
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
		
		// Damages whatever the motor targets and plays its explosion effect.
		Health h = m_motor.target.GetComponent<Health>();
		if(h)
		{
			h.OnDamage(true, ai.NearDamage, -m_vMove);
			h.PlayExplode();
		}
		
		Invoke("Destroy", 2);
	}
	
	public void Attack()
	{
		ai.PlaySound(NewAI.eSound.ATTACK);
		
		m_bIsAttacking = true;
		m_anime.CrossFade(m_szAttackAnime, 0.1f);
		// The next shot is timed from the start of this attack, not from its hit, so shots come
		// every m_fFireInterval seconds.
		m_fNextFireTime = Time.time + m_fFireInterval;
		Invoke("GenerateProjectile", m_anime[m_szAttackAnime].length * 0.6f);
	}
	
	public void GenerateProjectile()
	{
		if(!ai.m_health.dead)
		{
			Vector3 pos = transform.position;
			// Spawned at a fixed height of 2 rather than at the unit's own height.
			pos.y = 2;
			GameObject tentacle = Spawner.Spawn(bulletPrefab,
					pos, Quaternion.identity);
			
			MobSimpleBullet mobSimpleBullet
					= tentacle.GetComponent<MobSimpleBullet>();
			float time = (ai.m_target.position - transform.position).magnitude * 0.5f / mobSimpleBullet.speed;
			// The bullet flies along the target's heading, not toward the target.
			tentacle.transform.forward = ai.m_target.forward;
			mobSimpleBullet.dist = 100;
			mobSimpleBullet.m_attackSucc = 
					new MobSimpleBullet.AttackSucc(AttackSucc);
			mobSimpleBullet.target = ai.m_target;
			mobSimpleBullet.m_vInheritedVelocity = m_motor.movementDirection * m_motor.walkingSpeed;
		}
		// Runs even if the unit died before the projectile spawned, but only when a next stage is
		// set.
		if(m_iNextStage >= 0)
			ai.ChangeState(m_iNextStage);
	}
	
	public void AttackSucc(Collider coll)
	{
		if(!ai.m_health.dead)
		{
			// Returns to the run clip after a hit while alive; the damage below still applies
			// after death.
			m_anime.CrossFade(m_szMoveAnime, 0.1f);
		}
		m_attackTarget = coll.transform;
		m_bIsAttacking = false;
		Health h = m_attackTarget.GetComponent<Health>();
		if(h)
		{
				h.OnDamage(true, ai.NearDamage, -m_vMove);
		}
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
		if(!m_anime.isPlaying)
		{
			m_anime.Play(m_szMoveAnime);
		}
		
		if(m_motor.enabled)
		{
			// With the default m_fOffsetDistance of 5, the aim point is 4 units behind the target.
			m_vMove =  ai.m_target.position - ai.m_target.forward* m_fOffsetDistance - transform.position + ai.m_target.forward;
			Debug.DrawRay(transform.position, m_vMove, Color.magenta);
			m_fDistance = m_vMove.magnitude;

			if (m_fDistance > c_fHideDistance)
			{
				OnHide();
			}
			else if(Time.time >= m_fNextFireTime)
			{
				Attack();
			}
			else
			{
				m_vMove += m_motor.fRightOffset * ai.m_target.right;
			}
			Debug.DrawRay(transform.position, m_vMove, Color.cyan);
			m_motor.movementDirection = m_vMove * Time.deltaTime;
			// Runs parallel to the target instead of facing it.
			m_motor.facingDirection = ai.m_target.forward;
		}
	}
}
