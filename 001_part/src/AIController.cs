/*
 * Drives a level's enemy spawning from a tab-separated timeline. Load downloads the text for the
 * current map and index, parses each non-empty line into a SpawnInfo, and records the boss row's
 * time. StartSpawn anchors the timeline to the current time and enables the component. Update then
 * spawns each due entry through GenerateAI and raises a boss warning shortly before the boss
 * appears. Spawned enemies stay in m_dicSpawnAI under increasing keys until DestroyAI removes
 * them, grants skill rewards, and starts a new level after a boss dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIController : MonoBehaviour {
	/// <summary>
	/// One timeline row: column 0 is the time in seconds after start and column 1 the enemy id. A
	/// row whose id is missing or not an integer becomes a resume entry that only uses up its time.
	/// </summary>
	public class SpawnInfo
	{
		public bool bIsResume;
		public float fTime;
		public float fPosi;
		public int iID;
		public bool bIsBoss;
		public int iDistanceToPlayer;
		public int iHP;
		public float fSpeed;
		public int iDamage;
		public int iScore;
		public int iSkill;
		
		public SpawnInfo()
		{
			
		}
		
		/// <summary>
		/// Missing trailing columns get defaults: the row "12\t3" spawns id 3 at time 12 with fPosi
		/// 0, distance 25, 50 HP, speed 45, damage 10, score 5 and no skill. A present column that
		/// fails to parse gives 0, and a boss needs the fourth column to be exactly "1".
		/// </summary>
		public SpawnInfo(string szLine)
		{
			string[] szArray = szLine.Split('\t');
			if(szArray.Length > 0)
			{
				float.TryParse(szArray[0], out fTime);
			}		

			if(szArray.Length > 1 && int.TryParse(szArray[1], out iID))
			{
				bIsResume = false;
				if(szArray.Length > 2)
				{
					float.TryParse(szArray[2], out fPosi);
				}
				if(szArray.Length > 3)
				{
					if("1" == szArray[3])
					{
						bIsBoss = true;
					}
					else
					{
						bIsBoss = false;
					}
				}
				if(szArray.Length > 4)
				{
					int.TryParse(szArray[4], out iDistanceToPlayer);
				}
				else
				{
					iDistanceToPlayer = 25;
				}
				if(szArray.Length > 5)
				{
					int.TryParse(szArray[5], out iHP);
				}
				else
				{
					iHP = 50;
				}
				if(szArray.Length > 6)
				{
					float.TryParse(szArray[6], out fSpeed);
				}
				else
				{
					fSpeed = 45.0f;
				}
				if(szArray.Length > 7)
				{
					int.TryParse(szArray[7], out iDamage);
				}
				else
				{
					iDamage = 10;
				}
				if(szArray.Length > 8)
				{
					int.TryParse(szArray[8], out iScore);
				}
				else
				{
					iScore = 5;
				}
				if(szArray.Length > 9)
				{
					int.TryParse(szArray[9], out iSkill);
				}
				else
				{
					iSkill = 0;
				}
			}
			else
			{
				bIsResume = true;
			}
		}
	}
	public Transform[] m_targets;
	public Transform[] m_spawnTrans;
	private bool m_bIsSendWarning;
	private int m_iCurrentAIKey;
	private int m_iCurrent;
	private float m_fStartTime;
	private float m_fBossWarningTime;
	private float m_fBossWarningInterval = 3.0f;
	private float[] m_fOffset = new float[]{-1.0f, 1.0f};
	private SpawnInfo[] m_arSpawnInfo;
	public ObjectCache[] m_arSpawnAI;
	public Dictionary<int, NewAI> m_dicSpawnAI = new Dictionary<int, NewAI>();
	private Vector3 m_vCheckPoint;
	public GameObject m_goPortal;
	
	// Use this for initialization
	void Awake () {		
	}
	
	public IEnumerator Load(int iIndex)
	{
		// Every enemy already spawned is marked with id -1 before new level data replaces the
		// registry.
		foreach(NewAI ai in m_dicSpawnAI.Values)
		{
			ai.m_iID = -1;
			ai.m_health.m_iID = -1;
		}
		// A start time far in the future keeps Update from treating any entry as due until
		// StartSpawn sets the real one.
		m_fStartTime = 99999.0f;
		m_fBossWarningTime = -1.0f;
		m_iCurrent = 0;
		m_iCurrentAIKey = 0;
		List<SpawnInfo> listSpawnInfo = new List<SpawnInfo>();

		string szData = "aiData_" + Main.MapID + "_" + (iIndex+1);
		UnityEngine.Debug.Log("[AIController] load ai " + szData);
		string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.MAP, szData, eAssetType.TEXT);
		WWW www = new WWW(szWWWPath);
		if (null == www)
		{
			Main.g_gameController.OnLevelClear();
			Debug.LogWarning("[AIController] null www " + szWWWPath);
			this.enabled = false;
			yield break;
		}

		while(!www.isDone)
		{
			yield return null;
		}

		if(www.error != null)
		{
			Debug.LogWarning("error = " + www.error);
			Debug.Log(szWWWPath);
			Main.g_gameController.OnLevelClear();
			this.enabled = false;
			yield break;
		}
		
		m_dicSpawnAI.Clear();
		string szContext = www.text;
		if(null == szContext || szContext.Length == 0)
		{
			yield break;
		}

		string[] szLines = szContext.Split('\n');

		foreach(string szLine in szLines)
		{
			// Only lines longer than four characters can set the boss time, and a later boss row
			// overwrites an earlier one; shorter rows are still parsed.
			if(szLine.Length > 4)
			{
				SpawnInfo tmp = new SpawnInfo(szLine.Replace("\r", string.Empty));
				listSpawnInfo.Add(tmp);
				if(tmp.bIsBoss)
				{
					m_fBossWarningTime = tmp.fTime;
				}
			}
			else if(szLine.Length > 0)
			{
				SpawnInfo tmp = new SpawnInfo(szLine.Replace("\r", string.Empty));
				listSpawnInfo.Add(tmp);
			}
		}
		m_arSpawnInfo = listSpawnInfo.ToArray();
	}
	
	public void StartSpawn()
	{
		if(m_fBossWarningTime >= 0.0f)
		{
			// Turns the boss's timeline time into an absolute warning time m_fBossWarningInterval
			// earlier: a boss at 60 s with a start at Time.time 100 warns at 157.
			m_fBossWarningTime = Time.time + m_fBossWarningTime - m_fBossWarningInterval;
		}
		else
		{
			m_fBossWarningTime = -1.0f;
		}
		m_fStartTime = Time.time;
		m_bIsSendWarning = false;
		enabled = true;
		m_vCheckPoint = m_spawnTrans[0].position + m_spawnTrans[0].forward * 26;
	}
	
	public void StopSpawn()
	{
		Debug.LogError ("StopSpawn ai ");
		enabled = false;
		foreach(NewAI ai in m_dicSpawnAI.Values)
		{
			ai.ChangeEndState();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (m_arSpawnInfo == null || m_iCurrent >= m_arSpawnInfo.Length)
		{
			       Debug.Log ("--- finish spawn ------");
				enabled = false;
		} else {
						// At most one entry is handled per frame, so several entries due at once
						// spawn on consecutive frames.
						if (Time.time - m_fStartTime > m_arSpawnInfo [m_iCurrent].fTime) {
								// A resume entry (no id) spawns nothing.
								if (!m_arSpawnInfo [m_iCurrent].bIsResume) {
									GenerateAI (m_arSpawnInfo [m_iCurrent]);
								}
								m_iCurrent++;
								if (m_iCurrent >= m_arSpawnInfo.Length) {
						
					enabled = false;
				}
			}
		}

		if(!m_bIsSendWarning && m_fBossWarningTime >= 0.0f)
		{
			if(Time.time >= m_fBossWarningTime)
			{
				m_bIsSendWarning = true;
				Main.g_gameController.ShowBossWarning();
			}
		}
	}
	
	public bool GenerateAI(SpawnInfo info)
	{
		// The spawn point lies iDistanceToPlayer units behind the first spawn transform and is
		// shifted sideways by fPosi mapped from 0..1 to -7..7; fPosi 0.75 gives 3.5 to the right.
		Vector3 vPos = m_spawnTrans[0].position - m_spawnTrans[0].forward * info.iDistanceToPlayer;
		float fOffset = (info.fPosi-0.5f)*2.0f * 7.0f;
		vPos += fOffset*m_spawnTrans[0].right;
		RaycastHit hit;
		int iLayerMask = (1 << 0) | (1 << Main.g_iGroundLayer) | (1 << Main.g_iBarrierLayer);
		// Casts down 100 units from 5 above against the default, ground and barrier layers and
		// places the enemy 2.3 above the hit, or at height 5 if nothing is hit.
		if(Physics.Raycast(vPos + Vector3.up*5.0f, -Vector3.up, out hit, 100.0f, iLayerMask))
		{
			vPos.y = hit.point.y + 2.3f;
		}
		else
		{
			vPos.y = 5.0f;
		}
		Spawner.Spawn(m_goPortal, vPos + m_spawnTrans[0].forward * 5.0f, m_spawnTrans[0].rotation);
		// Enemy ids are one-based indexes into m_arSpawnAI, so id 1 uses the first cache.
		GameObject goTmp = (Spawner.Spawn(m_arSpawnAI[info.iID-1].gameObject, vPos, m_spawnTrans[0].rotation));
		if(null != goTmp)
		{
			// Only objects with a NewAI are registered and return true; others just get the target
			// for their despawn check, and the call returns false.
			NewAI ai = goTmp.GetComponent<NewAI>();
			if(null != ai)
			{
				ai.m_iNearDamage = info.iDamage;
				ai.m_iGold = info.iScore;
				ai.m_iRewardSkill = info.iSkill;
				ai.SetGO(m_iCurrentAIKey, m_targets[0], fOffset, info.bIsBoss, info.fSpeed, info.iHP, info.iDistanceToPlayer);
				m_dicSpawnAI.Add(m_iCurrentAIKey, ai);
				m_iCurrentAIKey++;
				return true;
			}
			else
			{
				DespawnAfterTargetAway tmp = goTmp.GetComponent<DespawnAfterTargetAway>();
				if(null != tmp)
				{
					tmp.m_target = m_targets[0];
				}
			}
		}
		return false;
	}
	
	public void DestroyAI(int iID)
	{
		if(m_dicSpawnAI.ContainsKey(iID))
		{
			// The boss flag is read before Remove discards the entry.
			bool bIsBoss = m_dicSpawnAI[iID].IsBoss;
			if(0 < m_dicSpawnAI[iID].RewardSkill)
			{
				Main.g_gameController.m_mainPlayer.UseSkillByID(m_dicSpawnAI[iID].RewardSkill);
			}
			m_dicSpawnAI.Remove(iID);
			if(bIsBoss)
			{
				Main.g_gameController.LoadNewLevel();
			}
		}
		else
		{
			Debug.LogError("no ai with id " + iID);
		}
	}
}
