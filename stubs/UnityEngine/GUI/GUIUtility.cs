// Stand-in for UnityEngine.GUIUtility (engine not available here): rotation of GUI.matrix.
namespace UnityEngine
{
	public static class GUIUtility
	{
		/// <summary>GUI.matrix = rotation by angle degrees about the pivot (current group's
		/// coordinates) * GUI.matrix.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 vPivot = GUIRecorder.Unclip(pivotPoint);
			double dRad = angle * System.Math.PI / 180.0;
			float fCos = (float)System.Math.Cos(dRad);
			float fSin = (float)System.Math.Sin(dRad);
			// Rows 0 and 1 of T(p) * R * T(-p); rows 2 and 3 are those of the identity.
			float fL00 = fCos, fL01 = -fSin, fL03 = vPivot.x - fCos * vPivot.x + fSin * vPivot.y;
			float fL10 = fSin, fL11 = fCos, fL13 = vPivot.y - fSin * vPivot.x - fCos * vPivot.y;
			Matrix4x4 m = GUIRecorder.s_matrix;
			Matrix4x4 r = m;
			r.m00 = fL00 * m.m00 + fL01 * m.m10 + fL03 * m.m30;
			r.m01 = fL00 * m.m01 + fL01 * m.m11 + fL03 * m.m31;
			r.m02 = fL00 * m.m02 + fL01 * m.m12 + fL03 * m.m32;
			r.m03 = fL00 * m.m03 + fL01 * m.m13 + fL03 * m.m33;
			r.m10 = fL10 * m.m00 + fL11 * m.m10 + fL13 * m.m30;
			r.m11 = fL10 * m.m01 + fL11 * m.m11 + fL13 * m.m31;
			r.m12 = fL10 * m.m02 + fL11 * m.m12 + fL13 * m.m32;
			r.m13 = fL10 * m.m03 + fL11 * m.m13 + fL13 * m.m33;
			GUIRecorder.s_matrix = r;
		}
	}
}
