/*
 * Homes an item toward one unit above this object and, within half a unit, destroys this
 * component, whose OnDestroy then destroys the item. setData places the item at the source and
 * enables Update either at once or after a delay, with the item hidden until then.
 */
using UnityEngine;
using System.Collections;

public class ItemEffectFly : MonoBehaviour
{
	/// <summary>
	/// Speed covers the remaining distance in this time, floored at 25: 10 units gives 50, 2 units
	/// gives 25.
	/// </summary>
	public const float m_cfToTargetTime = 0.2f;
	
	public Transform fromTrans = null;
	public Transform trans = null;
	public Vector3 dir;
	public float fSpeed = 10;
	public Transform itemTrans;
	
	public void Awake()
	{
		// Stays disabled so Update never runs before setData has set itemTrans and trans.
		enabled = false;
	}
	
	/// <summary>
	/// With no yield this runs at call time and returns null; from is dereferenced, so it must not
	/// be null.
	/// </summary>
	public virtual IEnumerator setData(Transform from, GameObject go, float fTime = -1)
	{
		if(null != go)
		{
			itemTrans = go.transform;
		}
		else
		{
			Destroy(this);
			return null;
		}
		
		if(null == transform)
		{
			Destroy(this);
			return null;
		}
		
		trans = transform;
		fromTrans = from;
		
		itemTrans.position = fromTrans.position + Vector3.up;
		
		if(fTime > 0)
		{
			itemTrans.renderer.enabled = false;
			StartCoroutine(wait(fTime));
		}
		else
		{
			dir = itemTrans.position - trans.position;
			itemTrans.forward = dir;
			fSpeed = Mathf.Max(25, dir.magnitude / m_cfToTargetTime);
			enabled = true;
		}
		
		return null;
	}
	
	public  IEnumerator wait(float fTime)
	{
		
		yield return new WaitForSeconds(fTime);
		enabled = true;
		itemTrans.position = fromTrans.position + Vector3.up;
		dir = itemTrans.position - trans.position;
		itemTrans.forward = dir;
		fSpeed = Mathf.Max(25, dir.magnitude / m_cfToTargetTime);
		itemTrans.renderer.enabled = true;
	}
	
	public void Update()
	{
		dir = trans.position + Vector3.up - itemTrans.position;
		fSpeed = Mathf.Max(25, dir.magnitude / m_cfToTargetTime);
		itemTrans.forward = dir;
		if(dir.magnitude < 0.5f)
		{
			Destroy(this);
		}
		itemTrans.position = Vector3.Lerp(itemTrans.position, itemTrans.position + dir.normalized * fSpeed, Time.deltaTime);
	}
	
	void OnDestroy()
	{
		if(itemTrans)
			Destroy(itemTrans.gameObject);
	}
}
