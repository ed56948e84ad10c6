/*
 * Manages a single active OnGUI screen for the whole interface, using static state and one shared
 * GameObject that holds every screen, alert and popup component. LoadUI reads the GUISkin and one
 * layout dictionary per screen. EnableGUI starts a coroutine that waits out any running switch,
 * adds or reuses the target component and awaits its Init behind a loading overlay. Update then
 * slides the old and new windows across the screen, destroys the old screen and calls StartUI on
 * the new one. Start must run before any static call, and Init before EnableLoading, GetData or
 * GetStyle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour
{
	/*=======================================================
	 * Constant
	 *=======================================================*/

	private static int m_iBaseFont = 30;

	/// <summary>
	/// Screen transition states: NORMAL lets a waiting EnableGUI request proceed, WAIT covers the
	/// new screen's Init, and SWITCH covers the slide that Update animates.
	/// </summary>
	public enum eState
	{
		NORMAL,
		WAIT,
		SWITCH
	}

	/*=======================================================
	 * Member
	 *=======================================================*/
	
	protected static GUISkin m_skin = null;
	/// <summary>
	/// Set in Start; the static methods use it to start coroutines, and EnableGUI does nothing
	/// while it is null.
	/// </summary>
	protected static GUIManager m_instance = null;
	protected static GameObject m_go = null;
	/// <summary>
	/// NUM means no screen is active; the same value is also the number of screens that LoadUI and
	/// ResetData loop over.
	/// </summary>
	protected static eGUIName m_eGuiCurrent = eGUIName.NUM;
	/// <summary>
	/// The screen that currently receives input; it is replaced only when Update finishes a switch.
	/// </summary>
	protected static GUIBase m_guiCurrent = null;
	/// <summary>
	/// The screen being initialised or sliding in; it becomes m_guiCurrent at the end of the
	/// switch.
	/// </summary>
	protected static GUIBase m_guiNew = null;
	/// <summary>
	/// Start data held from the end of the new screen's Init until Update passes it to StartUI.
	/// </summary>
	protected static GUIBase.CStartData m_startData = null;
	/// <summary>
	/// Number of EnableLoading(true) calls not yet matched by EnableLoading(false); it never drops
	/// below zero.
	/// </summary>
	protected static int m_iLoadingCount = 0;
	protected static bool m_bIsLoading = false;

	protected static float m_fSwitchInterval = 0.2f;
	/// <summary>
	/// Time.time at which the running slide ends, set to the current time plus m_fSwitchInterval
	/// once Init finishes.
	/// </summary>
	protected static float m_fSwitchEnd = -1.0f;
	/// <summary>
	/// True slides the old screen off to the left and the new one in from the right; false mirrors
	/// this.
	/// </summary>
	protected static bool m_bSwitchLeft = true;
	protected static eState m_eState = eState.NORMAL;
	
	public static string g_szNormalFontName = "Arial";
	
	/// <summary>
	/// One layout dictionary per eGUIName value below NUM, indexed by enum value and keyed by
	/// element name.
	/// </summary>
	protected static Dictionary<string, GUIData>[] m_arDData = null;

	public static GUIStyle m_transparentStyle = null;
	
	public static Texture2D m_selectionBoxPic = null;
	public static GUIStyle m_selectionBoxStyle = null;
	
	protected static GUILoading m_guiLoading = null;
	protected static GUIGameLoading m_guiGameLoading = null;
	
	protected static GUIConnecting m_guiConnecting = null;

	/// <summary>
	/// Full-screen background drawn by OnGUI from Start until the first EnableGUI call.
	/// </summary>
	protected static bool m_bIsDrawBG = false;
	protected static Rect m_rBG = new Rect();
	protected static Texture2D m_texBG = null;
	/*=======================================================
	 * Function
	 *=======================================================*/
	
	void Start()
	{
		// Registers this component as the shared instance and GameObject, so it must run before
		// any static method that adds components or starts coroutines.
		m_go = gameObject;
		m_instance = this;
		m_eGuiCurrent = eGUIName.NUM;

		m_rBG = new Rect(0, 0, Screen.width, Screen.height);
		// If the texture is not found, the cast leaves null and OnGUI draws nothing.
		m_texBG = Resources.Load("Image/bg_tamago_score") as Texture2D;
		m_bIsDrawBG = true;

	
		Debug.Log(m_bIsDrawBG + " " + m_texBG);
	}
	
	public IEnumerator Init()
	{
		m_guiGameLoading = gameObject.AddComponent<GUIGameLoading>();
		m_guiGameLoading.enabled = false;
		
		m_guiLoading = gameObject.AddComponent<GUILoading>();
		m_guiLoading.enabled = false;

		// Scales the font by the smaller of the width and height ratios to a 1024x768 reference.
		// At 1920x1080 the ratios are 1.875 and 1.40625, so 30 becomes round(42.19) = 42.
		m_iBaseFont = (int)Mathf.Round(Mathf.Min(Screen.width / 1024.0f, Screen.height / 768.0f) * m_iBaseFont);

		// Init does not finish until every screen's layout data is loaded.
		yield return StartCoroutine(LoadUI());
		yield return true;
	}

	/*=======================================================
	 * function
	 *=======================================================*/

	public static void EnableGUI(eGUIName eNum, GUIBase.CInitData data = null, GUIBase.CStartData startData = null, bool bIsNewInstance = false, bool bSwitchLeft = true)
	{
		// Hides the start-up background as soon as any screen is requested, even before the switch
		// begins.
		m_bIsDrawBG = false;

		Debug.LogWarning("EnableGUI " + eNum);
		if(null != m_instance)
		{
			m_instance.StartCoroutine(CoroutineEnableGUI(eNum, data, startData, bIsNewInstance, bSwitchLeft));
		}
	}

	/// <summary>
	/// Destroys the active screen at once, without a slide; resetting the type to NUM lets a later
	/// EnableGUI for the same screen run instead of being skipped.
	/// </summary>
	public static void DisableGUI()
	{
		if(null != m_guiCurrent)
		{
			Debug.Log("DisableGUI " + m_guiCurrent);
			m_guiCurrent.DestroyUI();
			Destroy(m_guiCurrent);
			m_eGuiCurrent = eGUIName.NUM;
		}
	}
	
	public static GUIBase GetGUI(string szGUI)
	{
		// Looks up a screen by component type name, so it only finds screens already attached to
		// the shared GameObject.
		return m_go.GetComponent(szGUI) as GUIBase;
	}
	
	/// <summary>
	/// Maps the enum to the component type name with the same table as CoroutineEnableGUI; enum
	/// values without a case leave the name empty.
	/// </summary>
	public static GUIBase GetGUI(eGUIName eNum)
	{
		string szName = string.Empty;

		switch (eNum)
		{
		case eGUIName.LOGIN:
			szName = "GUILogin";
			break;
			
		case eGUIName.BikeCalibrate:
			szName = "BikeCalibrate";
			break;
			
		case eGUIName.GAME_HUD:
			szName = "GUIGameHud";
			break;
			
		case eGUIName.RESULT:
			szName = "GUIResult";
			break;
			
		case eGUIName.MENU:
			szName = "GUIMenu";
			break;
			
		case eGUIName.GARAGE:
			szName = "GUIGarage";
		break;
			
		case eGUIName.REFORM:
			szName = "GUIReform";
			break;

		case eGUIName.CREATE_CHAR:
			szName = "GUICreateChar";
			break;

		case eGUIName.SP_GARAGE:
			szName = "GUISPGarage";
			break;

		case eGUIName.LEVEL_CLEAR:
			szName = "GUILevelClear";
			break;
		}
		
		return m_go.GetComponent(szName) as GUIBase;
	}
	
	private static IEnumerator CoroutineEnableGUI(eGUIName eNum, GUIBase.CInitData data, GUIBase.CStartData startData, bool bIsNewInstance, bool bSwitchLeft)
	{
		// Polls every 0.3 s, so a request made during WAIT or SWITCH runs only after the
		// transition in progress returns to NORMAL.
		while (m_eState != eState.NORMAL)
		{
			Debug.Log("waiting..." + m_eState);
			yield return new WaitForSeconds(0.3f);
		}
		
		Debug.LogWarning("ori " + m_eGuiCurrent + " isNewInstance " + bIsNewInstance);
		// Asking again for the screen already shown does nothing, unless a fresh instance is
		// requested.
		if (m_eGuiCurrent == eNum && !bIsNewInstance)
		{
			yield break;
		}

		m_bSwitchLeft = bSwitchLeft;
		m_eGuiCurrent = eNum;
		string szName = string.Empty;
		
		switch (m_eGuiCurrent)
		{
		case eGUIName.LOGIN:
			szName = "GUILogin";
			break;
			
		case eGUIName.BikeCalibrate:
			m_eGuiCurrent = eGUIName.BikeCalibrate;
			szName = "BikeCalibrate";
			break;
			
		case eGUIName.GAME_HUD:
			m_eGuiCurrent = eGUIName.GAME_HUD;
			szName = "GUIGameHud";
			break;
			
		case eGUIName.RESULT:
			m_eGuiCurrent = eGUIName.RESULT;
			szName = "GUIResult";
			break;
			
		case eGUIName.MENU:
			m_eGuiCurrent = eGUIName.MENU;
			szName = "GUIMenu";
			break;
			
		case eGUIName.GARAGE:
			m_eGuiCurrent = eGUIName.GARAGE;
			szName = "GUIGarage";
			break;
		
		case eGUIName.REFORM:
			m_eGuiCurrent = eGUIName.REFORM;
			szName = "GUIReform";
			break;

		case eGUIName.CREATE_CHAR:
			m_eGuiCurrent = eGUIName.CREATE_CHAR;
			szName = "GUICreateChar";
			break;

		case eGUIName.SP_GARAGE:
			m_eGuiCurrent = eGUIName.SP_GARAGE;
			szName = "GUISPGarage";
			break;

		case eGUIName.LEVEL_CLEAR:
			m_eGuiCurrent = eGUIName.LEVEL_CLEAR;
			szName = "GUILevelClear";
			break;
		}

		// A component is added when a new instance is requested or none exists yet; only a newly
		// added screen gets its eType and InitHelpUI, and a reused one keeps its earlier setup.
		if (bIsNewInstance || null == m_go.GetComponent(szName))
		{
			m_guiNew = m_go.AddComponent(szName) as GUIBase;
			m_guiNew.eType = m_eGuiCurrent;

			m_guiNew.InitHelpUI();
		}
		else
		{
			m_guiNew = m_go.GetComponent(szName) as GUIBase;
		}

		Debug.LogWarning("new " + szName + " " + m_guiNew);
		
		// The old screen stops taking input and ends its UI now, but its component is destroyed
		// later in Update, after the slide.
		if(null != m_guiCurrent)
		{
			m_guiCurrent.m_bIsAcceptInput = false;
			m_guiCurrent.EndUI();
			m_guiCurrent.EndHelpUI();
		}
		
		// An alert that is showing is hidden so it does not stay over the incoming screen.
		GUIAlert alert = m_go.GetComponent<GUIAlert>();
		if (null != alert && alert.enabled)
		{
			alert.enabled = false;
		}
		
		if(null != m_guiNew)
		{
			m_guiNew.m_bIsAcceptInput = false;
			// Places the new window just past the right edge; Update moves it from there.
			m_guiNew.m_rWindow = new Rect(Screen.width, 0, Screen.width, Screen.height);
			// WAIT keeps other EnableGUI coroutines in their polling loop while this screen's Init
			// runs.
			m_eState = eState.WAIT;

			// Raises the loading count for the length of Init; the matching false call comes after
			// Init and the state change.
			EnableLoading(true);
			yield return m_instance.StartCoroutine(m_guiNew.Init(data));
			m_startData = startData;
			m_fSwitchEnd = Time.time + m_fSwitchInterval;
			m_eState = eState.SWITCH;
			EnableLoading(false);
		}
		
		yield break;
	}
	
	private void Update()
	{
		if (m_eState == eState.SWITCH)
		{
			// Finishes the switch at once when there is no old screen to slide, for example for
			// the first screen, when there is no new screen, or when the slide time has passed.
			if (null == m_guiNew
			    || null == m_guiCurrent
			    || m_fSwitchEnd < Time.time)
			{
				if (null != m_guiCurrent)
				{
					m_guiCurrent.DestroyUI();
					Destroy(m_guiCurrent);
				}

				if (null != m_guiNew)
				{
					// The new screen snaps to full screen, starts accepting input and receives the
					// start data stored at the end of the coroutine.
					m_guiCurrent = m_guiNew;
					m_guiCurrent.m_rWindow = new Rect(0, 0, Screen.width, Screen.height);
					m_guiCurrent.m_bIsAcceptInput = true;
					m_guiCurrent.StartUI(m_startData);
				}

				m_eState = eState.NORMAL;
			}
			else
			{
				// fValue falls from 1 at the start of the slide to 0 at its end. With a width of
				// 1024 and 0.1 s of 0.2 s left, fValue is 0.5, so a left slide puts the old screen
				// at x = -512 and the new one at x = 512.
				float fValue = (m_fSwitchEnd - Time.time) / m_fSwitchInterval;
				if (m_bSwitchLeft)
				{
					m_guiCurrent.m_rWindow.x = Mathf.Lerp(-Screen.width, 0, fValue);
					m_guiNew.m_rWindow.x = Mathf.Lerp(0, Screen.width, fValue);
				}
				else
				{
					m_guiCurrent.m_rWindow.x = Mathf.Lerp(Screen.width, 0, fValue);
					m_guiNew.m_rWindow.x = Mathf.Lerp(0, -Screen.width, fValue);
				}
			}

			// Runs only in the SWITCH state, including the frame in which the switch completes.
			CheckBikeInput();
		}
	}

	/// <summary>
	/// Logs the first held bike button in this fixed order, so at most one button is logged per
	/// call; it is virtual so a subclass can replace it.
	/// </summary>
	protected virtual void CheckBikeInput()
	{
		if(Main.g_bikeInput.GetButton(eBikeButton.L_UP))
		{
			Debug.LogWarning("stolen L_UP");
		}
		else if(Main.g_bikeInput.GetButton(eBikeButton.R_UP))
		{
			Debug.LogWarning("stolen R_UP");
		}
		else if(Main.g_bikeInput.GetButton(eBikeButton.L_LEFT))
		{
			Debug.LogWarning("stolen L_LEFT");
		}
		else if(Main.g_bikeInput.GetButton(eBikeButton.R_LEFT))
		{
			Debug.LogWarning("stolen R_LEFT");
		}
		else if(Main.g_bikeInput.GetButton(eBikeButton.R_RIGHT))
		{
			Debug.LogWarning("stolen R_RIGHT");
		}
		else if(Main.g_bikeInput.GetButton(eBikeButton.R_DOWN))
		{
			Debug.LogWarning("stolen R_DOWN");
		}
		else if(Main.g_bikeInput.GetButton(eBikeButton.L_RIGHT))
		{
			Debug.LogWarning("stolen L_RIGHT");
		}
		else if(Main.g_bikeInput.GetButton(eBikeButton.L_DOWN))
		{
			Debug.LogWarning("stolen L_DOWN");
		}
	}

	public static GUIStyle GetStyle(string szStyle)
	{
		// Returns null until LoadUI has loaded the skin.
		if (null == m_skin)
		{
			Debug.LogWarning("null skin");
			return null;
		}
		
		return m_skin.FindStyle(szStyle);
	}

	public static Dictionary<string, GUIData> GetData(eGUIName eGUI)
	{
		int iGUI = (int)eGUI;

		// Enum values at or past the array length log an error and return null; the array must
		// already have been built by LoadUI.
		if (iGUI < m_arDData.Length)
		{
			return m_arDData[iGUI];
		}

		Debug.LogError(eGUI + " " + m_arDData.Length);
		return null;
	}

	public static IEnumerator LoadUI()
	{
		// The skin must be loaded before the two GetStyle calls below, or they return null.
		m_skin = Resources.Load("GUISkin") as GUISkin;
		m_selectionBoxPic = Resources.Load("selectionArrow") as Texture2D;
		m_selectionBoxStyle = GetStyle("selection");
		m_transparentStyle = GetStyle("transparent");
		Debug.Log(m_transparentStyle);

		// Every eGUIName value before NUM has a layout file. GetData indexes into this array by
		// enum value.
		int iLength = (int)eGUIName.NUM;
		m_arDData = new Dictionary<string, GUIData>[iLength];
		
		for (int i = 0; i < iLength; ++i)
		{
			m_arDData[i] = new Dictionary<string, GUIData>();

			string szGUI = ((eGUIName)i).ToString();
			string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.GUI_DATA, szGUI, eAssetType.TEXT);
			WWW www = new WWW(szWWWPath);

			if (null == www)
			{
				Debug.LogWarning("[GUIManager] null www " + szWWWPath);
				continue;
			}
			
			// Spins until the download is done, so the frame does not advance while each file
			// loads; the coroutine itself only yields once, at the end.
			while (!www.isDone)
			{
				// wait GUI data
			}
			
			// On a download error or empty text, that screen keeps an empty dictionary.
			if (null != www.error)
			{
				Debug.LogWarning("error = " + www.error);
				Debug.Log(szWWWPath);
			}
			else
			{
				string szContext = www.text;
				if (null == szContext || 0 == szContext.Length)
				{
					continue;	
				}
				
				string[] szLines = szContext.Split('\n');
				foreach (string szLine in szLines)
				{
					// Lines of three characters or fewer, such as blank lines, are skipped, and
					// each line's carriage return is removed before parsing. Dictionary.Add throws
					// when two lines give the same element name.
					if (szLine.Length > 3)
					{
						GUIData data = new GUIData(szLine.Replace("\r", string.Empty));
						m_arDData[i].Add(data.szName, data);
					}
				}
			}
		}

		Debug.Log("finish init GUIManager");
		yield break;
	}
    
	/// <summary>
	/// Reads an index 0 to 8 as a 3x3 grid, row by row from the top left; "5" gives MiddleRight.
	/// Null, empty, non-numeric or out-of-range input gives UpperLeft.
	/// </summary>
	public static TextAnchor parseTextAnchor(string szAnchorIndex)
	{
		int iIndex = 0;

        if(szAnchorIndex != null
		&& szAnchorIndex.Length > 0
		&& int.TryParse(szAnchorIndex, out iIndex))
        {
			switch(iIndex)
			{
			case 0: return TextAnchor.UpperLeft;
			case 1: return TextAnchor.UpperCenter;
			case 2: return TextAnchor.UpperRight;
			
			case 3: return TextAnchor.MiddleLeft;
			case 4: return TextAnchor.MiddleCenter;
			case 5: return TextAnchor.MiddleRight;
			
			case 6: return TextAnchor.LowerLeft;
			case 7: return TextAnchor.LowerCenter;
			case 8: return TextAnchor.LowerRight;
			}
        }

        return TextAnchor.UpperLeft;
	}

	public int GetBaseFontSize()
	{
		return m_iBaseFont;
	}

	public static int GetFontSizeWithRatio(float fRatio)
	{
		// Uses the scaled base size, so with a base of 42 a ratio of 1.5 gives 63.
		return (int)Mathf.Round(m_iBaseFont * fRatio);
	}

	public void OnGUI()
	{
		if (m_bIsDrawBG && null != m_texBG)
        {
            // A higher GUI.depth draws behind OnGUI output that has a lower depth.
            GUI.depth = 3;
            GUI.DrawTexture(m_rBG, m_texBG);
        }
	}

	/*=====================================================
	 * get / set
	 * =====================================================*/
	public static eGUIName CurrentGUIType
	{
		get
		{
			return m_eGuiCurrent;
		}
	}

	public bool IsLoading
	{
		get
		{
			return m_bIsLoading;
		}
	}
    
	public static GUIStyle g_selectionBoxStyle
	{
		get
		{
			return m_selectionBoxStyle;
		}
	}

	public static Texture2D g_selectionBoxPic
	{
		get
		{
			return m_selectionBoxPic;
		}
	}

	public static string GetErrorMsg (short sIndex)
	{
		// Counts down from 299: error id 5 reads language string 294.
		return Language.GetString(299 - sIndex);
	}

	/// <summary>
	/// Shows the error for 4 seconds, reusing the GUIAlert component if one exists; null data shows
	/// nothing.
	/// </summary>
	public static void ShowError(NetProtocol.Res_ErrCode data)
	{
		if(null != data)
		{
			GUIAlert.CAlertInitData initData = new GUIAlert.CAlertInitData();
			initData.fInterval = 4.0f;
			initData.szMsg = GetErrorMsg(data.sErrorId);
			
			GUIAlert uiInit = m_go.GetComponent<GUIAlert>();
			if (null == uiInit)
			{
				uiInit = m_go.AddComponent<GUIAlert>();
			}
			
			m_instance.StartCoroutine(uiInit.Init(initData));
		}
	}

	/// <summary>
	/// Same as the error-code overload, but with caller text and a duration that defaults to 3
	/// seconds.
	/// </summary>
	public static void ShowError(string szText, float fTime = 3.0f)
	{
		if (szText != null)
		{
			GUIAlert.CAlertInitData initData = new GUIAlert.CAlertInitData();
			initData.fInterval = fTime;
			initData.szMsg = szText;
			
			GUIAlert uiInit = m_go.GetComponent<GUIAlert>();
			if (null == uiInit)
			{
				uiInit = m_go.AddComponent<GUIAlert>();
			}
			
			m_instance.StartCoroutine(uiInit.Init(initData));
		}
	}

	/// <summary>
	/// Reuses one GUIConfirmMsg component, so a second call passes its data to the same component's
	/// Init.
	/// </summary>
	public static void ShowMsg(string sz, string szY, string szN,
		GUIConfirmMsg.OnConfirm onConfirm, float fTime = 4.0f)
	{
		if (sz != null)
		{
			GUIConfirmMsg.CData initData = new GUIConfirmMsg.CData();
			initData.fInterval = fTime;
			initData.szMsg = sz;
			initData.szY = szY;
			initData.szN = szN;

			initData.onConfirm = onConfirm;

			GUIConfirmMsg uiInit = m_go.GetComponent<GUIConfirmMsg>();
			if (null == uiInit)
			{
				uiInit = m_go.AddComponent<GUIConfirmMsg>();
			}
			
			m_instance.StartCoroutine(uiInit.Init(initData));
		}
	}

	public static void HideMsg()
	{
		GUIConfirmMsg uiInit = m_go.GetComponent<GUIConfirmMsg>();
		if (null != uiInit)
		{
			uiInit.EndUI();
		}
	}

	/// <summary>
	/// Shows a message if either the text or the texture name is given, and adds a new GUIUnlockMsg
	/// component on every call.
	/// </summary>
	public static void ShowUnlockMsg(string szText, string szTex, GUIUnlockMsg.OnConfirm onConfirm, float fTime = 4.0f)
	{
		if (szText != null || szTex != null)
		{
			GUIUnlockMsg.CData initData = new GUIUnlockMsg.CData();
			initData.fInterval = fTime;
			initData.szMsg = szText;
			initData.szTex = szTex;
			initData.onConfirm = onConfirm;
			
			GUIUnlockMsg uiInit = m_go.AddComponent<GUIUnlockMsg>();
			
			m_instance.StartCoroutine(uiInit.Init(initData));
		}
	}

	public static void ShowReconnecting(bool bValue)
	{
	}
	
	public static void ResetData()
	{
		// Clears the per-screen help-seen flags, keyed "helpUI" plus the screen enum name, for the
		// same screens that LoadUI loads.
		for (int i = 0; i < (int)eGUIName.NUM; i++)
		{
			string szKey = "helpUI" + (eGUIName)i;
			
			if (PlayerPrefs.HasKey(szKey))
			{
				PlayerPrefs.DeleteKey (szKey);
			}
		}
	}

	/// <summary>
	/// Reference-counted overlay: two true calls followed by one false call keep it visible, and a
	/// false call at zero is ignored.
	/// </summary>
	public static void EnableLoading(bool bValue)
	{
		if (bValue)
		{
			++m_iLoadingCount;
		}
		else
		{
			if (m_iLoadingCount > 0)
			{
				--m_iLoadingCount;
			}
		}

		if (m_iLoadingCount > 0)
		{
			m_bIsLoading = true;

			// Main.g_bIsLoadingGame chooses which overlay is shown while the count is above zero;
			// when the count reaches zero, both are hidden.
			if (Main.g_bIsLoadingGame)
			{
				if (!m_guiGameLoading.enabled)
				{
					m_guiGameLoading.enabled = true;
				}
			}
			else
			{
				if (!m_guiLoading.enabled)
				{
					m_guiLoading.enabled = true;
				}
			}
		}
		else
		{
			m_bIsLoading = false;

			if (m_guiGameLoading.enabled)
			{
				m_guiGameLoading.enabled = false;
			}
			if (m_guiLoading.enabled)
			{
				m_guiLoading.enabled = false;
			}
		}
	}

	/// <summary>
	/// Scales the rectangle by the larger of the two screen ratios, so it keeps its aspect ratio
	/// and covers the whole screen, then centers the overflow. For a 1024x768 screen and an 800x800
	/// rectangle, the ratios are 1.28 and 0.96, giving 1024x1024 at y = -128.
	/// </summary>
	public static Rect ResizeToFitSmallestSide(Rect rect)
	{
		float fRWidth = Screen.width / rect.width;
		float fRHeight = Screen.height / rect.height;

		Rect rReturn = rect;
		
		if (fRWidth == fRHeight)
		{
			rReturn.width = Screen.width;
			rReturn.height = Screen.height;
			rReturn.x = 0;
			rReturn.y = 0;
			return rReturn;
		}
		
		if (fRWidth > fRHeight)
		{
			rReturn.width = Screen.width;
			rReturn.height = rect.height * fRWidth;
			
			rReturn.x = 0;
			rReturn.y = (Screen.height - rReturn.height) * 0.5f;
			return rReturn;
		}
		
		rReturn.width = rect.width * fRHeight;
		rReturn.height = Screen.height;
		
		rReturn.x = (Screen.width - rReturn.width) * 0.5f;
		rReturn.y = 0;
		return rReturn;
	}

	/// <summary>
	/// Same fit as the Rect overload, but for a bare size; the result's origin is worked out from
	/// the screen alone.
	/// </summary>
	public static Rect ResizeToFitSmallestSide(float fWidth, float fHeight)
	{
		float fRWidth = Screen.width / fWidth;
		float fRHeight = Screen.height / fHeight;

		Rect rReturn = new Rect(0, 0, 0, 0);
		
		if (fRWidth == fRHeight)
		{
			rReturn.width = Screen.width;
			rReturn.height = Screen.height;
			rReturn.x = 0;
			rReturn.y = 0;
			return rReturn;
		}
		
		if (fRWidth > fRHeight)
		{
			rReturn.width = Screen.width;
			rReturn.height = fHeight * fRWidth;
			
			rReturn.x = 0;
			rReturn.y = (Screen.height - rReturn.height) * 0.5f;
			return rReturn;
		}
		
		rReturn.width = fWidth * fRHeight;
		rReturn.height = Screen.height;
		
		rReturn.x = (Screen.width - rReturn.width) * 0.5f;
		rReturn.y = 0;
		return rReturn;
	}
}
