// Stand-in for UnityEngine's Rect (engine not available here): x, y, width, height (screen y grows downwards).
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		float m_fX;
		float m_fY;
		float m_fWidth;
		float m_fHeight;

		public Rect(float x, float y, float width, float height)
		{
			m_fX = x;
			m_fY = y;
			m_fWidth = width;
			m_fHeight = height;
		}

		public float x		{ get { return m_fX; } set { m_fX = value; } }
		public float y		{ get { return m_fY; } set { m_fY = value; } }
		public float width	{ get { return m_fWidth; } set { m_fWidth = value; } }
		public float height	{ get { return m_fHeight; } set { m_fHeight = value; } }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Rect {0} {1} {2} {3}", m_fX, m_fY, m_fWidth, m_fHeight);
		}
	}
}
