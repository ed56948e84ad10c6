/*
 * Moves an object along a list of points at a fixed speed, one straight segment at a time. setData
 * must be called to start it: it places the object at the first point, aims it at the second and
 * enables Update. Update steps toward the next point and, once close to and past it, snaps to that
 * point and turns toward the following one. After the last point the GameObject is deactivated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoveEffect : MonoBehaviour {
	private Transform trans = null;
	public List<Transform> colliderTrans = null;
	public List<Vector3> colliderPosis = null;

	public List<Vector3> m_vPosis = null;
	public float m_fSpeed = 0f;
	public Vector3 vDir = Vector3.zero;

	private int m_iNext = 0;

	public void Awake()
	{
		// Stays off until setData supplies a path.
		enabled = false;

		if (name.StartsWith("onroad"))
		{
			colliderTrans = new List<Transform>();
			colliderPosis = new List<Vector3>();
			Collider[] aCol = gameObject.GetComponentsInChildren<Collider>();

			for (int i=0; i<aCol.Length; i++)
			{
				aCol[i].gameObject.layer = Main.g_iMobLayer;
				aCol[i].isTrigger = true;

				colliderTrans.Add(aCol[i].transform);
				// Collider local positions are recorded so setData can put them back, with
				// rotation reset, each time a path is set.
				colliderPosis.Add(aCol[i].transform.localPosition);
			}
		}
	}

	public void setData(List<Vector3> posis, float speed)
	{
		// Fewer than two points cannot form a segment, so the component is destroyed; OnDestroy
		// then destroys the GameObject too.
		if (null == transform || null == posis || 2 > posis.Count)
		{
			Debug.LogError("!!!!");
			Destroy(this);
			return;
		}

		if (null != colliderTrans)
		{
			for (int i=0; i<colliderTrans.Count; i++)
			{
				colliderTrans[i].localPosition = colliderPosis[i];
				colliderTrans[i].localEulerAngles = Vector3.zero;
			}
		}

		if (speed <= 0.01f)
		{
			m_fSpeed = 0.01f;
		}
		else
		{
			m_fSpeed = speed;
		}

		m_vPosis = posis;
		m_iNext = 1;

		Vector3 vNext = this.m_vPosis[1];
		vDir = (vNext - this.m_vPosis[0]).normalized * m_fSpeed;

		trans = transform;
		trans.eulerAngles = Vector3.zero;
		trans.forward = vDir;
		trans.position = m_vPosis[0];
		enabled = true;
	}

	// Update is called once per frame
	public void Update () {
		// Both tests must hold: within 1 unit and with the point level or behind, so an object
		// near but still before the point keeps moving.
		if (Vector3.Distance(trans.position, m_vPosis[m_iNext]) < 1f 
			&& Vector3.Dot(vDir, m_vPosis[m_iNext] - trans.position) <= 0f)
		{
			++m_iNext;

			if (m_iNext >= m_vPosis.Count)
			{
				gameObject.SetActive(false);
				return;
			}

			Vector3 vStart = m_vPosis[m_iNext - 1];
			Vector3 vNext = m_vPosis[m_iNext];
			vDir = (vNext - vStart).normalized * m_fSpeed;
			trans = transform;
			
			trans.eulerAngles = Vector3.zero;
			trans.forward = vDir;

			trans.position = vStart;
		}
		else
		{
			trans.position = trans.position + vDir * Time.deltaTime;
		}
	}

	void OnDestroy()
	{
		Destroy(gameObject);
	}
}
