/*
 * Base for roadside objects the car can hit. OnHit shows the explosion object, which Awake hid,
 * and returns m_iCarHitDamege on every call. Subclasses override OnHit and set eType, which Type
 * reports.
 */
using UnityEngine;

public class MapObject : MonoBehaviour
{
    public enum eObjectType
    {
        SMALL,
        MEDIUM
    }
    protected eObjectType eType;

    [SerializeField]
    protected int m_iCarHitDamege = 1;
    public GameObject m_goExplode = null;

    void Awake()
    {
        // init.   
        if (null != m_goExplode)
        {
            m_goExplode.SetActive(false);
        }
    }

    public virtual int OnHit(Vector3 vVelocity)
    {
        if (null != m_goExplode)
        {
            m_goExplode.SetActive(true);
        }

        return m_iCarHitDamege;
    }

    public eObjectType Type
    {
        get
        {
            return eType;
        }
    }
}
