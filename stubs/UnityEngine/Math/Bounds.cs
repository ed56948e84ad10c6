// Stand-in for UnityEngine's Bounds (engine not available here): an axis-aligned box kept as centre and half-size.

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_vCenter;
		Vector3 m_vExtents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_vCenter = center;
			m_vExtents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return m_vCenter; }
			set { m_vCenter = value; }
		}

		// Half the size.
		public Vector3 extents
		{
			get { return m_vExtents; }
			set { m_vExtents = value; }
		}

		public Vector3 size
		{
			get { return m_vExtents * 2f; }
			set { m_vExtents = value * 0.5f; }
		}
	}
}
