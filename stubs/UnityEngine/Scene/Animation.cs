// Stand-in for UnityEngine's legacy Animation, AnimationState and AnimationClip (engine not available
// here): an Animation keeps one state per clip, which plays from a time and at a speed measured in
// Time.time; a clip that does not loop stops and rewinds at its length, and a cross-fade stops the
// other states when the fade ends. No pose is computed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		private float m_fLength;
		private bool m_bLoop;

		public float length
		{
			get { return m_fLength; }
		}

		internal bool loop
		{
			get { return m_bLoop; }
		}

		/// <summary>A clip of the given length (seconds); a looping one plays until stopped.</summary>
		internal static AnimationClip FromLength(string szName, float fSeconds, bool bLoop = false)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = szName;
			clip.m_fLength = fSeconds;
			clip.m_bLoop = bLoop;
			return clip;
		}
	}

	public class AnimationState
	{
		private readonly AnimationClip m_clip;
		private readonly string m_szName;
		private bool m_bEnabled;
		private float m_fTime;
		private float m_fStamp;			// Time.time when m_fTime was last brought up to date
		private float m_fSpeed = 1f;
		private float m_fWeight;
		private float m_fStopAt = -1f;	// end of a fade-out, or -1

		internal AnimationState(AnimationClip clip, string szName)
		{
			m_clip = clip;
			m_szName = szName;
		}

		/// <summary>A fresh, stopped state for the same clip and speed (for a copied Animation).</summary>
		internal AnimationState Copy()
		{
			AnimationState copy = new AnimationState(m_clip, m_szName);
			copy.m_fSpeed = m_fSpeed;
			return copy;
		}

		public string name
		{
			get { return m_szName; }
		}

		public float length
		{
			get { return m_clip == null ? 0f : m_clip.length; }
		}

		public float time
		{
			get
			{
				Advance();
				return m_fTime;
			}
			set
			{
				Advance();
				m_fTime = value;
			}
		}

		public float speed
		{
			get { return m_fSpeed; }
			set
			{
				Advance();
				m_fSpeed = value;
			}
		}

		/// <summary>True while the state plays; setting it starts or stops it where it stands.</summary>
		public bool enabled
		{
			get
			{
				Advance();
				return m_bEnabled;
			}
			set
			{
				Advance();
				m_bEnabled = value;
				m_fStopAt = -1f;
			}
		}

		public float weight
		{
			get { return m_fWeight; }
			set { m_fWeight = value; }
		}

		internal bool IsPlaying()
		{
			Advance();
			return m_bEnabled;
		}

		/// <summary>Plays from the start, or goes on where it is when already playing.</summary>
		internal void Start()
		{
			Advance();
			if (!m_bEnabled)
			{
				m_bEnabled = true;
				m_fTime = 0f;
			}
			m_fStopAt = -1f;
			m_fWeight = 1f;
		}

		/// <summary>Stops and rewinds.</summary>
		internal void Stop()
		{
			m_bEnabled = false;
			m_fTime = 0f;
			m_fStopAt = -1f;
			m_fStamp = Time.time;
		}

		internal void FadeOut(float fLength)
		{
			Advance();
			if (!m_bEnabled)
			{
				return;
			}
			if (fLength <= 0)
			{
				Stop();
			}
			else if (m_fStopAt < 0)
			{
				m_fStopAt = Time.time + fLength;
			}
		}

		private void Advance()
		{
			float fNow = Time.time;
			if (m_bEnabled)
			{
				m_fTime += (fNow - m_fStamp) * m_fSpeed;
				bool bClipEnded = m_clip != null && !m_clip.loop && m_fSpeed > 0 && m_fTime >= m_clip.length;
				if (bClipEnded || (m_fStopAt >= 0 && fNow >= m_fStopAt))
				{
					Stop();
				}
			}
			m_fStamp = fNow;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> m_lStates = new List<AnimationState>();
		private AnimationClip m_clip;

		internal override void OnAddedInternal()
		{
			// A copy made by Instantiate gets its own states, stopped.
			List<AnimationState> lStates = new List<AnimationState>();
			foreach (AnimationState state in m_lStates)
			{
				lStates.Add(state.Copy());
			}
			m_lStates = lStates;
		}

		/// <summary>The default clip, played by Play(); setting it adds its state.</summary>
		public AnimationClip clip
		{
			get { return m_clip; }
			set
			{
				m_clip = value;
				if (value != null && this[value.name] == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		/// <summary>The state of that name, or null.</summary>
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_lStates)
				{
					if (state.name == name)
					{
						return state;
					}
				}
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_lStates)
				{
					if (state.IsPlaying())
					{
						return true;
					}
				}
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null)
			{
				m_lStates.Remove(old);
			}
			m_lStates.Add(new AnimationState(clip, newName));
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.IsPlaying();
		}

		public bool Play()
		{
			return m_clip != null && Play(m_clip.name);
		}

		/// <summary>Stops every other state and plays this one; false when there is no such clip.</summary>
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			if (target == null)
			{
				return false;
			}
			foreach (AnimationState state in m_lStates)
			{
				if (state != target && state.IsPlaying())
				{
					state.Stop();
				}
			}
			target.Start();
			return true;
		}

		/// <summary>Plays this state and stops the others once fadeLength seconds have passed.</summary>
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			AnimationState target = this[animation];
			if (target == null)
			{
				return;
			}
			foreach (AnimationState state in m_lStates)
			{
				if (state != target)
				{
					state.FadeOut(fadeLength);
				}
			}
			target.Start();
		}

		public void Stop()
		{
			foreach (AnimationState state in m_lStates)
			{
				state.Stop();
			}
		}

		/// <summary>Applies the current pose; the stand-in has no pose to apply.</summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return m_lStates.ToArray().GetEnumerator();
		}
	}
}
