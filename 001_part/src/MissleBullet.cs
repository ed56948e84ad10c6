/*
 * Flies straight along its forward direction and explodes when its range runs out, when its path
 * since the last frame crosses the ground layer, or on any trigger contact. The blast hands each
 * mob-layer or eat-layer collider within fExplodeRadius to the owning AutoFire and places a damage
 * effect created once in Awake. Subclasses override ExplosionDamage to change what the blast does.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class MissleBullet : Bullet 
{
	private Vector3 vOri;
	public GameObject damagePrefab;
	protected GameObject damageEffect;
	private Transform tr;
	public float fExplodeRadius = 5;
	private int iGroundMask = (1<<Main.g_iGroundLayer);
	protected int iMobEatMask = (1<<Main.g_iMobLayer) | (1<<Main.g_iEatLayer);
	
	void Awake()
	{
		if ( damagePrefab )
		{
			damageEffect = Instantiate( damagePrefab, Vector3.zero, Quaternion.identity ) as GameObject;
		}
	}

	void OnEnable ()
	{
		tr = transform;
	}
	
	void Update () 
	{
		vOri = tr.position;
		
		tr.position += tr.forward * speed * Time.deltaTime;
		// dist counts down the remaining range; Update returns right after exploding, so the
		// ground check does not run after the blast.
		dist -= speed * Time.deltaTime;
		if ( dist < 0 )
		{
			ExplosionDamage( tr.position, fExplodeRadius );
			Spawner.Destroy( gameObject );
			return;
		}
		
		if (Physics.Linecast(vOri, tr.position, iGroundMask))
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
	
	protected virtual void ExplosionDamage( Vector3 center, float radius )
	{
		Debug.DrawLine( center - Vector3.right * radius,  center + Vector3.right * radius );
		Debug.DrawLine( center - Vector3.forward * radius,  center + Vector3.forward * radius );
		var cols = Physics.OverlapSphere( center, radius, iMobEatMask );
		
        for ( int i = 0 ; i < cols.Length ; ++i )
        {
			Debug.Log( cols[ i ] );
			m_autoFire.OnBulletHit( cols[i], fDamage );
        }
		if ( null != damageEffect )
		{
			damageEffect.transform.position = center;
			damageEffect.SetActive( true );
		}
	}
}
