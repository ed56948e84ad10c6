/*
 * Shows the in-game heads-up display: points, armor bar, weapon buttons, combo counter with score
 * multiplier, damage and heal flashes, boss bite and claw marks, and the ready, start, warning and
 * ride-max banners. Init builds every label from the GAME_HUD layout data through one shared
 * TextureLoader and yields until loading ends. Callers trigger effects through the public Show and
 * Set methods, which only set a flag, a deadline based on Time.time and a start pose. Update then
 * animates each active effect every frame until its deadline passes, and OnGUI draws whatever the
 * flags enable. DestroyUI releases the labels and the loader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIGameHud : GUIBase
{
	private TextureLoader m_loader;
	
	private GUIUtilLabel	m_lBg;
	private GUIUtilLabel	m_lAttackAvalible;
	
	private GUIUtilButton	m_btnLeave;
	
	private bool			m_bIsShowSPSkill;
	private SkillData		m_skillData;
	
	public bool				m_bShowAttackAvalible;
	
	//Money
	private GUIUtilLabel		m_lGoldBg;
	private GUIUtilLabel		m_lGold;
	/// <summary>
	/// Tint for the full-screen flash: ShowHit sets it to red and ShowHeal to green, and Update
	/// pulses its alpha.
	/// </summary>
	private Color				m_cBlood = Color.red;
	
	//Me
	private bool		m_bIsArmorDanger;
	private GUIUtilLabel		m_lArmor;
	private GUIUtilLabel		m_lArmorFull;
	private GUIUtilLabel		m_lArmorDanger;
	/// <summary>
	/// Armor bar width taken from the layout data at full health; SetHP scales the clip group from
	/// it and SetHPMax derives the grid width from it.
	/// </summary>
	private float				m_fArmorFullWidth;
	/// <summary>
	/// Clip group around the armor bar. Its width shrinks with HP so only the left part of the full
	/// or danger label shows.
	/// </summary>
	private Rect				m_rArmorFullGroup;
	private GUIUtilLabel		m_lArmorGrid;
	private Rect				m_rArmorGridGroup;
	
	/// <summary>
	/// Starts at 0, so the first SetHPMax call with any other value always recomputes the grid
	/// width.
	/// </summary>
	private int					m_iLastMaxHP;
	
	//Blood
	private Texture2D			m_texBlood;
	private bool				m_bIsShowBlood;
	private Rect				m_rBlood;
	private float				m_fShowBloodTime;
	
	//BiteMark
	private Vector2 		m_vBiteMarkRotateCenter;
	
	/// <summary>
	/// Clip group for the bite mark. Its height is reset to 0 and eased back to the label height,
	/// so the mark is revealed from the top down.
	/// </summary>
	private Rect			m_rBiteMark;
	private GUIUtilLabel	m_lBiteMark;
	private int				m_iBiteMarkCount;
	private	bool			m_bIsShowBiteMark;
	private float			m_fShowBiteMarkTime;
	private float			m_fBiteMarkRotate;
	
	//ClawMark
	private Vector2 		m_vClawMarkRotateCenter;
	
	/// <summary>
	/// Clip group for the claw mark, revealed the same way as the bite mark.
	/// </summary>
	private Rect			m_rClawMark;
	private GUIUtilLabel	m_lClawMark;
	private int				m_iClawMarkCount;
	private	bool			m_bIsShowClawMark;
	private float			m_fShowClawMarkTime;
	private float			m_fClawMarkRotate;
	
	// Ready GO
	private bool		m_bIsShowReady;
	private bool		m_bIsStart;
	private bool		m_bIsShowWarning;
	private float		m_fCountReadyTime;
	private float		m_fCountStartTime;
	/// <summary>
	/// Shared target X for the ready, start and warning slides. Each Show call overwrites it, so a
	/// later call also moves the target of an effect that is still running.
	/// </summary>
	private float		m_fStartX;
	private int			m_iReadyIndex;
	private GUIUtilLabel[] m_arlReady;
	private GUIUtilLabel m_lStart;
	private GUIUtilLabel m_lWarning;
	private GUIUtilLabel m_lWarningBg;
	
	//MoneyHit
	private bool						m_bIsShowRewardTimes;
	private GUIUtilLabel				m_lAddArmor;
	private float						m_fRewardTimesX;
	private float						m_fShowTime;
	
	private int							m_iMoneyHit;
	/// <summary>
	/// Ring of four floating money hints. m_iMoneyHit is the next slot ShowGold reuses.
	/// </summary>
	private CMoneyHint[]				m_arMoneyHit;
	
	public Health						m_health;
	
	//下一关
	private float						m_fNextClickNextLvlTime;
	
	//武器
	private int[]						m_ariDrawWeaponIndex;
	private GUIUtilButton[]				m_btnWeapons;
	private bool[]						m_arbIsWeaponAvailable;
	private GUIUtilLabel[]				m_lWeapons;
	private int							m_iCurrentWeapon;
	
	//Combo
	private int							m_iComboCount;
	private bool						m_bIsShowCombo;
	private float						m_fShowComboTime;
	/// <summary>
	/// Seconds a combo stays alive after the last ShowGold call, and the length of its fade-out.
	/// </summary>
	private float						m_fShowComboInterval = 9f;
	private GUIUtilLabel				m_lComboBg;
	private GUICount					m_countCombo;
	private GUICount					m_countCombo2;
	private Rect						m_rCombo;
	private Rect						m_rComboLarge;
	private GUIFloatCount				m_countComboMult;
	private GUIUtilLabel				m_lComboMult;
	
	private int							m_iComboRewardIndex	= 0;
	/// <summary>
	/// Score multiplier indexed by combo count / 10. For example, 25 hits gives index 2, so 1.2. At
	/// 110 hits or more the index passes the end, and the multiplier is left as it was.
	/// </summary>
	private float[]						m_ariComboRewardTimes = new float[]{1f,1.1f,1.2f,1.4f,1.6f,2f,2.5f,3f,3.6f,4.2f,5f};
	private Rect						m_rCountComboMult2;
	private GUIFloatCount				m_countComboMult2;
	private bool						m_bIsShowComboMult2;
	
	private Rect						m_rCountComboText;
	private GUICountPic					m_countComboText;
	private bool						m_bIsShowComboText;
	/// <summary>
	/// From reward index 3 (30 hits), the combo text picture is also shown, with count index - 3 +
	/// 1.
	/// </summary>
	private int							m_iComboTextStartIndex = 3;
	private float						m_fShowComboMult2Time;
	
	//RideMax
	private bool				m_bIsShowRideMax;
	private float				m_fShowRideMaxTime;
	private GUIUtilLabel		m_lRideMax;
	
	public override IEnumerator	Init( CInitData data )
	{
		Dictionary<string , GUIData> dData = GUIManager.GetData(eGUIName.GAME_HUD);
		
		m_loader		= gameObject.AddComponent<TextureLoader>();
		
		m_lBg			= new GUIUtilLabel( dData["bg"] , m_loader );
		m_lAttackAvalible = new GUIUtilLabel( dData["attack"] , m_loader );
		
		m_lGold		= new GUIUtilLabel( dData["gold"] , m_loader );
		// Right-aligns the value in a field seven characters wide, so 0 shows as "Pts      0".
		m_lGold.Text = string.Format( "Pts{0,7}" , 0 );
		
		m_lGoldBg	= new GUIUtilLabel( dData["goldBg"] , m_loader );
		
		m_bIsArmorDanger = false;
		m_lArmor		= new GUIUtilLabel( dData["armor"] , m_loader );
		m_lArmorFull	= new GUIUtilLabel( dData["armorFull"] , m_loader );
		m_lArmorDanger	= new GUIUtilLabel( dData["armorDanger"] , m_loader );
		m_lArmorGrid	= new GUIUtilLabel( dData["armorGrid"] , m_loader );
		
		// Saves the armor rect as the clip group before the labels are moved to 0,0, so they draw
		// relative to the group.
		m_rArmorFullGroup	= m_lArmorFull.Rect;
		m_fArmorFullWidth	= m_rArmorFullGroup.width;
		
		m_lArmorFull.X = 0;
		m_lArmorFull.Y = 0;
		
		m_lArmorDanger.X	= 0;
		m_lArmorDanger.Y	= 0;
		
		// The grid shares the full-bar group and rect, so it is clipped by the same HP width.
		m_rArmorGridGroup	= m_rArmorFullGroup;
		
		m_lArmorGrid.Rect	= m_lArmorFull.Rect;
		
		m_lRideMax			= new GUIUtilLabel( dData["ridemax"] , m_loader );
		
		//MoneyHit
		m_bIsShowRewardTimes	= false;
		m_lAddArmor				= new GUIUtilLabel( dData["addArmor"] , m_loader );
		
		//Blood
		m_bIsShowBlood			= m_bIsShowBiteMark	= m_bIsShowClawMark	= false;
		
		// The blood flash covers the whole screen, using the screen size when Init runs.
		m_rBlood				= new Rect( 0f , 0f , Screen.width , Screen.height );
		// The texture arrives through the SetBloodTexture callback. Until then m_texBlood is null,
		// and OnGUI skips the flash.
		m_loader.CoroutineGetTexture( eResourceType.GUI_TEXTURE , dData["blood"].szImage , new TextureLoader.SetIndexedTexture(SetBloodTexture) , 0 );
		
		//BiteMark
		m_lBiteMark		= new GUIUtilLabel( dData["biteMark"] , m_loader );
		m_rBiteMark		= m_lBiteMark.Rect;
		// The pivot is taken from the layout rect before the label moves to 0,0, so rotation
		// happens around the mark's on-screen centre while the label draws inside its group.
		m_vBiteMarkRotateCenter = new Vector2( m_rBiteMark.x + m_rBiteMark.width * 0.5f , m_rBiteMark.y + m_rBiteMark.height * 0.5f );
		
		m_lBiteMark.X	= 0f;
		m_lBiteMark.Y	= 0f;
		
		//ClawMark
		m_lClawMark		= new GUIUtilLabel( dData["clawMark"] , m_loader );
		
		m_rClawMark		= m_lClawMark.Rect;
		m_vClawMarkRotateCenter = new Vector2( m_rClawMark.x + m_rClawMark.width * 0.5f , m_rClawMark.y + m_rClawMark.height * 0.5f );
		
		m_lClawMark.X	= 0f;
		m_lClawMark.Y	= 0f;
		
		// Ready GO
		m_bIsShowReady	= m_bIsStart		= m_bIsShowWarning	= false;
		
		m_arlReady		= new GUIUtilLabel[ 3 ];
		for ( int i=0 ; i<m_arlReady.Length ; i++ )
		{
			// Each ready banner uses its own "ready_i" entry if the layout has one, otherwise the
			// shared "ready" entry.
			if ( dData.ContainsKey("ready_"+i) )
			{
				m_arlReady[i]	= new GUIUtilLabel( dData["ready_"+i] , m_loader );
			}
			else
			{
				m_arlReady[i]	= new GUIUtilLabel( dData["ready"] , m_loader );
			}
		}
		
		m_lStart		= new GUIUtilLabel( dData["start"] , m_loader );
		m_lWarning		= new GUIUtilLabel( dData["warning"] , m_loader );
		m_lWarningBg	= new GUIUtilLabel( dData["warningBg"] , m_loader );
		
		m_btnLeave		= new GUIUtilButton( dData["leave"] , m_loader , true );
		m_btnLeave.SetOnClick( OnLeaveGame, eSoundID.CLICK );
		
		//武器
		m_arbIsWeaponAvailable	= new bool[4];
		m_lWeapons				= new GUIUtilLabel[4];
		m_btnWeapons			= new GUIUtilButton[4];
		// Draw order for the four weapon slots in OnGUI: slot 2 is drawn after slot 3.
		m_ariDrawWeaponIndex	= new int[]{0,1,3,2};
		
		for ( int a = 0 ; a < m_btnWeapons.Length ; a++ )
		{
			Debug.Log( a);
			Debug.Log( Main.m_areWeapons[a]);
			// A slot is available only if the car mapped from its weapon entry is bought.
			// Unavailable slots draw the empty label instead of the button.
			CCar	car	= Main.g_carManager.GetCar( (int)Main.m_areWeapons[a] );
			
			m_arbIsWeaponAvailable[a]	= car.IsBuy;
			m_lWeapons[a]	= new GUIUtilLabel( dData[ "wpn_empty_" + ( a + 1 ) ] , m_loader );
			m_btnWeapons[a] = new GUIUtilButton( dData[ "wpn_" + ( a + 1 ) ]	 , m_loader , true );
			m_btnWeapons[a].SetOnClick( OnClickWeapon , eSoundID.CLICK );
		}
		// Selects slot 0 only if it is available. Otherwise no button is recoloured and the
		// current weapon stays at its default.
		SetCurrentWeapon( 0 );
		
		m_arMoneyHit			= new CMoneyHint[4];
		for ( int i = 0 ; i < m_arMoneyHit.Length ; i++ )
		{
			m_arMoneyHit[i]		= new CMoneyHint( dData , m_loader );
		}
		
		//Combo
		m_iComboCount			= 0;
		
		m_lComboBg				= new GUIUtilLabel( dData["comboBg"] , m_loader );
		
		m_countComboMult		= new GUIFloatCount( dData["comboMmultCount"] , m_loader , 2 , 1 , 1f , false , 0.1f );
		
		m_countComboText		= new GUICountPic( dData["comboText"] , m_loader , 8 , 0 , false );
		
		m_rCountComboText		= m_countComboText.Rect;
		
		m_countComboMult2		= new GUIFloatCount( dData["comboMmultCount"] , m_loader , 2 , 1 , 1f , false , 0.1f );
		m_rCountComboMult2		= m_countComboMult2.Rect;
		
		m_lComboMult			= new GUIUtilLabel( dData["comboMmultPic"] , m_loader );
		
		m_countCombo			= new GUICount( dData["comboCount_1"] , m_loader , 3 , 0 , false , 0.1f );
		m_countCombo2			= new GUICount( dData["comboCount_1"] , m_loader , 3 , 0 , false , 0.1f );
		m_rCombo						= m_countCombo.Rect;
		
		// Keeps the coroutine running until the loader reports that all textures have loaded.
		while ( m_loader.m_bIsLoading )
		{
			yield return false;
		}
	}
	
	public override void StartUI( CStartData data )
	{
		m_fNextClickNextLvlTime = Time.time + 20.0f;		
	}
	
	//Event
	void OnLeaveGame( EventArgs e )
	{
		Main.g_gameController.OnConfirmLeaveGame();
	}
	
	void OnClickWeapon( EventArgs e )
	{
		// Only the clicked button whose slot is available becomes white and is sent to the player.
		// Every other button turns gray, so clicking an unavailable slot grays all of them.
		for ( int a = 0 ; a < m_btnWeapons.Length ; a++ )
		{
			if ( m_btnWeapons[a].Name == e.szUtilName && m_arbIsWeaponAvailable[a] )
			{
				m_btnWeapons[a].Color	= Color.white;
				m_iCurrentWeapon		= a;
				Main.g_gameController.m_mainPlayer.SetWeaponType( a );
			}
			else
			{
				m_btnWeapons[a].Color	= Color.gray;
			}
		}
	}
	
	public void	SetCurrentWeapon( int iIndex )
	{
		// An unavailable index changes nothing. The null check lets this run when no game
		// controller is set.
		if ( m_arbIsWeaponAvailable[iIndex] )
		{
			for ( int a = 0 ; a < m_btnWeapons.Length ; a++ )
			{
				if ( a == iIndex )
				{
					m_btnWeapons[a].Color	= Color.white;
					m_iCurrentWeapon		= iIndex;
					if ( null != Main.g_gameController )
					{
						Main.g_gameController.m_mainPlayer.SetWeaponType( a );
					}
				}
				else
				{
					m_btnWeapons[a].Color	= Color.gray;
				}
			}
		}
	}
	
	public void UpdateSPWeaponCount()
	{
	}
	
	void SetWeaponTex( Texture2D tex , int iIndex )
	{
	}
	
	void SetBloodTexture( Texture2D tex , int iIndex )
	{
		m_texBlood		= tex;
	}

	void Update()
	{
		if ( m_bIsShowRewardTimes )
		{
			// Eases the reward label toward its centred X. Its alpha is sin(0.25π·remaining) over
			// the 4 s window: 0 at 4 s left, 1 at 2 s left and 0 at the end.
			if ( Time.time > m_fShowTime )
			{
				m_bIsShowRewardTimes	= false;
			}
			else
			{
				m_lAddArmor.X		= Mathf.Lerp( m_lAddArmor.X , m_fRewardTimesX , Time.deltaTime * 10.0f );
				
				m_lAddArmor.ColorA	= Mathf.Sin( 0.25f * Mathf.PI * (m_fShowTime-Time.time) );
			}
		}
		
		if ( m_bIsShowBlood )
		{
			if ( Time.time >= m_fShowBloodTime )
			{
				m_bIsShowBlood	= false;
			}
			else
			{
				// PingPong over 0.25 times 4 swings the flash alpha between 0 and 1 twice a
				// second.
				m_cBlood.a	= Mathf.PingPong( Time.time , 0.25f ) * 4f;
			}
		}
		
		if ( m_bIsShowBiteMark )
		{
			// Each 0.5 s tick counts one bite, reports it to the controller, turns the mark a
			// further 30° and restarts the reveal. With iCount 3 there are three reports over 1.5
			// s. A count of 0 or less still gives one report before stopping.
			if ( Time.time >= m_fShowBiteMarkTime )
			{
				m_iBiteMarkCount--;
				
				Main.g_gameController.OnBossHitMainPlayerSucc();
				
				if ( m_iBiteMarkCount > 0 )
				{
					m_fBiteMarkRotate	+= 30f;
					m_fShowBiteMarkTime	= Time.time + 0.5f;
					m_rBiteMark.height	= 0f;
				}
				else
				{
					m_bIsShowBiteMark	= false;
				}
			}
			else
			{
				// Alpha flickers between 0 and 1 while the clip height eases toward the label
				// height.
				m_lBiteMark.ColorA	= Mathf.PingPong( m_fShowBiteMarkTime - Time.time , 0.25f ) * 4f;
				
				m_rBiteMark.height	= Mathf.Lerp( m_rBiteMark.height , m_lBiteMark.Height , Time.deltaTime * 10f );
			}
		}
		
		if ( m_bIsShowClawMark )
		{
			if ( Time.time >= m_fShowClawMarkTime )
			{
				// Each claw tick resets alpha to full, then the else branch fades it toward 0. Its
				// reveal rate of 20 is twice the bite's.
				m_lClawMark.ColorA	= 1f;
				
				m_iClawMarkCount--;
				
				Main.g_gameController.OnBossHitMainPlayerSucc();
				
				if ( m_iClawMarkCount > 0 )
				{
					m_fClawMarkRotate	+= 30f;
					m_fShowClawMarkTime	= Time.time + 0.5f;
					m_rClawMark.height	= 0f;
				}
				else
				{
					m_bIsShowClawMark	= false;
				}
			}
			else
			{
				m_lClawMark.ColorA	= Mathf.Lerp( m_lClawMark.ColorA , 0f , Time.deltaTime * 2f );
				m_rClawMark.height	= Mathf.Lerp( m_rClawMark.height , m_lClawMark.Height , Time.deltaTime * 20f );
			}
		}
		
		if ( m_bIsStart )
		{
			// Start banner slides toward the centre. Alpha is sin(0.5π·remaining) over 2 s,
			// peaking at 1 s left.
			if ( m_fCountStartTime > Time.time )
			{
				m_lStart.X	= Mathf.Lerp( m_lStart.X , m_fStartX , Time.deltaTime * 10f );
				m_lStart.ColorA	= Mathf.Sin( 0.5f * Mathf.PI * (m_fCountStartTime-Time.time) );
			}
			else
			{
				m_bIsStart	= false;
			}
		}
		
		if ( m_bIsShowReady )
		{
			if ( m_fCountReadyTime < Time.time )
			{
				m_bIsShowReady	= false;
			}
			else
			{
				// Only the banner selected by ShowReady animates. Its alpha pulses between 0.5 and
				// 1.
				m_arlReady[m_iReadyIndex].X	= Mathf.Lerp( m_arlReady[m_iReadyIndex].X , m_fStartX , Time.deltaTime * 10f );
				m_arlReady[m_iReadyIndex].ColorA	= Mathf.PingPong( Time.time , 0.5f ) + 0.5f;
			}
		}
		
		if ( m_bIsShowWarning )
		{
			// Uses the same deadline field as the start banner, so ShowStart and ShowBossWarning
			// overwrite each other's end time.
			if ( m_fCountStartTime > Time.time )
			{
				m_lWarning.X	= Mathf.Lerp( m_lWarning.X , m_fStartX , Time.deltaTime * 10f );
				// Pulse from 0 to 0.5, plus 0.5 while at least a second remains, easing to 0 in
				// the last second.
				m_lWarning.ColorA	= Mathf.PingPong( Time.time , 0.5f ) + Mathf.Clamp01( m_fCountStartTime-Time.time ) * 0.5f;
			}
			else
			{
				m_bIsShowWarning	= false;
			}
		}
		
		for ( int i=0 ; i<m_arMoneyHit.Length ; i++ )
		{
			m_arMoneyHit[i].Update();
		}
		
		if ( m_bIsArmorDanger )
		{
			// Danger bar pulses between 0.6 and 1 alpha whenever HP is at 30% or less.
			m_lArmorDanger.ColorA	= Mathf.PingPong( Time.time , 0.4f ) + 0.6f;
		}
		
		if ( m_bIsShowCombo )
		{
			if ( Time.time >= m_fShowComboTime )
			{
				ResetCombo();
			}
			else
			{
				// Fraction of the combo window left. Right after a hit it is 1, and 4.5 s later it
				// is 0.5. It drives the fade of the whole combo block.
				float		fShowLeftTime = (m_fShowComboTime-Time.time) / (m_fShowComboInterval);
				
				m_countCombo.ColorA				= Mathf.Lerp( 0f , 1f , fShowLeftTime );
				m_countCombo2.ColorA			= m_countCombo.ColorA*0.5f;
				
				// The enlarged copy shrinks toward the counter's size. x and y are recomputed to
				// keep it centred on the counter, which replaces any offset set in ShowGold.
				m_rComboLarge.width				= Mathf.Lerp( m_rComboLarge.width , m_rCombo.width , Time.deltaTime * 10f );
				m_rComboLarge.height			= Mathf.Lerp( m_rComboLarge.height , m_rCombo.height , Time.deltaTime * 10f );
				
				m_rComboLarge.x					= (m_rCombo.width-m_rComboLarge.width) * 0.5f + m_rCombo.x;
				m_rComboLarge.y					= (m_rCombo.height-m_rComboLarge.height) * 0.5f + m_rCombo.y;
				
				m_countCombo2.Rect				= m_rComboLarge;
				
				m_lComboMult.ColorA				= m_lComboBg.ColorA = m_countComboMult.ColorA = m_countCombo.ColorA;
				
				if ( m_bIsShowComboMult2 )
				{
					// The big multiplier eases back from its blown-up rect to its layout rect.
					float		fDeltaTime		= Time.deltaTime * 15f;
					
					Rect		rComboMult2		= m_countComboMult2.Rect;
					rComboMult2.width			= Mathf.Lerp( rComboMult2.width , m_rCountComboMult2.width , fDeltaTime );
					rComboMult2.height			= Mathf.Lerp( rComboMult2.height , m_rCountComboMult2.height , fDeltaTime );
					rComboMult2.x				= Mathf.Lerp( rComboMult2.x , m_rCountComboMult2.x , fDeltaTime );
					rComboMult2.y				= Mathf.Lerp( rComboMult2.y , m_rCountComboMult2.y , fDeltaTime );
					
					m_countComboMult2.Rect		= rComboMult2;
					
					// Alpha is the seconds left, starting at 2 s, so it reaches 0 as the
					// multiplier display ends.
					m_countComboMult2.ColorA	= m_fShowComboMult2Time - Time.time;
					
					if ( m_fShowComboMult2Time <= Time.time )
					{
						// Ending the multiplier display also hides the combo text, which is only
						// animated while the multiplier shows.
						m_bIsShowComboText		= m_bIsShowComboMult2		= false;
					}
					
					if ( m_bIsShowComboText )
					{
						float		fDeltaTime2	= Time.deltaTime * 30f;
						
						Rect		rComboText	= m_countComboText.Rect;
						rComboText.width		= Mathf.Lerp( rComboText.width , m_rCountComboText.width , fDeltaTime2 );
						rComboText.height		= Mathf.Lerp( rComboText.height , m_rCountComboText.height , fDeltaTime2 );
						rComboText.x			= Mathf.Lerp( rComboText.x , m_rCountComboText.x , fDeltaTime2 );
						rComboText.y			= Mathf.Lerp( rComboText.y , m_rCountComboText.y , fDeltaTime2 );
						
						m_countComboText.Rect	= rComboText;
						
						// The combo text fades in step with the big multiplier.
						m_countComboText.ColorA	= m_countComboMult2.ColorA;
					}
				}
			}
		}
		
		//Ride Max
		if ( m_bIsShowRideMax )
		{
			// Pulses alpha between 0 and 1 for the 2 s window.
			if ( m_fShowRideMaxTime >= Time.time )
			{
				m_lRideMax.ColorA	= Mathf.PingPong( Time.time , 0.5f ) * 2f;
			}
			else
			{
				m_bIsShowRideMax	= false;
			}
		}
	}
	
	public void	ShowRideMaxLabel()
	{
		// A call while the label is showing neither restarts nor extends it.
		if ( !m_bIsShowRideMax )
		{
			m_fShowRideMaxTime		= Time.time + 2f;
			m_lRideMax.ColorA		= 0;
			m_bIsShowRideMax		= true;
		}
	}
	
	public void SetHP( float fPercent )
	{
		// fPercent is a 0–1 fraction. For example, a width of 200 at 0.5 clips the bar to 100, and
		// 0.3 or less switches to the danger label.
		m_bIsArmorDanger		= fPercent <= 0.3f;
		
		m_rArmorFullGroup.width	= m_fArmorFullWidth * fPercent;
	}
	
	//Combo
	public void ShowGold( int iGold , int iAdd , float fMult )
	{
		// Every call counts one combo hit and restarts the 9 s window, whatever iAdd is.
		m_iComboCount++;
		m_countCombo.UpdateCount( m_iComboCount );
		m_countCombo2.UpdateCount( m_iComboCount );
		
		m_bIsShowCombo			= true;
		m_fShowComboTime		= Time.time + m_fShowComboInterval;
		
		// The multiplier changes only when the count crosses into a new tens bracket. The 10th hit
		// sets index 1 and 1.1, writes it to the score rate and replaces fMult for the money hint.
		int		iCount	= m_iComboCount / 10;
		if ( iCount != m_iComboRewardIndex )
		{
			m_iComboRewardIndex	= iCount;
			
			if ( m_iComboRewardIndex < m_ariComboRewardTimes.Length )
			{
				fMult		= m_ariComboRewardTimes[m_iComboRewardIndex];
				Main.g_gameController.m_score.fScoreMultRate		= fMult;
				m_countComboMult.UpdateCount( fMult );
				
				m_bIsShowComboMult2		= true;
				m_fShowComboMult2Time	= Time.time + 2f;
				
				m_countComboMult2.ColorA	= 1f;
				
				// Blows the multiplier up as an entrance pose that Update eases back. For example,
				// x 100, y 50, w 20, h 10 gives y 15, h 80, w -160, x 260.
				Rect	rTmp	= m_countComboMult.Rect;
				rTmp.y			-= rTmp.height * 3.5f;
				rTmp.height		*= 8f;
				rTmp.width		*= -8f;
				rTmp.x			-= rTmp.width;
				
				m_countComboMult2.Rect	= rTmp;
				
				m_countComboMult2.UpdateCount( fMult );
				
				if ( m_iComboRewardIndex >= m_iComboTextStartIndex )
				{
					m_bIsShowComboText		= true;
					
					m_countComboText.ColorA	= 1f;
					
					// Text entrance pose: shifted left by 1.5 widths and up by half a height, then
					// scaled 8 times. For example, index 3 displays 1 and index 4 displays 2.
					rTmp					= m_rCountComboText;
					rTmp.x					-= 1.5f * rTmp.width;
					rTmp.y					-= rTmp.height * 0.5f;
					rTmp.width				*= 8f;
					rTmp.height				*= 8f;
				
					m_countComboText.Rect	= rTmp;
					
					m_countComboText.UpdateCount( m_iComboRewardIndex-m_iComboTextStartIndex+1 );
				}
			}
		}
		
		// The echo counter starts 1.2 times larger while the multiplier shows, otherwise 2 times,
		// and Update shrinks it back.
		if ( m_bIsShowComboMult2 )
		{
			m_rCombo	= m_countCombo.Rect;
			m_rComboLarge.x			-= 0.1f * m_rCombo.width;
			m_rComboLarge.y			-= 0.1f * m_rCombo.height;
			m_rComboLarge.width		= m_rCombo.width * 1.2f;
			m_rComboLarge.height	= m_rCombo.height * 1.2f;
			m_countCombo2.Rect		= m_rComboLarge;
		}
		else
		{
			m_rCombo	= m_countCombo.Rect;
			m_rComboLarge.x			-= 0.5f * m_rCombo.width;
			m_rComboLarge.y			-= 0.5f * m_rCombo.height;
			m_rComboLarge.width		= m_rCombo.width * 2;
			m_rComboLarge.height	= m_rCombo.height * 2;
			m_countCombo2.Rect		= m_rComboLarge;
		}
		
		// The points text always updates, even when iAdd is 0.
		m_lGold.Text			= string.Format( "Pts{0,7}" , iGold );
		
		if ( 0 < iAdd )
		{
			// Round-robin over four slots. A fifth hint within 0.8 s restarts the oldest slot.
			m_arMoneyHit[m_iMoneyHit].Start( iAdd , fMult );
			m_iMoneyHit++;
			if ( m_iMoneyHit >= m_arMoneyHit.Length )
				m_iMoneyHit	= 0;
		}
	}
	
	public void		ResetCombo()
	{
		// Ends the combo and restores multiplier index 0 (1.0) on both counters and on the score
		// rate. It runs on combo timeout and on every hit taken.
		m_bIsShowCombo		= false;
		
		m_iComboCount		= 0;
		m_iComboRewardIndex	= 0;
		
		float		fMult		= m_ariComboRewardTimes[m_iComboRewardIndex];
		Main.g_gameController.m_score.fScoreMultRate		= fMult;
		m_countComboMult.UpdateCount( fMult );
		m_countComboMult2.UpdateCount( fMult );
	}
	
	// 血量的改变
	public void SetHPMax( int iValue )
	{
		if ( iValue != m_iLastMaxHP )
		{
			// Grid width is full width × 200 / max HP. For example, a full width of 300 and a max
			// HP of 1000 give 60. It is only recomputed when the max HP changes.
			m_lArmorGrid.Width	= m_fArmorFullWidth * 200f / iValue;
			m_iLastMaxHP		= iValue;
		}
	}
	
	public void SetBullet( float fValue )
	{
	}
	
	public void SetBulletMax( float fValue )
	{
	}
	
	// 别狗咬
	public void ShowHit()
	{
		//Blood
		ResetCombo();
		
		// Taking a hit breaks the combo first, then flashes the screen red for 0.5 s.
		m_bIsShowBlood		= true;
		
		m_cBlood			= Color.red;
		
		m_fShowBloodTime	= Time.time + 0.5f;
	}
	
	public void ShowBossAttackMark( eBossAttackType eType , int iCount )
	{
		// Only BITE and CLAW produce a mark. Other types are ignored.
		switch ( eType )
		{
			case eBossAttackType.BITE:
				ShowBiteMark( iCount );
				break;
			case eBossAttackType.CLAW:
				ShowClawMark( iCount );
				break;
		}
	}
	
	//BiteMark
	public void ShowBiteMark( int iCount )
	{
		m_iBiteMarkCount	= iCount;
		
		Debug.Log( m_iBiteMarkCount );
		
		// Each sequence starts at a random tilt within ±30°, and the height is reset to 0 so the
		// first mark is revealed.
		m_fBiteMarkRotate	= Random.Range( -30f , 30f );
		
		m_bIsShowBiteMark	= true;
		m_fShowBiteMarkTime	= Time.time + 0.5f;
		
		m_rBiteMark.height	= 0f;
	}
	
	//ClawMark
	public void ShowClawMark( int iCount )
	{
		m_iClawMarkCount	= iCount;
		
		// Full alpha at the start, which Update fades between ticks.
		m_lClawMark.ColorA	= 1f;
		
		m_fClawMarkRotate	= Random.Range( -30f , 30f );
		
		m_bIsShowClawMark	= true;
		m_fShowClawMarkTime	= Time.time + 0.5f;
		
		m_rClawMark.height	= 0f;
	}
	
	// 加血
	public void ShowHeal()
	{
		m_bIsShowBlood		= true;
		
		m_cBlood			= Color.green;
		
		m_fShowBloodTime	= Time.time + 0.5f;
	}
	
	public void ShowBossWarning()
	{
		m_bIsShowWarning		= true;
		
		m_lWarning.ColorA		= 0f;
		// Starts at the right, with its right edge at 80% of the screen width, and slides to x 0
		// over 5 s.
		m_lWarning.X			= Screen.width * 0.8f - m_lWarning.Width;
		
		m_fStartX				= 0.0f;
		m_fCountStartTime		= Time.time + 5.0f;
	}
	
	public void ShowReady( int iIndex )
	{
		Debug.Log( "ShowReady " + iIndex );
		// Indices past the three banners are ignored, leaving any current banner as it is.
		if ( iIndex < m_arlReady.Length )
		{
			m_iReadyIndex			= iIndex;
			
			m_bIsShowReady			= true;
			
			m_arlReady[m_iReadyIndex].ColorA	= 0f;
			m_arlReady[m_iReadyIndex].X			= Screen.width * 0.8f - m_arlReady[m_iReadyIndex].Width;
			
			// Target X centres the banner. It starts with its right edge at 80% of the screen
			// width.
			m_fStartX				= Screen.width * 0.5f - m_arlReady[m_iReadyIndex].Width * 0.5f;
			m_fCountReadyTime		= Time.time + 5.0f;
		}
	}
	
	public void	ShowStart()
	{
		m_bIsStart		= true;
		
		m_lStart.ColorA	= 0f;
		m_lStart.X		= Screen.width * 0.8f - m_lStart.Width;
		
		m_fStartX		= Screen.width * 0.5f - m_lStart.Width * 0.5f;
		m_fCountStartTime	= Time.time + 2.0f;
	}
	
	public void ShowRewardTimes( float fTimes )
	{
		m_bIsShowRewardTimes	= true;
		
		// Target X centres the label. Alpha starts at 0 and Update fades it in and out over 4 s.
		m_fRewardTimesX			= Screen.width * 0.5f - m_lAddArmor.Width * 0.5f;
		m_fShowTime				= Time.time + 4.0f;
		
		m_lAddArmor.ColorA		= 0f;
	}
	
	public override void OnGUI()
	{
		// Elements inside this group use window-relative coordinates, and later draws sit on top
		// of earlier ones.
		GUI.BeginGroup( m_rWindow );
		
			GUI.depth			= 3;
			
			CheckHideHelpUI();
	
			m_lBg.Draw();
			
			//Blood
			if ( m_bIsShowBlood && null != m_texBlood )
			{
				GUI.color		= m_cBlood;
				
				GUI.DrawTexture( m_rBlood , m_texBlood );
			}
			
			//BiteMark
			if ( m_bIsShowBiteMark && null != m_lBiteMark )
			{
				// The pivot rotation changes GUI.matrix, so the previous matrix is saved and
				// restored to keep later elements upright.
				Matrix4x4 tmpMatrix = GUI.matrix;
				GUIUtility.RotateAroundPivot( m_fBiteMarkRotate , m_vBiteMarkRotateCenter );
				
				// The group clips the label to the growing height, which gives the top-down
				// reveal.
				GUI.BeginGroup( m_rBiteMark );
					m_lBiteMark.Draw();
				GUI.EndGroup();
				
				GUI.matrix		= tmpMatrix;
			}
			
			//ClawMark
			if ( m_bIsShowClawMark && null != m_lClawMark )
			{
				Matrix4x4 tmpMatrix	= GUI.matrix;
				GUIUtility.RotateAroundPivot( m_fClawMarkRotate , m_vClawMarkRotateCenter );
				
				GUI.BeginGroup( m_rClawMark );
					m_lClawMark.Draw();
				GUI.EndGroup();
				
				GUI.matrix			= tmpMatrix;
			}
	
			//MoneyHit
			if ( m_bIsShowRewardTimes )
			{
				m_lAddArmor.Draw();
			}
	
			//RideMax
			if ( m_bIsShowRideMax )
			{
				m_lRideMax.Draw();
			}
			
			m_lGoldBg.Draw();
			
			m_lGold.Draw();
			
			m_btnLeave.Draw();
			
			m_lArmor.Draw();
			
			// Clips both the bar and the grid to the current HP width.
			GUI.BeginGroup( m_rArmorFullGroup );
				if ( m_bIsArmorDanger )
				{
					m_lArmorDanger.Draw();
				}
				else
				{
					m_lArmorFull.Draw();
				}
	
				m_lArmorGrid.Draw();
			GUI.EndGroup();
			
			//武器
			for ( int i = 0 ; i < m_arbIsWeaponAvailable.Length ; i++ )
			{
				// Slots are drawn in m_ariDrawWeaponIndex order: a button if the slot is
				// available, otherwise its empty label.
				int		iIndex	= m_ariDrawWeaponIndex[i];
				if ( m_arbIsWeaponAvailable[iIndex] )
				{
					if ( null != m_btnWeapons )
					{
						if ( null != m_btnWeapons[iIndex] )
						{
							m_btnWeapons[iIndex].Draw();
						}
					}
				}
				else
				{
					if ( null != m_lWeapons )
					{
						if ( null != m_lWeapons[iIndex] )
						{
							m_lWeapons[iIndex].Draw();
						}
					}
				}
			}
			
			for ( int i=0 ; i<m_arMoneyHit.Length ; i++ )
			{
				m_arMoneyHit[i].Draw();
			}
			
			//Combo
			if ( m_bIsShowCombo )
			{
				if ( null != m_lComboBg )
					m_lComboBg.Draw();
				
				if ( null != m_lComboMult )
					m_lComboMult.Draw();
				
				if ( null != m_countCombo )
					m_countCombo.Draw();
				
				if ( null != m_countCombo2 )
					m_countCombo2.Draw();
				
				if ( null != m_countComboMult )
					m_countComboMult.Draw();
				
				if ( m_bIsShowComboMult2 )
				{
					if ( null != m_countComboMult2 )
						m_countComboMult2.Draw();
					
					if ( m_bIsShowComboText && null != m_countComboText )
					{
						m_countComboText.Draw();
					}
				}
			}
			
			SetGUIFocus();
			
		GUI.EndGroup();
		
		// Drawn after the window group closes, so these banners use screen coordinates.
		if ( m_bIsStart )
		{
			m_lStart.Draw();
		}
		
		if ( m_bIsShowReady )
		{
			m_arlReady[m_iReadyIndex].Draw();
		}
		
		if ( m_bIsShowWarning )
		{
			m_lWarningBg.Draw();
			m_lWarning.Draw();
		}
		
		if ( m_bIsShowHelpUI && m_texHelp )
		{
			GUI.DrawTexture( m_rHelp , m_texHelp );
		}
	}
	
	public override void EndUI()
	{
		// Disabling the component stops Unity from calling Update and OnGUI.
		enabled				= false;
	}
	
	public override void DestroyUI()
	{
		// The loader component is destroyed before the labels it loaded are released.
		Destroy( m_loader );
		m_loader	= null;
		
		m_lBg.DestroyUtil();
		m_lAttackAvalible.DestroyUtil();
		
		m_lBiteMark.DestroyUtil();
		m_lClawMark.DestroyUtil();
		
		m_btnLeave.DestroyUtil();
		
		m_skillData				= null;
		
		m_lGold.DestroyUtil();
		m_lGoldBg.DestroyUtil();
		
		m_lArmor.DestroyUtil();
		m_lArmorFull.DestroyUtil();
		m_lArmorDanger.DestroyUtil();
		m_lArmorGrid.DestroyUtil();
		
		m_lAddArmor.DestroyUtil();
		m_lRideMax.DestroyUtil();
		
		if ( m_arlReady != null )
		{
			for ( int i=0 ; i<m_arlReady.Length ; i++ )
			{
				if ( m_arlReady[i] != null )
					m_arlReady[i].DestroyUtil();
			}
			m_arlReady	= null;
		}
		
		m_lStart.DestroyUtil();
		m_lWarningBg.DestroyUtil();
		m_lWarning.DestroyUtil();
		
		//武器
		if ( null != m_lWeapons )
		{
			for ( int i = 0 ; i < m_lWeapons.Length ; i++ )
			{
				m_lWeapons[i].DestroyUtil();
			}
			
			m_lWeapons		= null;
		}
		
		if ( null != m_btnWeapons )
		{
			for ( int i = 0 ; i < m_btnWeapons.Length ; i++ )
			{
				m_btnWeapons[i].DestroyUtil();
			}
	
			m_btnWeapons		= null;
		}
		
		m_arbIsWeaponAvailable		= null;
		
		Main.g_bikeInput.SetStatusInfo( false );
		if ( null != m_countCombo )
		{
			m_countCombo.DestroyUtil();
		}
		
		if ( null != m_countCombo2 )
		{
			m_countCombo2.DestroyUtil();
		}
		
		if ( null != m_lComboBg )
		{
			m_lComboBg.DestroyUtil();
		}
		
		if ( null != m_countComboMult )
		{
			m_countComboMult.DestroyUtil();
		}
		
		if ( null != m_countComboMult2 )
		{
			m_countComboMult2.DestroyUtil();
		}
		
		if ( null != m_countComboText )
		{
			m_countComboText.DestroyUtil();
		}
		
		if ( null != m_lComboMult )
		{
			m_lComboMult.DestroyUtil();
		}
	}
	
	//MoneyHit
	private class CMoneyHint
	{
		public GUICount			m_countAdd;
		public GUIUtilLabel		m_lAdd;
		public Rect				m_rect;
		private float			m_fStartY;
		private float			m_fHeight;
		
		/// <summary>
		/// Seconds one money hint is shown.
		/// </summary>
		private float			m_fInterval		= 0.8f;
		private float			m_fTime;
		
		private bool			m_bActive;
		
		private bool			m_bShowTimes;
		
		public CMoneyHint( Dictionary<string,GUIData> dData , TextureLoader loader )
		{
			// Each hint copies the group rect from the layout data and keeps its starting Y so
			// every restart rises from the same place.
			m_rect			= dData["addGoldGroup"].rect;
			
			m_fStartY		= m_rect.y;
			
			m_countAdd		= new GUICount( dData["addGoldCount"] , loader , 3 , 100, false , 0 );
			m_lAdd			= new GUIUtilLabel( dData["addGoldPic"] , loader );
			
			// Shifts the count by the picture's X before the picture moves to 0, so their spacing
			// inside the group is kept.
			m_countAdd.X	= m_countAdd.X - m_lAdd.X;
			m_lAdd.X		= 0;
		}
		
		public void	Start( int iAdd , float fMult )
		{
			m_bActive	= true;
			
			m_countAdd.UpdateCount( iAdd );
			
			m_fTime		= Time.time + m_fInterval;
			
			// A restart snaps back to the start height even if the hint was still rising.
			m_rect.y	= m_fStartY;
		}
		
		public void	Update()
		{
			if ( m_bActive )
			{
				if ( m_fTime > Time.time )
				{
					// Sine over the 0.8 s interval: the group rises up to one height and falls
					// back. Doubling gives full alpha while the sine is at least 0.5, which is the
					// middle two-thirds of the time.
					float	fScale	= Mathf.Sin( ( m_fTime-Time.time ) / m_fInterval * Mathf.PI );
					
					m_rect.y		= m_fStartY - fScale * m_rect.height;
					
					fScale *= 2f;
					
					m_countAdd.ColorA	= fScale;
					m_lAdd.ColorA		= fScale;
				}
				else
				{
					m_bActive			= false;
				}
			}
		}
		
		public void	Draw()
		{
			if ( m_bActive )
			{
				GUI.BeginGroup(m_rect);
					m_countAdd.Draw();
					m_lAdd.Draw();
				GUI.EndGroup();
			}
		}
	}
}
