// Stand-in for UnityEngine's AudioClip and AudioSource (engine not available here): a clip is a name
// and a length; a source keeps what it plays and since when (Time.time), and stops being busy when
// a clip that does not loop has run its length. Nothing is heard: what starts or stops sounding is
// written to the log ("[audio] ..."), with the source's volume.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float m_fLength;

		private AudioClip()
		{
		}

		/// <summary>Seconds.</summary>
		public float length
		{
			get { return m_fLength; }
		}

		/// <summary>A placeholder clip is whole once read.</summary>
		public bool isReadyToPlay
		{
			get { return true; }
		}

		/// <summary>A clip of the given length, for the placeholder asset reader.</summary>
		internal static AudioClip FromLength(string name, float seconds)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_fLength = seconds;
			return clip;
		}
	}

	public class AudioSource : Behaviour, IActivationListener
	{
		private AudioClip m_clip;
		private bool m_bLoop;
		private float m_fVolume = 1f;
		private bool m_bPlayOnAwake = true;
		private bool m_bIgnoreListenerVolume;

		private AudioClip m_playing;		// what Play started, or null
		private float m_fPlayStart;
		private List<float> m_lOneShotEnds = new List<float>();

		internal override void OnAddedInternal()
		{
			// A copy made by Instantiate starts silent, then plays on awake like a new one.
			m_playing = null;
			m_lOneShotEnds = new List<float>();
			((IActivationListener)this).OnActivationChanged(gameObject.activeInHierarchy && !gameObject.m_bIsPrefab);
		}

		void IActivationListener.OnActivationChanged(bool bActive)
		{
			if (!bActive)
			{
				Stop();
			}
			else if (m_bPlayOnAwake && m_clip != null && enabled)
			{
				Play();
			}
		}

		public AudioClip clip
		{
			get { return m_clip; }
			set { m_clip = value; }
		}

		public bool loop
		{
			get { return m_bLoop; }
			set { m_bLoop = value; }
		}

		/// <summary>0 to 1.</summary>
		public float volume
		{
			get { return m_fVolume; }
			set { m_fVolume = Mathf.Clamp01(value); }
		}

		public bool playOnAwake
		{
			get { return m_bPlayOnAwake; }
			set { m_bPlayOnAwake = value; }
		}

		public bool ignoreListenerVolume
		{
			get { return m_bIgnoreListenerVolume; }
			set { m_bIgnoreListenerVolume = value; }
		}

		/// <summary>True while the clip started by Play, or a one-shot, still sounds.</summary>
		public bool isPlaying
		{
			get
			{
				float fNow = Time.time;
				m_lOneShotEnds.RemoveAll(fEnd => fEnd <= fNow);
				if (m_lOneShotEnds.Count > 0)
				{
					return true;
				}
				if (m_playing != null && !m_bLoop && fNow >= m_fPlayStart + m_playing.length)
				{
					m_playing = null;
				}
				return m_playing != null;
			}
		}

		/// <summary>Plays the clip from its start (again, if it was playing).</summary>
		public void Play()
		{
			Report("play " + (m_clip != null ? m_clip.name : "nothing") + (m_bLoop ? " looping" : string.Empty));
			m_playing = m_clip;
			m_fPlayStart = Time.time;
		}

		/// <summary>Stops the clip and any one-shots.</summary>
		public void Stop()
		{
			if (isPlaying)
			{
				Report("stop " + (m_playing != null ? m_playing.name : "one-shots"));
			}
			m_playing = null;
			m_lOneShotEnds.Clear();
		}

		/// <summary>Plays the clip once over whatever plays, leaving clip and loop as they are.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
			{
				Report("one-shot " + clip.name);
				m_lOneShotEnds.Add(Time.time + clip.length);
			}
		}

		private void Report(string szWhat)
		{
			Debug.Log("[audio] " + gameObject.name + ": " + szWhat + " at volume " + m_fVolume.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
