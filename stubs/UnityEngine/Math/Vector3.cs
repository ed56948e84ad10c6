// Stand-in for UnityEngine's Vector3 (engine not available here): a 3D vector with public x, y, z and Unity's helpers.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero		{ get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one		{ get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up		{ get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right		{ get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward	{ get { return new Vector3(0f, 0f, 1f); } }

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		// Zero when the vector is too short to normalise, as in Unity.
		public Vector3 normalized
		{
			get
			{
				float fMag = magnitude;
				return fMag > 1E-05f ? this / fMag : zero;
			}
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		// Angle in degrees between the two directions, 0..180.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float fDot = Mathf.Clamp(Dot(from.normalized, to.normalized), -1f, 1f);
			return (float)Math.Acos(fDot) * Mathf.Rad2Deg;
		}

		public static Vector3 Project(Vector3 vector, Vector3 onNormal)
		{
			float fSqr = Dot(onNormal, onNormal);
			if (fSqr < float.Epsilon)
			{
				return zero;
			}
			return onNormal * (Dot(vector, onNormal) / fSqr);
		}

		// t is clamped to 0..1.
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		// Turns the direction of a toward b by t of the angle between them; the length goes linearly.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float fMagA = a.magnitude;
			float fMagB = b.magnitude;
			if (fMagA < 1E-05f || fMagB < 1E-05f)
			{
				return Lerp(a, b, t);
			}
			Vector3 vDirA = a / fMagA;
			Vector3 vDirB = b / fMagB;
			float fAngle = Angle(vDirA, vDirB);
			if (fAngle < 1E-03f)
			{
				return Lerp(a, b, t);
			}
			Vector3 vAxis = Cross(vDirA, vDirB);
			if (vAxis.magnitude < 1E-05f)
			{
				// Opposite directions: turn about any axis at right angles to a.
				vAxis = Cross(vDirA, Math.Abs(vDirA.x) < 0.9f ? right : up);
			}
			Vector3 vDir = Quaternion.AngleAxis(fAngle * t, vAxis) * vDirA;
			return vDir * (fMagA + (fMagB - fMagA) * t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		// Equal when closer than 1e-5, as in Unity.
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			Vector3 v = a - b;
			return Dot(v, v) < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}
	}
}
