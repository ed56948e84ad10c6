/*
 * Runs a boss chase that alternates between a visible support animation and an invisible,
 * invincible teleport, closing in on the target each cycle. StartState rolls the weakness health,
 * raises walking speed and calls StartTeleport. Update then uses the m_fTime deadline to move from
 * START_TELE to TELEPORTING via Teleport and back via StartTeleport, while steering the motor
 * every frame toward a point chosen by the current state. Touching a player triggers Attack; for
 * the main player the game controller calls AttackSucc once per hit, and the last hit hands the AI
 * to m_iNextStage. Killing the weakness hands it to state 2 instead.
 */
using UnityEngine;

/// <summary>
/// Boss 移动方式：随机瞬移
/// </summary>
public class NewAIState_Boss_TeleportMove : NewAIState
{
    /// <summary>
    /// Seconds the boss stays invisible in each teleport before the next support animation starts.
    /// </summary>
    public const float m_cfTeleportInterval = 1.0f;
    /// <summary>
    /// START_TELE and TELEPORTING each end when Time.time reaches m_fTime; within this class
    /// ATTACKING is left only when StartState runs again.
    /// </summary>
    private enum eState
    {
        NORMAL = 0,
        START_TELE,
        TELEPORTING,
        ATTACKING,
    }

    private eState m_eState;
    private const float c_fHideDistance = 90.0f;// 远于此距离时，消失
    private const float c_fExplodeDistance = 4.0f;// 近与此距离时，自爆

    public GameObject m_mobGO;

    private Vector3 m_vMove;
    /// <summary>
    /// Number of claw hits per attack; AttackSucc splits NearDamage across them and counts them
    /// down.
    /// </summary>
    public int iAttackCount;
    /// <summary>
    /// Multiplier on the cached base speed while teleporting; a base of 5 gives a walking speed of
    /// 7.
    /// </summary>
    public float m_fRushSpeedRatio = 1.4f;
    public int m_iStage = 3;
    public int m_iNextStage = 3;

    /// <summary>
    /// Depth behind the target the boss aims for; StartState resets it to 10 and each Teleport cuts
    /// it by 2, down to 0.
    /// </summary>
    public float m_fDistance;
    public GameObject m_goWeakness;

    public int m_iWeakneassHealthMax = 250;
    public int m_iWeakneassHealthMin = 200;

    /// <summary>
    /// Time.time at which the current START_TELE or TELEPORTING phase ends.
    /// </summary>
    private float m_fTime = -1.0f;

    private NewAI ai;
    protected Animation m_anime;
    protected string m_szCurrentAnime;

    private FreeMovementMotor m_motor;

    private Transform m_attackTarget;


    private int m_iLeftAttackCount;

    public float m_fHitSlowTimes = 0.9f;
    /// <summary>
    /// Base walking speed cached in Awake, so the rush ratio always multiplies the base rather than
    /// an already raised speed, and AttackSucc can restore it.
    /// </summary>
    public float m_fTmpSpeed;

    public string m_szSupportAnime = "support"; 
    public string m_szAttackAnime = "attack";
    public string m_szMoveAnime = "run";

    private void Awake()
    {
        // The state sits on a child of the NewAI object; the motor and animation are looked up
        // from that parent.
        ai = transform.parent.GetComponent<NewAI>();
        if(null != m_goWeakness)
        {
            m_goWeakness.SetActive(false);
        }

        m_motor = ai.GetComponent<FreeMovementMotor>();
        m_anime = ai.GetComponentInChildren<Animation>();

        m_fTmpSpeed = m_motor.walkingSpeed;
    }

    public override void StartState()
    {
        enabled = true;
        m_motor.enabled = true;
        m_motor.SetConstraints(
            RigidbodyConstraints.FreezeRotationX |
            RigidbodyConstraints.FreezePositionY);

        Health health = m_goWeakness.GetComponent<Health>();
        if (null != health)
        {   
            // Integer Random.Range excludes its upper bound, so with 200 and 250 the weakness gets
            // 200 to 249 health, starting full.
            health.maxHealth = Random.Range(m_iWeakneassHealthMin, m_iWeakneassHealthMax);
            health.health = health.maxHealth;
            Debug.Log(health.health);
        }

        m_motor.walkingSpeed = m_fTmpSpeed * m_fRushSpeedRatio;
        m_goWeakness.SetActive(true);
        // The first Teleport lowers this to 8, and after five teleports the boss aims at the
        // target's own depth.
        m_fDistance = 10.0f;
        m_motor.fRightOffset = 0.0f;

        StartTeleport();
    }

    void OnDisable()
    {
        // Leaving the state restores full damage taken and shows the model, so a boss disabled
        // mid-teleport is not left hidden or invincible.
        ai.m_health.m_fDamagePercent = 1.0f;
        BecomeVisible();
    }

    void OnWeaknessDead()
    {
        m_goWeakness.SetActive(false);
        ai.m_health.m_fDamagePercent = 1.0f;
        ai.ChangeState(2);
    }

    public void OnDamage()
    {
        m_motor.SetSpeedRatio(m_fHitSlowTimes);

        Health health = ai.m_health;
        health.synchronizedPoint = 0.0f;
    }

    public void OnDead()
    {
        if (null != m_goWeakness)
        {
            m_goWeakness.SetActive(false);
        }
        ai.OnDead();
        Main.g_gameController.DestroyAI(ai.m_iID);

        enabled = false;
        m_anime.Stop();
        m_motor.enabled = false;
        m_motor.SetConstraints(
            RigidbodyConstraints.None);

        // Constraints are cleared first so the upward and backward push along the motor target's
        // forward can tumble the body; it despawns two seconds later.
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
            // Explosion damage goes to the motor's target, pushed away along the last move vector.
            health.OnDamage(true, ai.NearDamage, -m_vMove);
            health.PlayExplode();
        }
        Invoke("Destroy", 2.0f);
    }

    public void Attack()
    {
        ai.PlaySound(NewAI.eSound.ATTACK);

        m_goWeakness.SetActive(false);

        m_anime.CrossFade(m_szAttackAnime, 0.1f);
        // Flipping the side offset makes the next approach come from the other flank.
        m_motor.fRightOffset = -m_motor.fRightOffset;
        Player player = m_attackTarget.GetComponent<Player>();
        if (null != player && player.m_bIsMainPlayer)
        {
            // Only the main player's claws call AttackSucc back, so only they hold the boss here.
            m_eState = eState.ATTACKING;
            m_iLeftAttackCount = iAttackCount;
            Main.g_gameController.OnBossHitMainPlayer(eBossAttackType.CLAW
                , iAttackCount,
                new ZombieGameController.OnBossAttackSucc(AttackSucc));
        }
    }

    /// <summary>
    /// Runs once per landed claw hit; each deals NearDamage / iAttackCount rounded, so 100 over 3
    /// hits gives 33, and the hit that brings the count to zero switches to m_iNextStage. The
    /// damage percent is reset even when the boss is dead.
    /// </summary>
    public void AttackSucc()
    {
        if (!ai.m_health.dead)
        {
            m_iLeftAttackCount--;

            m_motor.SetSpeedRatio(0.8f);
            // Drops back from rush speed to the cached base speed.
            m_motor.walkingSpeed = m_fTmpSpeed;

            Health health = m_attackTarget.GetComponent<Health>();

            if (health)
            {
                health.OnDamage(true, Mathf.RoundToInt((float)ai.NearDamage / iAttackCount), -m_vMove);
            }

            if (0 == m_iLeftAttackCount)
            {
                ai.ChangeState(m_iNextStage);
            }
        }
        ai.m_health.m_fDamagePercent = 1.0f;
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
        // Only the teleport phases advance on timers; while ATTACKING the deadline is ignored.
        if (m_eState == eState.ATTACKING)
        {
        }
        else if (m_eState == eState.START_TELE)
        {
            if (Time.time >= m_fTime)
            {
                Teleport();
            }
        }
        else if (m_eState == eState.TELEPORTING)
        {
            if (Time.time >= m_fTime)
            {
                StartTeleport();
            }
        }

        if (m_eState == eState.ATTACKING)
        {
            m_vMove = ai.m_target.position + ai.m_target.forward - transform.position;
            m_motor.movementDirection = m_vMove * Time.deltaTime;
        }
        else if (m_eState == eState.NORMAL)
        {
            // NORMAL aims nine units behind the target, shifted sideways by fRightOffset.
            m_vMove = ai.m_target.position
                - ai.m_target.forward * 9.0f
                - transform.position
                + m_motor.fRightOffset * ai.m_target.right;
            m_motor.movementDirection = m_vMove * Time.deltaTime;
        }
        else
        {
            // Teleport phases aim m_fDistance behind the target, on the side opposite to
            // fRightOffset; an offset of 3.5 and a depth of 6 put the goal 3.5 units to the
            // target's left and 6 behind it.
            m_vMove = ai.m_target.position
                -m_motor.fRightOffset * ai.m_target.right
                - ai.m_target.forward * m_fDistance - transform.position;
            m_motor.movementDirection = m_vMove * Time.deltaTime;
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        // Players are ignored while already attacking; contact during a teleport makes the boss
        // visible again before it strikes.
        if (coll.gameObject.layer == Main.g_iPlayerLayer && m_eState != eState.ATTACKING)
        {
            m_attackTarget = coll.transform;
            BecomeVisible();

            Attack();
        }
    }

    private void StartTeleport()
    {
        BecomeVisible();

        m_eState = eState.START_TELE;
        m_anime.CrossFade(m_szSupportAnime);
        // The teleport starts when the support clip finishes.
        m_fTime = Time.time + m_anime[m_szSupportAnime].length;
    }

    private void Teleport()
    {
        m_eState = eState.TELEPORTING;

        BecomeInvisible();
        // New side offset anywhere from -7 to 7 units.
        m_motor.fRightOffset = Random.Range(-1.0f, 1.0f) * 7.0f;
        m_fDistance -= 2.0f;
        if (m_fDistance < 0.0f)
        {
            m_fDistance = 0.0f;
        }
        m_fTime = Time.time + m_cfTeleportInterval;
    }

    private void BecomeInvisible()
    {
        // While hidden the boss cannot be damaged and sits on the invisible-mob layer;
        // BecomeVisible undoes all three changes.
        ai.m_health.invincible = true;
        m_mobGO.SetActive(false);
        ai.gameObject.layer = Main.g_iInvisibleMobLayer;
    }

    private void BecomeVisible()
    {
        ai.m_health.invincible = false;
        m_mobGO.SetActive(true);
        ai.gameObject.layer = Main.g_iMobLayer;
    }
}
