// Stand-in for UnityEngine's Collider, BoxCollider and SphereCollider (engine not available here):
// a box or a sphere placed by the transform's position, rotation and scale, that Physics tests.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_bEnabled = true;
		private bool m_bTrigger;

		public bool enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		public bool isTrigger
		{
			get { return m_bTrigger; }
			set { m_bTrigger = value; }
		}

		/// <summary>The world-space box around the collider.</summary>
		public Bounds bounds
		{
			get { return WorldShape().Bounds(); }
		}

		/// <summary>The rigidbody on this object or the nearest parent, as Unity's attachedRigidbody.</summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
					{
						return rb;
					}
				}
				return null;
			}
		}

		internal bool IsLive
		{
			get { return !m_bDestroyed && m_bEnabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		/// <summary>The shape in world space; the base collider is a point at the transform.</summary>
		internal virtual ColliderShape WorldShape()
		{
			return ColliderShape.Box(transform, Vector3.zero, Vector3.zero);
		}
	}

	public class BoxCollider : Collider
	{
		private Vector3 m_vCenter = Vector3.zero;
		private Vector3 m_vSize = Vector3.one;

		/// <summary>The box's centre in the object's local space.</summary>
		public Vector3 center
		{
			get { return m_vCenter; }
			set { m_vCenter = value; }
		}

		/// <summary>The box's size in the object's local space.</summary>
		public Vector3 size
		{
			get { return m_vSize; }
			set { m_vSize = value; }
		}

		internal override ColliderShape WorldShape()
		{
			return ColliderShape.Box(transform, m_vCenter, m_vSize);
		}
	}

	public class SphereCollider : Collider
	{
		private float m_fRadius = 0.5f;

		/// <summary>Local radius; the world radius takes the largest axis of the object's scale.</summary>
		public float radius
		{
			get { return m_fRadius; }
			set { m_fRadius = value; }
		}

		internal override ColliderShape WorldShape()
		{
			Transform t = transform;
			Vector3 vScale = t.lossyScale;
			float fScale = Math.Max(Math.Abs(vScale.x), Math.Max(Math.Abs(vScale.y), Math.Abs(vScale.z)));
			return ColliderShape.Sphere(t.position, m_fRadius * fScale);
		}
	}

	/// <summary>A world-space sphere, or a box with its own axes (an oriented box).</summary>
	internal struct ColliderShape
	{
		private bool m_bSphere;
		private Vector3 m_vCenter;
		private float m_fRadius;
		private Vector3[] m_arAxes;
		private float[] m_arHalf;

		internal static ColliderShape Sphere(Vector3 vCenter, float fRadius)
		{
			ColliderShape s = new ColliderShape();
			s.m_bSphere = true;
			s.m_vCenter = vCenter;
			s.m_fRadius = Math.Abs(fRadius);
			return s;
		}

		internal static ColliderShape Box(Transform t, Vector3 vLocalCenter, Vector3 vLocalSize)
		{
			ColliderShape s = new ColliderShape();
			Vector3 vScale = t.lossyScale;
			Quaternion q = t.rotation;
			s.m_vCenter = t.TransformPoint(vLocalCenter);
			s.m_arAxes = new Vector3[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
			s.m_arHalf = new float[]
			{
				Math.Abs(vLocalSize.x * vScale.x) * 0.5f,
				Math.Abs(vLocalSize.y * vScale.y) * 0.5f,
				Math.Abs(vLocalSize.z * vScale.z) * 0.5f
			};
			return s;
		}

		internal Bounds Bounds()
		{
			if (m_bSphere)
			{
				return new Bounds(m_vCenter, Vector3.one * (2f * m_fRadius));
			}
			Vector3 vExt = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				Vector3 a = m_arAxes[i];
				vExt += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)) * m_arHalf[i];
			}
			return new Bounds(m_vCenter, vExt * 2f);
		}

		/// <summary>The point of the shape nearest to p (p itself when inside).</summary>
		internal Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 d = p - m_vCenter;
			if (m_bSphere)
			{
				float fLen = d.magnitude;
				return fLen <= m_fRadius ? p : m_vCenter + d * (m_fRadius / fLen);
			}
			Vector3 vOut = m_vCenter;
			for (int i = 0; i < 3; i++)
			{
				vOut += m_arAxes[i] * Mathf.Clamp(Vector3.Dot(d, m_arAxes[i]), -m_arHalf[i], m_arHalf[i]);
			}
			return vOut;
		}

		internal bool Contains(Vector3 p)
		{
			return (ClosestPoint(p) - p).sqrMagnitude < 1e-10f;
		}

		internal bool Overlaps(ColliderShape other)
		{
			if (m_bSphere && other.m_bSphere)
			{
				float fReach = m_fRadius + other.m_fRadius;
				return (m_vCenter - other.m_vCenter).sqrMagnitude <= fReach * fReach;
			}
			if (m_bSphere)
			{
				return other.TouchesSphere(m_vCenter, m_fRadius);
			}
			if (other.m_bSphere)
			{
				return TouchesSphere(other.m_vCenter, other.m_fRadius);
			}
			return BoxesOverlap(this, other);
		}

		private bool TouchesSphere(Vector3 vCenter, float fRadius)
		{
			return (ClosestPoint(vCenter) - vCenter).sqrMagnitude <= fRadius * fRadius;
		}

		/// <summary>Separating-axis test: the boxes are apart when some axis keeps their shadows apart.</summary>
		private static bool BoxesOverlap(ColliderShape a, ColliderShape b)
		{
			Vector3 vBetween = b.m_vCenter - a.m_vCenter;
			for (int i = 0; i < 3; i++)
			{
				if (Apart(a, b, vBetween, a.m_arAxes[i]) || Apart(a, b, vBetween, b.m_arAxes[i]))
				{
					return false;
				}
			}
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					Vector3 vAxis = Vector3.Cross(a.m_arAxes[i], b.m_arAxes[j]);
					if (vAxis.sqrMagnitude > 1e-8f && Apart(a, b, vBetween, vAxis.normalized))
					{
						return false;
					}
				}
			}
			return true;
		}

		private static bool Apart(ColliderShape a, ColliderShape b, Vector3 vBetween, Vector3 vAxis)
		{
			return Math.Abs(Vector3.Dot(vBetween, vAxis)) > a.Reach(vAxis) + b.Reach(vAxis);
		}

		private float Reach(Vector3 vAxis)
		{
			float f = 0;
			for (int i = 0; i < 3; i++)
			{
				f += m_arHalf[i] * Math.Abs(Vector3.Dot(m_arAxes[i], vAxis));
			}
			return f;
		}

		/// <summary>Distance along the unit direction at which the ray first meets the shape.</summary>
		internal bool Raycast(Vector3 vOrigin, Vector3 vDir, out float fDist)
		{
			fDist = 0;
			Vector3 m = vOrigin - m_vCenter;
			if (m_bSphere)
			{
				float b = Vector3.Dot(m, vDir);
				float c = Vector3.Dot(m, m) - m_fRadius * m_fRadius;
				float fDisc = b * b - c;
				if ((c > 0 && b > 0) || fDisc < 0)
				{
					return false;
				}
				fDist = Math.Max(0f, -b - (float)Math.Sqrt(fDisc));
				return true;
			}
			float fMin = 0f;
			float fMax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float fPos = Vector3.Dot(m, m_arAxes[i]);
				float fStep = Vector3.Dot(vDir, m_arAxes[i]);
				if (Math.Abs(fStep) < 1e-8f)
				{
					if (Math.Abs(fPos) > m_arHalf[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (-m_arHalf[i] - fPos) / fStep;
				float t2 = (m_arHalf[i] - fPos) / fStep;
				fMin = Math.Max(fMin, Math.Min(t1, t2));
				fMax = Math.Min(fMax, Math.Max(t1, t2));
				if (fMin > fMax)
				{
					return false;
				}
			}
			fDist = fMin;
			return true;
		}
	}
}
