/*
 * Holds one movement record: a bIsAcc flag, a time, a position and a direction, with no behaviour.
 */
using UnityEngine;

public class CharMove
{
	public bool bIsAcc				= false;
	public float fTime				= 0.0f;
	public Vector3 posi;
	public Vector3 dir;
}
