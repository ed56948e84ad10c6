/*
 * Shows the end-of-run result: the earned score and calories count up on screen, and cars whose
 * unlock score was reached are announced one after another. Init records the new high score, adds
 * the calories to the total and computes the final gold. StartUI starts the counting. Update then
 * moves through COUNTING_SCORE, COUNTING_CALORIES and UPDATE_GOLD to IDLE. The buttons are ignored
 * while an unlock message is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIResult : GUIBase 
{
	public class CData : CInitData
	{
		public int iGold = 0;
		public int iCal = 0;
	}
	
	private enum eState
	{
		COUNTING_SCORE,
		COUNTING_CALORIES,
		UPDATE_GOLD,
		
		IDLE,
	}
	
	private int m_iFinalGold = 0;
	/// <summary>
	/// Despite its name, m_iMaxScore holds CData.iGold; it is both the displayed score and the
	/// amount added to gold.
	/// </summary>
	private int m_iMaxScore = 0;
	private int m_iMaxCalories = 0;
	
	private int m_iCount = 0;
		
	private float m_fNextTime = 0;
	private float m_fInterval = 5f;
	
	private eState m_eState = eState.IDLE;
	
	private TextureLoader m_loader = null;
	
	private GUIUtilLabel m_lBg = null;
	
	private GUICount m_countScore = null;
	private GUICount m_countCalories = null;
	
	private GUIPartButtonHint m_hint = null;
	
	private List<CCar> m_listUnlockCar = null;
	private bool m_bIsShowUnlock = false;
	
	
	public override IEnumerator Init(CInitData data)
	{
		m_eState = eState.IDLE;
		Dictionary<string, GUIData> dData = GUIManager.GetData(eType);
		
		m_loader = this.gameObject.AddComponent<TextureLoader>();
		
		CData dataTmp = data as CData;
		
		m_lBg = new GUIUtilLabel(dData["bg"], m_loader);
		
		m_countScore = new GUICount(dData["score"], m_loader, 6, 0, false, 0.1f);
		
		m_countCalories = new GUICount(dData["cal"], m_loader, 6, 0, false, 0.1f);
		
		m_iMaxScore = dataTmp.iGold;
		m_iMaxCalories = dataTmp.iCal;
		
		Debug.Log(m_iMaxScore + " " + m_iMaxCalories);
		
		if (m_iMaxScore > Main.g_playerDatabase.HighScore)
		{
			Main.g_playerDatabase.HighScore = m_iMaxScore;
		}
		
		m_hint = new GUIPartButtonHint(m_loader);
		m_hint.SetKey(eBikeButton.R_RIGHT, m_loader, Language.GetString(34), OnMiddlePushed);
		m_hint.SetKey(eBikeButton.R_DOWN, m_loader, Language.GetString(8), OnCancelPushed);
		m_hint.Init();
		
		int[] ariKeys = Main.g_carManager.GetCarKeys();
		m_listUnlockCar = new List<CCar>();
		foreach (int iKey in ariKeys)
		{
			CCar tmpCar = Main.g_carManager.GetCar(iKey);
			// Collects cars that are not yet owned and whose unlock score the run reached;
			// ShowUnlockCar later marks them as bought.
			if (!tmpCar.IsBuy && m_iMaxScore >= tmpCar.UnlockScore)
			{
				m_listUnlockCar.Add(tmpCar);
			}
		}
		
		
		// The final gold is fixed here. It is written to the database when score counting ends and
		// again in DestroyUI, which gives the same total whenever the screen closes.
		m_iFinalGold = Main.g_playerDatabase.Gold + m_iMaxScore;
		Main.g_playerDatabase.TotalCal += m_iMaxCalories;
		
		InitUtil();
		while (m_loader.m_bIsLoading)
		{
			yield return false;
		}
	}
	
	public override void StartUI(CStartData data)
	{
		Main.g_gameController.OnFinishLoadResult();
		m_eState = eState.COUNTING_SCORE;
		m_iCount = 0;
		// Count-up lasts score/20 seconds, capped at 3, and starts after a 1.5 s delay. A score of
		// 40 gives a 2 s count.
		m_fInterval = Mathf.Min(3f, m_iMaxScore / 20f);
		
		m_fNextTime = Time.time + m_fInterval + 1.5f;
		
		ShowUnlockCar();
	}
	
	/// <summary>
	/// Shows one unlocked car at a time, taken from the head of the list; confirming it calls this
	/// again for the next car. m_bIsShowUnlock stays true until the list is empty.
	/// </summary>
	private void ShowUnlockCar()
	{
		if (m_listUnlockCar.Count > 0)
		{
			CCar tmpCar = m_listUnlockCar[0];
			m_listUnlockCar.RemoveAt(0);
			tmpCar.SetIsBuy(true);
			GUIManager.ShowUnlockMsg(tmpCar.Name, tmpCar.TexUIID, OnConfirmUnlock, 99f);
			tmpCar = null;
			m_bIsShowUnlock = true;
		}
		else
		{
			m_bIsShowUnlock = false;
		}
	}
	
	public void OnConfirmUnlock()
	{
		ShowUnlockCar();
	}
	
	private void Update()
	{
		switch(m_eState)
		{
		case eState.IDLE:
			
			break;
		
		case eState.COUNTING_SCORE:
			if (Time.time <= m_fNextTime && 
				m_iCount < m_iMaxScore)
			{	
				// Mathf.Lerp clamps its factor to 0..1, so during the first 1.5 s the factor is
				// above 1 and the count stays 0. It then rises to the maximum as m_fNextTime
				// approaches. With a score of 0 the count test fails at once and counting skips
				// straight to the next state.
				m_iCount = (int) (Mathf.Lerp(m_iMaxScore, 0f, (m_fNextTime - Time.time) / m_fInterval));
				m_countScore.UpdateCount(m_iCount);
			}
			else
			{
				m_countScore.UpdateCount(m_iMaxScore);
				Main.g_playerDatabase.Gold = m_iFinalGold;
				m_eState = eState.COUNTING_CALORIES;
				m_iCount = 0;
				// Calories count faster than score, taking max calories/10 seconds, capped at 3,
				// plus the same 1.5 s delay.
				m_fInterval = Mathf.Min(3f, m_iMaxCalories / 10f);

				m_fNextTime = Time.time + m_fInterval + 1.5f;
			}
			
			break;
			
		case eState.COUNTING_CALORIES:
			if (Time.time <= m_fNextTime && 
				m_iCount < m_iMaxCalories)
			{
				m_iCount = (int) (Mathf.Lerp(m_iMaxCalories, 0f, (m_fNextTime - Time.time) / m_fInterval));
				
				m_countCalories.UpdateCount(m_iCount);
			}
			else
			{
				m_eState = eState.UPDATE_GOLD;
				m_countCalories.UpdateCount(m_iMaxCalories);
				
				m_iCount = 0;
				m_fInterval = Mathf.Min(3f, m_iMaxCalories / 20f);
				
				
				
				m_fNextTime = Time.time + m_fInterval + 1.5f;
			}
			
			break;
			
			
		case eState.UPDATE_GOLD:
			m_eState = eState.IDLE;
			break;
		}
		
		// Input is checked in every state, but is blocked while an unlock message is open.
		if (!m_bIsShowUnlock && m_bIsAcceptInput)
		{
			CheckBikeInput();
		}
	}
	
	public override void OnGUI()
	{
		GUI.BeginGroup(m_rWindow);
		GUI.depth = 3;
		
		m_lBg.Draw();
		
		m_hint.Draw();
		
		m_countCalories.Draw();
		m_countScore.Draw();
				
		SetGUIFocus();
				
		GUI.EndGroup();
	}
	
	protected override void OnCancelPushed()
	{
		if (m_bIsShowUnlock)
		{
			return;
		}
		
		// Loads the main scene and turns the menu GUI back on; this is ignored while an unlock
		// message is shown.
		Application.LoadLevel("main");
		GUIManager.EnableGUI(eGUIName.MENU);
	}
	
	protected override void OnMiddlePushed()
	{
		if (m_bIsShowUnlock)
		{
			return;
		}
		Debug.LogError("OnMiddlePushed");
		Application.LoadLevel("loadingScene");
	}
	
	public override void EndUI()
	{
		// Disabling the component stops its Update and OnGUI calls.
		enabled = false;
	}
	
	public override void DestroyUI()
	{
		Main.g_playerDatabase.Gold = m_iFinalGold;
		
		Destroy(m_loader);
		m_loader = null;
		
		m_lBg.DestroyUtil();
		
		m_hint.DestroyUtil();
		
		m_countCalories.DestroyUtil();
		m_countScore.DestroyUtil();
		
		if (null != m_listUnlockCar)
		{
			m_listUnlockCar.Clear();
			m_listUnlockCar = null;
		}
	}

}
