// Stand-in for UnityEngine's Rigidbody (engine not available here): keeps velocity and spin, moves
// its transform by them each physics step, honours constraints and sleeping. Mass is Unity's
// default 1. Gravity is not applied: there is no contact response, so a falling body would drop
// through the road (useGravity is kept only as a flag the code reads).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private const float c_fMaxAngularSpeed = 7f;	// Unity's default maxAngularVelocity, rad/s
		private const float c_fSleepSpeed = 0.14f;		// Unity 4's default sleep velocities
		private const float c_fSleepDelay = 0.4f;		// how long a body stays that slow before it sleeps

		private Vector3 m_vVelocity;
		private Vector3 m_vAngularVelocity;
		private Vector3 m_vAcceleration;		// forces added since the last step
		private Vector3 m_vVelocityChange;		// impulses added since the last step
		private Vector3 m_vAngularAcceleration;
		private bool m_bPushed;
		private bool m_bSleeping;
		private float m_fSlowTime;
		private bool m_bUseGravity = true;
		private RigidbodyConstraints m_eConstraints = RigidbodyConstraints.None;

		internal override void OnAddedInternal()
		{
			// A copy made by Instantiate starts at rest, awake.
			m_vVelocity = m_vAngularVelocity = m_vAcceleration = m_vVelocityChange = m_vAngularAcceleration = Vector3.zero;
			m_bPushed = m_bSleeping = false;
			m_fSlowTime = 0;
		}

		public Vector3 velocity
		{
			get { return m_vVelocity; }
			set
			{
				m_vVelocity = value;
				WakeUp();
			}
		}

		/// <summary>Spin in radians per second about the world axes.</summary>
		public Vector3 angularVelocity
		{
			get { return m_vAngularVelocity; }
			set
			{
				m_vAngularVelocity = value;
				WakeUp();
			}
		}

		public bool useGravity
		{
			get { return m_bUseGravity; }
			set { m_bUseGravity = value; }
		}

		public RigidbodyConstraints constraints
		{
			get { return m_eConstraints; }
			set { m_eConstraints = value; }
		}

		/// <summary>Takes effect at the next physics step, as in Unity.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse)
			{
				m_vVelocityChange += force;
			}
			else
			{
				m_vAcceleration += force;
			}
			Push();
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse)
			{
				m_vAngularVelocity += torque;
			}
			else
			{
				m_vAngularAcceleration += torque;
			}
			Push();
		}

		/// <summary>
		/// Pushes away from the explosion with a force that falls off to zero at radius; the
		/// explosion is taken upwardsModifier lower, which lifts the body.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 vPos = transform.position;
			float fDist = (vPos - explosionPosition).magnitude;
			if (explosionRadius > 0 && fDist > explosionRadius)
			{
				return;
			}
			float fFalloff = explosionRadius > 0 ? 1f - fDist / explosionRadius : 1f;
			Vector3 vDir = (vPos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(vDir * (explosionForce * fFalloff), mode);
		}

		public bool IsSleeping()
		{
			return m_bSleeping;
		}

		/// <summary>Stops the body and drops the forces not yet applied, until woken.</summary>
		public void Sleep()
		{
			m_bSleeping = true;
			m_vVelocity = m_vAngularVelocity = m_vAcceleration = m_vVelocityChange = m_vAngularAcceleration = Vector3.zero;
			m_bPushed = false;
		}

		public void WakeUp()
		{
			m_bSleeping = false;
			m_fSlowTime = 0;
		}

		private void Push()
		{
			m_bPushed = true;
			WakeUp();
		}

		/// <summary>One physics step: forces, constraints, then the move and the turn.</summary>
		internal void Step(float fDt)
		{
			if (m_bSleeping)
			{
				return;
			}
			bool bPushed = m_bPushed;
			m_vVelocity += m_vAcceleration * fDt + m_vVelocityChange;
			m_vAngularVelocity += m_vAngularAcceleration * fDt;
			m_vAcceleration = m_vVelocityChange = m_vAngularAcceleration = Vector3.zero;
			m_bPushed = false;

			if ((m_eConstraints & RigidbodyConstraints.FreezePositionY) != 0)
			{
				m_vVelocity.y = 0;
			}
			if ((m_eConstraints & RigidbodyConstraints.FreezeRotationX) != 0)
			{
				m_vAngularVelocity.x = 0;
			}
			if ((m_eConstraints & RigidbodyConstraints.FreezeRotationY) != 0)
			{
				m_vAngularVelocity.y = 0;
			}
			if ((m_eConstraints & RigidbodyConstraints.FreezeRotationZ) != 0)
			{
				m_vAngularVelocity.z = 0;
			}
			float fSpin = m_vAngularVelocity.magnitude;
			if (fSpin > c_fMaxAngularSpeed)
			{
				m_vAngularVelocity *= c_fMaxAngularSpeed / fSpin;
				fSpin = c_fMaxAngularSpeed;
			}

			Transform t = transform;
			if (m_vVelocity != Vector3.zero)
			{
				t.position += m_vVelocity * fDt;
			}
			if (fSpin > 1e-6f)
			{
				t.rotation = Quaternion.AngleAxis(fSpin * fDt * Mathf.Rad2Deg, m_vAngularVelocity / fSpin) * t.rotation;
			}

			// A body left alone and nearly still falls asleep, as PhysX does.
			if (!bPushed && m_vVelocity.magnitude < c_fSleepSpeed && fSpin < c_fSleepSpeed)
			{
				m_fSlowTime += fDt;
				if (m_fSlowTime >= c_fSleepDelay)
				{
					Sleep();
				}
			}
			else
			{
				m_fSlowTime = 0;
			}
		}
	}
}
