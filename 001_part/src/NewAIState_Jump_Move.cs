/*
 * Chases the target in hops while also steering it along the ground, and attacks once it lands
 * after touching a player. Each Update first calls OnGround, which in NORMAL casts a short ray
 * downward and adds an upward impulse when the ray hits and the 0.3-second cooldown has passed;
 * the motor is then steered toward the target. OnTriggerEnter switches to WAIT_ATTACK, OnGround's
 * longer ray then calls Attack, and AttackSucc, invoked at 80 % of the attack clip, deals
 * NearDamage and returns to NORMAL.
 */
using UnityEngine;

/// <summary>
/// Boss 移动方式：跳跃
/// </summary>
public class NewAIState_Jump_Move : NewAIState
{
    /// <summary>
    /// NORMAL hops, WAIT_ATTACK waits for ground under the body, and ATTACKING does neither until
    /// AttackSucc runs.
    /// </summary>
    private enum eAttackState
    {
        NORMAL = 0,
        WAIT_ATTACK,
        ATTACKING,
    }

    private const float c_fHideDistance = 90.0f;// 远于此距离时，消失
    private const float c_fExplodeDistance = 4.0f;// 近与此距离时，自爆

    private const string m_szHurtAnime = "hurt";
    private const string m_szAttackAnime = "attack";
    private const string m_szMoveAnime = "run";

    private Vector3 m_vMove;
    private float m_fDistance;

    private float m_fNextJumpTime;

    public NewAI ai;
    protected Animation m_anime;
    protected string m_szCurrentAnime;

    private FreeMovementMotor m_motor;

    private eAttackState m_eIsAttacking;
    private Transform m_attackTarget;

    /// <summary>
    /// Length of the ground ray cast from 0.75 units above the pivot; WAIT_ATTACK uses twice this
    /// length.
    /// </summary>
    public float m_fBodyToGroundDist = 3.0f;
    public float m_fJumpImulse = 25.0f;
    /// <summary>
    /// The barrier, mob and ground layers plus layer 0 count as ground for the hop ray.
    /// </summary>
    private int iLayerMask = 1 << Main.g_iBarrierLayer | 1 << Main.g_iMobLayer | 1 << Main.g_iGroundLayer | 1;
    private RaycastHit hitInfo;

    void Awake()
    {
        m_motor = ai.GetComponent<FreeMovementMotor>();
        m_anime = ai.GetComponentInChildren<Animation>();

        Bounds rendererBound = transform.parent.collider.bounds;
    }

    public override void StartState()
    {
        enabled = true;
        m_motor.enabled = true;
        // Unlike the walking states, vertical position is left free so the jump impulse can lift
        // the body.
        m_motor.SetConstraints(
            RigidbodyConstraints.FreezeRotationX);

        if (null != m_anime[m_szMoveAnime])
        {
            m_anime.Play(m_szMoveAnime);
            // A random start point in the run cycle keeps several AI from moving in step.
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
        m_motor.SetSpeedRatio(0.9f);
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

        m_motor.SetForce(
            Vector3.up * 400.0f - m_motor.target.forward * 1000.0f
            , new Vector3(
                Random.Range(50.0f, 90.0f),
                Random.Range(-10.0f, 10.0f),
                Random.Range(-10.0f, 10.0f)));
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

        m_eIsAttacking = eAttackState.ATTACKING;
        m_anime.CrossFade(m_szAttackAnime, 0.1f);
        // Damage lands at 80 % of the attack clip, so 0.8 s into a 1 s clip.
        Invoke("AttackSucc", m_anime[m_szAttackAnime].length * 0.8f);
    }

    public void AttackSucc()
    {
        if (!ai.m_health.dead)
        {
            m_eIsAttacking = eAttackState.NORMAL;
            m_anime.CrossFade(m_szMoveAnime, 0.5f);
            m_motor.SetSpeedRatio(0.0f);

            Health health = m_attackTarget.GetComponent<Health>();

            if (health)
            {
                health.OnDamage(true, ai.NearDamage, -m_vMove);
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
        OnGround();
        if (m_motor.enabled)
        {
            m_vMove = ai.m_target.position + ai.m_target.forward - transform.position;

            // Stops m_fRadius short of the point one unit ahead of the target: at 10 units away
            // with a radius of 2 the move vector is 8 long, and anything inside the radius gives
            // zero.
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

            // Beyond 90 units the AI despawns.
            if (m_fDistance > c_fHideDistance)
            {
                OnHide();
            }
            else
            {
                // The side offset fades in with how far the move vector runs along the target's
                // forward: 5 units give half the offset, 10 or more the full offset, and zero or
                // less none.
                m_vMove += Mathf.Clamp01(Vector3.Dot(m_vMove, ai.m_target.forward) * 0.1f) * m_motor.fRightOffset * ai.m_target.right;
            }

            // Steering stays horizontal; height comes only from the jump impulse.
            m_vMove.y = 0;
            m_motor.movementDirection = m_vMove * Time.deltaTime;
        }
    }

    public void OnGround()
    {
        if (eAttackState.NORMAL == m_eIsAttacking)
        {
            if (m_fNextJumpTime < Time.time)
            {
                Debug.DrawRay(transform.position + Vector3.up * 0.75f, -Vector3.up * m_fBodyToGroundDist);
                if (Physics.Raycast(transform.position + Vector3.up * 0.75f, -Vector3.up, out hitInfo, m_fBodyToGroundDist, iLayerMask))
                {
                    // At most one hop every 0.3 seconds.
                    m_fNextJumpTime = Time.time + 0.3f;

                    m_motor.rigidbody.AddForce(Vector3.up * m_fJumpImulse, ForceMode.Impulse);
                    m_anime.Stop();
                    m_anime.Play(m_szMoveAnime);
                }
            }
        }
        else if (m_eIsAttacking == eAttackState.WAIT_ATTACK)
        {
            Debug.DrawRay(transform.position + Vector3.up * 0.75f, -Vector3.up * m_fBodyToGroundDist);
            // The longer ray lets the attack start while the body is still descending close to the
            // ground.
            if (Physics.Raycast(transform.position + Vector3.up * 0.75f, -Vector3.up, out hitInfo, m_fBodyToGroundDist * 2.0f, iLayerMask))
            {
                Attack();
            }
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        // Only a player contact while hopping starts an attack; the target is kept for AttackSucc.
        if (coll.gameObject.layer == Main.g_iPlayerLayer && eAttackState.NORMAL == m_eIsAttacking)
        {
            m_eIsAttacking = eAttackState.WAIT_ATTACK;
            m_attackTarget = coll.transform;
        }
    }
}
