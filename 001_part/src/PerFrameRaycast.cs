/*
 * Casts a ray forward each frame against four named layers plus layer 0 and keeps the result for
 * readers such as LaserScope. At a range of 0.05 or less, the last result is kept.
 */
using UnityEngine;

public class PerFrameRaycast : MonoBehaviour
{
    RaycastHit hitInfo;         //hit data

    Transform tr;               //換成這個 快很多
    public float m_fMaxDistance = 50.0f;

    int iLayerMask;

    void Awake()
    {
        tr = transform;
        iLayerMask = (1 << Main.g_iEatLayer) + (1 << Main.g_iBarrierLayer) + (1 << Main.g_iMobLayer) + (1 << Main.g_iGroundLayer) + (1 << 0);
    }

    void Update()
    {
        if (m_fMaxDistance > 0.05f)
        {
            Physics.Raycast(tr.position, tr.forward, out hitInfo, m_fMaxDistance, iLayerMask);
        }
    }

    public RaycastHit GetHitInfo()
    {
        return hitInfo;
    }
}
