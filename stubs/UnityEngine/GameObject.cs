// Stand-in for UnityEngine.GameObject (the engine is not available here): components in add order,
// active state through the hierarchy, lookups by type or class name, Find by name, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private static readonly List<GameObject> s_lAll = new List<GameObject>();
		internal readonly List<Component> Components = new List<Component>();
		internal bool m_bKeepOnLoad;
		/// <summary>A prefab (a loaded asset) is kept out of the scene: no messages, no Find.</summary>
		internal bool m_bIsPrefab;
		private bool m_bActiveSelf = true;
		private Transform m_transform;
		private int m_iLayer;
		private string m_szTag = "Untagged";

		/// <summary>Every GameObject in the scene that is not destroyed (prefabs excluded).</summary>
		internal static IEnumerable<GameObject> AllLive
		{
			get { return s_lAll.Where(go => !go.m_bDestroyed).ToArray(); }
		}

		internal static List<GameObject> AllList
		{
			get { return s_lAll; }
		}

		public GameObject(string szName) : this(szName, false)
		{
		}

		internal GameObject(string szName, bool bIsPrefab)
		{
			name = szName;
			m_bIsPrefab = bIsPrefab;
			if (!bIsPrefab)
			{
				s_lAll.Add(this);
			}
			m_transform = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public int layer
		{
			get { return m_iLayer; }
			// Any value is kept here, unlike Unity, which rejects a layer outside 0 to 31 with an
			// error.
			set { m_iLayer = value; }
		}

		public string tag
		{
			get { return m_szTag; }
			// Any string is kept here, unlike Unity, which throws when the tag is not defined in
			// the project's tag list.
			set { m_szTag = value; }
		}

		public bool activeSelf
		{
			get { return m_bActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_bActiveSelf || m_bDestroyed)
				{
					return false;
				}
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Unity 4's obsolete flag: reads activeInHierarchy, writes as SetActive.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool bValue)
		{
			if (m_bActiveSelf == bValue)
			{
				return;
			}
			List<GameObject> lBefore = HierarchyWith(true);
			Dictionary<GameObject, bool> dWas = lBefore.ToDictionary(go => go, go => go.activeInHierarchy);
			m_bActiveSelf = bValue;
			foreach (GameObject go in lBefore)
			{
				bool bNow = go.activeInHierarchy;
				if (bNow != dWas[go])
				{
					go.OnActiveChanged(bNow);
				}
			}
		}

		internal List<GameObject> HierarchyWith(bool bIncludeInactive)
		{
			List<GameObject> lOut = new List<GameObject>();
			Collect(this, lOut, bIncludeInactive);
			return lOut;
		}

		private static void Collect(GameObject go, List<GameObject> lOut, bool bIncludeInactive)
		{
			if (go.m_bDestroyed || (!bIncludeInactive && !go.activeInHierarchy))
			{
				return;
			}
			lOut.Add(go);
			foreach (Transform child in go.m_transform.Children)
			{
				Collect(child.gameObject, lOut, bIncludeInactive);
			}
		}

		private void OnActiveChanged(bool bNow)
		{
			if (m_bIsPrefab)
			{
				return;
			}
			foreach (Component c in Components.ToArray())
			{
				IActivationListener listener = c as IActivationListener;
				if (listener != null && !c.m_bDestroyed)
				{
					listener.OnActivationChanged(bNow);
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_bDestroyed)
				{
					continue;
				}
				if (bNow)
				{
					if (!mb.m_bAwoken)
					{
						mb.m_bAwoken = true;
						Engine.Call(mb, "Awake");
					}
					if (mb.enabled)
					{
						Engine.Call(mb, "OnEnable");
					}
				}
				else if (mb.enabled && mb.m_bAwoken)
				{
					Engine.Call(mb, "OnDisable");
				}
				if (!bNow)
				{
					// Unity stops a behaviour's coroutines when its object goes inactive.
					Engine.StopCoroutines(mb, null);
				}
			}
		}

		#region components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string szClassName)
		{
			Type type = Engine.FindType(szClassName);
			if (type == null)
			{
				Debug.LogError("Can't add component because class '" + szClassName + "' doesn't exist!");
				return null;
			}
			return AddComponent(type);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) && m_transform != null)
			{
				return m_transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			Components.Add(c);
			c.OnAddedInternal();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !m_bIsPrefab)
			{
				Engine.Register(mb);
				if (activeInHierarchy && !Cloner.s_bBuilding)
				{
					mb.m_bAwoken = true;
					Engine.Call(mb, "Awake");
					if (mb.enabled && !mb.m_bDestroyed)
					{
						Engine.Call(mb, "OnEnable");
					}
				}
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in Components)
			{
				if (!c.m_bDestroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string szType)
		{
			foreach (Component c in Components)
			{
				if (!c.m_bDestroyed && c.GetType().Name == szType)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return Components.Where(c => !c.m_bDestroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject go in HierarchyWith(false))
			{
				T c = go.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool bIncludeInactive = false) where T : Component
		{
			List<T> lOut = new List<T>();
			foreach (GameObject go in HierarchyWith(bIncludeInactive))
			{
				lOut.AddRange(go.GetComponents<T>());
			}
			return lOut.ToArray();
		}
		#endregion

		#region messages
		public void SendMessage(string szMethod, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, szMethod, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + szMethod + " has no receiver!");
			}
		}

		public void BroadcastMessage(string szMethod, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool bAny = false;
			foreach (GameObject go in HierarchyWith(false))
			{
				bAny |= Engine.Send(go, szMethod, value);
			}
			if (!bAny && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + szMethod + " has no receiver!");
			}
		}
		#endregion

		public static GameObject Find(string szName)
		{
			foreach (GameObject go in s_lAll)
			{
				if (go.m_bDestroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (szName.Contains("/"))
				{
					string szPath = szName.TrimStart('/');
					int iSlash = szPath.IndexOf('/');
					if (go.transform.parent == null && go.name == szPath.Substring(0, iSlash))
					{
						Transform t = go.transform.Find(szPath.Substring(iSlash + 1));
						if (t != null && t.gameObject.activeInHierarchy)
						{
							return t.gameObject;
						}
					}
				}
				else if (go.name == szName)
				{
					return go;
				}
			}
			return null;
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		internal static void Forget(GameObject go)
		{
			s_lAll.Remove(go);
		}
	}
}
