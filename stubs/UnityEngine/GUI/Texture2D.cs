// Stand-in for UnityEngine.Texture2D (engine not available here): a size; pixels are checked
// against it but not kept, as nothing here reads or shows them.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_iWidth = width;
			m_iHeight = height;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != m_iWidth * m_iHeight)
			{
				Debug.LogError("SetPixels called with invalid number of pixels in the array");
			}
		}

		/// <summary>There is no graphics card to send pixels to.</summary>
		public void Apply()
		{
		}
	}
}
