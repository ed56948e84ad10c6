/*
 * Moves a set of pellet transforms forward together. The whole shot is removed when dist runs out
 * or when every pellet has reported a hit through OnShredHit, which damages the target through
 * AutoFire and hides that pellet.
 */
using UnityEngine;

public class ShotgunBullet : Bullet 
{
	public Transform[] trs;
	private int iHitCount;
    
	void OnEnable ()
	{
		iHitCount = 0;
		for ( int i = 0 ; i < trs.Length ; ++i )
		{
			trs[i].localPosition = Vector3.zero;
			trs[i].gameObject.SetActive( true );
		}
		
		foreach ( var backShred in trs )
		{
			backShred.localPosition = Vector3.zero;
			backShred.gameObject.SetActive( true );
		}
	}
	
	void Update () 
	{
		dist -= speed * Time.deltaTime;
	
		for ( int i = 0 ; i < trs.Length ; ++i )
		{
			trs[ i ].position += trs[ i ].forward * speed * Time.deltaTime;		
		}
		if ( dist < 0 )
		{
			Spawner.Destroy( gameObject );
		}
	}
	
	public void OnShredHit( GameObject go, Collider coll )
	{
		m_autoFire.OnBulletHit( coll, fDamage );
		go.SetActive( false );
		++iHitCount;
		if ( iHitCount == trs.Length )
		{
			Spawner.Destroy( gameObject );
		}
	}
}
