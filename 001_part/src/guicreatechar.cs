/*
 * Builds a name-entry screen from the CREATE_CHAR layout data: a background, a label, a text
 * field, an OK button and a button-hint bar wired to bike keys. Init creates everything, calls
 * InitUtil last, then yields until textures have loaded. Update polls bike input every frame, and
 * OnGUI draws inside the window rect. Clicking OK checks the typed name before moving on to the
 * menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUICreateChar : GUIBase
{
	// Private
	private TextureLoader		m_loader		= null;
	private GUIUtilButton		m_btn			= null;
	private GUIUtilLabel		m_lBg			= null;
	private GUIUtilLabel		m_lName			= null;
	private GUIUtilTextField	m_textFieldName	= null;
	private GUIPartButtonHint	m_hint			= null;
	
	public override IEnumerator Init( CInitData data )
	{
		// Get Data
		Dictionary<string, GUIData>		dData = GUIManager.GetData( eGUIName.CREATE_CHAR );
		
		m_loader = gameObject.AddComponent<TextureLoader>();
		
		// Component
		m_lBg					= new GUIUtilLabel( dData["bg"], m_loader );
		m_lName					= new GUIUtilLabel( dData["name"], m_loader );
		m_textFieldName			= new GUIUtilTextField( dData["tfName"], m_loader, OnNameChange, null, 30, TouchScreenKeyboardType.Default );
		
		m_btn					= new GUIUtilButton( dData["ok"], m_loader, true );
		RegisterUtil( m_btn, eEventType.CLICK, OnClick, eSoundID.CLICK );
		
		// The text field is registered with a null handler, so no method here runs on its click
		// beyond the shared click sound.
		RegisterUtil( m_textFieldName, eEventType.CLICK, null, eSoundID.CLICK );
		
		m_hint					= new GUIPartButtonHint( m_loader );
		m_hint.SetUpDown( m_loader, Language.GetString( LANGUAGE_TYPE.SELECT ),	OnUpPushed, OnDownPushed );
		m_hint.SetKey( eBikeButton.R_RIGHT,		m_loader,	Language.GetString( LANGUAGE_TYPE.YES ), OnMiddlePushed );
		m_hint.SetKey( eBikeButton.R_DOWN,		m_loader,	Language.GetString( 8 ), OnCancelPushed );
		m_hint.Init();
		
		// Call this at last to build your util logical interface
		InitUtil();
		
		while( m_loader.m_bIsLoading )
		{
			yield return false;
		}
		yield break;
	}
	public override void StartUI( CStartData data )
	{
		
	}
	
	private void Update()
	{
		CheckBikeInput();
	}
	public override void OnGUI()
	{
		// Everything drawn until EndGroup is placed relative to m_rWindow, so the begin and end
		// calls must stay paired.
		GUI.BeginGroup( m_rWindow );
		GUI.depth = 3;
		CheckHideHelpUI();
		
		m_lBg.Draw();
		m_hint.Draw();
		
		m_btn.Draw();
		m_lName.Draw();
		m_textFieldName.Draw();
		
		SetGUIFocus();
	
		GUI.EndGroup();
	}
	
	private void OnClick( EventArgs e )
	{
		// Only a non-null, non-empty name goes through. It resets Main's data, stores the name,
		// then opens MENU. Otherwise a message with one YES button is shown that times out after 4
		// seconds.
		if( null != m_textFieldName.Text && m_textFieldName.Text.Length > 0 )
		{
			Main.ResetData();
			
		    Main.g_playerDatabase.SetName( m_textFieldName.Text );
			
			GUIManager.EnableGUI( eGUIName.MENU, null, null, false, true );
		}
		else
		{
			GUIManager.ShowMsg( Language.GetString( 38 ), Language.GetString( LANGUAGE_TYPE.YES ), null, null, 4.0f );// message + OK;  // No name!!!!
		}
	}
	public void OnNameChange( GUIUtilTextField field )
	{
		// Gives hot focus to the field being edited, looked up by its Name.
		SetHotFocus( field.Name );
		if( string.Empty != m_textFieldName.Text )
		{
		}
	}

	public override void EndUI()
	{
		enabled = false;
	}
	
	public override void DestroyUI()
	{
		Destroy( m_loader );
		m_loader	= null;
		
		m_btn.DestroyUtil();
		m_lBg.DestroyUtil();
		m_lBg.DestroyUtil();
		m_lName.DestroyUtil();
		m_hint.DestroyUtil();
		m_textFieldName.DestroyUtil();
	}
};
