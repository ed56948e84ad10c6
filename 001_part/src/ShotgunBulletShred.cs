/*
 * Forwards this pellet's trigger contacts to its parent ShotgunBullet.
 */
using UnityEngine;

public class ShotgunBulletShred : MonoBehaviour 
{
	public ShotgunBullet m_bullet;
	
	void OnTriggerEnter( Collider coll )
	{
		m_bullet.OnShredHit( gameObject, coll );
	}
}
