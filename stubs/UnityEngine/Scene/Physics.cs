// Stand-in for UnityEngine's Physics (engine not available here): ray, line and sphere queries against
// box and sphere colliders, and the fixed step that moves rigidbodies and sends the trigger and
// collision messages. There is no contact response: colliders report touching but pass through.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		private sealed class Contact
		{
			public Collider m_a;
			public Collider m_b;
			public bool m_bTrigger;
		}

		// Pairs that touched at the last step, keyed by both instance ids.
		private static Dictionary<long, Contact> s_dContacts = new Dictionary<long, Contact>();

		/// <summary>
		/// Nearest collider on the layers of layerMask along the ray, within distance. Trigger colliders
		/// are hit too (Unity 4's default); a collider that holds the origin is not hit, as in Unity.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 vDir = direction.normalized;
			if (vDir == Vector3.zero)
			{
				return false;
			}
			bool bHit = false;
			float fBest = distance;
			foreach (Collider c in LiveColliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0)
				{
					continue;
				}
				ColliderShape shape = c.WorldShape();
				float fDist;
				if (!shape.Contains(origin) && shape.Raycast(origin, vDir, out fDist) && fDist <= fBest)
				{
					fBest = fDist;
					bHit = true;
					hitInfo = new RaycastHit(c, origin + vDir * fDist, fDist);
				}
			}
			return bHit;
		}

		/// <summary>True when a collider on the layers of layerMask lies on the segment from start to end.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			Vector3 vLine = end - start;
			return Raycast(start, vLine, out hit, vLine.magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return OverlapSphere(position, radius, -1);
		}

		/// <summary>
		/// Colliders on the layers of layerMask whose bounding box touches the sphere. Unity 4 tests
		/// the bounding volumes, not the shapes, and includes triggers.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> lFound = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0)
				{
					continue;
				}
				Bounds b = c.bounds;
				Vector3 vMin = b.center - b.extents;
				Vector3 vMax = b.center + b.extents;
				Vector3 vClosest = new Vector3(Mathf.Clamp(position.x, vMin.x, vMax.x), Mathf.Clamp(position.y, vMin.y, vMax.y), Mathf.Clamp(position.z, vMin.z, vMax.z));
				if ((vClosest - position).sqrMagnitude <= radius * radius)
				{
					lFound.Add(c);
				}
			}
			return lFound.ToArray();
		}

		/// <summary>
		/// One physics step, run by the engine before FixedUpdate: every rigidbody moves by its
		/// velocity, then pairs that start, keep or stop touching get OnTriggerEnter/Stay/Exit (one is
		/// a trigger) or OnCollisionEnter/Stay/Exit (neither is), when at least one has a rigidbody.
		/// Both objects get the message, and so does the object holding the rigidbody of a child
		/// collider. A pair that stops because a collider was disabled or destroyed gets no Exit.
		/// </summary>
		internal static void Simulate(float fixedDeltaTime)
		{
			if (fixedDeltaTime <= 0)
			{
				return;
			}
			foreach (GameObject go in GameObject.AllLive)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.Components.ToArray())
				{
					Rigidbody rb = c as Rigidbody;
					if (rb != null && !rb.m_bDestroyed)
					{
						rb.Step(fixedDeltaTime);
					}
				}
			}

			List<Collider> lColliders = LiveColliders();
			int iCount = lColliders.Count;
			ColliderShape[] arShapes = new ColliderShape[iCount];
			Bounds[] arBounds = new Bounds[iCount];
			Rigidbody[] arBodies = new Rigidbody[iCount];
			for (int i = 0; i < iCount; i++)
			{
				arShapes[i] = lColliders[i].WorldShape();
				arBounds[i] = arShapes[i].Bounds();
				arBodies[i] = lColliders[i].attachedRigidbody;
			}

			Dictionary<long, Contact> dNow = new Dictionary<long, Contact>();
			List<KeyValuePair<string, Contact>> lEvents = new List<KeyValuePair<string, Contact>>();
			for (int i = 0; i < iCount; i++)
			{
				for (int j = i + 1; j < iCount; j++)
				{
					if ((arBodies[i] == null && arBodies[j] == null) || arBodies[i] == arBodies[j])
					{
						continue;
					}
					if (!BoundsTouch(arBounds[i], arBounds[j]) || !arShapes[i].Overlaps(arShapes[j]))
					{
						continue;
					}
					Contact contact = new Contact();
					contact.m_a = lColliders[i];
					contact.m_b = lColliders[j];
					contact.m_bTrigger = contact.m_a.isTrigger || contact.m_b.isTrigger;
					long lKey = PairKey(contact.m_a, contact.m_b);
					dNow[lKey] = contact;
					Contact before;
					bool bWas = s_dContacts.TryGetValue(lKey, out before) && before.m_bTrigger == contact.m_bTrigger;
					lEvents.Add(new KeyValuePair<string, Contact>(bWas ? "Stay" : "Enter", contact));
				}
			}
			foreach (KeyValuePair<long, Contact> pair in s_dContacts)
			{
				Contact now;
				if ((!dNow.TryGetValue(pair.Key, out now) || now.m_bTrigger != pair.Value.m_bTrigger) && pair.Value.m_a.IsLive && pair.Value.m_b.IsLive)
				{
					lEvents.Add(new KeyValuePair<string, Contact>("Exit", pair.Value));
				}
			}
			s_dContacts = dNow;

			foreach (KeyValuePair<string, Contact> ev in lEvents)
			{
				Contact contact = ev.Value;
				// An earlier message may have switched one of the two off; Unity then drops the pair.
				if (ev.Key != "Exit" && (!contact.m_a.IsLive || !contact.m_b.IsLive))
				{
					continue;
				}
				string szMethod = (contact.m_bTrigger ? "OnTrigger" : "OnCollision") + ev.Key;
				Notify(contact.m_a, contact.m_b, szMethod, contact.m_bTrigger);
				Notify(contact.m_b, contact.m_a, szMethod, contact.m_bTrigger);
			}
		}

		private static void Notify(Collider self, Collider other, string szMethod, bool bTrigger)
		{
			object arg = bTrigger ? (object)other : new Collision();
			GameObject go = self.gameObject;
			if (go != null && go.activeInHierarchy)
			{
				Engine.Send(go, szMethod, arg);
			}
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
			{
				Engine.Send(rb.gameObject, szMethod, arg);
			}
		}

		private static long PairKey(Collider a, Collider b)
		{
			int iA = a.GetInstanceID();
			int iB = b.GetInstanceID();
			if (iA > iB)
			{
				int iTmp = iA;
				iA = iB;
				iB = iTmp;
			}
			return ((long)iA << 32) | (uint)iB;
		}

		private static bool BoundsTouch(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center;
			Vector3 e = a.extents + b.extents;
			return System.Math.Abs(d.x) <= e.x && System.Math.Abs(d.y) <= e.y && System.Math.Abs(d.z) <= e.z;
		}

		/// <summary>Enabled colliders on active objects in the scene.</summary>
		private static List<Collider> LiveColliders()
		{
			List<Collider> lOut = new List<Collider>();
			foreach (GameObject go in GameObject.AllLive)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.Components)
				{
					Collider col = c as Collider;
					if (col != null && !col.m_bDestroyed && col.enabled)
					{
						lOut.Add(col);
					}
				}
			}
			return lOut;
		}
	}

	/// <summary>What a ray hit: the point, the distance from the ray's origin and the transform.</summary>
	public struct RaycastHit
	{
		private Collider m_collider;
		private Vector3 m_vPoint;
		private float m_fDistance;

		internal RaycastHit(Collider collider, Vector3 vPoint, float fDistance)
		{
			m_collider = collider;
			m_vPoint = vPoint;
			m_fDistance = fDistance;
		}

		public Vector3 point
		{
			get { return m_vPoint; }
		}

		public float distance
		{
			get { return m_fDistance; }
		}

		/// <summary>The hit rigidbody's transform, or the collider's when it has none, as in Unity.</summary>
		public Transform transform
		{
			get
			{
				if (m_collider == null)
				{
					return null;
				}
				Rigidbody rb = m_collider.attachedRigidbody;
				return rb != null ? rb.transform : m_collider.transform;
			}
		}
	}

	/// <summary>The argument of OnCollisionEnter/Stay/Exit; the code reads nothing from it.</summary>
	public class Collision
	{
		internal Collision()
		{
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		Acceleration = 5
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionY = 4,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112
	}
}
