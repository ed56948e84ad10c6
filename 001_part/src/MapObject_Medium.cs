/*
 * Roadside object that counts one hit per life. A hit in NORMAL switches to DIE, which hides the
 * m_go child and shows the explosion. Through the m_update delegate run by Update, it waits 0.5
 * seconds, then hides the explosion, restores the starting local position and enters HIDE. Further
 * hits return 0 until OnEnable restores visibility, the collider and NORMAL.
 */
using UnityEngine;

public class MapObject_Medium : MapObject
{
    public GameObject m_go = null;

    protected enum eState
    {
        NORMAL,
        DIE,
        HIDE
    }

    [SerializeField]
    private eState m_eState = eState.NORMAL;

    private float m_fInterval = 0f;
    private float m_fTime = 0;

    private Vector3 vTargetPosi;
    private Vector3 vLastTargetPosi;

    private float m_fFlyHeight = 3f;
    private Vector3 vRight;

    protected float m_fSize = 0f;
    protected Collider m_collider;

    protected Vector3 vOriLocalPosi;
    protected Vector3 vOriLocalForward;

    public delegate void UpdateFunction();
    /// <summary>
    /// The per-state step called from Update. Only DIE sets it, so NORMAL and HIDE do no work per
    /// frame.
    /// </summary>
    protected UpdateFunction m_update = null;

    void Awake()
    {
        eType = eObjectType.MEDIUM;

        vOriLocalPosi = transform.localPosition;
        vOriLocalForward = transform.InverseTransformDirection(transform.forward);

        vRight = transform.right;

        m_collider = this.collider;
        Vector3 vTempSize = m_collider.bounds.size;
        m_fSize = vTempSize.z * vTempSize.x * vTempSize.y;

        if (null != m_goExplode)
        {
            m_goExplode.SetActive(false);
        }
    }

    void OnEnable()
    {
        if (null != m_goExplode)
        {
            m_goExplode.SetActive(false);
        }

        Show(true);
        m_collider.enabled = true;

        transform.forward = transform.TransformDirection(vOriLocalForward);
        transform.localPosition = vOriLocalPosi;

        m_fInterval = Random.Range(5f, 10f);
        m_fTime = Time.time + m_fInterval;

        ChangeState(eState.NORMAL);
    }

    public override int OnHit(Vector3 vVelocity)
    {
        // DIE and HIDE return 0 damage, so repeated contacts during the same pass add nothing.
        if (m_eState != eState.DIE && m_eState != eState.HIDE)
        {
            ChangeState(eState.DIE);

            return m_iCarHitDamege;
        }

        return 0;
    }

    void Update()
    {
        if (null != m_update)
        {
            m_update();
        }
    }

    void DieUpdate()
    {
        // ChangeState(DIE) set m_fTime to the hit time plus 0.5. A hit at 12.0 ends the effect on
        // the first frame after 12.5.
        if (Time.time > m_fTime)
        {
            if (null != m_goExplode)
            {
                m_goExplode.SetActive(false);
            }

            transform.localPosition = vOriLocalPosi;
            vLastTargetPosi = transform.position;

            ChangeState(eState.HIDE);
        }
        else
        {
        }
    }
    void ChangeState(eState eNum)
    {
        switch (eNum)
        {
            case eState.NORMAL:
                {
                    m_update = null;
                    m_eState = eState.NORMAL;
                }
                break;
            case eState.HIDE:
                {
                    m_eState = eState.HIDE;
                    m_update = null;
                }
                break;
            case eState.DIE:
                {
                    // Only the m_go child is hidden, so this object and its collider stay active.
                    // The state check in OnHit keeps later contacts at zero damage.
                    Show(false);
                    m_fInterval = 0.5f;
                    m_fTime = Time.time + m_fInterval;

                    m_eState = eState.DIE;
                    if (null != m_goExplode)
                    {
                        m_goExplode.SetActive(true);
                    }

                    vLastTargetPosi = transform.position;

                    m_update = DieUpdate;
                }
                break;
        }

    }
    private void Show(bool bActive)
    {
        if (null != m_go)
        {
            m_go.SetActive(bActive);
        }
    }
}
