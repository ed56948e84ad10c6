// Stand-in for UnityEngine.GUIUtility (engine not available here): rotation of GUI.matrix.
namespace UnityEngine
{
	public static class GUIUtility
	{
		/// <summary>GUI.matrix = rotation by angle degrees about the pivot (current group's
		/// coordinates) * GUI.matrix.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 vPivot = GUIRecorder.Unclip(pivotPoint);
			GUIRecorder.s_matrix = Matrix4x4.TRS(vPivot, Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(-vPivot, Quaternion.identity, Vector3.one) * GUIRecorder.s_matrix;
		}
	}
}
