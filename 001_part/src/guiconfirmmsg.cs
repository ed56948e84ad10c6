/*
 * Shows a message with yes and no buttons built from the CONFIRM_MSG layout data and hands the
 * answer to an optional callback. Init builds the widgets and waits for textures to finish loading
 * before it starts the countdown. Update then watches the deadline each frame, and OnGUI draws the
 * widgets. The callback may be null, and every path checks for that before calling it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Timed yes/no prompt. A button click reports the answer to the callback and destroys this
/// component; a timeout answers no and disables it.
/// </summary>
public class GUIConfirmMsg : GUIBase
{
	//--------Public type
	public delegate void OnConfirm( bool bAns );

	public class CData : CInitData
	{
		public OnConfirm	onConfirm	= null;
		public string		szY			= string.Empty;
		public string		szN			= string.Empty;
		public string		szMsg		= string.Empty;
		public float		fInterval	= 4.0f;
	};

	
	private float		m_fInterval			= 0.0f;
	private float		m_fEndTime			= 0.0f;
	private TextureLoader m_loader			= null;
	private GUIUtilLabel m_lMsgBg			= null;
	private GUIUtilLabel m_lMsg				= null;
	private OnConfirm	m_onConfirm			= null;
	private GUIUtilButton m_btnMsgY			= null;
	private GUIUtilButton m_btnMsgN			= null;
	
	/// <summary>
	/// Pushes the deadline far into the future so Update cannot time out while Init is still
	/// loading textures.
	/// </summary>
	public void Awake()
	{
		m_fEndTime = Time.time + 9999.0f;
	}
	public override IEnumerator Init( CInitData data )
	{
		CData		initData = data as CData;
		Dictionary<string, GUIData>		dData = GUIManager.GetData( eGUIName.CONFIRM_MSG );
		
		m_loader = gameObject.AddComponent<TextureLoader>();
		
		m_lMsg				= new GUIUtilLabel( dData["msg"], m_loader );
		m_lMsg.Text			= initData.szMsg;
		
		m_btnMsgY			= new GUIUtilButton( dData["msgY"], m_loader, true );
		m_btnMsgY.Text		= initData.szY;
		RegisterUtil( m_btnMsgY, eEventType.CLICK, OnClickY, eSoundID.CLICK );
		
		m_btnMsgN			= new GUIUtilButton( dData["msgN"], m_loader, true );
		m_btnMsgN.Text		= initData.szN;
		RegisterUtil( m_btnMsgN, eEventType.CLICK, OnClickN, eSoundID.CLICK );
		
		m_lMsgBg			= new GUIUtilLabel( dData["msgBg"], m_loader );
		
		m_fInterval			= initData.fInterval;
		m_onConfirm			= initData.onConfirm;

		InitUtil();
		
		// Yields each frame until the loader is done, so the countdown covers only the time the
		// prompt is actually visible.
		while( m_loader.m_bIsLoading )
		{
			yield return false;
		}
		// For example, if loading ends at Time.time 10 with the default 4.0 interval, the prompt
		// answers no after 14.
		m_fEndTime = Time.time + m_fInterval;
		enabled = true;
		
		yield break;
	}
	public override void StartUI( CStartData data )
	{
		
	}
	
	private void Update()
	{
		if( Time.time > m_fEndTime )
		{
			// EndUI disables the component right after the callback, so Update stops and the no
			// answer is reported once, not every frame.
			if( null != m_onConfirm ) m_onConfirm( false );
			EndUI();
			return;
		}
		CheckBikeInput();
	}
	public override void OnGUI()
	{
		GUI.depth = 0;
		// The background is drawn first so that the text and buttons paint over it. The null
		// checks allow OnGUI to run before Init has built the widgets.
		if( null != m_lMsgBg ) m_lMsgBg.Draw();
		if( null != m_lMsg ) m_lMsg.Draw();
		if( null != m_btnMsgY ) m_btnMsgY.Draw();
		if( null != m_btnMsgN ) m_btnMsgN.Draw();
		
		SetGUIFocus();
	}
	
	private void OnClickY( EventArgs e )
	{
		Debug.Log( "Y" );
		if( null != m_onConfirm ) m_onConfirm( true );
		
		Destroy( this );
	}
	private void OnClickN( EventArgs e )
	{
		Debug.Log( "N" );
		if( null != m_onConfirm ) m_onConfirm( false );	
		
		Destroy( this );
	}

	public override void EndUI()
	{
		enabled = false;
	}
	
	public override void DestroyUI()
	{
		Destroy( m_loader );
		m_loader	= null;
		m_lMsgBg.DestroyUtil();
		m_lMsg.DestroyUtil();
		m_btnMsgY.DestroyUtil();
		m_btnMsgN.DestroyUtil();
	}
};
