/*
 * Shared projectile data: speed, remaining range, length, damage and the firing AutoFire.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
    public float speed = 10f;
    public float dist = 10000f;
	public float length = 2;
	public float fDamage;
	
	public AutoFire m_autoFire;
}
