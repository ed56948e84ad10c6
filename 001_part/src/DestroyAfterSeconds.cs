/*
 * Destroys its object once Time.time reaches the deadline set by Init. Before Init is called, the
 * deadline is 999999 seconds.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    private float m_fDestroyTime = 999999f;

    public void Init(float fLifeTime)
    {
        m_fDestroyTime = Time.time + fLifeTime;
    }

    void Update()
    {
        if (Time.time >= m_fDestroyTime)
        {
            Destroy(gameObject);
        }
    }
}
