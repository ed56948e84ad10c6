/*
 * Hides the AI, keeps it invincible for m_fHideInterval seconds, plays the appear clip, then hands
 * it to m_iNextState. With a hide clip, the timer is parked far ahead until Update sees the clip
 * finish; without one, invincibility and the interval start at once. The first timer expiry starts
 * the appear clip and the second ends the state. With m_bIsStop set, the rigidbody sleeps until
 * exit.
 */
using UnityEngine;

/// <summary>
/// NewAI 状态：隐藏
/// </summary>
public class NewAIState_Normal_Hide : NewAIState
{
    private const string m_szHideAnime = "hide";
    private const string m_szAppearAnime = "appear";

    public NewAI ai;

    private float m_fHideTime;
    public float m_fHideInterval = 3.0f;

    public int m_iNextState;

    protected Animation m_anime;
    public bool m_bIsStop = false;
    Rigidbody body;
    public bool m_bIsAppear = false;

    private void Awake()
    {
        m_anime = ai.GetComponentInChildren<Animation>();
    }

    public override void StartState()
    {
        if (m_bIsStop)
        {
            FreeMovementMotor motor = ai.GetComponent<FreeMovementMotor>();
            motor.SetForce(Vector3.zero, Vector3.zero);
            body = motor.rigidbody;
            if (null != body)
            {
                body.Sleep();
            }
        }
        
        enabled = true;
        if (null != m_anime[m_szHideAnime])
        {
            m_anime.CrossFade(m_szHideAnime, 0.2f);
            // Parked so that only the end of the hide clip, caught in Update, starts the real
            // interval.
            m_fHideTime = Time.time + 9999.0f;
        }
        else
        {
            ai.m_health.invincible = true;
            m_fHideTime = Time.time + m_fHideInterval;
        }

        m_bIsAppear = false;        
    }

    private void Update()
    {
        // The invincible check makes this run once, when the hide clip ends; with an interval of 3
        // the appear clip begins 3 seconds later.
        if(!m_anime.isPlaying && !ai.m_health.invincible)
        {
            m_anime.Stop();
            ai.m_health.invincible = true;
            m_fHideTime = Time.time + m_fHideInterval;
        }

        if (Time.time >= m_fHideTime)
        {
            if (m_bIsAppear)
            {
                ai.m_health.invincible = false;
                ai.ChangeState(m_iNextState);

                if (m_bIsStop && null != body)
                {
                    body.WakeUp();
                }
            }
            else
            {
                m_anime.CrossFade(m_szAppearAnime, 0.2f);
                m_fHideTime = Time.time + m_anime[m_szAppearAnime].length;
                m_bIsAppear = true;
            }
        }
    }
}
