/*
 * Abstract base for an IMGUI screen whose controls are navigated with bike buttons. Subclasses
 * register GUIUtil controls by name through RegisterUtil, then InitUtil orders those names by
 * screen position into m_szlistGUIKeys. Navigation handlers only move the requested ("hot") index
 * through that list; SetGUIFocus, called while drawing, commits it, focuses the control and draws
 * the selection marker. A per-screen help image overlays the screen and absorbs input until
 * dismissed, with its shown state kept in PlayerPrefs under "helpUI" plus eType.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public abstract class GUIBase : MonoBehaviour
{
	/// <summary>
	/// Identifies the screen; it forms both the PlayerPrefs help key and the Resources path
	/// "HelpUI/" plus this value.
	/// </summary>
	public eGUIName		eType;
	public Rect			m_rWindow;

	protected string	m_szCurrentGUIKey = string.Empty;
	protected bool		m_bIsDrawSelection = true;
	protected bool		m_bIsUpdate = true;
	protected Rect		m_rSelection;

	/// <summary>
	/// Index into m_szlistGUIKeys of the focused control; -1 after InitUtil means nothing is
	/// focused yet.
	/// </summary>
	protected int		m_iCurrentGUI;
	/// <summary>
	/// Requested index written by the navigation handlers and applied on the next SetGUIFocus; a
	/// negative value means no change.
	/// </summary>
	protected int		m_iHotCurrentGUI;

	protected List<string>					m_szlistGUIKeys;
	protected Dictionary<string, GUIUtil>	m_dUtil;
	protected GUIUtil						m_currentUtil = null;

	// -----------------------------------
	//	BikeInput
	// -----------------------------------

	protected string szControllUtilNew;
	protected string szControllUtil;
	public		bool	m_bIsAcceptInput;



	// help
	protected Rect			m_rHelp;
	protected Texture2D		m_texHelp;
	protected bool			m_bIsShowHelpUI;

	// -----------------------------------
	//	Functions
	// -----------------------------------

	public abstract IEnumerator	Init(CInitData data);
	public abstract void		StartUI(CStartData data);
	public abstract void		OnGUI();
	public abstract void		EndUI();
	public abstract void		DestroyUI();

	// -----------------------------------
	//	Regist Util
	// -----------------------------------

	protected void RegisterUtil(GUIUtil util, eEventType eType, GUIUtil.OnEvent onEvent, eSoundID eSound = eSoundID.CLICK)
	{
		if (util == null)
		{
			return;
		}

		if (m_dUtil == null)
		{
			m_dUtil = new Dictionary<string, GUIUtil>();
		}

		// A taken name gets the first free numeric suffix: if "btn" and "btn0" exist, the control
		// is renamed "btn1". The search stops at suffix 1000, and the control is added only if the
		// final candidate is free, though it is renamed either way.
		if (m_dUtil.ContainsKey(util.Name))
		{
			int		i		= 0;
			string	name	= util.Name + i;
			for (; i < 1000 && m_dUtil.ContainsKey(name); i++, name	= util.Name + i) {}

			util.Name = name;

			if (!m_dUtil.ContainsKey(util.Name))
			{
				m_dUtil.Add(util.Name, util);
			}
		}
		else
		{
			m_dUtil.Add(util.Name, util);
		}

		// A handler is bound only for CLICK; other event types register the control without one.
		if (onEvent == null)
		{
			return;
		}

		switch (eType)
		{
		case eEventType.CLICK:
			util.SetOnClick(onEvent, eSound);
			break;
		}
	}

	protected void UnregisterUtil(GUIUtil util)
	{
		if (util == null)
		{
			return;
		}

		// Removal uses the control's current name, including any suffix added at registration; the
		// focus indices are not adjusted.
		if (m_dUtil != null && m_dUtil.ContainsKey(util.Name))
		{
			m_dUtil.Remove(util.Name);
		}

		if (m_szlistGUIKeys != null && m_szlistGUIKeys.Contains(util.Name))
		{
			m_szlistGUIKeys.Remove(util.Name);
		}
	}


	// -----------------------------------
	// help ui
	// -----------------------------------
	public void InitHelpUI()
	{
		string szKey = "helpUI" + this.eType;
		
		
		if (PlayerPrefs.HasKey(szKey))
		{
			// A missing key means the help has not been dismissed for this screen, so it shows; a
			// stored 1 shows it, any other value hides it.
			m_bIsShowHelpUI =  (1 == PlayerPrefs.GetInt(szKey));
		}
		else
		{
			m_bIsShowHelpUI = true;
		}
		// The texture is loaded once and cached; the overlay rect is the full screen at the time
		// of loading.
		if (m_bIsShowHelpUI && null == m_texHelp)
		{
			m_rHelp = new Rect(0, 0, Screen.width, Screen.height);
			Object obj = Resources.Load("HelpUI/" + this.eType);
			if (null != obj)
			{
				m_texHelp = obj as Texture2D;
			}
		}

		// Without a texture, the help is hidden and 0 is persisted, so no invisible overlay keeps
		// absorbing input.
		if (null == m_texHelp)
		{
			HideHelpUI();
		}
	}

	public void HideHelpUI()
	{
		Debug.Log("HideHelpUI");
		m_bIsShowHelpUI = false;
		// Persisting 0 keeps the help hidden on later visits to this screen.
		PlayerPrefs.SetInt("helpUI" + this.eType, 0);
	}

	public void EndHelpUI()
	{
		Debug.Log("EndHelpUI");
		string szKey = "helpUI" + this.eType;
		
		PlayerPrefs.SetInt(szKey, 0);

	}
	
	// -----------------------------------
	//	Utilities
	// -----------------------------------

	protected void InitUtil()
	{
		// Rebuilds the key list from scratch, so call it after every RegisterUtil for the screen.
		if (m_szlistGUIKeys == null)
		{
			m_szlistGUIKeys = new List<string>();
		}
		else if (0 < m_szlistGUIKeys.Count)
		{
			m_szlistGUIKeys.Clear();
		}

		// temp
		List<Vector2> list = new List<Vector2>();

		// ------------
		// 	Sorting
		// ------------
		if (m_dUtil == null)
		{
			return;
		}

		// Insertion sort, top to bottom, then left to right. For A(10,50), B(5,20), C(30,20): [A],
		// then B goes before A giving [B,A], then C ties B on y with a larger x and goes before A,
		// giving [B,C,A].
		foreach (GUIUtil util in m_dUtil.Values)
		{
			// 最初
			if (m_szlistGUIKeys.Count == 0)
			{
				list.Add(new Vector2(util.Rect.x, util.Rect.y));
				m_szlistGUIKeys.Add(util.Name);			
			}
			else
			{
				bool bIsAdded = false;

				for (int i = 0; i < m_szlistGUIKeys.Count; i++)
				{
					// debug
					if (bIsAdded)
					{
						Debug.LogError("!");
					}

					if (util.Rect.y < list[i].y)
					{
						list.Insert(i, new Vector2(util.Rect.x, util.Rect.y));
						m_szlistGUIKeys.Insert(i, util.Name);
						bIsAdded = true;

						break;
					}
					else if (util.Rect.y == list[i].y)
					{
						if (util.Rect.x < list[i].x)
						{
							list.Insert(i, new Vector2(util.Rect.x, util.Rect.y));
							m_szlistGUIKeys.Insert(i, util.Name);
							bIsAdded = true;

							break;
						}
					}
				}

				if (!bIsAdded)
				{
					list.Add(new Vector2(util.Rect.x, util.Rect.y));
					m_szlistGUIKeys.Add(util.Name);
				}
			}
		}

		// A hot index of 0 makes the next SetGUIFocus focus the first sorted control.
		m_iCurrentGUI	= -1;
		m_iHotCurrentGUI	= 0;
	}


	// -----------------------------------
	//	input
	// -----------------------------------
	protected void		CheckBikeInput()
	{
		// While the help shows, any of the eight buttons only hides it; no navigation happens.
		if (m_bIsShowHelpUI)
		{
			if (Main.g_bikeInput.GetButton(eBikeButton.R_UP) || 
				Main.g_bikeInput.GetButton(eBikeButton.L_UP) || 
				Main.g_bikeInput.GetButton(eBikeButton.L_LEFT) || 
				Main.g_bikeInput.GetButton(eBikeButton.R_LEFT) ||
				Main.g_bikeInput.GetButton(eBikeButton.R_RIGHT) || 
				Main.g_bikeInput.GetButton(eBikeButton.R_DOWN) || 
				Main.g_bikeInput.GetButton(eBikeButton.L_RIGHT) || 
				Main.g_bikeInput.GetButton(eBikeButton.L_DOWN))
			{
				HideHelpUI();
			}
			
		}
		else
		{

			// The else-if chain handles one button per call, in the order listed.
			if (Main.g_bikeInput.GetButton(eBikeButton.L_UP))
			{
				Debug.Log("L_UP");
				OnUpPushed();
			}
			else if (Main.g_bikeInput.GetButton(eBikeButton.R_UP))
			{
				Debug.Log("R_UP");
				OnRUpPushed();
			}
			else if (Main.g_bikeInput.GetButton(eBikeButton.L_LEFT))
			{
				Debug.Log("L_LEFT");
				OnLeftPushed();
			}
			else if (Main.g_bikeInput.GetButton(eBikeButton.R_LEFT))
			{
				Debug.Log("R_LEFT");
				OnRLeftPushed();
			}
			else if (Main.g_bikeInput.GetButton(eBikeButton.R_RIGHT))
			{
				Debug.Log("R_RIGHT");
				OnMiddlePushed();
			}
			else if (Main.g_bikeInput.GetButton(eBikeButton.R_DOWN))
			{
				Debug.Log("R_DOWN");
				OnCancelPushed();
			}
			else if (Main.g_bikeInput.GetButton(eBikeButton.L_RIGHT))
			{
				Debug.Log("L_RIGHT");
				OnRightPushed();
			}
			else if (Main.g_bikeInput.GetButton(eBikeButton.L_DOWN))
			{
				Debug.Log("L_DOWN");
				OnDownPushed();
			}
		}


	}

	/// <summary>
	/// R_RIGHT clicks the focused control.
	/// </summary>
	protected virtual void OnMiddlePushed()
	{
		if (m_currentUtil != null)
		{
			m_currentUtil.Click();
		}
	}

	protected virtual void OnRLeftPushed()
	{
	}

	protected virtual void OnRUpPushed()
	{
	}

	protected virtual void OnCancelPushed()
	{
	}

	/// <summary>
	/// Right and left reuse down and up unless a subclass overrides them.
	/// </summary>
	protected virtual void OnRightPushed()
	{
		OnDownPushed();
	}

	protected virtual void OnLeftPushed()
	{
		OnUpPushed();
	}

	protected virtual void OnUpPushed()
	{
		if (m_szlistGUIKeys == null || m_szlistGUIKeys.Count == 0)
		{
			return;
		}

		// Wraps from the first entry, or from no focus, to the last: with 3 keys and current 0,
		// hot becomes 2.
		if (m_iCurrentGUI <= 0)
		{
			m_iHotCurrentGUI = m_szlistGUIKeys.Count - 1;
		}
		else
		{
			m_iHotCurrentGUI = m_iCurrentGUI - 1;
		}
	}

	public void SwitchHelpUI()
	{
		// This toggle is not persisted and, unlike InitHelpUI, leaves the flag set when no texture
		// is found.
		m_bIsShowHelpUI = !m_bIsShowHelpUI;

		if (m_bIsShowHelpUI && null == m_texHelp)
		{
			m_rHelp = new Rect(0, 0, Screen.width, Screen.height);
			Object obj = Resources.Load("HelpUI/" + this.eType);
			if (null != obj)
			{
				m_texHelp = obj as Texture2D;
			}
		}

		Debug.Log(m_bIsShowHelpUI);
	}

	protected virtual void OnDownPushed()
	{
		if ( m_szlistGUIKeys == null || m_szlistGUIKeys.Count == 0)
		{
			return;
		}

		int		iFocus		= -1;

		// Steps from the committed index and wraps past the end to 0; from -1 it goes to 0.
		iFocus = m_iCurrentGUI + 1;
		if (iFocus >= m_szlistGUIKeys.Count)
		{
			iFocus = 0;
		}

		m_iHotCurrentGUI = iFocus;
	}

	// derived
	protected virtual void OnIndexChanged()
	{}

	public virtual void SetHotFocus(string szGUIName)
	{
		// An unknown name yields -1, which SetGUIFocus ignores, so focus stays put.
		m_iHotCurrentGUI = m_szlistGUIKeys.IndexOf(szGUIName);
	}


	public bool IsShowHelpUI
	{
		get { return m_bIsShowHelpUI; }
	}

	protected void CheckHideHelpUI()
	{
		if (m_bIsShowHelpUI)
		{
			if (m_texHelp)
			{
				// A transparent full-screen button over the help image turns any click into a
				// dismissal, so it must run inside OnGUI.
				if (GUI.Button(m_rHelp, string.Empty, GUIManager.m_transparentStyle))
				{
					int	temp = m_iCurrentGUI;
					HideHelpUI();
					// A hot index of -1 stops SetGUIFocus from moving focus; instead the current
					// control is focused again directly.
					m_iHotCurrentGUI = -1;
					m_iCurrentGUI = temp;
					if (m_iCurrentGUI >= 0 && m_szlistGUIKeys != null)
					{
						m_szCurrentGUIKey = m_szlistGUIKeys[m_iCurrentGUI];
						GUI.FocusControl(m_szCurrentGUIKey);
					}
				}
				
			}
		}
	}
	
	// -----------------------------------
	// render
	// -----------------------------------

	protected void SetGUIFocus()
	{
		if (m_szlistGUIKeys == null)
		{
			return;
		}

		// Skips when the committed index lies beyond the list, for example after controls were
		// unregistered.
		if (m_iCurrentGUI >= m_szlistGUIKeys.Count)
		{
			return;
		}

		// Focus changes only when the hot index is valid and differs, so OnIndexChanged fires once
		// per move.
		if (0 <= m_iHotCurrentGUI && m_iHotCurrentGUI != m_iCurrentGUI)
		{
			m_iCurrentGUI 	= m_iHotCurrentGUI;

			m_szCurrentGUIKey = m_szlistGUIKeys[m_iCurrentGUI];
			GUI.FocusControl(m_szCurrentGUIKey);

			
			Debug.Log("m_szCurrentGUIKey " + m_szCurrentGUIKey);
			

			// If the name has no dictionary entry, m_currentUtil keeps the previous control.
			if (m_dUtil != null && m_dUtil.ContainsKey(m_szCurrentGUIKey))
			{
				m_currentUtil	= m_dUtil[m_szCurrentGUIKey];
			}

			// custom event
			OnIndexChanged(); 
		}

		if (m_bIsDrawSelection && m_currentUtil != null)
		{
			if (GUIManager.g_selectionBoxStyle != null)
			{
				Rect	rSelection = m_currentUtil.Rect;
				// The marker is 3% of screen width and sits 1.5 widths left of the control: at
				// 1000 px wide it is 30 px wide and ends 15 px before the control.
				rSelection.width = Screen.width * 0.03f;
				rSelection.x -= rSelection.width * 1.5f;

				GUI.DrawTexture(rSelection, GUIManager.g_selectionBoxPic, ScaleMode.ScaleToFit);
			}
			else
			{
				GUI.Box(m_currentUtil.Rect, string.Empty);
			}
		}

		// The help is drawn last so it covers the controls and the marker.
		if (m_bIsShowHelpUI && m_texHelp)
		{
			GUI.DrawTexture(m_rHelp, m_texHelp);
		}
	}

	// -----------------------------------
	// destory
	// -----------------------------------

	void OnDestroy()
	{
		if (m_dUtil != null)
		{
			// Clears registrations before the subclass releases its own resources in DestroyUI.
			m_dUtil.Clear();
		}

		// destroy ui
		DestroyUI();
	}

	// -----------------------------------
	// datatype
	// -----------------------------------

	public class CInitData
	{
		public CInitData()
		{
			// nothing yet
		}
	}

	public class CStartData
	{
		public CStartData()
		{
			// nothing yet
		}
	}
}
