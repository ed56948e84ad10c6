/*
 * Moves an enemy projectile along its forward direction at speed plus an inherited velocity, but
 * only while a target is assigned. A trigger contact with the player layer calls m_attackSucc, and
 * the bullet then shows its destroy effect and removes itself. It does the same on other contacts
 * unless m_bIsDestroyAtHit is false, and it also removes itself once dist runs out.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class MobSimpleBullet : Bullet 
{
	public delegate void AttackSucc( Collider coll );
	
	public Transform target;
	private Transform tr;
	public AttackSucc m_attackSucc;
	public Vector3 m_vInheritedVelocity;
	public GameObject m_destroyEffectPrefab;
	public bool m_bIsDestroyAtHit = true;
	private GameObject m_goDestroyEffect;
	
	void Awake()
	{
		if ( null != m_destroyEffectPrefab )
		{
			m_goDestroyEffect = Instantiate( m_destroyEffectPrefab ) as GameObject;
		}
	}
	
	void OnEnable ()
	{
		tr = transform;
		if ( null != m_goDestroyEffect )
		{
			m_goDestroyEffect.SetActive( false );
		}
	}
	
	void Update () 
	{
		if ( null == tr || null == target )
		{
			return ;
		}
		tr.position += ( tr.forward * speed + m_vInheritedVelocity ) * Time.deltaTime;
		// Only the bullet's own speed counts against dist; the inherited velocity does not.
		dist -= speed * Time.deltaTime;
		if ( dist < 0 )
		{
			Spawner.Destroy( gameObject );
		}
	}
	
	void OnTriggerEnter( Collider coll )
	{
		var go = coll.gameObject;
		if ( Main.g_iPlayerLayer == go.layer )
		{
			if ( m_attackSucc != null )
			{
				m_attackSucc( coll );
			}
		}
		else if ( !m_bIsDestroyAtHit )
		{
			return ;
		}
		if ( null != m_goDestroyEffect )
		{
			m_goDestroyEffect.transform.position = transform.position;
			m_goDestroyEffect.SetActive( true );
		}
		Spawner.Destroy( gameObject );
	}
}
