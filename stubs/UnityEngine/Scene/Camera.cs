// Stand-in for UnityEngine's Camera, Light and RenderSettings (engine not available here): they keep
// the settings the code gives them and draw nothing. Camera.main is the first enabled camera on an
// active object tagged "MainCamera", null when there is none, as in Unity.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2
	}

	public class Camera : Behaviour
	{
		private float m_fAspect = -1f;

		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		/// <summary>Width over height: the target texture's or the screen's until set.</summary>
		public float aspect
		{
			get
			{
				if (m_fAspect > 0)
				{
					return m_fAspect;
				}
				if (targetTexture != null && targetTexture.height > 0)
				{
					return targetTexture.width / (float)targetTexture.height;
				}
				return Screen.width / (float)Screen.height;
			}
			set { m_fAspect = value; }
		}

		/// <summary>Renders one frame by hand; the stand-in has nothing to draw.</summary>
		public void Render()
		{
		}

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.AllLive)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
					{
						continue;
					}
					foreach (Camera cam in go.GetComponents<Camera>())
					{
						if (cam.enabled)
						{
							return cam;
						}
					}
				}
				return null;
			}
		}
	}

	public enum LightType
	{
		Directional = 1,
		Point = 2
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public int cullingMask = -1;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	}
}
