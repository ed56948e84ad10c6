/*
 * Sphere version of the ping trigger. Set stores the collider's radius as the full size, moves the
 * object to layer 11, and keeps the callback and interval. Each enable clears the particles and
 * shrinks the radius to zero.
 */
using UnityEngine;

[RequireComponent (typeof(SphereCollider))]

public class GooHitExplore : MonoBehaviour {
	private ParticleSystem m_part = null;
	private float m_fMaxSize;
	public SphereCollider m_collider = null;
	private OnHit m_onHit = null;
	private float m_fNextPingTime;
	private float m_fNextPingInterval = 1.0f;
	public delegate void OnHit();

	public void Set( OnHit hit, float fPing, float fRange ){
		gameObject.layer = 11;
		if( null != particleSystem ) {
			m_part = particleSystem;
		}
		m_collider = this.collider as SphereCollider;
		m_onHit = hit;
		m_fNextPingInterval = fPing;
		m_fMaxSize = m_collider.radius;
	}
	void OnEnable(){
		if( null != m_part ) {
			m_part.Clear();
		}
		m_fNextPingTime = 0;
		if (null != m_collider) {
			m_collider.radius = 0;		
		}
	}
	void Update () {
		// This closes a share of the remaining gap each frame. At 60 frames per second, t ≈ 0.17,
		// so about 17% of what is left.
		m_collider.radius = Mathf.Lerp( m_collider.radius, m_fMaxSize, Time.deltaTime * 10.0f );
	}
	void OnTriggerStay( Collider hit ){
		// A callback fires at most once per m_fNextPingInterval seconds, however many colliders
		// stay inside.
		if( m_fNextPingTime < Time.time ) {
			m_fNextPingTime = Time.time + m_fNextPingInterval;
			if( m_onHit != null ) {
				m_onHit();
			}
		}
	}
}
