/*
 * Boss state that plays the "support" clip while holding 9 units behind the target. When the clip
 * ends it spawns iMobCount minions described by m_arszMinionData through the game's AI controller,
 * then changes to iNextState.
 */
using UnityEngine;

public class NewAIState_Boss_Shockwave : NewAIState
{
	const string m_szSpawnAnime	= "support";

	public int iMobCount	= 1;
	public int iNextState;
	
	/// <summary>
	/// Kept across visits, so each visit continues the minion list where the last one stopped.
	/// </summary>
	private int iMobIndex	= 0;
	public string[] m_arszMinionData;
	
	private float m_fSwitchStateTime = 15.0f;
	
	private Vector3 m_vMove = Vector3.zero;
	
	public NewAI ai;
	protected Animation m_anime;
	private FreeMovementMotor m_motor;
	
	void Awake()
	{
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
	}
	
	public override void StartState()
	{
		enabled 				= true;
		m_motor.enabled			= true;
		m_motor.SetConstraints(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
		
		// Without the "support" clip the state ends 15s on.
		m_fSwitchStateTime = Time.time + 15.0f;
		if(null != m_anime[m_szSpawnAnime])
		{
			m_fSwitchStateTime = Time.time + m_anime[m_szSpawnAnime].length;
			m_anime.CrossFade(m_szSpawnAnime, 0.2f);
		}
	}
	
	private void Update()
	{
		if(m_motor.enabled)
		{
			m_vMove = ai.m_target.position - ai.m_target.forward * 9 - transform.position;
					
			// Heads straight for the spot behind the target, without any weave.
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}

		if(m_fSwitchStateTime <= Time.time)
        {
            SwitchState();
        }
	}
	
	public void OnDamage()
	{
        ai.PlaySound(NewAI.eSound.HURT);
        Health health   = ai.m_health;
		health.synchronizedPoint = 0;
	}
	
	public void OnDead()
	{
		ai.OnDead();
        Main.g_gameController.DestroyAI(ai.m_iID);
		
        enabled = false;
		m_anime.Stop();
		
		m_motor.enabled	= false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		m_motor.SetForce(Vector3.up * 400 - m_motor.target.forward * 1000, new Vector3(Random.Range(50f, 90f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
		
		Invoke("Destroy", 2.0f);
	}
	
	private void Destroy()
	{
		Spawner.Destroy(ai.gameObject);
	}
	
    void SwitchState()
    {
		if(null != m_arszMinionData)
		{
			AIController.SpawnInfo spawnInfo	= null;
			// Cycles through the list: with 3 entries and iMobCount 2, the first visit spawns
			// entries 0 and 1, and the next spawns 2 and 0.
			for(int i = 0; i < iMobCount; ++i)
			{
				spawnInfo						= new AIController.SpawnInfo(m_arszMinionData[iMobIndex]);
				Main.g_gameController.m_aiController.GenerateAI(spawnInfo);
				
				++iMobIndex;
				if(iMobIndex >= m_arszMinionData.Length)
				{
					iMobIndex = 0;
				}
			}
		}
		// Runs even with no minion data, so the state always moves on.
		ai.ChangeState(iNextState);
    }
}
