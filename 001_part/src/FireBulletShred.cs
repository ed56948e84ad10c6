/*
 * Moves a flame particle at fSpeed along the direction it faced when enabled, measured in its
 * parent's space so it follows the parent. It removes itself after fLifeTime, clearing its
 * particles first.
 */
using UnityEngine;

public class FireBulletShred : MonoBehaviour
{
	public float fSpeed;
	public float fLifeTime;
	private Transform m_trans;
	private Vector3 vForward;
	private float spawnTime;
	private ParticleSystem part;

	void Awake ()
	{
		part = GetComponentInChildren<ParticleSystem>();
	}
	
	void OnEnable ()
	{
		m_trans = transform;
		spawnTime = Time.time;
		if ( null != m_trans.parent )
		{
			vForward = m_trans.parent.InverseTransformDirection( m_trans.forward );
		}
	}
	
	void OnDisable()
	{
		m_trans = null;
	}
	
	void Update ()
	{
		if ( Time.time > spawnTime + fLifeTime )
		{
			if ( null != part )
			{
				part.Clear();
			}
			Spawner.Destroy( gameObject );
		}
		else if ( null != m_trans )
		{
			m_trans.localPosition += vForward * fSpeed * Time.deltaTime;
		}
	}
}
