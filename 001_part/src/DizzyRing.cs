/*
 * Plays a timed wobbling ring effect. StartEffect parents the ring to the given transform, halves
 * the speed of every state in the supplied Animation and sets the end time. Update then rocks the
 * ring's rotation, scrolls its texture and fades its tint until time runs out, when the object
 * destroys itself. OnDisable puts the animation speed back to 1.
 */
using UnityEngine;

public class DizzyRing : MonoBehaviour {
	Material mat = null;
	Vector2 offset = Vector2.zero;
	Transform m_trans = null;
	float m_fTime = 9999;
	float fTimeRemain;
	float fOriEulerX, fOriEulerZ;
	Vector3 euler;
	Color color;
	Animation anime = null;

	public void StartEffect( float fLifeTime, Transform parent, Animation anim ){
		anime = anim;
		if( null != anime ) {
			foreach( AnimationState each in anime ) {
				each.speed = .5f;
			}
		}
		m_fTime = Time.time + fLifeTime;
		mat = renderer.material;
		offset = Vector2.zero;
		m_trans = transform;
		m_trans.parent = parent;
		m_trans.localPosition = Vector3.zero;
		m_trans.localScale = Vector3.one;
		euler = m_trans.eulerAngles;
		fOriEulerX = euler.x;
		fOriEulerZ = euler.z;
		color = Color.white;
	}
	void OnDisable(){
		mat = null;
		m_trans = null;
		if( null != anime ) {
			foreach( AnimationState each in anime ) {
				each.speed = 1f;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Until StartEffect runs, m_trans is null, so the effect stays idle.
		if( null == m_trans ) {
			return;		
		}
		fTimeRemain = m_fTime - Time.time;
		if (fTimeRemain <= 0) {
			Destroy(gameObject);
		}else {
			// PingPong minus half its length swings between -0.1 and 0.1, so x rocks by ±2 degrees
			// and z by ±12.5 degrees.
			euler.x = fOriEulerX + ( Mathf.PingPong(Time.time, 0.2f) - 0.1f ) * 20;
			euler.z = fOriEulerZ + ( Mathf.PingPong(Time.time, 0.5f) - 0.25f ) * 50;
			m_trans.eulerAngles = euler;
			
			offset.x = Mathf.Repeat(Time.time, 1);
			mat.mainTextureOffset = offset;
			
			// Alpha holds at 0.6, then falls linearly to 0 over the last 0.6 seconds.
			color.a = Mathf.Clamp(fTimeRemain, 0, 0.6f);
			mat.SetColor("_TintColor", color);
		}
	}

}
