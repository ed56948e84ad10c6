// Part of the UnityEngine stand-in: the player loop that Unity runs. One Step() is one frame of
// 1/30 s game time: Start of new behaviours, physics and FixedUpdate, Update, Invoke and
// coroutines, LateUpdate, the destroys made so far, one OnGUI pass, then the destroys made in it and
// a pending LoadLevel. No frame runs once the code has called Application.Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames on a fixed 1/30 s clock rather than on real time. Messages are called by
	/// reflection on one list of registered behaviours, and a frame drains the coroutine, invoke
	/// and destroy queues in a set order. Behaviours join the list through Register and leave it
	/// when destroyed. Reset empties these lists and resets Time, Resources, PlayerPrefs,
	/// Application and the GUI recorder.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		private static readonly List<MonoBehaviour> s_lBehaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_lCoroutines = new List<Coroutine>();
		private static readonly List<Invocation> s_lInvokes = new List<Invocation>();
		private static readonly List<KeyValuePair<Object, float>> s_lDestroys = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> s_dMethods = new Dictionary<string, MethodInfo>();
		private static readonly Dictionary<string, Type> s_dTypes = new Dictionary<string, Type>();
		private static readonly List<string> s_lLevels = new List<string>();
		internal static string s_szPendingLevel;
		private static string s_szRootPath;

		/// <summary>Raised after a level load has cleared the scene: a test builds the level's objects here.</summary>
		public static event Action<string> SceneLoaded;

		private sealed class Invocation
		{
			public MonoBehaviour m_owner;
			public string m_szMethod;
			public float m_fTime;
		}

		/// <summary>The folder holding StreamingAssets/ and Resources/ (the project's root).</summary>
		public static string RootPath
		{
			get
			{
				if (s_szRootPath == null)
				{
					string szEnv = Environment.GetEnvironmentVariable("GAME_ROOT");
					if (!string.IsNullOrEmpty(szEnv))
					{
						s_szRootPath = Path.GetFullPath(szEnv);
					}
					else
					{
						DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
						while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "StreamingAssets")))
						{
							dir = dir.Parent;
						}
						s_szRootPath = dir == null ? Directory.GetCurrentDirectory() : dir.FullName;
					}
				}
				return s_szRootPath;
			}
			set { s_szRootPath = value; }
		}

		/// <summary>Application.persistentDataPath; the player or a test sets it.</summary>
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");

		#region frames
		public static void Step()
		{
			Time.Advance();
			StartNew();
			if (Time.timeScale > 0)
			{
				// Unity runs FixedUpdate as many times as whole fixed steps fit in the frame,
				// which can be zero or several. Here it runs exactly once per frame while
				// timeScale is above zero, after one physics step of fixedDeltaTime times
				// timeScale.
				Physics.Simulate(Time.fixedDeltaTime * Time.timeScale);
				CallAll("FixedUpdate");
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines();
			CallAll("LateUpdate");
			RunDestroys();
			GUIRecorder.BeginFrame();
			// Unity calls OnGUI several times per frame, for layout, for repaint and once per
			// input event. Here each behaviour that has the method gets a single call per frame.
			CallAll("OnGUI", true);
			GUIRecorder.EndFrame();
			RunDestroys();
			if (s_szPendingLevel != null)
			{
				LoadLevelNow();
			}
		}

		public static void Run(int iFrames)
		{
			for (int i = 0; i < iFrames && !Application.QuitRequested; i++)
			{
				Step();
			}
		}

		/// <summary>Runs frames until S seconds of game time have passed (at least one frame).</summary>
		public static void RunSeconds(float fSeconds)
		{
			int iFrames = Math.Max(1, (int)Math.Ceiling(fSeconds / FrameTime - 1e-4));
			Run(iFrames);
		}

		/// <summary>Runs frames until the condition holds or the frame budget is spent.</summary>
		public static bool RunUntil(Func<bool> condition, int iMaxFrames = 3000)
		{
			for (int i = 0; i < iMaxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				Step();
			}
			return condition();
		}

		/// <summary>Destroys every object and clears time, invokes, cached assets and the drawn frame (tests, quit).</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.AllLive.Where(g => g.transform.parent == null).ToArray())
			{
				DestroyNow(go);
			}
			GameObject.AllList.Clear();
			s_lBehaviours.Clear();
			s_lCoroutines.Clear();
			s_lInvokes.Clear();
			s_lDestroys.Clear();
			s_szPendingLevel = null;
			SceneLoaded = null;
			Time.Reset();
			Resources.Clear();
			PlayerPrefs.Reload();
			Application.Reset();
			GUIRecorder.Reset();
		}

		private static void StartNew()
		{
			foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
			{
				if (!mb.m_bStarted && mb.m_bAwoken && !mb.m_bDestroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.m_bStarted = true;
					Call(mb, "Start");
				}
			}
		}

		private static void CallAll(string szMethod, bool bIsGUI = false)
		{
			foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
			{
				if (mb.m_bStarted && !mb.m_bDestroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					if (bIsGUI)
					{
						if (FindMethod(mb.GetType(), szMethod) == null)
						{
							continue;
						}
						GUIRecorder.BeginOnGUI();
					}
					Call(mb, szMethod);
				}
			}
		}
		#endregion

		#region messages
		internal static void Register(MonoBehaviour mb)
		{
			s_lBehaviours.Add(mb);
		}

		internal static Type FindType(string szName)
		{
			Type type;
			if (!s_dTypes.TryGetValue(szName, out type))
			{
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = asm.GetType(szName, false) ?? asm.GetType("UnityEngine." + szName, false);
					if (type != null && typeof(Component).IsAssignableFrom(type))
					{
						break;
					}
					type = null;
				}
				s_dTypes[szName] = type;
			}
			return type;
		}

		/// <summary>A method by name on the runtime type or its bases, public or private.</summary>
		internal static MethodInfo FindMethod(Type type, string szMethod)
		{
			string szKey = type.FullName + ":" + szMethod;
			MethodInfo found;
			if (s_dMethods.TryGetValue(szKey, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == szMethod && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null)
				{
					break;
				}
			}
			s_dMethods[szKey] = found;
			return found;
		}

		/// <summary>Calls a message on one behaviour; true when it has the method.</summary>
		internal static bool Call(MonoBehaviour mb, string szMethod, object arg = null)
		{
			MethodInfo method = FindMethod(mb.GetType(), szMethod);
			if (method == null)
			{
				return false;
			}
			ParameterInfo[] arParams = method.GetParameters();
			object[] arArgs = null;
			if (arParams.Length == 1)
			{
				Type pt = arParams[0].ParameterType;
				arArgs = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			try
			{
				object result = method.Invoke(mb, arArgs);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(mb, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + szMethod + " of class " + mb.GetType().Name + ": " + e.Message);
			}
			return true;
		}

		/// <summary>Sends a message to every behaviour of an active object, enabled or not, as Unity
		/// does; true when one has it.</summary>
		public static bool Send(GameObject go, string szMethod, object arg)
		{
			bool bAny = false;
			if (go == null || go.m_bIsPrefab || !go.activeInHierarchy)
			{
				return false;
			}
			foreach (Component c in go.Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_bDestroyed && mb.m_bAwoken)
				{
					bAny |= Call(mb, szMethod, arg);
				}
			}
			return bAny;
		}

		/// <summary>Sends a message to every live, active behaviour (OnApplicationPause and the like).</summary>
		public static void SendToAll(string szMethod, object arg)
		{
			foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
			{
				if (mb.m_bAwoken && !mb.m_bDestroyed && mb.gameObject.activeInHierarchy)
				{
					Call(mb, szMethod, arg);
				}
			}
		}

		internal static void AwakeTree(GameObject root)
		{
			foreach (GameObject go in root.HierarchyWith(false))
			{
				foreach (Component c in go.Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_bAwoken && !mb.m_bDestroyed)
					{
						mb.m_bAwoken = true;
						Call(mb, "Awake");
						if (mb.enabled && !mb.m_bDestroyed)
						{
							Call(mb, "OnEnable");
						}
					}
				}
			}
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, string szMethod)
		{
			MethodInfo method = FindMethod(owner.GetType(), szMethod);
			// An unknown method name gives a coroutine that is already done and logs nothing.
			// Unity instead logs an error that the coroutine could not be started.
			return StartCoroutine(owner, method == null ? null : (IEnumerator)method.Invoke(owner, null), szMethod);
		}

		/// <summary>Stops the owner's coroutines started by that name, or all of them for null.</summary>
		internal static void StopCoroutines(MonoBehaviour owner, string szMethod)
		{
			foreach (Coroutine co in s_lCoroutines)
			{
				if (ReferenceEquals(co.m_owner, owner) && (szMethod == null || co.m_szMethod == szMethod))
				{
					co.m_bDone = true;
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string szMethod = null)
		{
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_szMethod = szMethod;
			if (routine == null)
			{
				co.m_bDone = true;
				return co;
			}
			co.m_stack.Push(routine);
			s_lCoroutines.Add(co);
			Resume(co);
			return co;
		}

		private static void Resume(Coroutine co)
		{
			while (!co.m_bDone)
			{
				if (co.m_owner.m_bDestroyed)
				{
					co.m_bDone = true;
					return;
				}
				IEnumerator top = co.m_stack.Peek();
				bool bMoved;
				try
				{
					bMoved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_bDone = true;
					return;
				}
				if (!bMoved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
					{
						co.m_bDone = true;
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					co.m_stack.Push((IEnumerator)yielded);
					continue;
				}
				Coroutine inner = yielded as Coroutine;
				if (inner != null && inner.m_bDone)
				{
					continue;
				}
				co.m_wait = yielded;
				co.m_iYieldFrame = Time.frameCount;
				WaitForSeconds wait = yielded as WaitForSeconds;
				if (wait != null)
				{
					co.m_fResumeAt = Time.time + wait.m_fSeconds;
				}
				return;
			}
		}

		private static bool IsReady(Coroutine co)
		{
			object wait = co.m_wait;
			if (wait is Coroutine)
			{
				return ((Coroutine)wait).m_bDone;
			}
			if (wait is WWW)
			{
				return ((WWW)wait).isDone;
			}
			if (Time.frameCount <= co.m_iYieldFrame)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.time >= co.m_fResumeAt - 1e-5f;
			}
			return true;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in s_lCoroutines.ToArray())
			{
				// Unity stops a behaviour's coroutines when its GameObject is deactivated. Here
				// only destruction of the owner ends them, so they keep running on inactive
				// objects.
				if (!co.m_bDone && co.m_owner.m_bDestroyed)
				{
					co.m_bDone = true;
				}
				if (!co.m_bDone && IsReady(co))
				{
					Resume(co);
				}
			}
			s_lCoroutines.RemoveAll(co => co.m_bDone);
		}
		#endregion

		#region invoke
		internal static void AddInvoke(MonoBehaviour owner, string szMethod, float fTime)
		{
			s_lInvokes.Add(new Invocation { m_owner = owner, m_szMethod = szMethod, m_fTime = Time.time + fTime });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string szMethod)
		{
			s_lInvokes.RemoveAll(inv => inv.m_owner == owner && (szMethod == null || inv.m_szMethod == szMethod));
		}

		private static void RunInvokes()
		{
			foreach (Invocation inv in s_lInvokes.ToArray())
			{
				if (!s_lInvokes.Contains(inv))
				{
					continue;
				}
				if (inv.m_owner.m_bDestroyed)
				{
					s_lInvokes.Remove(inv);
					continue;
				}
				if (Time.time < inv.m_fTime - 1e-5f)
				{
					continue;
				}
				s_lInvokes.Remove(inv);
				if (!Call(inv.m_owner, inv.m_szMethod))
				{
					Debug.LogError("Trying to Invoke method: " + inv.m_owner.GetType().Name + "." + inv.m_szMethod + " couldn't be called.");
				}
			}
		}
		#endregion

		#region destroy and levels
		internal static void ScheduleDestroy(Object obj, float fDelay)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			s_lDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + fDelay));
		}

		private static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in s_lDestroys.ToArray())
			{
				if (pair.Value <= Time.time + 1e-5f)
				{
					s_lDestroys.Remove(pair);
					DestroyNow(pair.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.Children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				bool bActive = go.activeInHierarchy;
				foreach (Component c in go.Components.ToArray())
				{
					DestroyComponent(c, bActive);
				}
				go.m_bDestroyed = true;
				go.transform.m_bDestroyed = true;
				if (go.transform.parent != null)
				{
					go.transform.parent.Children.Remove(go.transform);
				}
				GameObject.Forget(go);
				go.OnDestroyInternal();
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted.");
					return;
				}
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.Components.Remove(comp);
				return;
			}
			obj.m_bDestroyed = true;
			obj.OnDestroyInternal();
		}

		private static void DestroyComponent(Component c, bool bActive)
		{
			if (c.m_bDestroyed)
			{
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_bAwoken)
			{
				if (bActive && mb.enabled)
				{
					Call(mb, "OnDisable");
				}
				Call(mb, "OnDestroy");
			}
			c.m_bDestroyed = true;
			if (mb != null)
			{
				s_lBehaviours.Remove(mb);
				s_lInvokes.RemoveAll(inv => inv.m_owner == mb);
			}
			c.OnDestroyInternal();
		}

		internal static void RequestLevel(string szName)
		{
			s_szPendingLevel = szName;
		}

		private static void LoadLevelNow()
		{
			string szName = s_szPendingLevel;
			s_szPendingLevel = null;
			foreach (GameObject go in GameObject.AllLive.Where(g => g.transform.parent == null && !g.m_bKeepOnLoad).ToArray())
			{
				DestroyNow(go);
			}
			if (!s_lLevels.Contains(szName))
			{
				s_lLevels.Add(szName);
			}
			Application.SetLoadedLevel(szName);
			Debug.Log("[engine] level loaded: " + szName);
			if (SceneLoaded != null)
			{
				SceneLoaded(szName);
			}
			// Unity passes the scene's build index. Here the argument is the level's place in the
			// order names were first loaded: the first level gets 0, a second new name gets 1, and
			// reloading the first gives 0 again.
			SendToAll("OnLevelWasLoaded", s_lLevels.IndexOf(szName));
		}
		#endregion
	}
}
