/*
 * Grows a box trigger from zero towards full size after every enable. While anything stays inside,
 * it calls a callback at most once per ping interval. Set must run first: it caches the collider
 * and takes the full depth from the collider's size.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class GooHit : MonoBehaviour{
	private Vector3 m_vSize;
	private BoxCollider m_collider = null;
	private OnHit m_onHit = null;
	private float m_fNextPingTime;
	private Vector3 m_vMaxCenter = new Vector3(0.0f, 0.0f, 5.0f);
	private Vector3 m_vMaxSize = new Vector3(2, 2, 10);
	private float m_fNextPingInterval = 1.0f;
	public delegate void OnHit();

	public void Set( OnHit hit, float fPing ){
		m_collider = this.collider as BoxCollider;
		m_onHit = hit;
		m_fNextPingInterval = fPing;
		m_vMaxSize.z = m_collider.size.z;
	}
	void OnEnable(){
		m_fNextPingTime = 0;
		m_vSize = Vector3.zero;
	}
	// Update is called once per frame
	void Update () {
		m_vSize = Vector3.Lerp( m_vSize, m_vMaxSize, Time.deltaTime * 20.0f );
		// The centre is kept at half the depth, so the box reaches forward along z from the
		// object's origin.
		m_vMaxCenter.z = m_vSize.z * 0.5f;
		m_collider.center = m_vMaxCenter;
		m_collider.size = m_vSize;
	}
	void OnTriggerStay( Collider hit ){
		// A ping time of 0 after enable lets the first contact fire at once.
		if( m_fNextPingTime < Time.time ) {
			Debug.Log(hit.gameObject);
			m_fNextPingTime = Time.time + m_fNextPingInterval;
			if( m_onHit != null ) {
				m_onHit();
			}
		}
	}
}
