/*
 * Runs the garage screen, where the player browses the cars from Main.g_carManager, sees each
 * car's photo, description and stat bars, and sees whether it is locked. Init builds one
 * CCarToView per car key and stacks their buttons vertically. It registers each button so that a
 * click, or a focus change from up/down, calls SetCar. SetCar rescales the three stat bars and
 * sets the lock overlay state that OnGUI reads every frame. Buying goes through OnBuyConfirm,
 * which charges gold through CCarToView.Buy and refreshes the view with SetCar; while
 * m_bIsShowConfirm is set, Update stops reading bike input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIGarage : GUIBase
{
	/// <summary>
	/// Holds one car's list button, its name label, its info panel labels and its photo, plus the
	/// price still needed to unlock the car.
	/// </summary>
	private class CCarToView
	{
	    /// <summary>
	    /// Filled by data.GetBuyCarInfo in the constructor, and set to 0 once Buy succeeds.
	    /// </summary>
	    private int m_iUnlockPrice;
		
		public GUIUtilLabel m_lNameInBtn;
		
		public GUIUtilLabel   m_lName;
		public GUIUtilLabel   m_lText;
		
		public Rect m_texRect;
		/// <summary>
		/// Stays null until the loader's callback delivers the texture, so DrawInfo skips the photo
		/// until then.
		/// </summary>
		public Texture2D m_tex;
		
		public GUIUtilButton m_btn;
		
		public GUIUtilLabel m_lLock;
		
		public CCar data;
		
	    /// <summary>
	    /// Every car shares the same layout entries from dData; only the button, its name label and
	    /// its lock label are shifted down by fYOffset, so the list entries stack while the info
	    /// panel stays in one place.
	    /// </summary>
	    public CCarToView(Dictionary<string, GUIData> dData,
	                       TextureLoader loader,
	                       float fYOffset,
	                       int iDataID,
	                       bool bIsSelect)
	    {
	        m_lName = new GUIUtilLabel(dData["weaponName"], loader);
	        m_lText = new GUIUtilLabel(dData["weaponText"], loader);
	
	        m_texRect = dData["carPhoto"].rect;
	        
	        m_btn = new GUIUtilButton(dData["btn"], loader, true);
	        m_btn.Y += fYOffset;
	        
	        m_lNameInBtn = new GUIUtilLabel(dData["nameInBtn"], loader);
	        m_lNameInBtn.Y += fYOffset;
	        
	        m_lLock = new GUIUtilLabel(dData["lockInBtn"], loader);
	        m_lLock.Y += fYOffset;
			
	        data = Main.g_carManager.GetCar(iDataID);
	        
	        // Loads asynchronously; SetTexture stores the result when it arrives, which can be
	        // after the constructor returns.
	        loader.CoroutineGetTexture(eResourceType.GUI_TEXTURE,
	                                  data.TexUIID,
	                                  SetTexture,
	                                  0);
	   
	        m_iUnlockPrice = 0;
	        data.GetBuyCarInfo(out m_iUnlockPrice);
 
	        // The same car name is shown on the list button and as the title in the info panel.
	        m_lName.Text = m_lNameInBtn.Text = data.Name;
	        m_lText.Text = data.Comment;
	    }
	    
	    /// <summary>
	    /// Succeeds only for a car not yet owned when gold covers the price, so a gold amount equal
	    /// to the price is enough. For example, 500 gold and a price of 300 leave 200 gold, mark
	    /// the car as bought and return true; an owned car or too little gold returns false and
	    /// changes nothing.
	    /// </summary>
	    public bool Buy()
	    {
	        if(!data.IsBuy
	            && Main.g_playerDatabase.Gold >= m_iUnlockPrice)
	        {
	            // buy
	            Main.g_playerDatabase.Gold -= m_iUnlockPrice;
	            data.SetIsBuy(true);
	            // Zeroing the price keeps a later confirmation message from quoting a cost for a
	            // car that is already owned.
	            m_iUnlockPrice = 0;
	            return true;
	        }
	        
	        return false;
	    }
	    
	    private void SetTexture(Texture2D tex, int iIndex)
	    {
	        m_tex = tex;
	    }
	
	    public void DrawBtn()
	    {
	        m_btn.Draw();
	        m_lNameInBtn.Draw();
	        // The lock icon on a list button appears only while the car is unowned.
	        if(!data.IsBuy)
	            m_lLock.Draw();
	    }
	
	    public void DrawInfo()
	    {
	        if(null != m_tex) GUI.DrawTexture(m_texRect, m_tex);
	        m_lName.Draw();
	        m_lText.Draw();
	    }
	
	    public void DestroyUtil()
	    {
	        data = null;
	        m_lNameInBtn.DestroyUtil();
	        m_lName.DestroyUtil();
	        m_lText.DestroyUtil();
	        if(null != m_tex)
	        {
	            m_tex = null;
	        }
	        m_btn.DestroyUtil();
	        m_lLock.DestroyUtil();
	    }
	    
	    /// <summary>
	    /// Formats the localized text with the unlock price and the car name as arguments 0 and 1,
	    /// then opens a yes/no box whose answer goes to onConfirm.
	    /// </summary>
	    public void ShowBuyConfirm(GUIConfirmMsg.OnConfirm onConfirm)
	    {
	        string szMsg = string.Format(Language.GetString(61), m_iUnlockPrice,
	                                    m_lName.Text);
	        GUIManager.ShowMsg(szMsg, Language.GetString(LANGUAGE_TYPE.YES),
	                             Language.GetString(LANGUAGE_TYPE.NO),
	                             onConfirm, 100);
	    }
	}
	
	/// <summary>
	/// Read from the same carPhoto layout entry that each CCarToView uses for its own photo
	/// rectangle.
	/// </summary>
	private Rect m_rPhoto;
	
    private CCarToView[] m_carsToView;
	
	private int m_iIndex;
	/// <summary>
	/// The list position of the car whose key matches GetMainCarKey when Init runs.
	/// </summary>
	private int m_iSelectIndex;
	
	private bool m_bIsBuy;
	
	private TextureLoader m_loader;
	
	private GUIUtilButton m_btnUp;
	private GUIUtilButton m_btnDown;
	private GUIUtilLabel m_lBg;
	
	private GUIUtilLabel m_lLeftBG;
	private GUIUtilLabel m_lLeftWeaponTitle;
	
	private GUIUtilLabel m_lMidBG;
	
	private GUIUtilLabel m_lRightBG;
	
	private GUIUtilLabel m_lDamageValue;
	private GUIUtilLabel m_lFiringDistanceValue;
	private GUIUtilLabel m_lFiringRateValue;
	
	/// <summary>
	/// The full bar width taken from the damage label's layout; SetCar scales all three stat bars
	/// against it.
	/// </summary>
	private float m_fValueMaxWidth;
	
	private GUIPartButtonHint m_hint;
	
	/// <summary>
	/// While true, Update skips CheckBikeInput; OnBuyConfirm clears it.
	/// </summary>
	private bool m_bIsShowConfirm;

	/// <summary>
	/// Set by SetCar to the opposite of the shown car's IsBuy; OnGUI draws the lock background only
	/// while it is true.
	/// </summary>
	private bool m_bIsLock;
	private GUIUtilLabel m_lockBG;
	private GUIUtilLabel m_lockText;
	private GUIUtilLabel m_lockTextBG;
	//////////
	// functions
	//////////
	public GUIGarage()
	{
	}

	/// <summary>
	/// Builds every widget and sets the initially shown car before InitUtil, then yields each frame
	/// until the loader finishes all pending textures.
	/// </summary>
	public override IEnumerator Init(GUIBase.CInitData data)
    {
        Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.GARAGE);

        m_loader = gameObject.AddComponent<TextureLoader>();

        m_lockBG = new GUIUtilLabel(dData["lockBG"], m_loader);
        m_lockTextBG = new GUIUtilLabel(dData["lockTextBG"], m_loader);
        m_lockText = new GUIUtilLabel(dData["lockText"], m_loader);
        
        m_hint = new GUIPartButtonHint(m_loader);
        // The up/down hint routes to OnUpPushed and OnDownPushed, which move focus; OnIndexChanged
        // then follows the focus to the matching car.
        m_hint.SetUpDown(m_loader, Language.GetString(LANGUAGE_TYPE.SELECT),
                                  OnUpPushed,
                                  OnDownPushed);
        m_hint.SetKey(eBikeButton.R_DOWN, m_loader, Language.GetString(LANGUAGE_TYPE.BACK),
                             OnCancelPushed);
        m_hint.SetKey(eBikeButton.R_UP, m_loader, Language.GetString(LANGUAGE_TYPE.HELP),
                             OnRUpPushed);

        m_hint.Init();
		
        m_lBg = new GUIUtilLabel(dData["bg"], m_loader);
        
        m_lLeftBG = new GUIUtilLabel(dData["leftBg"], m_loader);
        m_lLeftWeaponTitle = new GUIUtilLabel(dData["weaponTextTitle"], m_loader);
		
        m_lMidBG = new GUIUtilLabel(dData["midBg"], m_loader);
        
        m_lRightBG = new GUIUtilLabel(dData["rightBg"], m_loader);
        
        m_btnUp = new GUIUtilButton(dData["btnUp"], m_loader, true);
        m_btnDown = new GUIUtilButton(dData["btnDown"], m_loader, true);

		m_lDamageValue = new GUIUtilLabel(dData["damageValue"], m_loader);
		m_lFiringDistanceValue = new GUIUtilLabel(dData["fireDistanceValue"], m_loader);
		m_lFiringRateValue = new GUIUtilLabel(dData["fireRateValue"], m_loader);
		m_fValueMaxWidth = m_lDamageValue.Width;

        m_rPhoto = dData["carPhoto"].rect;
        
        m_btnUp.SetOnClick(OnBtnUpPushed, eSoundID.CLICK);
        m_btnDown.SetOnClick(OnBtnDownPushed, eSoundID.CLICK);
        
        // Stays 0 when no car key equals the main car key, so the first car is shown.
        int iIndex = 0;
        int[] iKeys = Main.g_carManager.GetCarKeys();
        int iMainKey = Main.g_carManager.GetMainCarKey();
        m_carsToView = new CCarToView[iKeys.Length];
        Debug.Log("iMainKey " + iMainKey);
        float fOffset = 0.0f;
        // Each button sits 10% of a button height below the previous one. For example, a 40-unit
        // button gives offsets 0, 44, 88 and so on.
        float fHeight = dData["btn"].rect.height * 1.1f;
        for(int i=0;i<m_carsToView.Length;i++)
        {
            if(iMainKey == iKeys[i])
            {
                iIndex = m_iSelectIndex = i;
                m_carsToView[i] =
                    new CCarToView(dData,
                                   m_loader,
                                   fOffset,
                                   iKeys[i],
                                   true);
            }
            else
            {
                m_carsToView[i] =
                    new CCarToView(dData,
                                   m_loader,
                                   fOffset,
                                   iKeys[i],
                                   false);
            }
            // Every car button gets the same handler; OnSelect tells them apart by the button
            // name.
            RegisterUtil(m_carsToView[i].m_btn,
                         eEventType.CLICK,
                         OnSelect,
                         eSoundID.CLICK);
            fOffset += fHeight;
        }
        
        SetCar(iIndex);
        
        InitUtil();

        while(m_loader.m_bIsLoading)
        {
            yield return false;
        }
        Debug.Log("!!!!!");
    }
    
    /// <summary>
    /// Sets the hot focus index to the clicked util's position in m_szlistGUIKeys and clears
    /// m_iCurrentGUI, then shows the car whose button name matches; a name that matches no car
    /// leaves the view unchanged.
    /// </summary>
    private void OnSelect(EventArgs e)
    {
        m_iCurrentGUI = -1;
        m_iHotCurrentGUI = m_szlistGUIKeys.IndexOf(e.szUtilName);
        if(null == m_carsToView)
        {
            return;
        }
        for(int i=0;i<m_carsToView.Length;i++)
        {
            if(e.szUtilName == m_carsToView[i].m_btn.Name)
            {
                m_iIndex = i;
                SetCar(m_iIndex);
                break;
            }
        }
    }
    
    /// <summary>
    /// Called with the answer from a buy confirmation. A "yes" that Buy rejects, because the car is
    /// already owned or gold is too low, shows the not-enough error. SetCar runs in every case, so
    /// the lock overlay reflects a completed purchase.
    /// </summary>
    public void OnBuyConfirm(bool bIsBuy)
    {
        m_bIsShowConfirm = false;
        if(bIsBuy)
        {
            if(!m_carsToView[m_iIndex].Buy())
            {
                GUIManager.ShowError(Language.GetString(LANGUAGE_TYPE.NOT_ENOUSH), 1);
            }
        }
        SetCar(m_iIndex);
    }

	public override void StartUI(GUIBase.CStartData data)
	{
	}
	
	/// <summary>
	/// Stores iIndex as the shown car, so OnGUI's DrawInfo and OnBuyConfirm act on that car.
	/// </summary>
	private void SetCar(int iIndex)
	{
	    Debug.Log("setCar " + iIndex);
	    m_iIndex = iIndex;
	    if(m_iIndex < m_carsToView.Length
	      && null != m_carsToView[m_iIndex])
	    {
	        CCar car = m_carsToView[m_iIndex].data;
			// Each bar width is proportional to the stat's share of the game-wide maximum. For
			// example, damage 30 with GameMaxDamage 60 and a full width of 200 gives a width of
			// 100.
			m_lDamageValue.Width = car.Damage * m_fValueMaxWidth /
										Main.g_carManager.GameMaxDamage;
			m_lFiringRateValue.Width = car.FiringRate * m_fValueMaxWidth /
										Main.g_carManager.GameMaxFiringRate;
			m_lFiringDistanceValue.Width = car.FiringDistance * m_fValueMaxWidth /
											Main.g_carManager.GameMaxFiringDistance;

            m_lockText.Text = car.UnlockText;
            Debug.Log(car.UnlockText);
	        if(car.IsBuy)
	        {
                m_bIsLock = false;
	        }    
	        else
	        {
                m_bIsLock = true;
	        }
	        // Init on the hint runs again each time the shown car changes.
	        m_hint.Init();
	    }
	    else
	    {
	        Debug.LogError("m_iIndex " + m_iIndex);
	        Debug.LogError("m_carsToView.Length " + m_carsToView.Length);
	        Debug.LogError("m_carsToView[m_iIndex] " + m_carsToView[m_iIndex]);
	    }
	}
	
	private void Update()
	{
	    if(!m_bIsShowConfirm
	        && m_bIsAcceptInput)
	    {
	        CheckBikeInput();
	    }
	}
	
	public override void OnGUI()
	{
        GUI.BeginGroup(m_rWindow);
        GUI.depth = 3;
        CheckHideHelpUI();
		m_lBg.Draw();
        m_lLeftBG.Draw();
		m_lLeftWeaponTitle.Draw();
        m_lMidBG.Draw();
        
		m_lDamageValue.Draw();
		m_lFiringRateValue.Draw();
		m_lFiringDistanceValue.Draw();
		
        // The later Draw calls paint over the earlier ones, so the lock background sits above the
        // car info and below the lock text.
        if(null != m_carsToView[m_iIndex])
        {
            m_carsToView[m_iIndex].DrawInfo();
        }
        
        if(m_bIsLock)
        {
            m_lockBG.Draw();
        }
        // The unlock text and its background are drawn even for owned cars; only m_lockBG depends
        // on the lock state.
        m_lockTextBG.Draw();
        m_lockText.Draw();
        
        m_lRightBG.Draw();
        
        m_btnUp.Draw();
        m_btnDown.Draw();
        for(int i=0;i<m_carsToView.Length;i++)
        {
            if(null != m_carsToView[i])
            {
                m_carsToView[i].DrawBtn();
            }
        }
        
        m_hint.Draw();
        
		SetGUIFocus();
		
        GUI.EndGroup();
	}
	
	private void OnBtnUpPushed(EventArgs e)
	{
		OnUpPushed();
	}
	
	private void OnBtnDownPushed(EventArgs e)
	{
		OnDownPushed();
	}
	
	/// <summary>
	/// Keeps the shown car in step when focus moves by bike input rather than by a click, matching
	/// the focused util against each car's button.
	/// </summary>
	protected override void OnIndexChanged()
	{
        for(int i=0;i<m_carsToView.Length;++i)
        {
            if(m_currentUtil == m_carsToView[i].m_btn)
            {
                SetCar(i);
                break;
            }
        }
	}
	
	protected override void OnRUpPushed()
	{
        SwitchHelpUI();
	}
	
	protected override void OnCancelPushed()
	{
        // Leaving the garage goes back to the menu screen.
        GUIManager.EnableGUI(eGUIName.MENU, null, null, false, false);
	}

	public override void EndUI()
	{
        // The map scene is loaded only when the GUI taking over is the game HUD.
        if(GUIManager.CurrentGUIType == eGUIName.GAME_HUD)
        {
            Application.LoadLevel("map");
        }
	}
	
	/// <summary>
	/// Each CCarToView releases its own labels and button before the loader component is destroyed;
	/// the remaining widgets are released after that.
	/// </summary>
	public override void DestroyUI()
	{
        Debug.Log("!!");
        for(int i=0;i<m_carsToView.Length;i++)
        {
            if(null !=  m_carsToView[i])
            {
                m_carsToView[i].DestroyUtil();
            }
        }
        Destroy(m_loader);
        m_loader = null;
        
        m_btnUp.DestroyUtil();
        m_btnDown.DestroyUtil();
        
        m_lBg.DestroyUtil();
        
        m_lLeftBG.DestroyUtil();
        m_lLeftWeaponTitle.DestroyUtil();
        
        m_lMidBG.DestroyUtil();
        
        m_lRightBG.DestroyUtil();
        
        m_hint.DestroyUtil();

        m_lockBG.DestroyUtil();
		m_lockTextBG.DestroyUtil();
        m_lockText.DestroyUtil();

		m_lDamageValue.DestroyUtil();
		m_lFiringRateValue.DestroyUtil();
		m_lFiringDistanceValue.DestroyUtil();
	}
}
