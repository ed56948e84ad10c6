/*
 * Runs a gun that fires projectiles while firing is on. Each shot spends one unit of ammo, and
 * ammo refills every frame at a rate set by m_fWheel and frequency. Awake picks one of two shot
 * routines, alternating between two spawn points or always using one, and Update calls it through
 * a delegate. Each spawned Bullet gets its damage, range and a link back to this component, and
 * later reports contacts to OnBulletHit. OnStartFire, OnStopFire, OnOutOfBullet and OnGainBullet
 * set the flags that gate firing and show or hide the muzzle flash objects.
 */
using System;
using UnityEngine;

public class AutoFire : MonoBehaviour
{
	/// <summary>
	/// Signature of the per-shot routine stored in m_updateMuzzleFlash.
	/// </summary>
	private delegate void UpdateMuzzleFlash();
	/// <summary>
	/// Fixed travel distance given to special and slow bombs; normal shots use maxDistance instead.
	/// </summary>
	private const float m_cfSPMaxDistance = 15;
    public GameObject bulletPrefab;
    public GameObject muzzleFlash1;
    public GameObject muzzleFlash2;
    public GameObject muzzleFlashParticle1;
    public GameObject muzzleFlashParticle2;
	
	private ParticleSystem muzzleFlashParticleSys1;
	private ParticleSystem muzzleFlashParticleSys2;
	
	private DeactiveAfterSeconds muzzleFlashDisableTimer1;
	private DeactiveAfterSeconds muzzleFlashDisableTimer2;
	
	/// <summary>
	/// Read only in Awake to pick the shot routine, so changing it later does not switch modes.
	/// </summary>
	public bool m_bIsSwitching;
	private UpdateMuzzleFlash	m_updateMuzzleFlash;
	public float m_fMuzzleFlashInterval = 0.5f;

    public Transform spawnPoint1;
    public Transform spawnPoint2;
	/// <summary>
	/// Flipped on each alternating shot, and starts false.
	/// </summary>
	private bool bIsSpawnFromPoint1;

    public float forcePerSecond = 20f;
    public float frequency = 10f;	// 子彈產生頻率
    /// <summary>
    /// Maximum random pitch and yaw offset, in degrees, applied to each shot.
    /// </summary>
    public float coneAngle = 1.5f;
	
	public bool bIsSend;
	
    public float maxDistance = 40f;
	
	
    /// <summary>
    /// Update fires only when Time.time exceeds this and then sets it to Time.time, so at most one
    /// shot is fired per frame.
    /// </summary>
    private float lastFireTime = -1f;

    public bool firing;
	/// <summary>
	/// Set by OnOutOfBullet and cleared by OnGainBullet; while it is set, Update fires nothing.
	/// </summary>
	private bool bIsNoBullet;

    public float fDamagePerShot = 20f;
	
	public float fDamagePercent = 1;
	
	/// <summary>
	/// Fill ratio of the ammo pool; for example, 25 of 100 gives 0.25.
	/// </summary>
	public float Percent
	{
		get {
			return m_fBullet / m_fMaxBulletAmount;
		}
	}

	
	
	// 子彈數量相關
	public float m_fMaxBulletAddRate = 20;
	public float m_fMaxBulletAmount = 100;
	public float m_fBullet = 1;
	/// <summary>
	/// Refill input: Update adds (1 - (1 - m_fWheel)^2) * frequency ammo per second, so 0 adds
	/// nothing and 1 adds the full frequency.
	/// </summary>
	public float m_fWheel;
	
	
	/// <summary>
	/// Sets the cap and fills the pool to it at once.
	/// </summary>
	public void SetMaxBullet( int iValue )
	{
		m_fMaxBulletAmount = m_fBullet = iValue;
	}
	
    void Awake()
    {
		if ( null != muzzleFlash1 )
		{
        	muzzleFlash1.SetActive(false);
		}
		if ( null != muzzleFlash2 )
		{
        	muzzleFlash2.SetActive(false);
		}
		if ( null != muzzleFlashParticle1 )
		{
			muzzleFlashParticleSys1 = muzzleFlashParticle1.particleSystem;
			if ( null != muzzleFlashParticleSys1 )
			{
				muzzleFlashDisableTimer1 = muzzleFlashParticle1.AddComponent<DeactiveAfterSeconds>();
			}
		}
		if ( null != muzzleFlashParticle2 )
		{
			muzzleFlashParticleSys2 = muzzleFlashParticle2.particleSystem;
			if ( null != muzzleFlashParticleSys2 )
			{
				muzzleFlashDisableTimer2 = muzzleFlashParticle2.AddComponent<DeactiveAfterSeconds>();
			}
		}
		// Missing spawn points fall back to this object's transform, so the shot routines and
		// FireSPBullet always have a point to read.
		if ( null == spawnPoint1 )
		{
			spawnPoint1 = transform;
		}
		if ( null == spawnPoint2 )
		{
			spawnPoint2 = transform;
		}
		
		if ( m_bIsSwitching )
		{
			m_updateMuzzleFlash = SwitchingFiring;	
		}
		else
		{
			m_updateMuzzleFlash = OneSideFiring;
		}
	}
	
    void Update()
    {
        // A shot needs at least one whole unit of ammo, so a fractional refill below 1 cannot
        // fire.
        if (!bIsNoBullet && firing && m_fBullet >= 1 && Time.time > lastFireTime)
        {
            if (audio)
			{
                this.audio.Play();
            }
			
			--m_fBullet;
			
			m_updateMuzzleFlash();
			
            lastFireTime = Time.time;
        }
		// Example with frequency 10 and m_fWheel 0.5: the open value is 0.5 and the factor is 1 -
		// 0.25 = 0.75, so ammo grows by 7.5 per second up to m_fMaxBulletAmount.
		float fOpenWheelPercent = 1 - m_fWheel;
		
		m_fBullet += ( 1 - fOpenWheelPercent * fOpenWheelPercent ) * frequency * Time.deltaTime;
		if ( m_fBullet > m_fMaxBulletAmount )
		{
			m_fBullet = m_fMaxBulletAmount;
		}
		
    }

	private void SwitchingFiring()
	{
		// Random spread: pitch and yaw each fall in [-coneAngle, coneAngle] and are applied after
		// the spawn point's rotation.
		var quaterion = Quaternion.Euler(UnityEngine.Random.Range(-coneAngle, coneAngle),UnityEngine.Random.Range(-coneAngle, coneAngle),0);
		GameObject instantiatedProjectile = null;
		
		// The first call, with the flag false, takes the else branch and uses flash 2 and
		// spawnPoint1; the next call uses flash 1 and spawnPoint2.
		if ( bIsSpawnFromPoint1 )
		{
            // spawn muzzle flash
			if ( null != muzzleFlashParticleSys1 )
			{
				muzzleFlashParticleSys1.Emit(1);
			}
			else if ( null != muzzleFlashDisableTimer1 )
			{
				muzzleFlashDisableTimer1.Init( m_fMuzzleFlashInterval );
			}
			bIsSpawnFromPoint1 = false;
			if ( null != bulletPrefab )
			{
				instantiatedProjectile = Spawner.Spawn( bulletPrefab, spawnPoint2.position, spawnPoint2.rotation * quaterion );
			}
		}
		else
		{
            // spawn muzzle flash
			if ( null != muzzleFlashParticleSys2 )
			{
				muzzleFlashParticleSys2.Emit(1);
			}
			else if ( null != muzzleFlashDisableTimer2 )
			{
				muzzleFlashDisableTimer2.Init( m_fMuzzleFlashInterval );
			}
			bIsSpawnFromPoint1 = true;
			if ( null != bulletPrefab )
			{
				instantiatedProjectile = Spawner.Spawn( bulletPrefab, spawnPoint1.position, spawnPoint1.rotation * quaterion );
			}
		}
		
		// Skipped when bulletPrefab is null. The range is maxDistance minus the bullet's length,
		// for example 40 - 2 = 38 with default values.
		if ( null != instantiatedProjectile )
		{
			var bullet = instantiatedProjectile.GetComponent<Bullet>();
			bullet.fDamage = fDamagePerShot * fDamagePercent;
			bullet.dist = maxDistance - bullet.length;
			bullet.m_autoFire = this;
		}
	}
	
	/// <summary>
	/// Every shot uses muzzle flash particle 1 and spawnPoint2.
	/// </summary>
	private void OneSideFiring()
	{
		var quaterion = Quaternion.Euler(UnityEngine.Random.Range(-coneAngle, coneAngle),UnityEngine.Random.Range(-coneAngle, coneAngle),0);
			
		if ( null != muzzleFlashParticleSys1 )
		{
			muzzleFlashParticleSys1.Emit(1);
		}
		else if ( null != muzzleFlashDisableTimer1 )
		{
			muzzleFlashDisableTimer1.Init( m_fMuzzleFlashInterval );
		}
		
		if ( null != bulletPrefab )
		{
			var instantiatedProjectile = Spawner.Spawn( bulletPrefab, spawnPoint2.position, spawnPoint2.rotation * quaterion );
			var bullet = instantiatedProjectile.GetComponent<Bullet>();
			bullet.fDamage = fDamagePerShot * fDamagePercent;
			bullet.dist = maxDistance - bullet.length;
			bullet.m_autoFire = this;			
		}
	}
	
	/// <summary>
	/// Fires the game controller's special bomb from spawnPoint1 with a fixed range of 15 and the
	/// given damage. The damage is not scaled by fDamagePercent, and no ammo is spent.
	/// </summary>
	public void FireSPBullet( float fValue )
	{
		var quaterion = Quaternion.Euler(UnityEngine.Random.Range(-coneAngle, coneAngle),UnityEngine.Random.Range(-coneAngle, coneAngle),0);
			
		var instantiatedProjectile = Spawner.Spawn( Main.g_gameController.m_goSPBomb, spawnPoint1.position, spawnPoint1.rotation * quaterion );
		var bullet = instantiatedProjectile.GetComponent<Bullet>();
		bullet.dist = m_cfSPMaxDistance;
		bullet.fDamage = fValue;
		bullet.m_autoFire = this;
	}
		
	/// <summary>
	/// Fires the slow bomb with the given slow percent and zero damage; the slowing happens in its
	/// explosion.
	/// </summary>
	public void FireSlowBullet( float fValue )
	{
		var quaterion = Quaternion.Euler(UnityEngine.Random.Range(-coneAngle, coneAngle),UnityEngine.Random.Range(-coneAngle, coneAngle),0);
			
		var instantiatedProjectile = Spawner.Spawn( Main.g_gameController.m_goSlowBomb, spawnPoint1.position, spawnPoint1.rotation * quaterion );
		var bullet = instantiatedProjectile.GetComponent<SlowMissleBullet>();
		bullet.fSlowPercent = fValue;
		bullet.dist = m_cfSPMaxDistance;
		bullet.fDamage = 0;
		bullet.m_autoFire = this;
	}

    /// <summary>
    /// Pushes awake rigidbodies along this object's forward with an impulse of forcePerSecond /
    /// frequency, which is 20 / 10 = 2 by default. It then passes the damage and the reverse of
    /// spawnPoint1's forward to any Health on the collider.
    /// </summary>
    public void OnBulletHit(Collider coll, float fDamage)
    {
		if ( coll.rigidbody && !coll.rigidbody.IsSleeping() )
		{
	        var fwd = transform.forward;
			
			var ratio = forcePerSecond / frequency;
	        coll.rigidbody.AddForce(fwd * ratio, ForceMode.Impulse);
		}
        // Notify Mob of damage
        var health = coll.GetComponent<Health>();
        if (health)
            health.OnDamage(bIsSend, fDamage, -spawnPoint1.forward);
    }
	
	/// <summary>
	/// Flash objects are hidden only if firing was on; OnGainBullet shows them again.
	/// </summary>
	public void OnOutOfBullet()
	{
		bIsNoBullet = true;
		if ( firing )
		{
			if ( null != muzzleFlash1 )
			{
				muzzleFlash1.SetActive(false);
			}
			
			if ( null != muzzleFlash2 )
			{
				muzzleFlash2.SetActive(false);
			}
		}
	}
	
	public void OnGainBullet()
	{
		bIsNoBullet = false;
		if ( firing )
		{
			if ( null != muzzleFlash1 )
			{
				muzzleFlash1.SetActive(true);
			}
			
			if ( null != muzzleFlash2 )
			{
				muzzleFlash2.SetActive(true);
			}
		}
	}
		
	/// <summary>
	/// Flash objects appear only if ammo is not flagged empty; shots still wait for Update's
	/// checks.
	/// </summary>
	public void OnStartFire()
	{
		firing = true;
		if ( !bIsNoBullet )
		{
			if ( null != muzzleFlash1 )
			{
				muzzleFlash1.SetActive(true);
			}
			
			if ( null != muzzleFlash2 )
			{
				muzzleFlash2.SetActive(true);
			}
			
		}
	}
	
	public void OnStopFire()
	{
		firing = false;
		if ( null != muzzleFlash1 )
		{
			muzzleFlash1.SetActive(false);
		}
		
		if ( null != muzzleFlash2 )
		{
			muzzleFlash2.SetActive(false);
		}
	}
}
