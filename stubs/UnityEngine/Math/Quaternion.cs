// Stand-in for UnityEngine's Quaternion (engine not available here): rotations with public x, y, z, w; Euler angles in
// degrees applied in Unity's order (z, then x, then y).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// Rotation of angle degrees about axis.
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float fMag = axis.magnitude;
			if (fMag < 1E-06f)
			{
				return identity;
			}
			double dHalf = angle * Mathf.Deg2Rad * 0.5;
			float fSin = (float)Math.Sin(dHalf) / fMag;
			return new Quaternion(axis.x * fSin, axis.y * fSin, axis.z * fSin, (float)Math.Cos(dHalf));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// Angles in degrees, each 0..360, that Euler turns back into this rotation.
		public Vector3 eulerAngles
		{
			get
			{
				float m00 = 1f - 2f * (y * y + z * z);
				float m10 = 2f * (x * y + w * z);
				float m11 = 1f - 2f * (x * x + z * z);
				float m12 = 2f * (y * z - w * x);
				float m02 = 2f * (x * z + w * y);
				float m20 = 2f * (x * z - w * y);
				float m22 = 1f - 2f * (x * x + y * y);
				double dSinX = Math.Clamp(-m12, -1f, 1f);
				double dX = Math.Asin(dSinX);
				double dY, dZ;
				if (Math.Abs(dSinX) < 0.99999)
				{
					dY = Math.Atan2(m02, m22);
					dZ = Math.Atan2(m10, m11);
				}
				else
				{
					// Looking straight up or down: y and z turn about the same axis, so z is 0.
					dY = Math.Atan2(-m20, m00);
					dZ = 0;
				}
				return new Vector3(WrapDegrees(dX), WrapDegrees(dY), WrapDegrees(dZ));
			}
			set
			{
				this = Euler(value);
			}
		}

		static float WrapDegrees(double dRad)
		{
			double d = dRad * Mathf.Rad2Deg % 360.0;
			if (d < 0)
			{
				d += 360.0;
			}
			return d >= 360.0 ? 0f : (float)d;
		}

		// Rotation whose forward (z) is along forward and whose up is as near upwards as it can be.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 vZ = forward.normalized;
			if (vZ == Vector3.zero)
			{
				return identity;
			}
			Vector3 vX = Vector3.Cross(upwards, vZ);
			if (vX.magnitude < 1E-06f)
			{
				// Up along forward: take the shortest turn from Vector3.forward.
				Vector3 vAxis = Vector3.Cross(Vector3.forward, vZ);
				if (vAxis.magnitude < 1E-06f)
				{
					vAxis = Vector3.up;
				}
				return AngleAxis(Vector3.Angle(Vector3.forward, vZ), vAxis);
			}
			vX = vX.normalized;
			Vector3 vY = Vector3.Cross(vZ, vX);
			return FromAxes(vX, vY, vZ);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		// Quaternion of the rotation matrix whose columns are the three unit axes.
		static Quaternion FromAxes(Vector3 vX, Vector3 vY, Vector3 vZ)
		{
			float fTrace = vX.x + vY.y + vZ.z;
			Quaternion q;
			if (fTrace > 0f)
			{
				float s = (float)Math.Sqrt(fTrace + 1f) * 2f;
				q = new Quaternion((vY.z - vZ.y) / s, (vZ.x - vX.z) / s, (vX.y - vY.x) / s, 0.25f * s);
			}
			else if (vX.x > vY.y && vX.x > vZ.z)
			{
				float s = (float)Math.Sqrt(1f + vX.x - vY.y - vZ.z) * 2f;
				q = new Quaternion(0.25f * s, (vY.x + vX.y) / s, (vZ.x + vX.z) / s, (vY.z - vZ.y) / s);
			}
			else if (vY.y > vZ.z)
			{
				float s = (float)Math.Sqrt(1f + vY.y - vX.x - vZ.z) * 2f;
				q = new Quaternion((vY.x + vX.y) / s, 0.25f * s, (vZ.y + vY.z) / s, (vZ.x - vX.z) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + vZ.z - vX.x - vY.y) * 2f;
				q = new Quaternion((vZ.x + vX.z) / s, (vZ.y + vY.z) / s, 0.25f * s, (vX.y - vY.x) / s);
			}
			return Normalize(q);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float fMag = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (fMag < 1E-06f)
			{
				return identity;
			}
			return new Quaternion(q.x / fMag, q.y / fMag, q.z / fMag, q.w / fMag);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float fSqr = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (fSqr < 1E-12f)
			{
				return q;
			}
			return new Quaternion(-q.x / fSqr, -q.y / fSqr, -q.z / fSqr, q.w / fSqr);
		}

		// Straight-line blend along the shorter way, normalised; t is clamped to 0..1.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t,
				a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}

		// lhs * rhs rotates by rhs first, then by lhs.
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), with u the vector part.
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}
}
