// Stand-in for UnityEngine's ParticleSystem (engine not available here): counts particles without
// drawing them. A played system emits emissionRate particles a second for its duration, Emit adds
// particles at once, and each lives startLifetime seconds (all in Time.time). The settings a prefab
// would carry hold Unity's defaults, except that the system does not loop: the code's effects are
// one-shots that switch themselves off once stopped (DeactiveAfterEmit, DespawnAfterEmit).
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component, IActivationListener
	{
		internal float m_fDuration = 5f;
		internal bool m_bLoop = false;
		internal float m_fStartLifetime = 5f;
		internal float m_fEmissionRate = 10f;
		internal bool m_bPlayOnAwake = true;

		private bool m_bPlaying;
		private float m_fPlayStart;
		private float m_fClearTime = float.MinValue;
		private List<float> m_lEmitTimes = new List<float>();	// one entry per particle from Emit

		internal override void OnAddedInternal()
		{
			// A copy made by Instantiate starts empty, then plays on awake like a new one.
			m_lEmitTimes = new List<float>();
			m_bPlaying = false;
			((IActivationListener)this).OnActivationChanged(gameObject.activeInHierarchy && !gameObject.m_bIsPrefab);
		}

		void IActivationListener.OnActivationChanged(bool bActive)
		{
			if (!bActive)
			{
				m_bPlaying = false;
				Clear();
			}
			else if (m_bPlayOnAwake)
			{
				m_bPlaying = true;
				m_fPlayStart = Time.time;
			}
		}

		/// <summary>Particles alive now.</summary>
		public int particleCount
		{
			get
			{
				float fNow = Time.time;
				m_lEmitTimes.RemoveAll(fBorn => fBorn + m_fStartLifetime <= fNow);
				int iCount = m_lEmitTimes.Count;
				if (m_bPlaying && m_fEmissionRate > 0)
				{
					// Emitted after the later of birth cut-off, last Clear and the start, up to now or
					// the end of the duration.
					float fFrom = System.Math.Max(fNow - m_fStartLifetime, System.Math.Max(m_fClearTime, m_fPlayStart));
					float fTo = m_bLoop ? fNow : System.Math.Min(fNow, m_fPlayStart + m_fDuration);
					if (fTo > fFrom)
					{
						iCount += Emitted(fTo) - Emitted(fFrom);
					}
				}
				return iCount;
			}
		}

		/// <summary>Neither emitting nor holding live particles.</summary>
		public bool isStopped
		{
			get { return !IsEmitting() && particleCount == 0; }
		}

		/// <summary>Starts emitting, unless it already is.</summary>
		public void Play()
		{
			if (!IsEmitting())
			{
				m_bPlaying = true;
				m_fPlayStart = Time.time;
			}
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				m_lEmitTimes.Add(Time.time);
			}
		}

		/// <summary>Removes every live particle; emission goes on.</summary>
		public void Clear()
		{
			m_lEmitTimes.Clear();
			m_fClearTime = Time.time;
		}

		private bool IsEmitting()
		{
			return m_bPlaying && (m_bLoop || Time.time < m_fPlayStart + m_fDuration);
		}

		private int Emitted(float fTime)
		{
			return (int)System.Math.Floor((fTime - m_fPlayStart) * m_fEmissionRate);
		}
	}
}
