/*
 * Each frame, hands its object to Spawner.Destroy once the straight-line distance to m_target
 * exceeds fDistance. With no target set, it does nothing.
 */
using UnityEngine;

public class DespawnAfterTargetAway : MonoBehaviour
{
    public Transform m_target = null;
    private Transform m_trans = null;

    public float fDistance = 20f;
    void OnEnable()
    {
        m_trans = transform;
    }

    void Update()
    {
        if (null != m_target)
        {
            Vector3 vMove = m_target.position - m_trans.position;
            if (vMove.magnitude > fDistance)
            {
                Spawner.Destroy(gameObject);
            }
        }
    }
}
