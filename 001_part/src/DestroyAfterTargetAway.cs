/*
 * Destroys its object once it is more than fDistance from m_target. It also destroys it at once in
 * any frame where m_target is null, unlike the despawning variant, which then waits.
 */
using UnityEngine;

public class DestroyAfterTargetAway : MonoBehaviour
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
        if (null == m_target)
        {
            Destroy(gameObject);
        }
        else
        {
            Vector3 vMove = m_target.position - m_trans.position;
            if (vMove.magnitude > fDistance)
            {
                Destroy(gameObject);
            }
        }
    }
}
