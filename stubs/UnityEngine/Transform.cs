// Stand-in for UnityEngine.Transform (the engine is not available here): local position, rotation
// and scale under a parent, with world values worked out through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each transform's local position, rotation and scale plus a list of its children, and
	/// works out world position, rotation and lossyScale on every read by walking up the parent
	/// chain. The world setters turn a value back into the parent's space, so no world value is
	/// stored. lossyScale multiplies the scales component by component and ignores rotation.
	/// </summary>
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();
		private Transform m_parent;
		private Vector3 m_vLocalPosition = Vector3.zero;
		private Quaternion m_qLocalRotation = Quaternion.identity;
		private Vector3 m_vLocalScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool bKeepWorld)
		{
			if (ReferenceEquals(newParent, null) || newParent.m_bDestroyed)
			{
				newParent = null;
			}
			Vector3 vPos = position;
			Quaternion qRot = rotation;
			Vector3 vScale = lossyScale;
			if (m_parent != null)
			{
				m_parent.Children.Remove(this);
			}
			m_parent = newParent;
			if (newParent != null)
			{
				newParent.Children.Add(this);
			}
			if (bKeepWorld)
			{
				position = vPos;
				rotation = qRot;
				Vector3 vParentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				m_vLocalScale = new Vector3(Div(vScale.x, vParentScale.x), Div(vScale.y, vParentScale.y), Div(vScale.z, vParentScale.z));
			}
		}

		private static float Div(float a, float b)
		{
			return b == 0 ? a : a / b;
		}

		public Transform root
		{
			get { return m_parent == null ? this : m_parent.root; }
		}

		public IEnumerator GetEnumerator()
		{
			return Children.ToArray().GetEnumerator();
		}

		public Transform Find(string szName)
		{
			string[] arParts = szName.Split('/');
			Transform t = this;
			foreach (string szPart in arParts)
			{
				Transform found = null;
				foreach (Transform child in t.Children)
				{
					if (!child.m_bDestroyed && child.name == szPart)
					{
						found = child;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				t = found;
			}
			return t;
		}

		#region local and world values
		public Vector3 localPosition
		{
			get { return m_vLocalPosition; }
			set { m_vLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_qLocalRotation; }
			set { m_qLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_vLocalScale; }
			set { m_vLocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_qLocalRotation.eulerAngles; }
			set { m_qLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_vLocalPosition : m_parent.TransformPoint(m_vLocalPosition); }
			set { m_vLocalPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_qLocalRotation : m_parent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_vLocalScale : Vector3.Scale(m_parent.lossyScale, m_vLocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		/// <summary>
		/// Only a getter here, whereas in Unity both Transform.right and Transform.up can also be
		/// set, which turns the transform.
		/// </summary>
		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}
		#endregion

		#region conversions
		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 vLocal = m_vLocalPosition + m_qLocalRotation * Vector3.Scale(m_vLocalScale, v);
			return m_parent == null ? vLocal : m_parent.TransformPoint(vLocal);
		}

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 vParent = m_parent == null ? v : m_parent.InverseTransformPoint(v);
			Vector3 vUnrotated = Quaternion.Inverse(m_qLocalRotation) * (vParent - m_vLocalPosition);
			return new Vector3(Div(vUnrotated.x, m_vLocalScale.x), Div(vUnrotated.y, m_vLocalScale.y), Div(vUnrotated.z, m_vLocalScale.z));
		}

		public Vector3 TransformDirection(Vector3 v)
		{
			return rotation * v;
		}

		public Vector3 InverseTransformDirection(Vector3 v)
		{
			return Quaternion.Inverse(rotation) * v;
		}
		#endregion

		#region moves
		public void Rotate(Vector3 vEuler, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(vEuler);
			if (relativeTo == Space.Self)
			{
				m_qLocalRotation = m_qLocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void LookAt(Vector3 vTarget)
		{
			LookAt(vTarget, Vector3.up);
		}

		public void LookAt(Vector3 vTarget, Vector3 vUp)
		{
			Vector3 vDir = vTarget - position;
			if (vDir.sqrMagnitude > 0)
			{
				rotation = Quaternion.LookRotation(vDir, vUp);
			}
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 vUp)
		{
			LookAt(target.position, vUp);
		}
		#endregion
	}
}
