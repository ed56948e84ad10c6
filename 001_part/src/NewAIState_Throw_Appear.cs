/*
 * Runs a thrower enemy's entrance. The unit is placed seven units to one side of a point behind
 * its target, walks to that point, fires one projectile and then hands over to state m_iNextState.
 * StartState does the placement and makes the first shot due at once. Update steers the motor,
 * puts it to sleep on arrival and calls Attack, which schedules GenerateProjectile part-way
 * through the attack animation. The state change needs both arrival and the projectile, so
 * whichever of Update or GenerateProjectile sees the second event calls ChangeState.
 */
using UnityEngine;

public class NewAIState_Throw_Appear : NewAIState
{
	private const float c_fHideDistance = 90f;
	private const float c_fExplodeDistance = 4f;
	private const string m_szHurtAnime = "hurt";
	private const string m_szAttackAnime = "attack";
	private const string m_szMoveAnime = "run";
	
	private Vector3 m_vMove = Vector3.zero;

	//发射子弹时移动状态
	public int m_iNextState = 0;
	//到玩家的距离
	private float m_fDistance = 0f;
	//attack speical
	public GameObject bulletPrefab;
	
	public NewAI ai;
	
	protected Animation m_anime;
	protected string m_szCurrentAnime;
	private FreeMovementMotor m_motor;
	private bool m_bIsAttacking = false;
	private bool m_bIsFinishAttack = false;
	
	private Transform m_attackTarget;
	
	private float m_fNextFireTime = 5;
	public float m_fFireInterval = 5;
	
	public float m_fHitSlowTimes = 0.9f;

	private void Awake()
	{
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
	}
	
	public override void StartState()
	{
		// Resetting both flags allows one attack per entry into this state.
		m_bIsFinishAttack = m_bIsAttacking = false;
		
		enabled = true;

		//target position
		m_vMove = ai.m_target.position - ai.m_target.forward * ai.m_iForwardOffset - transform.position 
				+ m_motor.fRightOffset * ai.m_target.right;
		
		
		// m_vMove now holds the vector to the aim point, m_iForwardOffset behind the target and
		// fRightOffset to its side; Update measures it before first replacing it.
		m_motor.enabled = true;
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation);
		m_motor.WakeUp();
		
		// fRightOffset above 0.5 places the unit seven units to the target's right, level with the
		// aim point; otherwise it goes seven units to the left.
		if(m_motor.fRightOffset > 0.5f)
			m_motor.transform.position = ai.m_target.position - ai.m_target.forward* ai.m_iForwardOffset + 7 * ai.m_target.right;
		else
			m_motor.transform.position = ai.m_target.position - ai.m_target.forward* ai.m_iForwardOffset - 7 * ai.m_target.right;
			
		if(null != m_anime[m_szMoveAnime])
		{
			m_anime.Play(m_szMoveAnime);
			m_anime[m_szMoveAnime].time = Random.Range(0f, m_anime[m_szMoveAnime].length);
		}

		// Zero makes the first Update fire at once, since Time.time is never below zero.
		m_fNextFireTime = 0;
	}
	
	public void OnDamage()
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
	
	public void OnDead()
	{
		ai.OnDead();
		Debug.Log(ai.m_iID + " receive OnDead");
		Main.g_gameController.DestroyAI(ai.m_iID);
			
		// Cancels a pending projectile so a dead unit spawns none.
		CancelInvoke("GenerateProjectile");
		enabled = false;
		m_anime.Stop();
		m_motor.enabled = false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, 
			new Vector3(Random.Range(50f, 90f) ,
			Random.Range(-10f,10f), 
			Random.Range(-10f,10f)));
		Invoke("Destroy", 2);
	}
	
	public void Attack()
	{
		ai.PlaySound(NewAI.eSound.ATTACK);
		
		m_bIsFinishAttack = false;
		m_bIsAttacking = true;
		m_anime.CrossFade(m_szAttackAnime, 0.1f);
		// The projectile appears 60% into the attack clip, e.g. 0.9 s for a 1.5 s clip.
		Invoke("GenerateProjectile", m_anime[m_szAttackAnime].length * 0.6f);
	}
	
	public void GenerateProjectile()
	{
		GameObject tentacle = Spawner.Spawn(bulletPrefab,
				transform.position, Quaternion.identity);
		
		MobSimpleBullet mobSimpleBullet
				= tentacle.GetComponent<MobSimpleBullet>();
		float t = (ai.m_target.position - transform.position).magnitude * 0.5f / mobSimpleBullet.speed;
		Vector3 offsetDir;
		// Fires diagonally forward and outward on the unit's side, flattened to the ground plane.
		if(m_motor.fRightOffset > 0.5f)
			offsetDir = transform.forward + transform.right;
		else
			offsetDir = transform.forward - transform.right;
		offsetDir.y = 0;
		tentacle.transform.forward = offsetDir;
		mobSimpleBullet.dist = 50;
		// The bullet reports what it hits through this callback.
		mobSimpleBullet.m_attackSucc = 
				new MobSimpleBullet.AttackSucc(AttackSucc);
		mobSimpleBullet.target = ai.m_target;
		// The bullet inherits the motor's current movement.
		mobSimpleBullet.m_vInheritedVelocity = m_motor.movementDirection * m_motor.walkingSpeed;
		
		m_bIsFinishAttack = true;
		// If the unit has already arrived, the hand-over happens here; otherwise Update does it on
		// arrival.
		if(m_motor.IsSleeping())
		{
			ai.ChangeState(m_iNextState);
		}
	}
	
	public void AttackSucc(Collider coll)
	{
		// Hits that land after this unit died deal no damage.
		if(!ai.m_health.dead)
		{
			m_attackTarget = coll.transform;
			Health h = m_attackTarget.GetComponent<Health>();
			if(h)
			{
					h.OnDamage(true, ai.NearDamage, -m_vMove);
			}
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

		// A fresh vector to the aim point; at this point m_vMove still holds last frame's value.
		Vector3 offsetDir =  ai.m_target.position - ai.m_target.forward* ai.m_iForwardOffset - transform.position;
		
		Debug.DrawRay(transform.position, m_vMove, Color.magenta);
		// The hide check uses the previous frame's distance.
		m_fDistance = m_vMove.magnitude;
		offsetDir += m_motor.fRightOffset * ai.m_target.right;
		if (m_fDistance > c_fHideDistance)
		{
			OnHide();
		}
		else if(!m_motor.IsSleeping())
		{
			// Counts as arrival when within one unit, or when past the aim point so the new vector
			// points against last frame's movement.
			if(m_vMove.magnitude < 1f || Vector3.Dot(m_vMove, offsetDir) <= 0f)
			{
				Debug.DrawRay(transform.position, m_vMove, Color.cyan);
				m_motor.Sleep();
				if(m_bIsFinishAttack)
					ai.ChangeState(m_iNextState);
			}
		}
		// m_bIsAttacking is cleared only in StartState, so this fires once per entry.
		if(!m_bIsAttacking && Time.time >= m_fNextFireTime)
		{
			Attack();
		}
		
		if(m_motor.enabled && !m_motor.IsSleeping())
		{
			m_vMove = offsetDir;
			Debug.DrawRay(transform.position, m_vMove, Color.cyan);
			// Faces the target itself while moving toward the aim point.
			m_motor.facingDirection = ai.m_target.position - transform.position;
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
	}
}
