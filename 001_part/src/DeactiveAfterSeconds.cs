/*
 * Init activates the object if needed and sets a deadline of now plus fLifeTime. Update
 * deactivates the object once Time.time reaches that deadline.
 */
using UnityEngine;

public class DeactiveAfterSeconds : MonoBehaviour
{
    private float m_fDestroyTime = 999999f;

    public void Init(float fLifeTime)
    {
        if (!gameObject.active)
        {
            gameObject.SetActive(true);
        }

        m_fDestroyTime = Time.time + fLifeTime;
    }

    void Update()
    {
        if (Time.time >= m_fDestroyTime)
        {
            gameObject.SetActive(false);
        }
    }
}
