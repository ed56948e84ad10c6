/*
 * Runs the main menu. The left panel shows the player's name, total calories and high score. The
 * middle panel shows a picture and text for whichever option has focus, and the right column holds
 * the buttons to start level 1, open the garage, or start level 2 when the player has cleared the
 * game. OnIndexChanged maps the focused button to m_iSelect, which OnGUI uses to pick the option
 * picture and text. Starting a level sets Main.MapID and enables the game HUD, and EndUI then
 * calls Main.LoadGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIMenu : GUIBase
{
	/// <summary>
	/// Index into the option picture and text arrays: 0 for level 1, 1 for the garage, 2 for level
	/// 2. A value of -1 shows only the middle background.
	/// </summary>
	public int m_iSelect;

    private TextureLoader m_loader;

    private GUIPartButtonHint m_hint;
	
	private GUIUtilLabel m_lLeftBG;
	private GUIUtilLabel m_lWeaponName;
	private GUIUtilLabel m_lPlayerName;
	private GUIUtilLabel m_lCaloriesText;
	private GUIUtilLabel m_lCalories;
	private GUIUtilLabel m_lHighScoreText;
	private GUIUtilLabel m_lHighScore;
	
	private GUIUtilLabel m_lMidBG;
	
    private GUIUtilLabel[] m_arlOptionPic;
    private GUIUtilLabel[] m_arlOptionText;

	private GUIUtilButton m_btnUp;
	private GUIUtilButton m_btnDown;

	private GUIUtilButton m_btnSingle;
	private GUIUtilButton m_btnLvl2;
	private GUIUtilButton m_btnGarage;
	
	private GUIUtilLabel m_lRightBG;
	
	/// <summary>
	/// Cached from the player database in Init, so drawing, focus mapping and cleanup all agree on
	/// whether m_btnLvl2 exists.
	/// </summary>
	private bool m_bIsClear;

	//////////
	// functions
	//////////
	public GUIMenu()
	{
	}

	public override IEnumerator Init(GUIBase.CInitData data)
    {
		if(null != Main.g_pkMyBikeSystem)
		{
			// Resets the bike's magnet resistance to 0 whenever the menu is built.
			Main.g_pkMyBikeSystem.SetMagnetResist(0);
		}
        Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.MENU);

        m_loader = gameObject.AddComponent<TextureLoader>();

        m_lLeftBG = new GUIUtilLabel(dData["leftBg"], m_loader);
        m_lWeaponName = new GUIUtilLabel(dData["weaponName"], m_loader);
        m_lPlayerName = new GUIUtilLabel(dData["playerName"], m_loader);
        m_lCalories = new GUIUtilLabel(dData["cal"], m_loader);
        m_lCaloriesText = new GUIUtilLabel(dData["calText"], m_loader);
        m_lHighScoreText = new GUIUtilLabel(dData["highScoreText"], m_loader);
        m_lHighScore = new GUIUtilLabel(dData["highScore"], m_loader);
        m_lMidBG = new GUIUtilLabel(dData["midBg"], m_loader);
		
		m_arlOptionPic = new GUIUtilLabel[3];
		m_arlOptionText = new GUIUtilLabel[3];
		for(int i=0;i<m_arlOptionPic.Length;++i)
		{
            // The layout keys are numbered from 1, so entry i reads optionPic(i+1) and
            // optionText(i+1).
            m_arlOptionPic[i] = new GUIUtilLabel(dData["optionPic" + (i+1)],
                                               m_loader);
            m_arlOptionText[i] = new GUIUtilLabel(dData["optionText" + (i+1)],
                                               m_loader);
            Debug.Log("!!" + i);
		}

        m_btnUp = new GUIUtilButton(dData["btnUp"], m_loader, true);
        m_btnDown = new GUIUtilButton(dData["btnDown"], m_loader, true);

        m_btnSingle = new GUIUtilButton(dData["start"], m_loader, true);
        m_btnGarage = new GUIUtilButton(dData["weapon"], m_loader, true);

		m_lRightBG = new GUIUtilLabel(dData["rightBg"], m_loader);
		
        m_lPlayerName.Text = Main.g_playerDatabase.Name;
        m_lCalories.Text = Main.g_playerDatabase.TotalCalString;
        // The high score label's layout text serves as the format string, with the score as
        // argument 0.
        m_lHighScore.Text = string.Format(
												m_lHighScore.Text,
												Main.g_playerDatabase.HighScore);

        m_hint = new GUIPartButtonHint(m_loader);
        m_hint.SetUpDown(m_loader, Language.GetString(LANGUAGE_TYPE.SELECT),
                                  OnUpPushed,
                                  OnDownPushed);
        m_hint.SetKey(eBikeButton.R_RIGHT, m_loader, Language.GetString(13),
                             OnMiddlePushed);
        m_hint.SetKey(eBikeButton.R_DOWN, m_loader, Language.GetString(LANGUAGE_TYPE.BACK),
                             OnCancelPushed);
        m_hint.SetKey(eBikeButton.R_LEFT, m_loader, Language.GetString(27),
                             OnRLeftPushed);

        m_hint.Init();

        m_btnUp.SetOnClick(OnBtnUpPushed, eSoundID.CLICK);
        m_btnDown.SetOnClick(OnBtnDownPushed, eSoundID.CLICK);

        RegisterUtil(m_btnSingle, eEventType.CLICK, OnGame, eSoundID.CLICK);
        RegisterUtil(m_btnGarage, eEventType.CLICK, OnGarage, eSoundID.CLICK);

		m_bIsClear = Main.g_playerDatabase.IsClear;
		if(m_bIsClear)
		{
            // The level 2 button is created and registered only for players who have cleared the
            // game; otherwise m_btnLvl2 stays null.
            m_btnLvl2 = new GUIUtilButton(dData["start2"], m_loader, true);
            RegisterUtil(m_btnLvl2, eEventType.CLICK, OnGame2, eSoundID.CLICK);
		}

		InitUtil();

		while(m_loader.m_bIsLoading)
		{
			yield return false;
		}
    }

	public override void StartUI(GUIBase.CStartData data)
	{
	}

	private void Update()
	{
		if(m_bIsAcceptInput)
		{
	        CheckBikeInput();
		}
	}

	public override void OnGUI()
	{
        GUI.BeginGroup(m_rWindow);
        GUI.depth = 3;
        CheckHideHelpUI();
        m_lLeftBG.Draw();
		
		m_lWeaponName.Draw();
		m_lPlayerName.Draw();
		m_lCaloriesText.Draw();
		m_lCalories.Draw();
		m_lHighScoreText.Draw();
		m_lHighScore.Draw();
		
        // The option picture is drawn before the middle background and the option text after it,
        // so the background covers the picture and the text sits on top.
        if(m_iSelect >= 0)
        {
            if(m_iSelect < m_arlOptionPic.Length
              && m_arlOptionPic[m_iSelect] != null)
            {
                m_arlOptionPic[m_iSelect].Draw();
            }

            m_lMidBG.Draw();
            
            if(m_iSelect < m_arlOptionText.Length
              && m_arlOptionText[m_iSelect] != null)
            {
                m_arlOptionText[m_iSelect].Draw();
            }
        }
        else
        {
            m_lMidBG.Draw();
        }
		
		m_lRightBG.Draw();

        m_btnUp.Draw();
        m_btnDown.Draw();
        
        m_btnSingle.Draw();
        // Guarded by m_bIsClear because m_btnLvl2 is null when the game is not cleared.
        if(m_bIsClear)
        {
            m_btnLvl2.Draw();
        }

        m_btnGarage.Draw();

        m_hint.Draw();
		
		SetGUIFocus();
        
        GUI.EndGroup();
	}

	/// <summary>
	/// Focus on any util other than these buttons, such as the up/down buttons, sets -1 and leaves
	/// the middle panel empty.
	/// </summary>
	protected override void OnIndexChanged()
	{
		if(m_currentUtil == m_btnSingle)
		{
			m_iSelect = 0;
		}
		else if(m_currentUtil == m_btnGarage)
		{
			m_iSelect = 1;
		}
		else if(m_bIsClear && m_currentUtil == m_btnLvl2)
		{
			m_iSelect = 2;
		}
		else
		{
			m_iSelect = -1;
		}
	}

	private void OnBtnUpPushed(EventArgs e)
	{
		OnUpPushed();
	}

	private void OnBtnDownPushed(EventArgs e)
	{
		OnDownPushed();
	}

    private void OnGame(EventArgs e)
    {
        m_iSelect = 0;
        // Selects map 1 before the HUD is enabled; EndUI then starts the game load when the
        // current GUI is the game HUD.
        Main.MapID = 1;
        GUIManager.EnableGUI(eGUIName.GAME_HUD, null, null, false, true);
    }

    private void OnGame2(EventArgs e)
    {
        m_iSelect = 2;
        Main.MapID = 2;
        GUIManager.EnableGUI(eGUIName.GAME_HUD, null, null, false, true);
    }

    private void OnGarage(EventArgs e)
    {
        m_iSelect = 1;
        GUIManager.EnableGUI(eGUIName.GARAGE, null, null, false, true);
    }
    
    /// <summary>
    /// Opens the special garage and sets the level 2 index.
    /// </summary>
    private void OnSP(EventArgs e)
    {
        m_iSelect = 2;
        GUIManager.EnableGUI(eGUIName.SP_GARAGE, null, null, false, true);
    }
    
	/// <summary>
	/// Backing out of the menu returns to the login screen.
	/// </summary>
	protected override void OnCancelPushed()
	{
        GUIManager.EnableGUI(eGUIName.LOGIN, null, null, false, false);
	}

	protected override void OnRLeftPushed()
	{
        GUIManager.EnableGUI(eGUIName.BikeCalibrate, null, null, false, true);
	}

	public override void EndUI()
	{
        // The game is loaded only when the menu is ending because the game HUD took over, not when
        // it moves to the garage or the login screen.
        if(GUIManager.CurrentGUIType == eGUIName.GAME_HUD)
        {
            Main.LoadGame();
        }
		enabled = false;
	}
	
	public override void DestroyUI()
	{
        m_hint.DestroyUtil();

        m_lLeftBG.DestroyUtil();
		m_lWeaponName.DestroyUtil();
		m_lPlayerName.DestroyUtil();
		m_lCaloriesText.DestroyUtil();
		m_lCalories.DestroyUtil();
		m_lHighScoreText.DestroyUtil();
		m_lHighScore.DestroyUtil();
		m_lMidBG.DestroyUtil();
		// The loops call DestroyUtil on every entry, relying on Init having filled all three slots
		// of each array.
		if(null != m_arlOptionPic)
		{
    		for(int i=0;i<m_arlOptionPic.Length;++i)
    		{
    			m_arlOptionPic[i].DestroyUtil();
    		}
    	}
        m_arlOptionPic = null;
    	if(null != m_arlOptionText)
    	{
    		for(int i=0;i<m_arlOptionText.Length;++i)
    		{
    			m_arlOptionText[i].DestroyUtil();
    		}
    	}
		m_arlOptionText = null;
		m_lRightBG.DestroyUtil();

        m_btnUp.DestroyUtil();
        m_btnDown.DestroyUtil();
        
        m_btnSingle.DestroyUtil();
        // m_btnLvl2 exists only when the player had cleared the game.
        if(null != m_btnLvl2)
            m_btnLvl2.DestroyUtil();
        m_btnGarage.DestroyUtil();

        Destroy(m_loader);
        m_loader = null;
	}


}
