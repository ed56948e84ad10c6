using UnityEngine;

/// <summary>
/// Enemy motor. Each FixedUpdate it sets its rigidbody's velocity to movementDirection times
/// walkingSpeed and the speed ratio, a direction longer than 1 counting as 1, and turns the body
/// toward facingDirection, or toward movementDirection when that is zero.
/// </summary>
[RequireComponent (typeof(Rigidbody))]
public class FreeMovementMotor : MovementMotor
{
	private const float m_cfTurningSmoothing = 0.3f;

	public float walkingSpeed = 5.0f;

	/// <summary>
	/// Multiplies walkingSpeed, e.g. 0.9 while slowed by a hit or 0 to stand still.
	/// </summary>
	private float m_fSpeedRatio = 1.0f;

	void OnEnable()
	{
		// Every state start after a death, and every spawn from the pool, begins at full speed.
		m_fSpeedRatio = 1.0f;
	}

	void FixedUpdate()
	{
		Vector3 vDir = movementDirection;
		if (vDir.magnitude > 1.0f)
		{
			vDir = vDir.normalized;
		}

		Vector3 vVelocity = vDir * walkingSpeed * m_fSpeedRatio;

		// A body put to sleep stays asleep until there is somewhere to go; driving it wakes it, as
		// setting a velocity does in Unity.
		if (rigidbody.IsSleeping())
		{
			if (vVelocity == Vector3.zero)
			{
				return;
			}
			rigidbody.WakeUp();
		}

		// Under gravity the vertical speed is left to physics.
		if (rigidbody.useGravity)
		{
			vVelocity.y = rigidbody.velocity.y;
		}
		rigidbody.velocity = vVelocity;

		Vector3 vFace = facingDirection;
		if (vFace == Vector3.zero)
		{
			vFace = movementDirection;
		}

		if (vFace == Vector3.zero)
		{
			rigidbody.angularVelocity = Vector3.zero;
		}
		else
		{
			float fAngle = AngleAroundAxis(transform.forward, vFace, Vector3.up);
			rigidbody.angularVelocity = Vector3.up * fAngle * m_cfTurningSmoothing;
		}
	}

	public void SetConstraints(RigidbodyConstraints eConstraints)
	{
		rigidbody.constraints = eConstraints;
	}

	public void SetSpeedRatio(float fRatio)
	{
		m_fSpeedRatio = fRatio;
	}

	/// <summary>
	/// Replaces the body's motion with one push: velocity and spin are cleared along with the
	/// motor's own direction, then vForce and vSpin are applied for one physics step (as
	/// accelerations, so the body's mass does not matter). SetForce(zero, zero) just stops it.
	/// </summary>
	public void SetForce(Vector3 vForce, Vector3 vSpin)
	{
		movementDirection = Vector3.zero;

		rigidbody.WakeUp();
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.AddForce(vForce, ForceMode.Acceleration);
		rigidbody.AddTorque(vSpin, ForceMode.Acceleration);
	}

	public void Sleep()
	{
		rigidbody.Sleep();
	}

	public void WakeUp()
	{
		rigidbody.WakeUp();
	}

	public bool IsSleeping()
	{
		return rigidbody.IsSleeping();
	}

	/// <summary>
	/// Signed angle in degrees from dirA to dirB about axis, with both projected onto the plane
	/// normal to axis first.
	/// </summary>
	static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
	{
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);

		float angle = Vector3.Angle(dirA, dirB);
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}
}
