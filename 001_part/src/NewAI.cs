/*
 * Central component of a spawned enemy: it holds the enemy's health, movement motor, stats and
 * sounds, and runs a small state machine of NewAIState components stored in m_states by index.
 * SetGO configures an instance with its spawn data and enters m_iActiveState, while ChangeEndState
 * moves it to m_iEndState. Collisions and trigger contacts go to the current state while that
 * state is enabled.
 */
using UnityEngine;

public class NewAI : MonoBehaviour {
	public enum eState
	{
		MOVE,
		PLAYER_DEAD,
		
		NUM,
	}
	public enum eSound
	{
		HURT,
		DIE,
		ATTACK,
		
		NUM,
	}
	public int m_iID;
	public Player m_player;
	public Health m_health;
	public Transform m_target;
	public NewAIState[] m_states = new NewAIState[(int)eState.NUM];
	public int m_iActiveState;
	public int m_iEndState;
	public FreeMovementMotor m_motor;
	public int m_iNearDamage = 5;
	public int m_iGold = 1;
	/// <summary>
	/// Starts at PLAYER_DEAD, index 1, until a state is entered.
	/// </summary>
	protected int m_iCurrent = (int)eState.PLAYER_DEAD;
	public int m_iRewardSkill;
	[SerializeField]
	protected bool m_bIsBoss;
	public Transform m_transLightRing;

	public AudioSource m_sound;
	public AudioSource m_sourceNormal;
	public AudioClip m_soundNormal;
	public AudioClip m_soundHurt;
	public AudioClip m_soundDie;
	public AudioClip m_soundAttack;
	public int m_iForwardOffset;
	// Use this for initialization
	void Awake () 
	{
		m_health = gameObject.GetComponentInChildren<Health>();
		// Index -1 matches no state, so every state component is disabled and m_iCurrent stays
		// unchanged.
		ChangeState(-1);
		m_transLightRing = transform.Find("LightRing");
		if(null == m_sound)
		{
			m_sound = gameObject.AddComponent<AudioSource>();	
		}
		// A second source for the looping clip is added only when such a clip is assigned;
		// OnEnable starts it and OnDead stops it.
		if(null == m_sourceNormal && null != m_soundNormal)
		{
			m_sourceNormal = gameObject.AddComponent<AudioSource>();	
		}
	}

	void OnEnable()
	{
		if(null != m_transLightRing)
		{
			m_transLightRing.gameObject.SetActive(true);
		}
		if(null != m_sourceNormal && null != m_soundNormal)
		{
			m_sourceNormal.clip = m_soundNormal;
			m_sourceNormal.loop = true;
			m_sourceNormal.Play();
		}
	}

	public void OnDead()
	{
		PlaySound(eSound.DIE);		
		if(null != m_transLightRing)
		{
			m_transLightRing.gameObject.SetActive(false);
		}
		
		if(null != m_sourceNormal)
		{
			m_sourceNormal.Stop();
		}
	}
	
	/// <summary>
	/// The health id and the enemy id both get the registry key AIController uses, and HP starts
	/// full. When a motor is present, it gets an initial velocity of fSpeed along the target's
	/// forward direction before the active state starts.
	/// </summary>
	public void SetGO(int iID, Transform target, float fRightOffset, bool bIsBoss, float fSpeed, int iMaxHP, int iForwardOffset)
	{
		m_health.m_iID = iID;
		m_health.maxHealth = iMaxHP;
		m_health.health = iMaxHP;
		m_iID = iID;
		m_motor = gameObject.GetComponent<FreeMovementMotor>();
		m_target = target;
		m_bIsBoss = bIsBoss;
		m_iForwardOffset = iForwardOffset;
		if(null != m_motor)
		{
			m_motor.rigidbody.velocity = m_target.forward*fSpeed;
			m_motor.target = m_target;
			m_motor.fRightOffset = fRightOffset;
			m_motor.walkingSpeed = fSpeed;
		}
		ChangeState(m_iActiveState);
	}
	
	public void ChangeEndState()
	{
		ChangeState(m_iEndState);
	}
	
	public void ChangeState(eState eNum)
	{
		ChangeState((int) eNum);
	}
	
	/// <summary>
	/// Disables every non-null state other than iIndex, then starts iIndex only when it is in range
	/// and present; m_iCurrent changes only in that case.
	/// </summary>
	public void ChangeState(int iIndex)
	{
		for(int i=0; i<m_states.Length; i++)
		{
			if(null != m_states[i])
			{
				if(iIndex == i)
				{
					continue;
				}
				else
				{
					if(m_states[i].enabled)
					{
						m_states[i].enabled = false;					
					}
				}
			}
		}

		if(iIndex >=0 && iIndex < m_states.Length && null != m_states[iIndex])
		{
			m_iCurrent = iIndex;
			m_states[iIndex].StartState();
		}
	}
	
	void OnCollisionEnter(Collision coll)
	{
		// m_iCurrent indexes m_states, so an index past its end is logged and the contact is
		// ignored.
		if(m_iCurrent >= m_states.Length)
		{
			Debug.LogError(m_iCurrent + " " + m_states.Length);
			return;
		}
		if(m_states[m_iCurrent].enabled)
		{
			m_states[m_iCurrent].OnCollisionEnter(coll);
		}
	}
	
	public void OnTriggerEnter(Collider coll)
	{
		if(m_iCurrent >= m_states.Length)
		{
			Debug.LogError(m_iCurrent + " " + m_states.Length);
			return;
		}
		if(m_states[m_iCurrent].enabled)
		{
			m_states[m_iCurrent].OnTriggerEnter(coll);
		}
	}
	
	public int Gold
	{
		get
		{
			return m_iGold;
		}
	}
	
	public int RewardSkill
	{
		get
		{
			return m_iRewardSkill;
		}
	}
	
	public int NearDamage
	{
		get
		{
			return m_iNearDamage;
		}
	}
	
	public bool IsBoss
	{
		get
		{
			return m_bIsBoss;
		}
	}
	
	/// <summary>
	/// Each sound plays as a one-shot on m_sound and is skipped when its clip is not assigned.
	/// </summary>
	public void PlaySound(eSound eNum)
	{
		if(null != m_sound)
		{
			switch(eNum)
			{
			case eSound.HURT:
				if(null != m_soundHurt)
				{
					m_sound.PlayOneShot(m_soundHurt);	
				}
				break;
			case eSound.DIE:
				if(null != m_soundDie)
				{
					m_sound.PlayOneShot(m_soundDie);
				}
				break;
			case eSound.ATTACK:
				if(null != m_soundAttack)
				{
					m_sound.PlayOneShot(m_soundAttack);
				}
				break;
			}
		}
	}

	public void PlaySound(AudioClip clip)
	{
		if(null != m_sound && null != clip)
		{
			m_sound.PlayOneShot(clip);
		}
	}
	
}
