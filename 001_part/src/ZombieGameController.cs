/*
 * Runs one game session as a WAIT, WAIT_START, START, END state machine driven from Update, plus
 * handlers that player, AI, map and HUD code call back into. Awake registers the controller in
 * Main, disables both script lists and loads AI for block 0. Update moves to WAIT_START once
 * loading and the help screen are gone, then to START after a six-second countdown, while it
 * accumulates calories and refreshes HUD bullets. Death or a level clear moves to END and shows a
 * result screen, after which OnFinishLoadResult posts a keyed score record to a web service.
 * Pausing works through Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System;

public class ZombieGameController : MonoBehaviour
{
	public const int m_iGroundLayer = 8;
	public const int m_iMobLayer = 9;
	public const int m_iRouteLayer = 10;
	public const int m_iGoreLayer = 11;
	/// <summary>
	/// The player and barrier layers share the gore layer's value, 11.
	/// </summary>
	public const int m_iPlayerLayer = m_iGoreLayer;
	
	public const int m_iBarrierLayer = m_iGoreLayer;
	
	/// <summary>
	/// Seconds from GAME READY to GAME START; this also bounds how many engine-fail sound loops fit
	/// before the start sound.
	/// </summary>
	public const float m_fReadyInterval = 6.0f;
	public const int m_ciStageCount = 3;
	public GameObject m_goSlowBomb;
	public GameObject m_goSPBomb;
	public PropController m_propController;
	public AIController m_aiController;
	public MonoBehaviour[] m_startScripts;
	public MonoBehaviour[] m_readyScripts;
	
	Vector3 m_vParticleDustPosi;
	Vector3 m_vParticleDustDir;
	Transform m_transParticleDust;
	
	public ParticleSystem m_particleDust;
	public float m_fParticleDustValue = 50;
	float m_fParticleDustMinLife = 50;
	public float m_fParticleDustLifeValue = 0.1f;
	float m_fParticleDustMinSize = 50;
	public float m_fParticleDustSizeValue = 0.1f;
	float m_fParticleDustZ = 50;
	
	bool m_bIsPause;
	Camera m_cam;
	float m_fTime;
	
	float m_fNextUpdateInterval = 0.5f;
	float m_fNextUpdateTime1;
	float m_fNextUpdateTime2;
	
	float m_fNextUpdateInterval1 = 0.3f;
	
	eState m_eState;
	enum eState
	{
		WAIT = 0,
		WAIT_START = 1,
		START = 2,
		END = 3
	}
	public ThirdPersonController m_mainController;
	public ThirdPersonCamera m_camController;
	Collider m_colliderForDie;
	MapSetManager m_map;
	
	
	public Player m_mainPlayer;
	public Player m_player2;
	public GUIGameHud m_hud;
	public GameScore m_score;
	float m_fCalories;
	public int m_iScore;
	int m_iBlockPassed;
	public delegate void OnBossAttackSucc();
	OnBossAttackSucc m_onBossAttackSucc;
	/// <summary>
	/// Time when the engine-start sound plays during WAIT_START; a negative value means not
	/// scheduled or already played.
	/// </summary>
	float m_fPlayStartAudioTime=-1;
	/// <summary>
	/// Holds the start time during play and becomes elapsed seconds at death or clear.
	/// </summary>
	float m_fTotalTime;
	WWW www;
	float m_fFullHP = 15f;
	float m_fFullSpeed = 15f;
	
	void Awake()
	{
		if( null != Main.g_pkMyBikeSystem)
		{
			Debug.Log("Reset Magnetic resist.");
			Main.g_pkMyBikeSystem.SWControlMagnetResist(true);
			Main.g_pkMyBikeSystem.SetMagnetResist( 0);
		}
		Main.g_pkMusicPlayer.Play( eMusicName.MUSIC_GAME);
		m_score = gameObject.GetComponent<GameScore>();
		Main.g_gameController = this;
		Main.registerMsgReceiver(this);
		
		GameObject goCamCtrl = GameObject.Find("3rd Person Controller");
		if (null == goCamCtrl )
		{
			Debug.LogError("[ZombieGameController] not found 3rd Person Controller");
		}
		else
		{
			m_mainController = goCamCtrl.GetComponent<ThirdPersonController>();
			m_camController = goCamCtrl.GetComponent<ThirdPersonCamera>();
			Transform tranModel = m_mainController.transform.Find("Character_Car_002");
			if( null != tranModel && null != tranModel.collider)
			{
				m_colliderForDie = tranModel.collider;
				// The car model's collider stays off during play and is enabled only in
				// OnMainPlayerDead.
				m_colliderForDie.enabled = false;
			}
			m_map = goCamCtrl.GetComponent<MapSetManager>();
			// Acceleration input stays blocked until the scheduled start sound or GAME START
			// unlocks it.
			m_mainController.m_bIsAcceptAcc = false;
		}
		
		if (null == m_mainPlayer)
		{
			Debug.LogError("[ZombieGameController] no m_mainPlayer");
		}
		else
		{
			m_mainPlayer.m_bIsMainPlayer = true;
			m_mainPlayer.SetCar(Main.g_carManager.GetMainCarKey(), Main.g_playerDatabase.SkillID);
		}
		
		m_hud = GUIManager.GetGUI(eGUIName.GAME_HUD) as GUIGameHud;
		if (null == m_hud)
		{
			Debug.LogError("[ZombieGameController] no m_hud");
		}
		else
		{
			m_hud.m_health = m_mainPlayer.Health;
		}
		
		m_eState = eState.WAIT;
		m_cam = Camera.main;
		
		// Both lists start disabled: ready scripts turn on at GAME READY and start scripts at GAME
		// START.
		foreach( MonoBehaviour scpt in m_startScripts)
		{
			if( null != scpt)
			{
				scpt.enabled = false;
			}
		}
		foreach( MonoBehaviour scpt in m_readyScripts)
		{
			if( null != scpt)
			{
				scpt.enabled = false;
			}
		}
		
		m_iBlockPassed = 0;
		if (null == m_aiController)
		{
			Debug.LogError("[ZombieGameController] no m_aiController");
		}
		else
		{
			// AI for the first block, index 0, loads while still in WAIT.
			StartCoroutine( m_aiController.Load( m_iBlockPassed));
		}
	}
	
	public void DestroyAI( int iID)
	{
		m_aiController.DestroyAI(iID);
	}
	public void UseProp( int iID)
	{
		int iType = m_propController.UseProp(iID);
		// A type of 0 or less from PropController triggers no skill.
		if( iType > 0)
		{
			m_mainPlayer.UseSkillByID( iType);
		}
	}
	
	void Update()
	{
		
		// While paused nothing in this block runs; the resistance countdown below runs regardless,
		// but with timeScale 0 its deltaTime is 0, so it holds.
		if (!m_bIsPause)
		{
			if( m_eState != eState.END )
			{
				if (m_eState == eState.START)
				{
					if (Main.g_bikeInput.GetWheelRate() >= 0.9)
					{
						m_hud.ShowRideMaxLabel();
					}
				}
				else if( m_eState == eState.WAIT_START)
				{
					// m_fTime is the countdown end set on entering WAIT_START.
					if (m_fTime - Time.time <= 0.0f)
					{
						if (null != m_mainPlayer)
						{
							m_mainPlayer.OnGameStart();
						}
						
						m_fNextUpdateTime1 = Time.time;
						m_fNextUpdateTime2 = Time.time + 0.5f*m_fNextUpdateInterval;
						m_fTotalTime = Time.time;
						
						m_eState = eState.START;
						Debug.Log("------ GAME START ---------");
						StartCoroutine(m_camController.SwitchMode(ThirdPersonCamera.eMode.NEAR,2.0f));
						m_hud.ShowStart();
						
						m_mainController.m_bIsAcceptAcc = true;
						
						m_camController.Shake(0.5f,0.4f);
						m_aiController.StartSpawn();
						foreach( MonoBehaviour scpt in m_startScripts)
						{
							if( null != scpt && false == scpt.enabled)
							{
								scpt.enabled = true;
							}
						}
					}
					else if(m_fPlayStartAudioTime>0 && Time.time > m_fPlayStartAudioTime)
					{
						m_fPlayStartAudioTime =-1;
						Main.g_soundManager.PlayOneShot( eSoundID.ENGINE_START_SUCC, true);
						m_mainController.m_bIsAcceptAcc = true;
					}
				}
				else if( m_eState == eState.WAIT && Main.g_guiManager.IsLoading == false && m_hud.IsShowHelpUI == false)
				{
					Main.g_bIsLoadingGame = false;
					m_eState = eState.WAIT_START;
					m_fTime = Time.time + m_fReadyInterval;
					
					Debug.Log("------ GAME READY ---------");
					Main.g_soundManager.LoopPlay( eSoundID.ENGINE_START_FAIL);
					
					m_hud.ShowReady( m_iBlockPassed);
					m_hud.SetHP(1);
					m_hud.SetHPMax(Mathf.RoundToInt(m_mainPlayer.MaxHP));
					m_hud.SetBullet(m_mainPlayer.Bullet);
					m_hud.SetBulletMax(m_mainPlayer.MaxBullet);
					
					foreach( MonoBehaviour scpt in m_readyScripts)
					{
						if( null != scpt)
						{
							scpt.enabled = true;
						}
					}
					
					float fSoundPlayLengthStart = Main.g_soundManager.GetAudioClipLength( eSoundID.ENGINE_START_SUCC);
					float fSoundPlayLengthFail = Main.g_soundManager.GetAudioClipLength( eSoundID.ENGINE_START_FAIL);
					// The engine-start sound is scheduled after as many whole fail-sound loops as
					// fit. With a 2 s start clip and a 1.5 s fail clip, floor((6-2)/1.5) = 2, so
					// it plays 3 s after READY.
					float fCanPlayFailCount = Mathf.Floor((m_fReadyInterval-fSoundPlayLengthStart) / fSoundPlayLengthFail);
					m_fPlayStartAudioTime = Time.time + (fSoundPlayLengthFail * fCanPlayFailCount);
				}
				// Player input and state checks run in WAIT, WAIT_START and START alike.
				m_mainPlayer.UpdateInput();
				// Calories grow by wheel rate times 0.1 per second: a rate of 1 held for 60 s adds
				// 6.
				m_fCalories += Main.g_bikeInput.GetWheelRate() * Time.deltaTime * 0.1f;
				m_mainPlayer.CheckState();
				
				if (Time.time > m_fNextUpdateTime1)
				{
					// Adding the interval rather than resetting to now keeps the 0.3 s bullet
					// refresh on a fixed cadence.
					m_fNextUpdateTime1 += m_fNextUpdateInterval1;
					m_hud.SetBullet(m_mainPlayer.Bullet);
				}
				if (Time.time > m_fNextUpdateTime2)
				{
					m_fNextUpdateTime2 += m_fNextUpdateInterval;
				}
			}
		}

		// Counts down the 3 s resistance set by OnMainPlayerDamage and returns resistance to 0
		// when it runs out; each new hit restarts the full 3 s.
		if( m_fMaxMagnetDuration > 0.0f)
		{
			m_fMaxMagnetDuration -= Time.deltaTime;
			if( m_fMaxMagnetDuration <= 0.0f && null != Main.g_pkMyBikeSystem)
			{
				Main.g_pkMyBikeSystem.SetMagnetResist( 0);
			}
		}
	}
	
	public void LoadNewLevel()
	{
		// The incremented index goes to the AI loader and is later reported as num =
		// m_iBlockPassed + 1.
		m_iBlockPassed ++;
		StartCoroutine(m_camController.SwitchMode(ThirdPersonCamera.eMode.NEAR, 1));
		Debug.Log("[GameController] load ai "+ m_iBlockPassed);
		StartCoroutine( m_aiController.Load( m_iBlockPassed));
		m_map.LoadNewSet();
	}
	public void OnLoadNewSet()
	{
		Debug.LogError("OnLoadNewSet");
		OnPlayerPassBlock();
	}
	
	public void OnPlayerPassBlock()
	{
		Debug.LogError("---- OnPlayerPassBlock ----");
		if (m_eState != eState.END )
		{
			m_aiController.StartSpawn();
			// The reward multiplier rises 0.1 per block passed, so 3 blocks show 1.3.
			m_hud.ShowRewardTimes(m_mainPlayer.BlockPassed * 0.1f + 1);
			m_mainPlayer.OnPassBlock();
			m_hud.ShowReady(m_iBlockPassed);
		}
	}
	
	public void OnPlayerPassCheckPoint()
	{
	}
	
	public void OnMoveResume()
	{
		m_mainController.m_bIsAcceptAcc = true;
		StartCoroutine(m_camController.SwitchMode(ThirdPersonCamera.eMode.FAR,1));
		m_mainPlayer.OnResume();
	}
	
	public void OnMainPlayerHeal()
	{
		m_hud.SetHP( m_mainPlayer.Health.m_fPercent);
		m_hud.SetHPMax(Mathf.RoundToInt(m_mainPlayer.Health.maxHealth));
		m_hud.ShowHeal();
	}
	
	public void OnMainPlayerDead()
	{
		m_camController.Shake(0.5f,0.8f);
		Debug.Log("OnMainPlayerDead");
		m_colliderForDie.enabled = true;
		m_aiController.StopSpawn();
		transform.parent = null;
		
		GUIResult.CData initData = new GUIResult.CData();
		initData.iGold = m_score.Score;
		initData.iCal = Mathf.RoundToInt(m_fCalories);
		GUIManager.EnableGUI(eGUIName.RESULT, initData);
		
		m_mainController.m_bIsAcceptAcc = false;
		this.enabled = false;
		// Update stops here, so a hit's resistance (see Update) is released now.
		if( null != Main.g_pkMyBikeSystem)
		{
			Main.g_pkMyBikeSystem.SetMagnetResist( 0);
		}
		// Turns the stored start time into elapsed play seconds for OnSendResult.
		m_fTotalTime = Time.time - m_fTotalTime;
		m_eState = eState.END;
		m_mainPlayer.SetButton(0);
	}
	
	public void OnLevelClear()
	{
		Main.g_playerDatabase.IsClear = true;
		transform.parent = null;
		this.enabled = false;
		if( null != Main.g_pkMyBikeSystem)
		{
			Main.g_pkMyBikeSystem.SetMagnetResist( 0);
		}
		// Invincibility keeps the player alive after the clear while the map steps to its clear
		// section.
		m_mainPlayer.Health.invincible = true;
		m_aiController.StopSpawn();
		
		GUIResult.CData initData = new GUIResult.CData();
		initData.iGold = m_score.Score;
		initData.iCal = Mathf.RoundToInt(m_fCalories);
		GUIManager.EnableGUI(eGUIName.LEVEL_CLEAR, initData);
		
		m_fTotalTime = Time.time - m_fTotalTime;
		m_eState = eState.END;
		m_mainPlayer.SetButton(0);
		
		m_map.StepToClearMap();
	}
	
	/// <summary>
	/// A dead player explodes with a longer shake, and a surviving one gets the far camera; both
	/// paths then send the result.
	/// </summary>
	public void OnFinishLoadResult()
	{
		if( m_mainPlayer.Health.dead == true)
		{
			m_mainPlayer.Health.PlayExplode();
			ShakeCamera(0.1f, 1.5f);
		}
		else
		{
			StartCoroutine(m_camController.SwitchMode(ThirdPersonCamera.eMode.FAR,2));
		}
		StartCoroutine(OnSendResult());
	}
	
	IEnumerator OnSendResult()
	{
		string mac = string.Empty;
		// AndroidJavaClass needs the Android player, so this read of the device's unique ID
		// depends on an Android build.
		AndroidJavaClass dorlaTrosJavaClass = new AndroidJavaClass("dorlatros.api.DorlaTrosAPI");
		mac = dorlaTrosJavaClass.CallStatic<string>("GetUniqueID");
		int gid = Main.GAME_SERVICE_NO;
		int mid = Main.MapID;
		int num = m_iBlockPassed + 1;
		int uitime = Mathf.RoundToInt(m_fTotalTime);
		int uikcal = Mathf.RoundToInt(m_fCalories);
		// A random code from 97 to 122, the lowercase letters 'a' to 'z', prefixes the key and is
		// also added to the sum.
		int ichar = UnityEngine.Random.Range(0, 26) + 97;
		// The key is that letter followed by the uppercase MD5 hex of the ID joined with this sum.
		// For example, gid 1, mid 2, num 3, time 100, kcal 5 and letter 97 give a sum of 208, so
		// ID + "208" is hashed.
		int weighted = gid + mid + num + uitime + uikcal + ichar;
		string sk = ((char)ichar) + Md5Sum(mac + weighted.ToString());
		WWWForm form = new WWWForm();
		form.AddField(@"sk", sk);
		form.AddField(@"mac", mac);
		form.AddField(@"gid", gid.ToString());
		form.AddField(@"uikcal", uikcal.ToString());
		form.AddField(@"uitime", uitime.ToString());
		form.AddField(@"mid", mid.ToString());
		form.AddField(@"num", num.ToString());
		string url = @"http://game-server.example:15890/do_record.aspx";
		// Kept in a field because GetWebResult reads the finished request after the yield.
		www = new WWW(url, form);
		Debug.Log("----------send to web:" + sk + " " + mac + " " + gid + " " + uikcal + " " + uitime + " " + mid + " " + num);
		yield return www;
		yield return StartCoroutine(GetWebResult());
	}
	
	IEnumerator GetWebResult()
	{
		// Only logs the error or reply; nothing in the game reacts to either.
		if( null != www.error)
		{
			Debug.LogError("--------www error:" + www.error);
			yield break;
		}
		Debug.Log("--------www:" + www.text);
		yield return null;
	}
	
	public string Md5Sum(string strToEncrypt)
	{
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strToEncrypt));
		// BitConverter writes uppercase byte pairs joined by dashes; removing the dashes leaves a
		// 32-character hex string.
		return System.BitConverter.ToString(hashBytes).Replace("-", string.Empty);
	}
	
	public void OnBossHitMainPlayer(eBossAttackType eType, int iCount, OnBossAttackSucc onSucc)
	{
		// Only the latest callback is kept, so a newer boss attack replaces one not yet confirmed.
		m_onBossAttackSucc = onSucc;
		m_hud.ShowBossAttackMark( eType, iCount);
	}
	
	public void OnBossHitMainPlayerSucc()
	{
		if( null != m_onBossAttackSucc)
		{
			m_onBossAttackSucc();
		}
	}
	
	public void OnMainPlayerDamage()
	{
		m_hud.SetHP( m_mainPlayer.Health.m_fPercent);
		m_hud.SetHPMax(Mathf.RoundToInt(m_mainPlayer.Health.maxHealth));
		ShakeCamera(0.1f, 0.4f);
		m_hud.ShowHit();
		
		if( null != Main.g_pkMyBikeSystem)
		{
			// Each hit sets resistance to 50 for 3 s, which Update counts down.
			Main.g_pkMyBikeSystem.SetMagnetResist( 50);
			m_fMaxMagnetDuration = 3.0f;
		}
	}
	
	float m_fMaxMagnetDuration;
	public void ShakeCamera(float fRange, float fLength)
	{
		m_camController.Shake(fRange,fLength);
	}
	
	public void OnFireSpecial()
	{
		m_hud.UpdateSPWeaponCount();
	}
	
	public void OnGetGold(int iMoney, int iAdd, float fMult)
	{
		m_hud.ShowGold(iMoney, iAdd, fMult);
	}
	
	public bool InGamePause
	{
		get { return m_bIsPause; }
	}
	
	public float MovingSpeed
	{
		get
		{
			return m_mainController.runSpeed;
		}
	}
	
	
	public void ShowBossWarning()
	{
		m_hud.ShowBossWarning();
		m_map.StepToLastMap();
		
		float fSoundPlayLength = Main.g_soundManager.GetAudioClipLength( eSoundID.WARNING);
		// The loop duration covers two lengths of the warning clip.
		Main.g_soundManager.SynchronizedLoopPlay( eSoundID.WARNING, fSoundPlayLength * 2.0f);
		StartCoroutine(m_camController.SwitchMode(ThirdPersonCamera.eMode.MIDDLE, 1.0f));
	}
	
	
	void OnDestroy()
	{
		Main.g_pkMusicPlayer.Play( eMusicName.MUSIC_MAIN);
		// A session destroyed while paused would leave timeScale at 0, so it is restored here.
		if( m_bIsPause == true)
		{
			GUIManager.HideMsg();
			Time.timeScale = 1.0f;
		}
	}
	
	public void OnPauseGame( bool bIsPause)
	{
		m_bIsPause = bIsPause;
		if( m_bIsPause == true)
		{
			Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}
	
	public void OnConfirmLeaveGame()
	{
		GUIManager.ShowMsg( Language.GetString(60), Language.GetString(LANGUAGE_TYPE.YES), Language.GetString(LANGUAGE_TYPE.NO), new GUIConfirmMsg.OnConfirm(OnLeaveGame), 4f);
		
		// Pauses after showing the dialog; OnLeaveGame unpauses whichever button is chosen.
		OnPauseGame( true);
	}
	
	public void OnLeaveGame( bool bIsLeave)
	{
		Debug.Log("OnLeaveGame "+ bIsLeave);
		// Unpauses before loading "main" so the next scene does not start with timeScale 0.
		OnPauseGame(false);
		if( bIsLeave == true)
		{
			Main.g_soundManager.Stop();
			this.enabled = false;
			transform.parent = null;
			
			Application.LoadLevel( "main");
			GUIManager.EnableGUI(eGUIName.MENU);
		}
	}
	public bool IsGameStart()
	{
		Debug.Log(m_eState); 
		return m_eState == eState.START;
	}
	
}
