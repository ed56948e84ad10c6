using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the main camera behind and above this object (the 3rd person controller), looking at it,
/// at the distance of the current mode, with a shake that fades out.
/// </summary>
public class ThirdPersonCamera : MonoBehaviour
{
	public enum eMode
	{
		NEAR,
		FAR,
		MIDDLE,
	}

	// Distance behind and height above the controller, by eMode value.
	private static readonly float[] m_arfDistance = { 6.0f, 14.0f, 10.0f };
	private static readonly float[] m_arfHeight = { 2.5f, 6.0f, 4.0f };
	// The camera looks at this height above the controller.
	private const float m_cfLookHeight = 1.5f;

	private Transform m_camTrans = null;
	private float m_fDistance;
	private float m_fHeight;
	// Counts switches, so a newer switch stops an older one still running.
	private int m_iSwitchCount = 0;

	private float m_fShakeRange = 0.0f;
	private float m_fShakeLength = 0.0f;
	private float m_fShakeEndTime = 0.0f;

	void Awake()
	{
		// A level opens on the far view; the start switches to NEAR.
		m_fDistance = m_arfDistance[(int)eMode.FAR];
		m_fHeight = m_arfHeight[(int)eMode.FAR];
	}

	/// <summary>
	/// Coroutine. Moves the camera to the mode's distance and height over fTime seconds of game
	/// time; a time of 0 or less switches at once.
	/// </summary>
	public IEnumerator SwitchMode(eMode eNewMode, float fTime)
	{
		int iSwitch = ++m_iSwitchCount;
		float fFromDistance = m_fDistance;
		float fFromHeight = m_fHeight;
		float fPassed = 0.0f;
		float fRate = 0.0f;

		while (iSwitch == m_iSwitchCount)
		{
			fRate = (fTime > 0.0f) ? fPassed / fTime : 1.0f;
			m_fDistance = Mathf.Lerp(fFromDistance, m_arfDistance[(int)eNewMode], fRate);
			m_fHeight = Mathf.Lerp(fFromHeight, m_arfHeight[(int)eNewMode], fRate);

			if (fRate >= 1.0f)
			{
				yield break;
			}

			yield return null;
			fPassed += Time.deltaTime;
		}
	}

	/// <summary>
	/// Shakes the camera by up to fRange units on each axis, fading to nothing over fLength
	/// seconds. A new shake replaces one still running.
	/// </summary>
	public void Shake(float fRange, float fLength)
	{
		m_fShakeRange = fRange;
		m_fShakeLength = fLength;
		m_fShakeEndTime = Time.time + fLength;
	}

	void LateUpdate()
	{
		if (null == m_camTrans)
		{
			if (null == Camera.main)
			{
				return;
			}
			m_camTrans = Camera.main.transform;
		}

		Transform trans = transform;
		Vector3 vPosi = trans.position - trans.forward * m_fDistance + Vector3.up * m_fHeight;

		float fLeft = m_fShakeEndTime - Time.time;
		if (fLeft > 0.0f && m_fShakeLength > 0.0f)
		{
			float fRange = m_fShakeRange * fLeft / m_fShakeLength;
			vPosi += new Vector3(Random.Range(-fRange, fRange), Random.Range(-fRange, fRange), Random.Range(-fRange, fRange));
		}

		m_camTrans.position = vPosi;
		m_camTrans.LookAt(trans.position + Vector3.up * m_cfLookHeight);
	}
}
