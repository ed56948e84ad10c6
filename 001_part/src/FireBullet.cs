/*
 * Acts as a short-lived flame cone placed under the firing AutoFire. Each frame its box trigger
 * grows toward the length held in dist, and frequency times per second it spawns a FireBulletShred
 * whose speed carries it that distance within its lifetime. Hits are rate-limited per collider
 * name, so a target inside the trigger is hit at most once every fNextPingTime seconds. The object
 * removes itself lifeTime seconds after it is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class FireBullet : Bullet
{
	private float spawnTime;
	public float lifeTime = 0.5f;
	public float fNextPingTime = 0.1f;
	private Transform tr;
	private BoxCollider m_boxCollider;
	private Vector3 m_vOriColliderSize;
	/// <summary>
	/// Keyed by collider name, so separate objects with the same name share one cooldown.
	/// </summary>
	private Dictionary<string, float> m_dicNextHitTime = new Dictionary<string, float>();
	public float frequency = 10;
	private float m_fNextEmitTime;
	
	public GameObject goFirePrefab;
	
	
	void Awake()
	{
		m_boxCollider = collider as BoxCollider;
		m_vOriColliderSize = m_boxCollider.bounds.size;
		tr = transform;
	}
	
	void OnEnable()
	{
		spawnTime = Time.time;
		m_dicNextHitTime.Clear();
		if ( null != m_autoFire)
		{
			tr.parent = m_autoFire.transform;
		}
		// The trigger starts with zero size on each enable and grows in Update.
		m_boxCollider.size = Vector3.zero;
		m_boxCollider.center = Vector3.zero;
	}
	
	void Update()
	{
		if ( Time.time > m_fNextEmitTime )
		{
			m_vOriColliderSize.z = dist;
			if ( null != m_autoFire)
			{
				tr.parent = m_autoFire.transform;
			}
			var go = Spawner.Spawn( goFirePrefab, tr.position, tr.rotation ) ;
			go.transform.parent = tr.parent.parent.parent.parent.parent;
			m_fNextEmitTime = Time.time + 1 / frequency;
			
			var shred = go.GetComponent<FireBulletShred>();
			if ( null != shred )
			{
				// Example: dist 10 with a shred lifetime of 0.5 gives a speed of 20, so the shred
				// reaches the cone's end as it expires.
				shred.fSpeed = dist / shred.fLifeTime;
			}
		}
		// Each frame closes about 9 * deltaTime of the gap to the target size. Setting the center
		// to half the size makes the box span from the local origin outward instead of centering
		// on it.
		m_boxCollider.size = Vector3.Lerp( m_boxCollider.size, m_vOriColliderSize, Time.deltaTime * 9 );
		m_boxCollider.center = m_boxCollider.size * 0.5f;
		if ( Time.time > spawnTime + lifeTime )
		{
			Spawner.Destroy( gameObject );
		}
	}
	
	void OnTriggerEnter( Collider coll )
	{
		if ( m_dicNextHitTime.ContainsKey( coll.name ) )
		{
			var fTime = m_dicNextHitTime[ coll.name];
			if ( fTime <= Time.time )
			{
				m_dicNextHitTime[ coll.name] = Time.time + fNextPingTime;
				m_autoFire.OnBulletHit( coll, fDamage );
				
			}	
		}
		else
		{
			m_dicNextHitTime.Add( coll.name, Time.time + fNextPingTime );
			m_autoFire.OnBulletHit( coll, fDamage );
		}
	}
	
	void OnTriggerStay( Collider coll )
	{
		if ( m_dicNextHitTime.ContainsKey( coll.name ) )
		{
			var fTime = m_dicNextHitTime[ coll.name];
			if ( fTime <= Time.time )
			{
				m_dicNextHitTime[ coll.name] = Time.time + fNextPingTime;
				m_autoFire.OnBulletHit( coll, fDamage );	
			}	
		}
		else
		{
			m_dicNextHitTime.Add( coll.name, Time.time + fNextPingTime );
			m_autoFire.OnBulletHit( coll, fDamage );
		}
	}
}
