/*
 * Tracks hit points for one object and turns damage into feedback. OnDamage scales each hit and
 * lowers health, then either runs the death path (kill count, bar hidden, scorch mark, die
 * signals) or flashes the material, plays the hit particles and sends damage signals. The health
 * setter clamps the value and pushes the ratio to the optional HealthBarAddon, so every path that
 * writes health keeps the bar in step. Awake prepares the particles and the scorch mark once,
 * OnEnable captures the renderer colour and clears the dead flag, and OnDisable removes any flash
 * tint so a reused object starts untinted.
 */
using UnityEngine;
using System.Collections;

public class Health : MonoBehaviour
{
    private const float m_cfDamageFlashEffectTime = 0.5f;
    private const float m_cfDamageColorScale = 2.0f;

    public int m_iID = -1;      //物件編號

    /// <summary>0203 改為fps同步用的  點數</summary>
    public float synchronizedPoint;
    public float maxHealth = 100.0f;
    [SerializeField]
    private float m_health = 100.0f;
    [SerializeField]
    private bool m_bIsInvincible = false;

    /// <summary>傷害比例</summary>
    public float m_fDamagePercent = 1.0f;
    public float m_fPercent = 1.0f;
    public bool dead = false;            //死光沒
    public bool isAcceptDead = false;
    public GameObject damagePrefab;
    public Transform damageEffectTransform;
    public Transform dieEffectTransform;
    public float damageEffectMultiplier = 1.0f;
    public bool damageEffectCentered = true;
    public GameObject scorchMarkPrefab;
    private GameObject scorchMark;
    public SignalSender healSignals;
    public SignalSender damageSignals;
    public SignalSender dieSignals;
    float lastDamageTime = 0.0f;
    float colliderRadiusHeuristic = 1.0f;
    ParticleSystem damageEffect;
    float damageEffectCenterYOffset = 0.0f;
    public HealthBarAddon hpBar;
    Material mat;
    Color m_oriColor;
    float m_fDamageFlashTime = 1.0f;

    public float health
    {
        get
        {
            return m_health;
        }

        set
        {
            // For example, with maxHealth 100, setting 130 stores 100 and a percent of 1.0, and
            // setting -20 stores 0.
            m_health = Mathf.Clamp(value, 0f, maxHealth);
            m_fPercent = m_health / maxHealth;
            if (null != hpBar)
            {
                hpBar.SetPercent(m_fPercent);
            }
        }
    }

    public bool invincible
    {
        get
        {
            return m_bIsInvincible;
        }

        set
        {
            m_bIsInvincible = value;
        }
    }

    public float Percent
    {
        get
        {
            return m_fPercent;
        }
    }

    void Awake()
    {
        if (damagePrefab)
        {
            if (damageEffectTransform == null)
            {
                damageEffectTransform = transform;
            }

            GameObject damageEffectGameObject = Spawner.Spawn(damagePrefab, Vector3.zero, Quaternion.identity);
            damageEffectGameObject.transform.parent = damageEffectTransform;
            damageEffectGameObject.transform.localPosition = Vector3.zero;
            damageEffectGameObject.SetActive(false);
            damageEffect = damageEffectGameObject.particleSystem;
            // The hit effect's offset is estimated from the collider bounds: extents of 3 on x and
            // 4 on z give a horizontal length of 5 and a radius heuristic of 2.5. The effect is
            // raised by the y extent, so this object needs a collider.
            Vector2 horizontalBoundsSize = new Vector2(collider.bounds.extents.x, collider.bounds.extents.z);
            colliderRadiusHeuristic = horizontalBoundsSize.magnitude * 0.5f;
            damageEffectCenterYOffset = collider.bounds.extents.y;
        }

        if (scorchMarkPrefab)
        {
            scorchMark = Instantiate(scorchMarkPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            scorchMark.transform.parent = transform;
            scorchMark.SetActive(false);
        }
    }

    //重activate
    public void OnEnable()
    {
        Renderer currRender = gameObject.GetComponentInChildren<Renderer>();

        if (null != currRender && currRender.sharedMaterial.HasProperty("_Color"))
        {
            // The original colour is saved so that the flash and OnDisable can restore it.
            mat = currRender.material;
            m_oriColor = mat.color;
        }

        dead = false;
        // Health keeps its value across disable and enable, so the bar shows the current health
        // rather than full health.
        m_fPercent = Mathf.Clamp01(health / maxHealth);

        if (null != hpBar)
        {
            hpBar.Enable();
            hpBar.SetPercent(m_fPercent);
        }
    }

    //reset particles
    public void OnDisable()
    {
        if (null != damageEffect)
        {
            damageEffect.Clear();
        }

        // Deactivation stops the flash coroutine, so its tint is undone here.
        if (null != mat)
        {
            mat.color = m_oriColor;
        }
        mat = null;
        
        if (null != hpBar)
        {
            hpBar.enabled = false;
        }
    }

    public void OnDamage(bool bIsRecord, float amount, Vector3 fromDirection)
    {
        if (m_bIsInvincible)
        {
            return;
        }

        if (dead)
        {
            return;
        }

        // Every hit is scaled, so 40 damage at 0.5 removes 20. A result of zero or less does
        // nothing, which means healing cannot come through this method.
        amount *= m_fDamagePercent;

        if (amount <= 0)
        {
            return;
        }

        health -= amount;
        lastDamageTime = Time.time;

        // The kill is recorded before health is set to zero, and the dead flag then blocks every
        // later OnDamage until OnEnable clears it.
        if (health <= 0)
        {
            Main.g_gameController.m_score.RegisterDeath(this.gameObject);   //紀錄kill數
            health = 0;
            dead = true;
            //先把血條關了測試
            if (null != hpBar)
            {
                hpBar.enabled = false;
            }

            //爆炸效果
            PlayExplode();

            if (null != dieSignals)
            {
                dieSignals.SendSignals(this);
            }
        }
        else
        {
            //閃爍效果
            StopCoroutine("ShowDamageFlashCoroutine");
            // Stopping the coroutine by name first restarts the flash at full brightness instead
            // of running two flashes on the same material.
            StartCoroutine("ShowDamageFlashCoroutine");

            if (null != damageSignals)
            {
                damageSignals.SendSignals(this);
            }

            if (damageEffect)
            {
                if (!damageEffect.gameObject.active)
                {
                    damageEffect.gameObject.SetActive(true);
                }

                // Near-zero directions are skipped because LookRotation needs a non-zero vector.
                if (fromDirection.magnitude > 0.01f)
                {
                    damageEffect.transform.rotation = Quaternion.LookRotation(fromDirection, Vector3.up);
                }

                // Places the effect on the side the hit came from: the direction is flattened to
                // the horizontal, scaled by the radius heuristic and raised by the half height.
                if (!damageEffectCentered)
                {
                    Vector3 damageEffectFromDirection = fromDirection;
                    damageEffectFromDirection.y = 0;
                    damageEffect.transform.position = transform.position + (Vector3.up * damageEffectCenterYOffset) + colliderRadiusHeuristic * damageEffectFromDirection;
                }

                damageEffect.Play();
            }
        }

        m_fPercent = Mathf.Clamp01(health / maxHealth);

        if (null != hpBar)
        {
            hpBar.SetPercent(m_fPercent);
        }
    }

    //閃爍效果
    private System.Collections.IEnumerator ShowDamageFlashCoroutine()
    {
        if (null != mat)
        {
            // Every hit restarts the flash and its timer, so it ends 0.5 s after the last hit.
            // Colors are doubled, for example (0.4, 0.3, 0.2) becomes (0.8, 0.6, 0.4).
            m_fDamageFlashTime = m_cfDamageFlashEffectTime;

            mat.color = m_oriColor * m_cfDamageColorScale;

            while (m_fDamageFlashTime > 0.0f)
            {
                m_fDamageFlashTime -= Time.deltaTime;

                if (m_fDamageFlashTime < 0.0f)
                {
                    mat.color = m_oriColor;
                    m_fDamageFlashTime = 0;
                    break;
                }

                // While the game is paused, the loop waits for fixed updates instead of frames,
                // and either way the countdown uses Time.deltaTime.
                if (Main.g_gameController.InGamePause)
                {
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    yield return null;
                }
            }                        
        }
    }

    //为fps同步设置的 设置生命值
    public void SetHPWithSignal(float fValue)
    {
        // An equal value sends no signal. Heal or damage signals fire before health is written, so
        // listeners still see the old value.
        if (fValue == health)
        {
            return;
        }

        if (fValue > health)
        {
            if (null != healSignals)
            {
                healSignals.SendSignals(this);
            }
        }
        else
        {
            if (null != damageSignals)
            {
                damageSignals.SendSignals(this);
            }
        }

        health = fValue;
        m_fPercent = Mathf.Clamp01(health / maxHealth);

        if (null != hpBar)
        {
            hpBar.SetPercent(m_fPercent);
        }
    }

    /// <summary>
    /// Shows only the scorch mark, placed at dieEffectTransform with a random yaw between 0 and 90
    /// degrees.
    /// </summary>
    public void PlayExplode()
    {
        if (scorchMark)
        {
            scorchMark.SetActive(true);
            scorchMark.transform.position = dieEffectTransform.position;
            Vector3 vEuler = scorchMark.transform.eulerAngles;
            vEuler.y = Random.Range(0f, 90f);
            scorchMark.transform.eulerAngles = vEuler;
        }
    }
    
    /// <summary>
    /// Kills the object without recording a kill or checking invincibility, unlike the death path
    /// in OnDamage.
    /// </summary>
    public void Dead()
    {
        health = 0;
        dead = true;

        if(null != hpBar)
        {
            hpBar.enabled = false;
        }

        if(null != dieSignals)
        {
            dieSignals.SendSignals(this);
        }

        PlayExplode();
    }
}
