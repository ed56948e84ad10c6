/*
 * Runs the AI at double speed toward a point 20 units ahead of the target and 7 units to one side,
 * and despawns it once it is within 2 units of that point. StartState picks the side the AI is
 * already on, and OnHide halves the speed, undoing the doubling.
 */
using UnityEngine;

/// <summary>
/// NewAI 状态：直线离开
/// </summary>
public class NewAIState_Straight_Leave : NewAIState
{
    private const float c_fHideDistance = 2.0f;// 近于此距离时，消失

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
        m_motor.walkingSpeed *= 2.0f;
        m_motor.SetConstraints(
            RigidbodyConstraints.FreezeRotationX |
            RigidbodyConstraints.FreezePositionY);

        if (null != m_anime[m_szMoveAnime])
        {
            m_anime.Play(m_szMoveAnime);
            m_anime[m_szMoveAnime].time = Random.Range(0.0f, m_anime[m_szMoveAnime].length);
        }

        // A positive dot means the AI is on the target's left, so it keeps to the left with -7;
        // standing 3 units to the left gives a dot of 3.
        if (Vector3.Dot(ai.m_target.right, ai.m_target.position - transform.position) > 0)
        {
            m_motor.fRightOffset = -7.0f;
        }
        else
        {
            m_motor.fRightOffset = 7.0f;
        }
    }

    public void OnHide()
    {
        enabled = false;
        Destroy();
        m_motor.walkingSpeed *= 0.5f;
    }

    private void Destroy()
    {
        Spawner.Destroy(ai.gameObject);
    }

    private void Update()
    {
        // The goal moves with the target every frame.
        m_vMove = ai.m_target.position + ai.m_target.forward * 20.0f - transform.position
            + m_motor.fRightOffset * ai.m_target.right;
        m_fDistance = m_vMove.magnitude;

        if (m_fDistance <= c_fHideDistance)
        {
            OnHide();
        }
        m_motor.movementDirection = m_vMove * Time.deltaTime;
        m_motor.facingDirection = m_vMove;
    }
}
