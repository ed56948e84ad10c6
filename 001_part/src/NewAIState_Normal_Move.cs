/*
 * Walks the AI toward a point one unit ahead of the target, offset sideways by fRightOffset, and
 * attacks players it touches. Attack plays the clip and invokes AttackSucc at 90 % of its length;
 * AttackSucc deals NearDamage unless the AI is dead and changes to m_iNextState. Update despawns
 * the AI through OnHide once more than 90 units remain, and Destroy cancels any pending AttackSucc
 * first. OnDamage and OnDead react to hits and death with slowdown, knockback and a delayed
 * despawn.
 */
using UnityEngine;

/// <summary>
/// NewAI 状态：普通移动
/// </summary>
public class NewAIState_Normal_Move : NewAIState
{
    private const float c_fHideDistance = 90.0f;// 远于此距离时，消失
    private const float c_fExplodeDistance = 4.0f;// 近与此距离时，自爆

    private const string m_szHurtAnime = "hurt";
    private const string m_szAttackAnime = "attack";
    private const string m_szMoveAnime = "run";

    private Vector3 m_vMove;
    public int m_iNextState;

    private float m_fDistance;

    public NewAI ai;
    protected Animation m_anime;
    protected string m_szCurrentAnime;

    private FreeMovementMotor m_motor;

    /// <summary>
    /// Set from Attack until AttackSucc or Destroy; blocks new trigger attacks meanwhile.
    /// </summary>
    public bool m_bIsAttacking = false;
    /// <summary>
    /// When true, the motor runs at half speed during an attack and at full speed after it.
    /// </summary>
    public bool m_bIsAttackStop = false;
    private Transform m_attackTarget;
    public float m_fHitSlowTimes = 0.9f;

    void Awake()
    {
        m_motor = ai.GetComponent<FreeMovementMotor>();
        m_anime = ai.GetComponentInChildren<Animation>();
    }

    public override void StartState()
    {
        enabled = true;
        m_motor.enabled = true;
        m_motor.SetConstraints(
            RigidbodyConstraints.FreezeRotationX |
            RigidbodyConstraints.FreezePositionY);
        // A run clip that is already playing is left alone, so re-entering the state does not
        // restart it.
        if ((null != m_anime[m_szMoveAnime]) && (!m_anime.IsPlaying(m_szMoveAnime)))
        {
            m_anime.Play(m_szMoveAnime);
            m_anime[m_szMoveAnime].time = Random.Range(0.0f, m_anime[m_szMoveAnime].length);
        }
    }

    public void OnDamage()
    {
        ai.PlaySound(NewAI.eSound.HURT);
        if (null != m_anime[m_szHurtAnime])
        {
            m_anime.Play(m_szHurtAnime);
        }
        m_motor.SetSpeedRatio(m_fHitSlowTimes);
        Health health = ai.m_health;
        health.synchronizedPoint = 0.0f;
    }

    public void OnDead()
    {
        ai.OnDead();
        Main.g_gameController.DestroyAI(ai.m_iID);
        enabled = false;
        m_anime.Stop();
        m_motor.enabled = false;
        m_motor.SetConstraints(
            RigidbodyConstraints.None);

        // Sideways drift from -1 to 1 and depth from 1 to 10; the integer roll yields 0 or 1, so
        // the depth is flipped negative half the time.
        Vector3 vDir = new Vector3(
                Random.Range(-1.0f, 1.0f),
                0,
                Random.Range(1.0f, 10.0f));
        if (Random.Range(0, 2) == 0)
        {
            vDir.z = -vDir.z;
        }
        m_motor.SetForce(
            Vector3.up * 400.0f - m_motor.target.forward * 1000.0f
            , vDir);
        Invoke("Destroy", 2.0f);
    }

    public void Explode()
    {
        enabled = false;
        m_anime.Stop();
        m_motor.enabled = false;
        m_motor.SetConstraints(
            RigidbodyConstraints.None);

        m_motor.SetForce(
            Vector3.up * 400.0f - m_motor.target.forward * 1000.0f
            , new Vector3(
                Random.Range(50.0f, 90.0f),
                Random.Range(-10.0f, 10.0f),
                Random.Range(-10.0f, 10.0f)));
        Health health = m_motor.target.GetComponent<Health>();

        if (health)
        {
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
        Debug.Log(m_anime[m_szAttackAnime].length * 0.9f + " " + m_attackTarget);
        // Damage lands at 90 % of the attack clip.
        Invoke("AttackSucc", m_anime[m_szAttackAnime].length * 0.9f);
        if (m_bIsAttackStop)
        {
            m_motor.SetSpeedRatio(0.5f);
        }
    }

    public void AttackSucc()
    {
        if (!ai.m_health.dead)
        {
            m_bIsAttacking = false;
            m_anime.CrossFade(m_szMoveAnime, 0.2f);
            // Without m_bIsAttackStop the motor keeps this half speed into the next state.
            m_motor.SetSpeedRatio(0.5f);

            Health health = m_attackTarget.GetComponent<Health>();

            Debug.Log("AttackSucc " + health);
            if (health)
            {
                health.OnDamage(true, ai.NearDamage, -m_vMove);
            }
            if (m_bIsAttackStop)
            {
                m_motor.SetSpeedRatio(1.0f);
            }
            ai.ChangeState(m_iNextState);
        }
    }

    public void OnHide()
    {
        enabled = false;
        Destroy();
    }

    private void Destroy()
    {
        if (m_bIsAttacking)
        {
            m_bIsAttacking = false;
            // Cancelled so AttackSucc cannot run on the despawned AI.
            CancelInvoke("AttackSucc");
        }
        Spawner.Destroy(ai.gameObject);
    }

    private void Update()
    {
        // Restarts the run loop once a hurt or attack clip has played out.
        if (!m_anime.isPlaying)
        {
            m_anime.Play(m_szMoveAnime);
        }

        if (m_motor.enabled && !ai.m_health.dead)
        {
            m_vMove = ai.m_target.position - transform.position + ai.m_target.forward;
            // Stops m_fRadius short of the goal: 12 units away with a radius of 2 leaves 10, and
            // inside the radius the move is zero.
            float fMag = m_vMove.magnitude - m_fRadius;
            if (fMag <= 0.0f)
            {
                m_vMove = Vector3.zero;
            }
            else
            {
                m_vMove = m_vMove.normalized * fMag;
            }
            
            m_fDistance = m_vMove.magnitude;
            if (m_fDistance > c_fHideDistance)
            {
                OnHide();
            }
            else
            {
                m_vMove += m_motor.fRightOffset * ai.m_target.right;
            }
            m_motor.movementDirection = m_vMove * Time.deltaTime;
            // Faces the way it moves, side offset included.
            m_motor.facingDirection = m_vMove;
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.layer == Main.g_iPlayerLayer && !m_bIsAttacking) 
        {
            m_attackTarget = coll.transform;
            Attack();
        }
    }
}
