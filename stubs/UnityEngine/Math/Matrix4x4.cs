// Stand-in for UnityEngine's Matrix4x4 (engine not available here): a 4x4 transform with Unity's mRC fields
// (row R, column C), TRS, products, point mapping and inverse.

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		// Scales, then rotates, then moves.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 vX = q * Vector3.right;
			Vector3 vY = q * Vector3.up;
			Vector3 vZ = q * Vector3.forward;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = vX.x * s.x; m.m01 = vY.x * s.y; m.m02 = vZ.x * s.z; m.m03 = pos.x;
			m.m10 = vX.y * s.x; m.m11 = vY.y * s.y; m.m12 = vZ.y * s.z; m.m13 = pos.y;
			m.m20 = vX.z * s.x; m.m21 = vY.z * s.y; m.m22 = vZ.z * s.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		// Row r, column c (both 0..3).
		float Get(int r, int c)
		{
			// Any r*4+c outside 0..14, negative ones included, falls through to m33 in this stub,
			// whereas Unity's matrix indexer throws for an invalid index.
			switch (r * 4 + c)
			{
				case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
				case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
				case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
				case 12: return m30; case 13: return m31; case 14: return m32; default: return m33;
			}
		}

		void Set(int r, int c, float f)
		{
			// An out-of-range row or column likewise writes m33 here instead of throwing as
			// Unity's indexer does.
			switch (r * 4 + c)
			{
				case 0: m00 = f; break; case 1: m01 = f; break; case 2: m02 = f; break; case 3: m03 = f; break;
				case 4: m10 = f; break; case 5: m11 = f; break; case 6: m12 = f; break; case 7: m13 = f; break;
				case 8: m20 = f; break; case 9: m21 = f; break; case 10: m22 = f; break; case 11: m23 = f; break;
				case 12: m30 = f; break; case 13: m31 = f; break; case 14: m32 = f; break; default: m33 = f; break;
			}
		}

		// lhs * rhs applies rhs first.
		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; ++r)
			{
				for (int c = 0; c < 4; ++c)
				{
					float f = 0f;
					for (int k = 0; k < 4; ++k)
					{
						f += lhs.Get(r, k) * rhs.Get(k, c);
					}
					m.Set(r, c, f);
				}
			}
			return m;
		}

		// Affine mapping: rotation/scale part and translation, bottom row ignored.
		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		// All zeros when the matrix cannot be inverted, as in Unity.
		public Matrix4x4 inverse
		{
			get
			{
				// Gauss-Jordan elimination with partial pivoting, in doubles.
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; ++r)
				{
					for (int c = 0; c < 4; ++c)
					{
						a[r, c] = Get(r, c);
					}
					a[r, 4 + r] = 1.0;
				}
				for (int c = 0; c < 4; ++c)
				{
					int iPivot = c;
					for (int r = c + 1; r < 4; ++r)
					{
						if (System.Math.Abs(a[r, c]) > System.Math.Abs(a[iPivot, c]))
						{
							iPivot = r;
						}
					}
					if (System.Math.Abs(a[iPivot, c]) < 1E-12)
					{
						return new Matrix4x4();
					}
					for (int k = 0; k < 8; ++k)
					{
						double d = a[c, k];
						a[c, k] = a[iPivot, k];
						a[iPivot, k] = d;
					}
					double dDiv = a[c, c];
					for (int k = 0; k < 8; ++k)
					{
						a[c, k] /= dDiv;
					}
					for (int r = 0; r < 4; ++r)
					{
						if (r != c && a[r, c] != 0.0)
						{
							double dF = a[r, c];
							for (int k = 0; k < 8; ++k)
							{
								a[r, k] -= dF * a[c, k];
							}
						}
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int r = 0; r < 4; ++r)
				{
					for (int c = 0; c < 4; ++c)
					{
						m.Set(r, c, (float)a[r, 4 + c]);
					}
				}
				return m;
			}
		}
	}
}
