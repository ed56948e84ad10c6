/*
 * Deactivates its object once its particle system stops. Each enable clears leftover particles, so
 * a reused object starts empty.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class DeactiveAfterEmit : MonoBehaviour
{
    ParticleSystem m_part = null;
    void Awake()
    {
        m_part = particleSystem;
    }

    void OnEnable()
    {
        m_part.Clear();
    }

    void Update()
    {
        if (m_part.isStopped)
        {
            gameObject.SetActive(false);
        }
    }
}
