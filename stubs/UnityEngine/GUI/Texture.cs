// Stand-in for UnityEngine.Texture (engine not available here): an asset with a size.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_iWidth;
		protected int m_iHeight;

		public int width
		{
			get { return m_iWidth; }
		}

		public int height
		{
			get { return m_iHeight; }
		}
	}
}
