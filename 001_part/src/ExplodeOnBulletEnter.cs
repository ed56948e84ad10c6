/*
 * Acts as a one-shot bomb: when a collider on the bullet layer enters its trigger, it pushes and
 * damages everything on the eat and mob layers within fExplodeRadius, then hands itself back to
 * Spawner. The visual effect is created once in Start and is only moved and reactivated at each
 * blast.
 */
using UnityEngine;

public class ExplodeOnBulletEnter : MonoBehaviour
{
    public GameObject damagePrefab;
    protected GameObject damageEffect;

    private Transform tr;

    public float m_fDamage;
    public float m_fForce;

    public float fExplodeRadius = 5.0f;
    /// <summary>
    /// Layer mask built from two layer indices, so OverlapSphere returns only colliders on those
    /// layers.
    /// </summary>
    protected int iMobEatMask = (1 << Main.g_iEatLayer) | (1 << Main.g_iMobLayer);

    void Start()
    {
        if (damagePrefab)
        {
            damageEffect = Instantiate(damagePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        }
        tr = transform;
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.layer == Main.g_iBulletLayer)
        {
            ExplosionDamage(tr.position, fExplodeRadius);
            Spawner.Destroy(this.gameObject);
        }
        else
        {
            Debug.LogError(coll);
        }
    }

    protected virtual void ExplosionDamage(Vector3 center, float radius)
    {
        Debug.DrawLine(center - Vector3.right * radius, center + Vector3.right * radius);
        Debug.DrawLine(center - Vector3.forward * radius, center + Vector3.forward * radius);

        // A radius of 0.05 or less skips the push and damage pass but still shows the effect.
        if (radius > 0.05f)
        {
            Collider[] cols = Physics.OverlapSphere(center, radius, iMobEatMask);

            for (int i = 0; i < cols.Length; ++i)
            {
                Vector3 dir = (cols[i].transform.position - center).normalized;
                Debug.Log(cols[i]);

                if (cols[i].rigidbody && !cols[i].rigidbody.IsSleeping())
                {
                    Vector3 force = dir * m_fForce;
                    cols[i].rigidbody.AddForce(force, ForceMode.Impulse);
                }

                Health health = cols[i].GetComponent<Health>();
                if (health)
                {
                    // Invincibility is switched off only for this call so that OnDamage is not
                    // skipped, and it is left on afterwards.
                    health.invincible = false;
                    health.OnDamage(true, m_fDamage, dir);
                    health.invincible = true;
                }
            }
        }

        if (null != damageEffect)
        {
            damageEffect.transform.position = center;
            damageEffect.SetActive(true);
        }
    }
}
