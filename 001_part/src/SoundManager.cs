using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound manager.
/// </summary>
public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Upper bound for every volume set here; each new source starts at this value.
	/// </summary>
	public const float			MAX_VOLUME = 1.0f;
	private AudioSource 		m_audioSourceOneShot = null;					// audio source of the manager
	/// <summary>
	/// Caches failed loads too: a null entry is stored, so a missing resource is never reloaded and
	/// keeps logging an error.
	/// </summary>
	private Dictionary<int, AudioClip> m_audioClips = new Dictionary<int, AudioClip>();	// dictionary of audio clips that use resource id as key
	/// <summary>
	/// Time until which a clip is treated as still playing; an entry is added with 0 the first time
	/// the clip is looked up.
	/// </summary>
	private Dictionary<int, float>	m_audioEndTimes = new Dictionary<int, float>();		// dictionary of audio end times
	private List<SoundClip>		m_syncSoundClips = new List<SoundClip>();		// list of sync sound clips
	private float				m_fMaxVolume = MAX_VOLUME;						// max value of the volume
	
	/// <summary>
	/// Init the sound manager
	/// </summary>
	public void Awake()
	{
		m_audioSourceOneShot = gameObject.AddComponent<AudioSource>();
		m_audioSourceOneShot.volume = m_fMaxVolume;
	}
	
	/// <summary>
	/// Play a sound once only
	/// </summary>
	/// <param name="eID">the sound enum id</param>
	/// <param name="bIsOneSoundATime">should we play only one sound for the id for a time?</param>
	public void PlayOneShot(eSoundID eID, bool bIsOneSoundATime = false)
	{
		PlayOneShot((int)eID, bIsOneSoundATime);
	}
	
	/// <summary>
	/// Get the audio clip
	/// </summary>
	/// <param name="eID">the sound enum id</param>
	public AudioClip GetAudioClip(eSoundID eID)
	{
		return GetAudioClip((int)eID);
	}
	
	/// <summary>
	/// Play a sound once only
	/// </summary>
	/// <param name="iID">the resource id</param>
	/// <param name="bIsOneSoundATime">should we play only one sound for the id for a time?</param>
	private void PlayOneShot(int iID, bool bIsOneSoundATime)
	{
		AudioClip clip = GetAudioClip(iID);
		if(clip != null)
		{
			// Always true once GetAudioClip has returned a non-null clip, because the lookup adds
			// the end-time entry.
			if(m_audioEndTimes.ContainsKey(iID) == true)
			{
				if(bIsOneSoundATime == true)
				{
					// Skips the call while an earlier play of the same id has not run past its
					// clip length.
					if(Time.time > m_audioEndTimes[iID])
					{
						m_audioEndTimes[iID] = Time.time + clip.length;
						m_audioSourceOneShot.loop = false;
						// Clearing the clip and loop keeps a looped clip from LoopPlay from
						// carrying over to the one-shot source.
						m_audioSourceOneShot.clip = null;
						m_audioSourceOneShot.PlayOneShot(clip);
					}
				}
				else
				{
					// Each overlapping play gets its own SoundClip component, which Stop destroys
					// later; entries of clips that have ended are dropped first.
					m_syncSoundClips.RemoveAll(c => c == null);
					SoundClip soundClip = gameObject.AddComponent<SoundClip>();
					m_syncSoundClips.Add(soundClip);
					// -1 is passed as the length here; SynchronizedLoopPlay also passes it when no
					// positive length is given.
					soundClip.Init(clip, m_fMaxVolume, -1f);
				}
			}
		}
		else
		{
			Debug.LogError("null sound clip " + (eSoundID)iID + " " + iID);
		}
	}
	
	/// <summary>
	/// Stop playing any sound.
	/// </summary>
	public void Stop()
	{
		// Entries may already have been destroyed elsewhere, so null ones are skipped.
		foreach(SoundClip clip in m_syncSoundClips)
		{
			if(null != clip)
				Destroy(clip);
		}
		m_syncSoundClips.Clear();
		m_audioSourceOneShot.Stop();
		m_audioSourceOneShot.clip		= null;
		m_audioSourceOneShot.loop		= false;
	}
	
	/// <summary>
	/// Loop play the specified sound when needed
	/// </summary>
	/// <param name='eID'>
	/// E identifier.
	/// </param>
	public void LoopPlay(eSoundID eID)
	{
		int iID = (int)eID;
		AudioClip clip = GetAudioClip(iID);
		if(clip != null)
		{
			if(m_audioEndTimes.ContainsKey(iID) == true)
			{
				// Restarts the loop only after the stored end time, so calling this every frame
				// does not restart the clip.
				if(Time.time > m_audioEndTimes[iID])
				{
					m_audioEndTimes[iID] = Time.time + clip.length;
					m_audioSourceOneShot.loop = true;
					m_audioSourceOneShot.clip = clip;
					m_audioSourceOneShot.Play();
				}
			}
		}
		else
		{
			Debug.LogError("null sound clip " + (eSoundID)iID + " " + iID);
		}
	}
	
	/// <summary>
	/// Synchronizeds the loop play.
	/// </summary>
	/// <param name='eID'>
	/// E I.
	/// </param>
	/// <param name='fLength'>
	/// F length.
	/// </param>
	public void SynchronizedLoopPlay(eSoundID eID, float fLength)
	{
		int iID = (int)eID;
		AudioClip clip = GetAudioClip(iID);
		if(clip != null)
		{
			if(m_audioEndTimes.ContainsKey(iID) == true)
			{
				m_syncSoundClips.RemoveAll(c => c == null);
				SoundClip soundClip = gameObject.AddComponent<SoundClip>();
				m_syncSoundClips.Add(soundClip);
				// Zero or a negative length falls back to -1, the same value the unsynchronised
				// path passes.
				if(fLength > 0)
				{
					soundClip.Init(clip, m_fMaxVolume, fLength);
				}
				else
				{
					soundClip.Init(clip, m_fMaxVolume, -1f);
				}
			}
		}
		else
		{
			Debug.LogError("null sound clip " + (eSoundID)iID + " " + iID);
		}
	}
	
	/// <summary>
	/// Gets the sound clip's length
	/// </summary>
	/// <returns>
	/// The audio clip length.
	/// </returns>
	/// <param name='eID'>
	/// E identifier.
	/// </param>
	public float GetAudioClipLength(eSoundID eID)
	{
		AudioClip clip = GetAudioClip((int)eID);
		if(null == clip) return 0;
		return clip.length;
	}
	
	/// <summary>
	/// Gets the audio clip.
	/// </summary>
	/// <returns>
	/// The audio clip.
	/// </returns>
	/// <param name='iID'>
	/// I I.
	/// </param>
	private AudioClip GetAudioClip(int iID)
	{
		AudioClip clip = null;
		if(m_audioClips.ContainsKey(iID) == false)
		{
			// Resource path is the id padded to two digits, e.g. id 7 loads "SFX/sound07" and id
			// 123 loads "SFX/sound123".
			string szResPath = string.Format("SFX/sound{0:00}", iID);
			clip = Resources.Load(szResPath) as AudioClip;
			m_audioClips.Add(iID, clip);
			m_audioEndTimes.Add(iID, 0);
		}
		else
		{
			clip = m_audioClips[iID];
		}
		return clip;
	}	

	/// <summary>
	///   Clear the references of assets
	/// </summary>
	public void ClearReferences()
	{
		if(m_audioSourceOneShot != null)
		{
			m_audioSourceOneShot.Stop();
		}
		
		// Both caches are cleared together, so a later lookup reloads the clip and its end time
		// resets to 0.
		m_audioClips.Clear();
		m_audioEndTimes.Clear();
	}
}
