// Stand-in for UnityEngine.MonoBehaviour (the engine is not available here): coroutines, Invoke and
// the per-frame messages, all run by Engine.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		/// <summary>Starts the named IEnumerator method; only such a coroutine can be stopped by name.</summary>
		public Coroutine StartCoroutine(string szMethod)
		{
			return Engine.StartCoroutine(this, szMethod);
		}

		public void StopCoroutine(string szMethod)
		{
			Engine.StopCoroutines(this, szMethod);
		}

		public void Invoke(string szMethod, float fTime)
		{
			Engine.AddInvoke(this, szMethod, fTime);
		}

		public void CancelInvoke(string szMethod)
		{
			Engine.CancelInvoke(this, szMethod);
		}

	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_fSeconds;

		public WaitForSeconds(float fSeconds)
		{
			m_fSeconds = fSeconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested).</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly System.Collections.Generic.Stack<IEnumerator> m_stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal MonoBehaviour m_owner;
		internal string m_szMethod;
		internal bool m_bDone;
		internal object m_wait;
		internal float m_fResumeAt;
		internal int m_iYieldFrame;
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
