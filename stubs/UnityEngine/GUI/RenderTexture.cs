// Stand-in for UnityEngine.RenderTexture (engine not available here): a sized target that a
// camera can hold; nothing is rendered into it.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_iWidth = width;
			m_iHeight = height;
		}

		/// <summary>No graphics memory is held, so there is nothing to free.</summary>
		public void Release()
		{
		}
	}
}
