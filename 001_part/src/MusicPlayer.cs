/*
 * Plays one looping background track at a time and switches tracks through a state machine that
 * Update drives. Play and Stop only record the requested track name and enter eFadeOut. Update
 * then lowers the volume over the fade time and calls PlayNew to start a WWWManager load. It waits
 * in ePreparePlay until the load finishes, then starts the clip and moves to ePlaying. While
 * m_bWaitForPatching is set, a successful MusicUpdater patch starts a fresh fade, and an empty
 * target name makes the fade end in eNone with nothing playing.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayer : MonoBehaviour
{    
	/// <summary>
	/// SetVolume clamps the playing volume to the range 0 to this value.
	/// </summary>
	public const float MAX_VOLUME = 0.5f;
	
	string m_szCurrentMusicName = string.Empty;
	string m_szNewMusicName = string.Empty;
	
	/// <summary>
	/// Mirrors the load job's progress while loading and is set to 1 once the clip is loaded.
	/// </summary>
	public float m_fProgress = 0.0f;
	public EPlayState m_ePlayState = EPlayState.eNone;
	
	MusicUpdater m_pkMusicUpdater = null;
	WWWLoadingJob m_pkTmpLoadingJob = null;
	WWWLoadingJob m_pkCurrentLoadingJob = null;
	AudioSource m_pkAudioSource = null;
	
	string m_szURL = string.Empty;
	
	/// <summary>
	/// The remaining fade time; Update scales the volume by its ratio to m_fFadeOutTotalTime.
	/// </summary>
	float m_fFadeOutTime = 0.0f;
	float m_fFadeOutTotalTime = 0.0f;
	
	public bool m_bWaitForPatching = false;
	float m_fMaxVolume = MAX_VOLUME;
	        	
	void Awake()
	{
		// ignoreListenerVolume keeps the global AudioListener volume from scaling the music, and
		// loop repeats the track until the next switch.
		m_pkAudioSource = gameObject.AddComponent("AudioSource") as AudioSource;
		m_pkAudioSource.playOnAwake = false;
		m_pkAudioSource.ignoreListenerVolume = true;
		m_pkAudioSource.loop = true;
		m_pkMusicUpdater = gameObject.AddComponent("MusicUpdater") as MusicUpdater;
	}
	
	public IEnumerator Init( string szURL )
	{
		// Stores the base URL with "/android" appended and finishes in one step, so a coroutine
		// caller resumes at once.
		szURL += "/android";
		
		Debug.Log("[Music Player] " + Time.time + " Start initializing.");
		
		m_szURL = szURL;
		yield break;
	}
	
	public bool IsInitSucceed()
	{
		return true;
	}
    
    public void Play( eMusicName eMusicClipName, float fFadeOutTime = 1.0f)
	{
		// The track name is the enum's integer value padded to two digits, e.g. 3 gives "03" and
		// 12 gives "12".
		Play( string.Format("{0:00}", (int)eMusicClipName), fFadeOutTime);
	}
	
    public void Play(string szMusicClipName, float fFadeOutTime)
	{
		m_bWaitForPatching = PrepareNewMusic(szMusicClipName);
		
		if( false == m_bWaitForPatching )
		{
			// Asking for the track that is already playing does nothing, but this check applies
			// only when no patch wait is pending.
			if(m_ePlayState == EPlayState.ePlaying && m_szCurrentMusicName == m_szNewMusicName)
			{
				return;
			}
		}
		
		Debug.Log("[Music Player] " + Time.time + " Prepare playing music : " + m_szNewMusicName);
		
		// This must run before the state change. SetFadeOutTime resets the timer only when not
		// already fading, so a second Play during a fade keeps the remaining fade time and only
		// swaps the target name.
		SetFadeOutTime(fFadeOutTime);
		m_ePlayState = EPlayState.eFadeOut;
		
	}
	
	public void Stop(float fFadeOutTime)
	{
		// Clearing both names leaves PlayNew nothing to load, so the fade ends in eNone.
		m_szNewMusicName = string.Empty;
		m_szCurrentMusicName = string.Empty;
		m_bWaitForPatching = false;
		
		SetFadeOutTime(fFadeOutTime);
		m_ePlayState = EPlayState.eFadeOut;
		
		Debug.Log("[Music Player] " + Time.time + " Stopping music...");
	}
	
	public void SetVolume( float fValue )
	{
		Debug.Log("SetVolume " + fValue);
		// Clamped to 0..MAX_VOLUME, e.g. 0.8 becomes 0.5 and -1 becomes 0; ePlaying applies the
		// value on its next frame.
		m_fMaxVolume = fValue;
		
		if(m_fMaxVolume < 0.0f)
			m_fMaxVolume = 0.0f;
		else if(m_fMaxVolume > MAX_VOLUME)
			m_fMaxVolume = MAX_VOLUME;
	}
		
	void Update()
	{
		if(m_bWaitForPatching)
		{
			// A finished patch restarts the track with a one-second fade; a failed patch only
			// stops the waiting and leaves the play state alone.
			if(m_pkMusicUpdater.GetPatchState() == MusicUpdater.EPatchState.eSucceed)
			{                            
				Debug.Log("[Music Player] " + Time.time + " Patch Completed");
				
				m_bWaitForPatching = false;
				
				SetFadeOutTime( 1.0f );
				m_ePlayState = EPlayState.eFadeOut;
			}
			else if(m_pkMusicUpdater.GetPatchState() == MusicUpdater.EPatchState.eFailed)
			{
				m_bWaitForPatching = false;
			}
		}
		
		if(m_ePlayState == EPlayState.eFadeOut)
		{
			// When nothing is sounding there is nothing to fade, so the switch happens this frame.
			if(m_pkAudioSource.isPlaying)
			{
				// A zero fade time mutes at once instead of dividing by zero.
				if(m_fFadeOutTotalTime == 0.0f)
				{
					m_fFadeOutTime = 0.0f;
					m_pkAudioSource.volume = 0.0f;
				}
				
				else if(m_fFadeOutTotalTime > 0.0f)
				{
					m_fFadeOutTime -= Time.deltaTime;
					
					if(m_fFadeOutTime < 0.0f)
						m_fFadeOutTime = 0.0f;
					
					// Linear fade, e.g. max 0.5, total 2 s and 0.5 s elapsed gives 0.5 * (1.5 / 2)
					// = 0.375.
					m_pkAudioSource.volume = m_fMaxVolume * (m_fFadeOutTime / m_fFadeOutTotalTime);
				}
			}
			else
			{
				m_fFadeOutTime = 0.0f;
			}
			
			if(m_fFadeOutTime <= 0.0f)
			{
				// PlayNew returns false for an empty name, which is how Stop ends in silence.
				if( PlayNew() )
				{
					m_ePlayState = EPlayState.ePreparePlay;
				}
				else
					m_ePlayState = EPlayState.eNone;
			}
		}

		else if(m_ePlayState == EPlayState.ePreparePlay)
		{
			if(m_pkCurrentLoadingJob != null)
			{
				if(m_pkCurrentLoadingJob.isDone())
				{
					m_pkAudioSource.clip = null;
					m_pkAudioSource.clip = m_pkCurrentLoadingJob.getAsset() as AudioClip;
				
					if(null == m_pkAudioSource.clip)
					{
						m_ePlayState = EPlayState.eNone;
						Debug.LogError("[Music Player] " + Time.time + " error playing " + m_pkCurrentLoadingJob.AssetName + " " + m_pkCurrentLoadingJob.Url);
					}
					else
					{
						m_fProgress = 1.0f;
						
						
						// Stays in ePreparePlay and retries each frame until the loaded clip
						// reports it is ready.
						if(!m_pkAudioSource.isPlaying && m_pkAudioSource.clip.isReadyToPlay)
						{
							Debug.Log("[Music Player] " + Time.time + " start playing " + m_pkAudioSource.clip);
							m_pkAudioSource.Play();
							
							m_ePlayState = EPlayState.ePlaying;
						}
					}
				}
				
				else
				{
					m_fProgress = m_pkCurrentLoadingJob.getProgress();
				}
			}
		}
		else if(m_ePlayState == EPlayState.ePlaying)
		{
			// Re-applying m_fMaxVolume each frame restores full volume after a fade and applies
			// later SetVolume calls.
			if(m_pkAudioSource != null && m_pkAudioSource.volume != m_fMaxVolume)
			{
				m_pkAudioSource.volume = m_fMaxVolume;
			}
		}
	}
	
	void SetFadeOutTime(float fFadeOutTime)
	{
		// An ongoing fade keeps its timers.
		if(m_ePlayState != EPlayState.eFadeOut)
		{
			m_fFadeOutTime = fFadeOutTime;
			m_fFadeOutTotalTime = fFadeOutTime;
		}
	}
	
	bool PrepareNewMusic(string szNewClipName)
	{
		m_szNewMusicName = szNewClipName;
		return true;
	}
	
	bool PlayNew()
	{
		// The requested name becomes current here, after the fade, not when Play is called.
		m_szCurrentMusicName = m_szNewMusicName;
		
		m_pkAudioSource.Stop();
		
		bool bRet = false;
		
		if(string.Empty != m_szCurrentMusicName)
		{
			m_pkAudioSource.clip = null;
			m_pkAudioSource.volume = m_fMaxVolume;
			
			// Releases both earlier load jobs through WWWManager before requesting the new clip by
			// name.
			WWWManager.delWWWLoadingJob(ref m_pkCurrentLoadingJob);
			WWWManager.delWWWLoadingJob(ref m_pkTmpLoadingJob);
			
			m_pkCurrentLoadingJob = null;
			
			m_pkCurrentLoadingJob = WWWManager.getWWWLoadingJob(eResourceType.MUSIC, eAssetType.MUSIC, m_szCurrentMusicName);
			
			Debug.Log("[Music Player] " + Time.time + " Loading local music file : " + m_szNewMusicName);
			
			bRet = true;
		}
		else
		{
			Debug.Log("[Music Player] " + Time.time + " No music clip to play.");
			
			m_szNewMusicName = string.Empty;
		}
		
		return bRet;
	}
    
	public enum EPlayState
	{
		eNone,
		eFadeOut,
		ePreparePlay,
		ePlaying
	}
}
