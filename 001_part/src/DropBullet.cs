/*
 * Moves a lobbed projectile along its forward direction plus a vertical speed that gravity lowers
 * each frame. It explodes when its range runs out, when its path since the last frame crosses the
 * ground layer, or on any trigger contact. The blast reports every collider within fExplodeRadius
 * to the owning AutoFire and moves an effect object, spawned in Awake, to the blast point.
 */
using UnityEngine;

public class DropBullet : Bullet
{
	private Vector3 vOri;
	public GameObject damagePrefab;
	private GameObject damageEffect;
	private Transform tr;
	public float fExplodeRadius = 5;
	
	public float fGravity = 9.8f;	// 重力
	public float upSpeed = 100;
	public float currentUpSpeed = 100;		// 往上的速度
	
	void Awake()
	{
		if ( damagePrefab )
		{
			damageEffect = Spawner.Spawn( damagePrefab, Vector3.zero, Quaternion.identity );
		}
	}

	void OnEnable ()
	{
		// Restores the upward speed on each enable, since Update drains it.
		currentUpSpeed = upSpeed;
		tr = transform;
	}
	
	private int iLayer = (1<<Main.g_iGroundLayer);
	
	void Update () 
	{
		vOri = tr.position;
		
		tr.position += ( tr.forward * speed + Vector3.up * currentUpSpeed ) * Time.deltaTime;
		dist -= speed * Time.deltaTime;
		if ( dist < 0 )
		{
			ExplosionDamage( tr.position, fExplodeRadius );
			Spawner.Destroy( gameObject );
			return;
		}
		
		currentUpSpeed -= fGravity * Time.deltaTime;
		
		if (Physics.Linecast(vOri, tr.position, iLayer))
		{
			ExplosionDamage( tr.position, fExplodeRadius );
			Spawner.Destroy( gameObject );
		}
	}
	
	void OnTriggerEnter( Collider coll )
	{
		ExplosionDamage( tr.position, fExplodeRadius );
		Spawner.Destroy( gameObject );
	}
	
	private void ExplosionDamage( Vector3 center, float radius )
	{
		Debug.DrawLine( center - Vector3.right * radius,  center + Vector3.right * radius );
		Debug.DrawLine( center - Vector3.forward * radius,  center + Vector3.forward * radius );
		// No layer mask is used here, so every collider in the sphere is passed to OnBulletHit.
		var cols = Physics.OverlapSphere( center, radius );
		
        for ( int i = 0 ; i < cols.Length ; ++i )
        {
			m_autoFire.OnBulletHit( cols[i], fDamage );
        }
		if ( null != damageEffect )
		{
			damageEffect.transform.position = center;
			damageEffect.SetActive( true );
		}
	}
}
