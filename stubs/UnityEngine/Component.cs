// Stand-in for UnityEngine.Component (the engine is not available here): a part of a GameObject,
// with the lookups and messages the game code calls on it.

namespace UnityEngine
{
	/// <summary>
	/// Forwards component lookups and messages to the owning GameObject. The accessors such as
	/// rigidbody and audio run a fresh GetComponent on every read.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject == null ? null : m_gameObject.transform; }
		}

		public override string name
		{
			get { return m_gameObject == null ? base.name : m_gameObject.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
		}

		/// <summary>Called right after the engine attaches the component, before Awake.</summary>
		internal virtual void OnAddedInternal()
		{
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool bIncludeInactive = false) where T : Component
		{
			return m_gameObject.GetComponentsInChildren<T>(bIncludeInactive);
		}

		public T[] GetComponents<T>() where T : Component
		{
			return m_gameObject.GetComponents<T>();
		}

		public void SendMessage(string szMethod, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.SendMessage(szMethod, value, options);
		}

		public void BroadcastMessage(string szMethod, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.BroadcastMessage(szMethod, value, options);
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
				{
					return;
				}
				m_bEnabled = value;
				if (!m_bDestroyed && m_gameObject != null && m_gameObject.activeInHierarchy && this is MonoBehaviour)
				{
					MonoBehaviour mb = (MonoBehaviour)this;
					if (mb.m_bAwoken)
					{
						Engine.Call(mb, value ? "OnEnable" : "OnDisable");
					}
				}
			}
		}
	}
}
