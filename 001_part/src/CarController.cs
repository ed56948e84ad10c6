/*
 * Swaps a vehicle's four damage-stage child models to follow the player's HP fraction, yaws the
 * object from an input value, starts and stops AutoFire on button changes, and can blink the
 * active model's colour. Awake finds the stage children and disables the component. SetPlayer
 * re-enables it, but only when the children were found, so Update has a player and thresholds.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
	public AutoFire m_autoFire;
	/// <summary>
	/// Index order matches m_gos and m_fValues: stage i shows while the HP fraction is at or below
	/// m_fValues[i].
	/// </summary>
	public enum eCarState
	{
		_100 = 0,
		_75 = 1,
		_50 = 2,
		_25 = 3,
		NUM = 4,
	}
	GameObject[] m_gos;
	float[] m_fValues;
	Player m_player;
	eCarState m_eState;
	
	Material matCar;
	Color color;
	
	bool m_bIsFiring;
	bool m_bIsFlick;
	bool m_bIsLoaded;
	
	Transform m_transGun;
	Vector3 m_vGunLocalEuler;
	float m_fGunTurnAngle = 50.0f;
	
	void Awake()
	{
		m_gos = new GameObject[(int)eCarState.NUM];
		// The gun transform is the object's own transform, so SetRotate turns the whole object.
		m_transGun = transform;
		m_vGunLocalEuler = m_transGun.localEulerAngles;
		
			// Only the "100%" child decides the loaded flag; the other three are looked up without
			// checks.
			if (null != transform.Find("100%"))
			{
				m_gos[0] = (transform.Find("100%")).gameObject;
				m_gos[1] = (transform.Find("75%")).gameObject;
				m_gos[2] = (transform.Find("50%")).gameObject;
				m_gos[3] = (transform.Find("25%")).gameObject;
				
				m_fValues = new float[(int)eCarState.NUM];
				m_fValues[0] = 1.0f; m_fValues[1] = 0.75f; m_fValues[2] = 0.5f; m_fValues[3] = 0.25f;
				SetState(eCarState._100);
				m_bIsLoaded = true;
			}
			else
			{
				m_bIsLoaded = false;
			}
		enabled = false;
	}
	
	void SetState(eCarState eState)
	{
		int ieState = (int)eState;
		// Exactly one stage child stays active, and its material instance and colour are cached
		// for the flicker and restore.
		for (int i = 0; i < m_gos.Length; i++)
		{
			m_gos[i].SetActive( (i == ieState));
		}
		matCar = m_gos[ieState].renderer.material;
		color = matCar.color;
		m_eState = eState;
	}
	
	public void SetPlayer(Player player)
	{
		m_player = player;
		if( m_bIsLoaded == true)
		{
			enabled = true;
		}
	}
	
	public void SetRotate(float fValue)
	{
		if( null != m_transGun)
		{
			// fValue scales the 50-degree limit: 1 gives 50 and -0.5 gives -25 degrees of yaw.
			m_vGunLocalEuler.y = fValue * m_fGunTurnAngle;
			m_transGun.localEulerAngles = m_vGunLocalEuler;
		}
	}
	
	public void SetButton( bool bIsClick)
	{
		// Acts only when the pressed state changes, so repeated calls with the same value neither
		// restart nor re-stop firing.
		if( true == bIsClick)
		{
			if( m_bIsFiring == false)
			{
				m_bIsFiring = true;
				m_autoFire.OnStartFire();
			}
		}
		else
		{
			if( m_bIsFiring == true)
			{
				m_bIsFiring = false;
				m_autoFire.OnStopFire();
			}
		}
	}
	
	public Material Mat
	{
		get { return matCar; }
	}
	
	public bool IsFlick
	{
		set
		{
			m_bIsFlick = value;
			if( null != matCar && false == m_bIsFlick)
			{
				matCar.color = color;
			}
		}
	}
   	
	void Update()
   	{
		eCarState eState = GetCarState(m_player.HPPercent);
		if (eState != m_eState)
		{
			SetState(eState);
		}
		
		
		if( m_bIsFlick)
		{
			// The factor sweeps 0 to 1 and back every half second; at t=0.1 it is 0.4, so RGB is
			// 40% of the cached colour.
			float fAlpha = Mathf.PingPong( Time.time, 0.25f)*4.0f;
			Color c = color;
			c.r = color.r * fAlpha;
			c.g = color.g * fAlpha;
			c.b = color.b * fAlpha;
			matCar.color = c;
		}
   	}
	
	private eCarState GetCarState(float fPercent)
	{
		// Returns the smallest threshold the fraction does not exceed: 0.6 fails 0.25 and 0.5,
		// then matches 0.75 and gives _75; above 1 falls through to _100.
		for (int i = m_fValues.Length - 1; i >= 0; i--)
		{
			if (fPercent <= m_fValues[i])
			{
				return (eCarState)i;
			}
		}
		return eCarState._100;
	}
}
