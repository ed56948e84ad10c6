/*
 * Flies straight along its forward direction until dist runs out; on its first trigger contact it
 * reports the hit to its AutoFire and removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SimpleBullet : Bullet 
{
	private Transform tr;
	
	void OnEnable ()
	{
		tr = transform;
	}
	
	void Update () 
	{
		tr.position += tr.forward * speed * Time.deltaTime;
		dist -= speed * Time.deltaTime;
		if ( dist < 0 )
		{
			Spawner.Destroy( gameObject );
		}
	}
	
	void OnTriggerEnter( Collider coll )
	{
		m_autoFire.OnBulletHit( coll, fDamage );
		Spawner.Destroy( gameObject );
	}
}
