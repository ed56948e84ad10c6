/*
 * Turns this object to face the main camera every frame, using the up direction captured at Start.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	private Vector3 up;
	private Transform trans;
	
	void Start()
	{
		trans = transform;
		up = trans.up;
	}
	
	void Update()
	{
		if(null != trans && null != Camera.main)
		{
			trans.LookAt(Camera.main.transform, up);
			Debug.DrawRay(trans.position, trans.up);
		}
	}
}
