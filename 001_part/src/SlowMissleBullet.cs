/*
 * Replaces the missile blast so that each mob-layer or eat-layer collider with a FreeMovementMotor
 * gets a MotorSlowEffect, started with fSlowPercent for fEffectTime seconds. Such targets also get
 * a ring effect on their Head child when one exists. Every collider in the blast is then reported
 * to the owning AutoFire as a hit.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SlowMissleBullet : MissleBullet
{
	public GameObject m_goSlowEffect;
	public float fSlowPercent = 0.9f;
	public float fEffectTime = 3.0f;
	
	protected override void ExplosionDamage( Vector3 center, float radius )
	{
		Debug.DrawLine( center - Vector3.right * radius,  center + Vector3.right * radius );
		Debug.DrawLine( center - Vector3.forward * radius,  center + Vector3.forward * radius );
		var cols = Physics.OverlapSphere( center, radius, iMobEatMask );
		
        for ( int i = 0 ; i < cols.Length ; ++i )
        {
			Debug.Log( cols[ i ] );
			var goCur = cols[ i ].gameObject;
			var freeMovementMotor = goCur.GetComponent<FreeMovementMotor>();
			if ( freeMovementMotor )
			{
				var slowEffect = goCur.GetComponent<MotorSlowEffect>();
				// Reuses an existing component, so repeated blasts call StartEffect on the same
				// one instead of adding another.
				if ( null == slowEffect )
				{
					slowEffect = goCur.AddComponent<MotorSlowEffect>();
				}
				
				slowEffect.StartEffect( fSlowPercent, fEffectTime );
				
				var headPart = goCur.transform.Find( "Head" );
				var an = goCur.GetComponentInChildren<Animation>();
				if ( headPart )
				{
					var goDizzyRing = Instantiate( m_goSlowEffect ) as GameObject;
					var dr = goDizzyRing.GetComponent<DizzyRing>();
					if ( dr )
					{
						dr.StartEffect( fEffectTime, headPart, an );
					}
				}
			}
            m_autoFire.OnBulletHit( cols[ i ], fDamage );
        }
        
		if ( null != damageEffect )
		{
			damageEffect.transform.position = center;
			damageEffect.SetActive( true );
		}
	}
}
