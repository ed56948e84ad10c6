/*
 * Plays one sound on its own AudioSource, then removes itself once the clip length or the
 * requested loop time has passed.
 */
using UnityEngine;

public class SoundClip : MonoBehaviour
{
	AudioSource m_audioSourceOneShot = null;
	/// <summary>
	/// A large sentinel keeps Update idle until Init sets a real end time.
	/// </summary>
	float m_fEndTime = 9999999f;
	
	public void Awake()
	{
		m_audioSourceOneShot = gameObject.AddComponent<AudioSource>();
		m_fEndTime = 9999999f;
	}
		
	
	public void Init( AudioClip clip, float fVolume, float fLoopLength = -1f)
	{
		// A null clip removes the component at once.
		if(clip != null)
		{
			m_audioSourceOneShot.volume = fVolume;
			
			// For example, fLoopLength 3 at Time.time 10 loops the clip until 13; zero or a
			// negative value plays the clip once for its length.
			if(fLoopLength > 0f)
			{
				m_audioSourceOneShot.loop = true;
				
				m_fEndTime = fLoopLength + Time.time;
				m_audioSourceOneShot.clip = clip;
				m_audioSourceOneShot.Play();	
			}
			
			else
			{
				m_audioSourceOneShot.clip = null;
				m_audioSourceOneShot.loop = false;
				
				m_fEndTime = clip.length + Time.time;
				m_audioSourceOneShot.PlayOneShot(clip);
			}
					
		}
		
		else
			Destroy(this);
	}
	
	void Update()
	{
		if(Time.time > m_fEndTime)
		{
			if(m_audioSourceOneShot != null)
				Destroy(m_audioSourceOneShot);
			
			Destroy(this);
		}
	}
	
	public void OnDestroy()
	{
		// Also removes the AudioSource when this component is destroyed by some other route.
		Destroy(m_audioSourceOneShot);
	}
	
}
