// Stand-in for UnityEngine.GUILayout (engine not available here): Window runs its function at
// once inside the window's rect; layout groups draw nothing (the code places controls itself).
namespace UnityEngine
{
	public static class GUILayout
	{
		/// <summary>Records the window, runs func with the window's rect as a group, then lets the
		/// window take a click on it that no control inside used.</summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style)
		{
			GUIRecorder.Record("Window", screenRect, text);
			GUIRecorder.PushClip(screenRect, 0, 0);
			func(id);
			GUIRecorder.PopClip();
			float fLocalX;
			GUIRecorder.TakeClick(screenRect, out fLocalX);
			return screenRect;
		}

		public static void BeginVertical()
		{
		}

		public static void EndVertical()
		{
		}
	}
}
