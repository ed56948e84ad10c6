// Stand-in for UnityEngine.Object (the engine is not available here): names, instance ids, deferred
// Destroy, Instantiate as a deep copy, and the rule that a destroyed object equals null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_iNextID = 1;
		private int m_iID = s_iNextID++;
		private string m_szName = string.Empty;
		internal bool m_bDestroyed;

		public virtual string name
		{
			get { return m_szName; }
			set { m_szName = value; }
		}

		internal void TakeNewID()
		{
			m_iID = s_iNextID++;
		}

		public int GetInstanceID()
		{
			return m_iID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object o)
		{
			Object other = o as Object;
			if (o != null && ReferenceEquals(other, null))
			{
				return false;
			}
			return this == other;
		}

		public override int GetHashCode()
		{
			return m_iID;
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_bDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool bA = IsNull(a), bB = IsNull(b);
			if (bA || bB)
			{
				return bA && bB;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		/// <summary>Called once when the engine destroys the object.</summary>
		protected internal virtual void OnDestroyInternal()
		{
		}

		public static void Destroy(Object obj, float t = 0)
		{
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component)
			{
				go = ((Component)obj).gameObject;
			}
			if (go != null)
			{
				// Given a child object, this stub marks its whole root hierarchy to be kept,
				// whereas Unity only logs a warning for an object that is not a root.
				go.transform.root.gameObject.m_bKeepOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject)
			{
				return Cloner.CloneGameObject((GameObject)original, null, null);
			}
			if (original is Component)
			{
				GameObject go = Cloner.CloneGameObject(((Component)original).gameObject, null, null);
				return go.GetComponent(original.GetType());
			}
			// MemberwiseClone copies fields shallowly, so a list or array field stays shared with
			// the original, unlike Unity, which builds the copy from the serialized fields.
			Object copy = (Object)original.MemberwiseClone();
			copy.m_bDestroyed = false;
			copy.TakeNewID();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original is GameObject)
			{
				return Cloner.CloneGameObject((GameObject)original, position, rotation);
			}
			if (original is Component)
			{
				GameObject go = Cloner.CloneGameObject(((Component)original).gameObject, position, rotation);
				return go.GetComponent(original.GetType());
			}
			return Instantiate(original);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] arFound = FindObjectsOfType(type);
			return arFound.Length > 0 ? arFound[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> lFound = new List<Object>();
			foreach (GameObject go in GameObject.AllLive)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsAssignableFrom(typeof(GameObject)))
				{
					lFound.Add(go);
				}
				foreach (Component c in go.Components)
				{
					if (type.IsInstanceOfType(c) && !c.m_bDestroyed)
					{
						lFound.Add(c);
					}
				}
			}
			return lFound.ToArray();
		}
	}
}
