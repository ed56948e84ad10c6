/*
 * Hands its object to Spawner.Destroy in the first frame its particle system reports stopped.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class DespawnAfterEmit : MonoBehaviour
{
    ParticleSystem m_part = null;
    void Awake()
    {
        m_part = particleSystem;
    }

    void Update()
    {
        if (m_part.isStopped)
        {
            Spawner.Destroy(gameObject);
        }
    }
}
