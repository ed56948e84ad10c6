// Stand-in for UnityEngine.Graphics (engine not available here): DrawTexture inside OnGUI is
// recorded like GUI.DrawTexture (groups and GUI.matrix apply); the material is not used.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			GUIRecorder.Record("DrawTexture", screenRect, texture.name);
		}
	}
}
