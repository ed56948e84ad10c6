/*
 * Flies the item to a ground point ahead of the source, destroys the item on arrival and this
 * GameObject ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class ItemEffectEmpty : ItemEffectFly
{
	private float fDestroyTime = -1;
	
	public override IEnumerator setData(Transform from, GameObject go, float fTime = -1)
	{
		if(null != from)
		{
			// Placed 50 units ahead of the source, then snapped to the ground by a 200-unit
			// downward ray cast from 100 units above on the ground layer.
			transform.position = from.position + from.forward * 50 ;
	        RaycastHit hit;
	        int layerMask = 1 << Main.g_iGroundLayer;
			if (Physics.Raycast(transform.position + new Vector3(0, 100, 0), -Vector3.up, out hit, 200, layerMask))
			{
				transform.position = hit.point;
	        }
		}
		return base.setData(from, go, fTime);
	}
	
	public void Update()
	{
		if (fDestroyTime > 0)
		{
			if (Time.time > fDestroyTime)
			{
				Destroy(this);
				enabled = false;
			}
		}
		else
		{
			dir = trans.position + Vector3.up - itemTrans.position;
			fSpeed = Mathf.Max(25, dir.magnitude / m_cfToTargetTime);
			itemTrans.forward = dir;
			if(dir.magnitude < 0.5f)
			{
				// After arrival Update only waits; at the deadline the component is destroyed and
				// OnDestroy removes the GameObject.
				fDestroyTime = Time.time + 10f;

				if(itemTrans)
					Destroy(itemTrans.gameObject);
			}
			itemTrans.position = Vector3.Lerp(itemTrans.position, itemTrans.position + dir.normalized * fSpeed, Time.deltaTime);
		}
	}
	
	void OnDestroy()
	{
		if(gameObject)
			Destroy(gameObject);
	}
}
