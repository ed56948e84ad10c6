using UnityEngine;

/// <summary>
/// Carries the player (this object and what rides on it) down the road, which MapSet builds along
/// this object's forward. The speed follows the bike's wheel rate while acceleration is accepted
/// and runs down to a stop when it is not.
/// </summary>
public class ThirdPersonController : MonoBehaviour
{
	// Speed at a full wheel rate (1), in units per second.
	private const float m_cfFullSpeed = 15.0f;
	// How quickly runSpeed follows the wheel; about 0.5 s to cover most of a change.
	private const float m_cfSpeedFollowRate = 2.0f;

	public bool m_bIsAcceptAcc = false;

	/// <summary>
	/// The current speed; the game reads it as the player's moving speed.
	/// </summary>
	public float runSpeed = 0.0f;

	void Update()
	{
		float fTargetSpeed = 0.0f;
		if (m_bIsAcceptAcc)
		{
			fTargetSpeed = Main.g_bikeInput.GetWheelRate() * m_cfFullSpeed;
		}

		runSpeed = Mathf.Lerp(runSpeed, fTargetSpeed, Time.deltaTime * m_cfSpeedFollowRate);

		transform.position += transform.forward * runSpeed * Time.deltaTime;
	}
}
