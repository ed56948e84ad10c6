/*
 * Turns the bike sensor's readings into game input and draws the bike's on-screen controls. Each
 * frame while the bike system is connected, Update reads the turn value, the speed value and one
 * button event. The stem and wheel helpers turn raw numbers into a lean in -1..1 and a lap rate in
 * 0..1. A button's raw number is mapped back to eBikeButton through m_iEBikeButtonValues. Callers
 * read this state with the Get methods, and GetButton and GetButtonValue consume the press they
 * return. OnGUI draws the status text, a selectable device list and test buttons or sliders.
 */
using UnityEngine;
using System.Collections.Generic;


public class BikeInput : MonoBehaviour
{
    enum ESensorState
    {
        eNone,
        eNotSupport,
        eInitializing,
        eReady,
        eBTRefused,
        eSearching,
        eSearchingFinished,
        eConnected
    }

    /// <summary>
    /// Index into m_btnTexNormals and m_btnTexHovers, which are both sized NUM; each of the eight
    /// button slots holds one of these as its look.
    /// </summary>
    public enum eBtnStyle
    { 
        HIDE,           //00
        DEFAULT,        //01
        YES,            //02
        NO,             //03
        LEAVE,          //04
        TOP_UP,         //05
        CHAR_ROU,       //06    角色肉
        SHOP_CAR,       //07    商店bike
        INVITE,         //08    邀請朋友
        DEL_FRIEND,     //09    刪除朋友
        DEL_CAR,        //10    刪除bike
        OPTION,         //11    選項
        NUM,
    }

	enum EConnectingState
	{
		NONE,
		RECONNECTING,
		SEARCHING,
		WAIT_SELECT_DEVICE,
		SELECT_DEVICE,
		FINISHED,
		REFUSED
	}

	enum eEventID
	{
		NO_EVENT = 0,
		LINK_SUCCESS = 1,
		LINK_FAIL = 2,
		LINK_LOST = 3,
		SENSER_INPUT = 4,
		NUM
	}

	/// <summary>
	/// Size of m_bButtonsDown, which is indexed by eBikeButton values.
	/// </summary>
	const int m_iMaxButtonsEnum = 17;

	const float m_cfWheelRateInterval = 0.1f;
	/// <summary>
	/// Speed value that maps to a full lap rate of 1 in UpdateByWheelRawValue.
	/// </summary>
	const float m_cfMaxWheelCount = 900f;
	const float m_cfLinkTimeInterval = 5f;

	/// <summary>
	/// One row of the device list drawn in OnGUI; szAddr is the text shown on the row.
	/// </summary>
	class CDeviceInfo
	{
		public int iIndex = 0; 
		public string szAddr = string.Empty;
	}


	#region Variables
	float m_fMinStemValue = 200f;							// 最小車頭值
	float m_fCenterStemValue = 300f;						// 中心車頭值
	/// <summary>
	/// Raw distance from center that reads as full lean; SetStemCalibrateValue and
	/// UpdateByStemRawValue both keep it above zero.
	/// </summary>
	float m_fStemRange = 200f;								// 車頭範圍
	float m_fMaxStemValue = 400f;							// 最大車頭值
	float m_fStemValueScale = 1f;							// 輸出車頭的倍率
	int m_iBreakValueScale = 100;							// 輸出煞車值的名倍率
	int m_iRollValueScale = 100;

	bool[] m_bButtonsDown = new bool[m_iMaxButtonsEnum];	// 按鈕狀態陣列
	eBikeButton m_eDownButton = eBikeButton.NUM;			// 按下的按鈕
	int m_iDownFrame = 0;									// frame of that press

	EConnectingState m_eState = EConnectingState.NONE;
	int m_iGroup = 0;
	bool bIsShowButton = false;
	bool bIsShowInfo = false;

	float m_fStemLean = 0f;									// 向左跟右該有的值(-1~1)
	float m_fRawStem = 0.0f;	// 0~1023
	int m_iRoll = 0;

	TextureLoader texLoader;
	Rect[] m_rBtns;
	Rect rStemRect;
	Rect rWheelCountRect;
	Rect rBikeNameRect;
	Rect rBikeStatusRect;
	Texture2D[] m_btnTexNormals;
	Texture2D[] m_btnTexHovers;

	GUIStyle m_transStyle;

	/// <summary>
	/// 顯示樣式
	/// </summary>
	eBtnStyle[] m_eCurrentBtnStyles;


	// test button event
	int m_iDownButtonID = -1;

	int m_iRawLBreak = 999;
	int m_iLBreak = 0;
	int m_iRBreak = 0;
	/// <summary>
	/// Left brake limits; SetLBreakCalibrateValue keeps the max at least 1 above the min.
	/// </summary>
	float m_fMinLBreakValue = 112f;
	float m_fMaxLBreakValue = 152f;

	// Address or string
	public string m_szBikeSystemName = string.Empty;
	public int m_iCurrentWheelCount;
	public int m_iTotalWheelCount;

	// 藍牙連結的畫面
	Texture2D m_bg;

	/// <summary>
	/// Index of the highlighted row in m_listDeviceInfo, or -1 for none.
	/// </summary>
	int m_iCurrentSelectDevice = -1;

	List<CDeviceInfo> m_listDeviceInfo;

	/// <summary>
	/// 描述文字會需要馬上離開
	/// </summary>
	float m_fStateEndTime;

	/// <summary>
	/// 設置是否顯示
	/// </summary>
	bool m_bIsShowText = false;

	string m_szConnectingBikeAddr = string.Empty; 

	/// <summary>
	/// 說明文字
	/// </summary>
	GUIUtilLabel m_lText;

	/// <summary>
	/// 畫面捲動
	/// </summary>
	Vector2 vPosi;

	/// <summary>
	/// 搜索到的名單
	/// </summary>
	Rect m_rDeviceList;

	/// <summary>
	///  滑槽內部
	/// </summary>
	Rect m_rDeviceListInside;

	/// <summary>
	/// 名單表格
	/// </summary>
	GUIStyle m_gridStyle;

	/// <summary>
	/// 名單表格選擇到的
	/// </summary>
	GUIStyle m_selectStyle;

	/// <summary>
	/// 單格
	/// </summary>
	Rect m_rDeviceGrid;

	string m_szBikeAddr = string.Empty; 

	ESensorState m_eBikeSystemStatus;

	float m_fLapRate = 0f;

	/// <summary>
	/// Toggle state per button, flipped between 0 and 1 by drawStatusButton.
	/// </summary>
	public int[] m_iButtonState = new int[(int)eBikeButton.NUM];

	public bool m_bIsShowConnecting;

	public bool m_bLinkSucc;

	/// <summary>
	/// Speed value of the latest frame only, unlike the two running wheel counts above.
	/// </summary>
	private int m_iIntervalLapCount = 0;

	/// <summary>
	/// Hardware button number for each eBikeButton, indexed by the enum value. Update searches it
	/// in reverse to turn a raw number into a button, so if two entries are equal the lowest index
	/// wins. setButtonID rewrites entries.
	/// </summary>
	int[] m_iEBikeButtonValues = new int[]{ 4, 5, 7, 6, 8, 15, 16, 14, 13, 11, 12, 10, 9, 0 };
	
	#endregion

	/// <summary>
	/// Returns the hardware number for eBtn, or -1 when its value is past the table's 14 entries.
	/// </summary>
	public int getEBikeButtonValue(eBikeButton eBtn)
	{
		int iBtn = (int)eBtn;
		if (iBtn < m_iEBikeButtonValues.Length)
			return m_iEBikeButtonValues[iBtn];
		return -1;
	}

	public void OnApplicationPause(bool paused)
	{
	}

	// Use this for initialization
	void Start()
	{
		m_szConnectingBikeAddr = null;
		for (int i = 0; i < m_bButtonsDown.Length; i++)
		{
			m_bButtonsDown[ i ] = false;
		}

		// Eight on-screen slots. drawButton and setButtonStyle map a button to slot
		// (enum value - L_LEFT).
		m_eCurrentBtnStyles = new eBtnStyle[8];
		resetBtnStyleEnum();

		m_rBtns = new Rect[m_eCurrentBtnStyles.Length];

		m_transStyle = GUIManager.GetStyle("transparent");

		texLoader = gameObject.AddComponent<TextureLoader>();

		// Both tables are indexed by eBtnStyle, and entries stay null until setNormalTexture or
		// setHoverTexture fills them; drawButton skips null entries.
		m_btnTexNormals = new Texture2D[ (int)eBtnStyle.NUM ];
		m_btnTexHovers = new Texture2D[ (int)eBtnStyle.NUM ];


		// ---------------------------- 
		// 藍牙視窗
		// ---------------------------- 

		var dObj = GUIManager.GetData(eGUIName.BIKE_INPUT);

		// One rect per style slot, read from the GUI data as btn0 to btn7.
		for (int i = 0; i < m_rBtns.Length; i++)
		{
			m_rBtns[i] = dObj["btn" + i].rect;
		}

		rStemRect = dObj["stem"].rect;

		m_rDeviceList = dObj["list"].rect;
		m_rDeviceListInside = new Rect(0, 0, m_rDeviceList.width, m_rDeviceList.height);

		rWheelCountRect = dObj["wheel"].rect;

		rBikeNameRect = dObj["bikeName"].rect;
		rBikeStatusRect = dObj["bikeStatus"].rect;

		m_lText = new GUIUtilLabel(dObj["text"], texLoader);

		GUIData item = dObj["listGrid"];

		m_rDeviceGrid = item.rect;
		// Rows are placed inside the scroll view, so the grid rect is moved to its origin and
		// OnGUI steps it down by its height for each row.
		m_rDeviceGrid.x = m_rDeviceGrid.y = 0;
		m_gridStyle = GUIManager.GetStyle(item.szStyle);
		m_selectStyle = GUIManager.GetStyle(dObj["selection"].szStyle);

		enabled = true;


		m_bg = Resources.Load("bgWhite2") as Texture2D;

	}

	void setNormalTexture(Texture2D tex, int iIndex)
	{
		m_btnTexNormals[ iIndex ] = tex;
	}

	void setHoverTexture(Texture2D tex, int iIndex)
	{
		m_btnTexHovers[ iIndex ] = tex;
	}

	/// <summary>
	/// 藍牙連結成功
	/// </summary>
	public void OnConnectSucc()
	{
		// 連結 取得設置
		if (LoadCalibratePersist(Main.g_pkMyBikeSystem.GetBikeID()) || !BikeSensorSystem2.CheckService())
		{
			// Stored calibration was applied, or the service check failed: skip calibration and
			// open the login screen.
			GUIManager.EnableGUI(eGUIName.LOGIN, null, null, false, true);
		}
		else
		{
			// No stored calibration: open the calibration screen.
			GUIManager.EnableGUI(eGUIName.BikeCalibrate, null, null, false, true);
		}
	}

	void Update()
	{
		// While a bike system exists but is not connected, no input is read. With no bike system
		// there is no button event, so the method returns further down.
		if (null != Main.g_pkMyBikeSystem && !Main.g_pkMyBikeSystem.IsInConnectedState())
		{
			return;
		}

		BikeSensorSystem2.ButtonEvent pkCurrentButton = null;

		if( null != Main.g_pkMyBikeSystem )
		{
			UpdateByStemRawValue( Main.g_pkMyBikeSystem.GetTurnValue() );
			UpdateByWheelRawValue(Main.g_pkMyBikeSystem.GetSpeedValue());
			// At most one button event is handled per frame.
			pkCurrentButton = Main.g_pkMyBikeSystem.GetButtonEvent();
		}

		if (pkCurrentButton == null)
		{
			return;
		}
		
		UnityEngine.Debug.LogError("BtnNo:" + pkCurrentButton.BtnNo );
		
		if (pkCurrentButton.IsDown)
		{
			// The raw number is kept for GetButtonValue even when it matches no eBikeButton.
			m_iDownButtonID = pkCurrentButton.BtnNo;
		}

		// Reverse lookup finds the enum index whose table entry equals the raw number. With the
		// default table, raw 7 is at index 2, so the button is (eBikeButton)2.
		int iBtnNo = 0;
		// 假設沒有 不做事情
		for (iBtnNo = 0; iBtnNo < m_iEBikeButtonValues.Length; ++iBtnNo)
		{
			if (pkCurrentButton.BtnNo == m_iEBikeButtonValues[iBtnNo])
			{
				break;
			}
		}
		
		// No match leaves iBtnNo at the table length, and the event is ignored.
		if (m_iEBikeButtonValues.Length == iBtnNo)
		{
			return;
		}

		eBikeButton eBtnNo = (eBikeButton)iBtnNo;

		// Only the eight direction buttons update the press state; other mapped buttons only feed
		// GetButtonValue.
		switch (eBtnNo)
		{
			case eBikeButton.L_LEFT:
			case eBikeButton.L_UP:
			case eBikeButton.L_DOWN:
			case eBikeButton.L_RIGHT:
			case eBikeButton.R_LEFT:
			case eBikeButton.R_UP:
			case eBikeButton.R_DOWN:
			case eBikeButton.R_RIGHT:
			{
				if (pkCurrentButton.IsDown)
				{
					// The latest press replaces any unread one until GetButton consumes it.
					m_eDownButton = eBtnNo;
					m_iDownFrame = Time.frameCount;
					Debug.Log(m_eDownButton);
					m_bButtonsDown[iBtnNo] = true;
				}
				else
				{
					// Release clears only the held flag and not m_eDownButton, so an unread press
					// can still be read.
					m_bButtonsDown[iBtnNo] = false;
				}

				break;
			}
		}
	}


	/// <summary>
	/// Loads the stored calibration for the bike ID, applies the stem and left brake limits, and
	/// returns whether a record was loaded.
	/// </summary>
	bool LoadCalibratePersist(string szBikeID)
	{
		BikeCalibratePersist kData = new BikeCalibratePersist();
		Debug.Log("Begin Calibrate");
		if (kData.Load(szBikeID))
		{
			Debug.Log("Begin Calibrate");
			// A center below the minimum is replaced by the midpoint and saved back; for example,
			// min 100 and max 500 give 300.
			if (kData.m_iMidSteering < kData.m_iMinSteering)
			{
				kData.m_iMidSteering = Mathf.RoundToInt((kData.m_iMaxSteering + kData.m_iMinSteering) * 0.5f);
				kData.Save(Main.g_pkMyBikeSystem.GetBikeID());
			}

			SetStemCalibrateValue(kData.m_iMinSteering, kData.m_iMaxSteering, kData.m_iMidSteering);
			SetLBreakCalibrateValue(kData.m_iMinLeftBreak, kData.m_iMaxLeftBreak);
			Debug.Log("L_UP " + kData.m_iBtnLUpID
				+ "\nL_LEFT " + kData.m_iBtnLLeftID
				+ "\nL_RIGHT " + kData.m_iBtnLRightID
				+ "\nL_DOWN " + kData.m_iBtnLDownID
				+ "\nR_UP " + kData.m_iBtnRUpID
				+ "\nR_LEFT " + kData.m_iBtnRLeftID
				+ "\nR_RIGHT " + kData.m_iBtnRRightID
				+ "\nR_DOWN " + kData.m_iBtnRDownID);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 重新連結腳踏車
	/// </summary>
	void ReconnectDevice()
	{
		SetText(Language.GetString(61));
		// The current link is stopped before a new device search starts, and the connection state
		// returns to NONE.
		Main.g_pkMyBikeSystem.StopAll();
		Main.g_pkMyBikeSystem.InitDevice("ObravoDeveloper");
		m_eState = EConnectingState.NONE;
	}


	/// <summary>
	/// Returns the raw number of the last pressed button once, then -1 until another press arrives.
	/// </summary>
	public int GetButtonValue()
	{
		if (m_iDownButtonID != -1)
		{
			int iID = m_iDownButtonID;
			m_iDownButtonID = -1;
			return iID;
		}

		return -1;
	}

	public int GetButtonState(eBikeButton eType)
	{
		return m_iButtonState[(int)eType];
	}

	/// <summary>
	/// 查詢是否有輸入
	/// </summary>
	/// <returns></returns>
	public bool GetButton(eBikeButton eType)
	{
		// Reading a match consumes it: a click sound plays, m_eDownButton resets to NUM and the
		// held flag clears, so a second call in the same frame returns false.
		bool bFind = (eType == m_eDownButton);
		
		if (bFind)
		{
			Main.g_soundManager.PlayOneShot(eSoundID.CLICK, true);
			m_eDownButton = eBikeButton.NUM;
			m_bButtonsDown[(int)eType] = false;
		}
		
		return bFind;
	}

	/// <summary>
	///  剎車左，限 0-99
	/// </summary>
	/// <returns></returns>
	public int GetBreakValue()
	{
		return m_iLBreak;
	}
	
	/// <summary>
	///  剎車右，限 0-99
	/// </summary>
	/// <returns></returns>
	public int GetRBreakValue()
	{
		return m_iRBreak;
	}

	/// <summary>
	/// 取得原始剎車值
	/// </summary>
	/// <returns></returns>
	public int GetRawLBreakValue()
	{
		return m_iRawLBreak;
	}

	/// <summary>
	/// 設定煞車 Threshold
	/// </summary>
	/// <param name="iMinLeftBreak"></param>
	/// <param name="iMaxLeftBreak"></param>
	public void SetLBreakCalibrateValue(int iMinLeftBreak, int iMaxLeftBreak)
	{
		m_fMinLBreakValue = iMinLeftBreak;
		m_fMaxLBreakValue = iMaxLeftBreak;

		// Keeps the max above the min; for example, 150 and 140 become 150 and 151.
		if (m_fMaxLBreakValue <= m_fMinLBreakValue)
		{
			m_fMaxLBreakValue = m_fMinLBreakValue + 1f;
		}
	}

	/// <summary>
	/// 取得左右向量
	/// </summary>
	/// <returns></returns>
	public float GetStemLean()
	{
		return m_fStemLean;
	}

	/// <summary>
	/// 取得原始感測值
	/// </summary>
	/// <returns></returns>
	public int GetStemLeanRaw()
	{
		return (int)m_fRawStem;
	}

	/// <summary>
	/// 設置校正後車頭值，左車頭大小值，右車頭大小值
	/// </summary>
	/// <param name="iMinStemValue"></param>
	/// <param name="iMaxStemValue"></param>
	/// <param name="iCenterStemValue"></param>
	public void SetStemCalibrateValue(int iMinStemValue, int iMaxStemValue, int iCenterStemValue)
	{
		m_fMinStemValue = iMinStemValue;
		m_fMaxStemValue = iMaxStemValue;
		m_fCenterStemValue = iCenterStemValue;
		// Limits in the wrong order collapse to a one-unit span; for example, min 300 and max 300
		// give max 301 and center 300.5.
		if (m_fMaxStemValue <= m_fMinStemValue)
		{
			m_fMaxStemValue = m_fMinStemValue + 1f;
			m_fCenterStemValue = m_fMinStemValue + 0.5f;
		}
		// A center on or past a limit goes to the midpoint, so both half-ranges are positive.
		else if (m_fCenterStemValue <= m_fMinStemValue || m_fCenterStemValue >= m_fMaxStemValue)
		{
			m_fCenterStemValue = (m_fMinStemValue + m_fMaxStemValue) * 0.5f;
		}
		
		// Full lean is reached at the nearer limit. For example, min 200, max 400 and center 350
		// give a range of 50, so raw 300 reads -1 and raw 400 reads +1.
		m_fStemRange = Mathf.Min(m_fCenterStemValue - m_fMinStemValue, m_fMaxStemValue - m_fCenterStemValue);
		Debug.Log("iMinStemValue: " + iMinStemValue);
		Debug.Log("iMaxStemValue: " + iMaxStemValue);
		Debug.Log("iCenterStemValue: " + iCenterStemValue);
		Debug.Log("m_fStemRange: " + m_fStemRange);
	}

	/// <summary>
	/// 取得滾筒速度
	/// </summary>
	/// <returns></returns>
	public float GetRoll()
	{
		// Divides m_iRoll by the scale of 100; for example, 250 gives 2.5.
		return (float)m_iRoll / m_iRollValueScale;
	}

	/// <summary>
	/// 取得滾筒速度原始
	/// </summary>
	/// <returns></returns>
	public int GetRollRaw()
	{
		return m_iRoll;
	}

	public float GetWheelRate() 
	{ 
		return m_fLapRate;
	}

	/// <summary>
	/// 設置單字
	/// </summary>
	/// <param name="szText"></param>
	void SetText(string szText)
	{
		// The flag is set even when the text is null, and the last text then keeps showing.
		m_bIsShowText = true;
		Debug.Log("set text " + szText);
		if (szText != null && m_lText != null)
		{
			m_lText.Text = szText;
		}
	}
	
	/// <summary>
	/// 不顯示便是
	/// </summary>
	void DisableText()
	{
		m_bIsShowText = false;
	}


	void OnGUI()
	{
		// Status text and the device list show only after SetText and until DisableText.
		if (m_bIsShowText)
		{
			if (m_lText != null)
			{
				m_lText.Draw();
			}

			if (m_listDeviceInfo != null && m_listDeviceInfo.Count > 0)
			{
				vPosi = GUI.BeginScrollView(m_rDeviceList, vPosi, m_rDeviceListInside);

				Rect rDeviceGrid = m_rDeviceGrid;

				for (int i = 0; i < m_listDeviceInfo.Count; i++)
				{
					if (m_listDeviceInfo[i] != null)
					{
						// 設置選擇項目
						if (i == m_iCurrentSelectDevice)
						{
							GUI.Label(rDeviceGrid, m_listDeviceInfo[i].szAddr, m_selectStyle);
						}
						// 非選擇項目
						else if (GUI.Button(rDeviceGrid, m_listDeviceInfo[i].szAddr, m_gridStyle))
						{
							// A click selects the row and leaves the loop, so rows below it are
							// not drawn this frame.
							m_iCurrentSelectDevice = i;
							break;
						}

						// Null entries take no row space.
						rDeviceGrid.y += rDeviceGrid.height;
					}
				}
				GUI.EndScrollView();
			}
		}
		
		if (bIsShowButton)
		{
			// While test buttons show, a press not read in the frame it came in is cleared.
			if (m_iDownFrame != Time.frameCount)
			{
				m_eDownButton = eBikeButton.NUM;
			}
			
			drawButton(eBikeButton.L_UP);
			drawButton(eBikeButton.L_LEFT);
			drawButton(eBikeButton.L_RIGHT);
			drawButton(eBikeButton.L_DOWN);
			
			drawButton(eBikeButton.R_UP);
			drawButton(eBikeButton.R_LEFT);
			drawButton(eBikeButton.R_RIGHT);
			drawButton(eBikeButton.R_DOWN);
		}

		if (bIsShowInfo)
		{ 
			// While the info panel shows, these sliders drive lap rate and lean; the Update
			// helpers leave both alone, so the slider values stick.
			m_fLapRate = GUI.HorizontalSlider(rWheelCountRect, m_fLapRate, 0, 1);
			m_fStemLean = GUI.HorizontalSlider(rStemRect, m_fStemLean, -m_fStemValueScale, m_fStemValueScale);
			
			// Here L_LEFT is a press button and R_RIGHT a 0/1 toggle.
			drawButton(eBikeButton.L_LEFT);
			drawStatusButton(eBikeButton.R_RIGHT);
		}
	}
	
	/// <summary>
	/// 繪製輸入使用按鈕
	/// </summary>
	/// <param name="eBtn"></param>
	void drawButton(eBikeButton eBtn)
	{
		int iBtn = (int)eBtn;
		// Slot = enum value - L_LEFT. The rect lookup runs before the range check below, so a value
		// under L_LEFT fails there first.
		int iIndex = iBtn - (int)eBikeButton.L_LEFT;

		// A click sets the same press state that a hardware press sets in Update.
		if (GUI.Button(m_rBtns[iIndex], string.Empty))
		{
			m_bButtonsDown[iBtn] = true;
			m_eDownButton = eBtn;
			m_iDownFrame = Time.frameCount;
			m_bButtonsDown[iBtn] = true;
		}
		
		if (iIndex >= 0 && iIndex < m_eCurrentBtnStyles.Length)
		{
			int iStyle = (int)m_eCurrentBtnStyles[iIndex];
			// 繪製背景
			if (m_bButtonsDown[iBtn])
			{
				// Held buttons use the hover texture of the slot's style and others use the normal
				// one; a null texture draws nothing over the plain button.
				if (null != m_btnTexHovers[iStyle])
				{
					GUI.DrawTexture(m_rBtns[iIndex], m_btnTexHovers[iStyle]);
				}
			}
			else
			{
				if (null != m_btnTexNormals[iStyle])
				{
					GUI.DrawTexture(m_rBtns[iIndex], m_btnTexNormals[iStyle]);
				}
			}
		}
	}

	/// <summary>
	/// Works like drawButton, but a click flips m_iButtonState between 0 and 1 instead of recording
	/// a press; the texture still follows m_bButtonsDown.
	/// </summary>
	void drawStatusButton(eBikeButton eBtn)
	{		
		int iBtn = (int)eBtn;
		int iIndex = iBtn - (int)eBikeButton.L_LEFT;

		if (GUI.Button(m_rBtns[iIndex], string.Empty))
		{
			m_iButtonState[iBtn] = (m_iButtonState[iBtn] == 0) ? 1 : 0;
		}
		
		
		if (iIndex >= 0 && iIndex < m_eCurrentBtnStyles.Length)
		{
			int iStyle = (int)m_eCurrentBtnStyles[iIndex];
			// 繪製背景
			if (m_bButtonsDown[iBtn])
			{				
				if (null != m_btnTexHovers[iStyle])
				{
					GUI.DrawTexture(m_rBtns[iIndex], m_btnTexHovers[iStyle]);
				}
			}
			else
			{
				if (null != m_btnTexNormals[iStyle])
				{
					GUI.DrawTexture(m_rBtns[iIndex], m_btnTexNormals[iStyle]);
				}
			}
		}
	}

	/// <summary>
	/// Keyboard path to the same press state Update sets from the bike. Only key-down is handled,
	/// so the held flag clears only when GetButton reads the press.
	/// </summary>
	void checkInputKey(KeyCode eKey, eBikeButton eBtn)
	{		
		int iBtn = (int)eBtn;

		if (Input.GetKeyDown(eKey))
		{
			m_eDownButton = eBtn;
			m_iDownFrame = Time.frameCount;
			m_bButtonsDown[iBtn] = true;
		}
	}
	
	/// <summary>
	/// 開關按鈕顯示
	/// </summary>
	/// <param name="bIsEnabled"></param>
	public void enabledButtonInfo(bool bIsEnabled)
	{
		bIsShowButton = bIsEnabled;
	}
	
	/// <summary>
	/// 開關單車
	/// </summary>
	/// <param name="bIsEnabled"></param>
	public void SetStatusInfo(bool bIsEnabled)
	{
		bIsShowInfo = bIsEnabled;
	}

	/// <summary>
	/// 立即轉換
	/// </summary>
	public void SwitchStatusInfo()
	{
		bIsShowInfo = !bIsShowInfo;
	}

	public void setButtonID(eBikeButton eBtn, int iID)
	{
		int iBtn = (int)eBtn;
		// Only existing entries can be rewritten; the table never grows.
		if (iBtn < m_iEBikeButtonValues.Length)
		{
			Debug.Log("~~~ set " + eBtn + " " + iID);
			m_iEBikeButtonValues[iBtn] = iID;
		}
		else
		{
			Debug.Log("!!!!! fail set " + eBtn + " " + iID);
		}
	}
	
	public void setButtonStyle(eBikeButton eBtn, eBtnStyle eStyle)
	{
		// Offset L_LEFT, as drawButton uses. Negative results are not rejected.
		int iBtn = (int)eBtn - (int)eBikeButton.L_LEFT;
		if (iBtn < m_eCurrentBtnStyles.Length)
		{
			Debug.Log("~~~ set style " + eBtn + " " + eStyle);
			m_eCurrentBtnStyles[iBtn] = eStyle;
		}
		else
		{
			Debug.Log("!!!!! fail set " + eBtn + " " + eStyle);
		}
	}
	
	/// <summary>
	/// Default looks: the first four slots are hidden, the next two use the default style, and the
	/// last two use yes and no.
	/// </summary>
	public void resetBtnStyleEnum()
	{
		m_eCurrentBtnStyles[0] = eBtnStyle.HIDE;
		m_eCurrentBtnStyles[1] = eBtnStyle.HIDE;
		m_eCurrentBtnStyles[2] = eBtnStyle.HIDE;
		m_eCurrentBtnStyles[3] = eBtnStyle.HIDE;
		m_eCurrentBtnStyles[4] = eBtnStyle.DEFAULT;
		m_eCurrentBtnStyles[5] = eBtnStyle.DEFAULT;
		m_eCurrentBtnStyles[6] = eBtnStyle.YES;
		m_eCurrentBtnStyles[7] = eBtnStyle.NO;
	}
	
	private void UpdateByStemRawValue( float fRawValue )
	{
		// While the info panel shows, its slider owns the lean and raw values are dropped.
		if (!bIsShowInfo)
		{
			// Readings in (0,1000) widen the limits outward and move the center to the midpoint;
			// for example, min 200, max 400 and raw 150 give center 275 and range 125.
			if (fRawValue > 0f && fRawValue < 1000f)
			{
				if (fRawValue < m_fMinStemValue)
				{
					m_fMinStemValue = fRawValue;
					m_fCenterStemValue = (m_fMinStemValue + m_fMaxStemValue) * 0.5f;
					// Half the span, as in calibration, so the new limit reads ±1.
					m_fStemRange = (m_fMaxStemValue - m_fMinStemValue) * 0.5f;
				}
				else if (fRawValue > m_fMaxStemValue)
				{
					m_fMaxStemValue = fRawValue;
					m_fCenterStemValue = (m_fMinStemValue + m_fMaxStemValue) * 0.5f;
					m_fStemRange = (m_fMaxStemValue - m_fMinStemValue) * 0.5f;
				}
			}

			// Values outside (0,1000) still produce a lean, clamped to -1..1.
			m_fStemLean = Mathf.Clamp((fRawValue - m_fCenterStemValue) / m_fStemRange, -1f, 1f);
			m_fRawStem = fRawValue;
		}
	}

	/// <summary>
	/// 更新輪子原始值
	/// </summary>
	/// <param name="iRawValue"></param>
	private void UpdateByWheelRawValue(int iRawValue)
	{
		// Both counters add each frame's speed value.
		m_iCurrentWheelCount += iRawValue;
		m_iTotalWheelCount += iRawValue;
		m_iIntervalLapCount = iRawValue;

		if (!bIsShowInfo)
		{
			// For example, 450 gives 0.5, and 1800 is capped at 1.
			m_fLapRate = iRawValue / m_cfMaxWheelCount;
			
			if (m_fLapRate > 1f)
			{
				m_fLapRate = 1f;
			}
		}
	}

	void OnDestroy()
	{
	}
	
}
