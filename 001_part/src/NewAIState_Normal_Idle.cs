/*
 * Starts the run animation at a random point, points the motor along the target's forward once,
 * and then only watches distance, despawning the AI once it is 90 or more units from the target.
 */
using UnityEngine;

/// <summary>
/// NewAI 状态：普通移动
/// </summary>
public class NewAIState_Normal_Idle : NewAIState
{
    private const float c_fHideDistance = 90.0f;// 远于此距离时，消失

    private const string m_szMoveAnime = "run";

    private Vector3 m_vMove;
    private float m_fDistance;

    public NewAI ai;
    protected Animation m_anime;
    protected string m_szCurrentAnime;

    private FreeMovementMotor m_motor;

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

        if (null != m_anime[m_szMoveAnime])
        {
            m_anime.Play(m_szMoveAnime);
            m_anime[m_szMoveAnime].time = Random.Range(0.0f, m_anime[m_szMoveAnime].length);
        }
        // Direction is set only here; Update never changes it.
        m_motor.movementDirection = ai.m_target.forward;
    }

    private void Update()
    {
        m_vMove = ai.m_target.position - transform.position;
        m_fDistance = m_vMove.magnitude;
        // The comparison is >=, so exactly 90 units already despawns.
        if (m_fDistance >= c_fHideDistance)
        {
            enabled = false;
            Spawner.Destroy(ai.gameObject);
        }
    }
}
