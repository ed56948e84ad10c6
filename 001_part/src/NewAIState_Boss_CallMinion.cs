/*
 * Boss summoning state: the boss follows a point 9 units behind its target while the support clip
 * plays. It then spawns iMobCount minions through AIController.GenerateAI from m_arszMinionData
 * rows and changes to iNextState. OnDead knocks the boss away and removes it two seconds later.
 */
using UnityEngine;

public class NewAIState_Boss_CallMinion : NewAIState {
	private const string m_szSpawnAnime = "support";
	public NewAI ai;
	protected Animation m_anime;
	private FreeMovementMotor m_motor;
	private Vector3 m_vMove;
	public int iNextState;
	public int iMobCount = 1;
	private int iMobIndex = 0;
	public string[] m_arszMinionData;
	
	/// <summary>
	/// StartState sets the end time from the "support" clip's length, or 15s on without that clip.
	/// </summary>
	private float m_fSwitchStateTime = 15.0f;
	
	void Awake()
	{
		m_motor = ai.GetComponent<FreeMovementMotor>();
		m_anime = ai.GetComponentInChildren<Animation>();
	}
	
	public override void StartState()
	{
		enabled = true;
		m_motor.enabled = true;
		m_motor.SetConstraints(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
		m_fSwitchStateTime = Time.time + 15.0f;
		if(null != m_anime[m_szSpawnAnime])
		{
			m_fSwitchStateTime = Time.time + m_anime[m_szSpawnAnime].length;
			m_anime.CrossFade(m_szSpawnAnime, 0.2f);
		}
	}
	
	// Update is called once per frame
	void Update () {	
		if(m_motor.enabled)
		{
			m_vMove = ai.m_target.position - ai.m_target.forward * 9.0f - transform.position;
			m_motor.movementDirection = m_vMove * Time.deltaTime;
		}
		
		if(m_fSwitchStateTime <= Time.time)
		{
			SwitchState();			
		}
	}
	
	public new void OnDamage()
	{
		ai.PlaySound(NewAI.eSound.HURT);
		Health h = ai.m_health;
		h.synchronizedPoint = 0.0f;
	}
	
	public void OnDead()
	{
		ai.OnDead();
		Main.g_gameController.DestroyAI(ai.m_iID);
		enabled = false;
		m_anime.Stop();
		m_motor.enabled = false;
		m_motor.SetConstraints(RigidbodyConstraints.None);
		// With the motor off and constraints removed, physics moves the body, pushed up and away
		// along the target's facing direction.
		m_motor.SetForce(Vector3.up*400 - m_motor.target.forward * 1000, 
			new Vector3(Random.Range(50.0f, 90.0f), Random.Range(-10.0f, 10.0f), Random.Range(-10.0f, 10.0f)));
		Invoke("Destroy", 2.0f);
	}
	
	private void Destroy()
	{
		Spawner.Destroy(ai.gameObject);
	}
	
	private void SwitchState()
	{
		if(null != m_arszMinionData && m_arszMinionData.Length > 0)
		{
			AIController.SpawnInfo info = null;
			// Rows are taken in turn and wrap around, and iMobIndex persists across activations.
			// With two rows and iMobCount 3, the first call uses rows 0, 1, 0 and the next call
			// starts at row 1.
			for(int i=0; i<iMobCount; i++)
			{
				info = new AIController.SpawnInfo(m_arszMinionData[iMobIndex]);
				Main.g_gameController.m_aiController.GenerateAI(info);
				iMobIndex++;
				if(iMobIndex >= m_arszMinionData.Length)
				{
					iMobIndex = 0;
				}
			}
		}
		ai.ChangeState(iNextState);
	}
}
