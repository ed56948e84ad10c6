/*
 * Roadside object the car knocks away. OnHit works out a landing point and arc height from the hit
 * velocity and enters DIE. DieUpdate, run from Update through m_update, then flies the object
 * along an arc for 0.5 seconds while tipping it toward up. Afterwards it returns to its starting
 * local position and HIDE deactivates the whole object. OnEnable restores rotation, position,
 * collider and NORMAL.
 */
using UnityEngine;

public class MapObject_Small : MapObject
{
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
    protected UpdateFunction m_update = null;

    void Awake()
    {
        eType = eObjectType.SMALL;

        vOriLocalPosi = transform.localPosition;
        vOriLocalForward = transform.localRotation * Vector3.forward;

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

        transform.localRotation = Quaternion.LookRotation(vOriLocalForward);
        transform.localPosition = vOriLocalPosi;

        m_fInterval = Random.Range(5f, 10f);
        m_fTime = Time.time + m_fInterval;

        ChangeState(eState.NORMAL);
    }

    public override int OnHit(Vector3 vVelocity)
    {
        if (m_eState != eState.DIE && m_eState != eState.HIDE)
        {
            vLastTargetPosi = transform.position;
            // Velocity is divided by the collider's bounds volume from Awake, so larger objects
            // fly less far, and the volume must be nonzero. For example, velocity (0, 2, 10) with
            // volume 2 lands the object (0, 5, 25) away, with an arc height of 1 + 2/2 = 2.
            vTargetPosi = vLastTargetPosi + vVelocity / m_fSize * 5f;
            m_fFlyHeight = 1f + vVelocity.y / m_fSize;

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
            // fT runs from 1 at the hit to 0 after 0.5 seconds. The Lerp therefore starts at the
            // hit position and ends at vTargetPosi.
            float fT = (m_fTime - Time.time) / m_fInterval;
            // The sine climbs from sin(0.2π) at the start to 1 at 1 - fT = 0.375 and ends at 0,
            // landing on the target height.
            transform.position = Vector3.Lerp(vTargetPosi, vLastTargetPosi, fT) +
                m_fFlyHeight * Vector3.up * Mathf.Sin((0.8f * (1f - fT) + 0.2f) * Mathf.PI);

            // Each frame the facing turns a deltaTime fraction of the way toward world up, so the
            // tipping eases out.
            transform.forward =
                 Vector3.Slerp(transform.forward, Vector3.up, Time.deltaTime);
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
                    // Show deactivates this whole object, which also stops Update. Only
                    // re-enabling it runs OnEnable and brings it back to NORMAL.
                    Show(false);
                    m_eState = eState.HIDE;
                    m_update = null;
                }
                break;
            case eState.DIE:
                {
                    m_fInterval = 0.5f;
                    m_fTime = Time.time + m_fInterval;

                    m_eState = eState.DIE;
                    if (null != m_goExplode)
                    {
                        m_goExplode.SetActive(true);
                    }

                    m_update = DieUpdate;
                }
                break;
        }

    }
    private void Show(bool bActive)
    {
        gameObject.SetActive(bActive);
    }
}
