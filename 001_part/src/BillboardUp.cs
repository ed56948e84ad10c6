/*
 * Turns toward the main camera each frame, aiming at the camera's position moved to this object's
 * height so it stays level.
 */
using UnityEngine;

public class BillboardUp : MonoBehaviour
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
			Vector3 pos = new Vector3(Camera.main.transform.position.x, trans.position.y, Camera.main.transform.position.z);
			trans.LookAt(pos, up);
		}
	}
}
