/*
 * Init builds the labels and Y button from the UNLOCK_MSG layout, requests the optional image,
 * stores the callback and starts the close timer once loading ends. Update fades everything in
 * with one shared alpha and accepts input only from alpha 0.5. The timer path disables the
 * component through EndUI before calling back; the Y button calls back and then destroys the
 * component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Timed notice that fades in, closes itself after fInterval seconds, and runs the callback when
/// confirmed or closed by the timer.
/// </summary>
public class GUIUnlockMsg : GUIBase {
	float m_fInterval;
	float m_fEndTime;
	
	TextureLoader m_loader;
	
	GUIUtilLabel m_lMsgBg;
	GUIUtilLabel m_lTitle;
	GUIUtilLabel m_lMsg;
	
	OnConfirm m_onConfirm;
	
	GUIUtilButton m_btnMsgY;
	
	Rect m_rect;
	Texture2D m_tex;
	Color m_color;
	
	public class CData : GUIBase.CInitData{
		public OnConfirm onConfirm;
		public string szTex		= string.Empty;
		public string szMsg		= string.Empty;
		public float fInterval	= 4f;
	}
	
	public delegate void OnConfirm();
	
	public GUIUnlockMsg(){
	}
	
	public void Awake(){
		// Pushes the deadline far ahead so Update cannot time out while Init is still loading.
		m_fEndTime			= Time.time + 9999f;
	}
	
	public override IEnumerator Init(CInitData data){
		CData initData			= data as CData;
		Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.UNLOCK_MSG);
		
		m_loader				= gameObject.AddComponent<TextureLoader>();
		
		m_lTitle				= new GUIUtilLabel(dData["title"], m_loader);
		m_lMsg					= new GUIUtilLabel(dData["msg"], m_loader);
		m_lMsg.Text	= initData.szMsg;
		
		m_btnMsgY				= new GUIUtilButton(dData["msgY"], m_loader, true);
		
		if(initData.szTex == null || string.Empty == initData.szTex){
			m_tex							= null;
		} else {
			m_loader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, initData.szTex, SetTexture, 0);
		}
		
		RegisterUtil(m_btnMsgY, eEventType.CLICK, OnClickY, eSoundID.CLICK);
		
		m_rect					= dData["tex"].rect;
		
		m_lMsgBg				= new GUIUtilLabel(dData["msgBg"], m_loader);
		
		m_fInterval				= initData.fInterval;
		
		m_onConfirm				= initData.onConfirm;
		
		m_color					= new Color(1f, 1f, 1f, 0f);
		
		InitUtil();
		
		while(m_loader.m_bIsLoading){
			yield return false;
		}
		
		// The timer starts after loading, so load time does not shorten the display: with
		// fInterval 4 and loading done at 10 s, the notice closes just after 14 s.
		m_fEndTime				= Time.time + m_fInterval;
		
		enabled					= true;
	}
	
	public override void StartUI(CStartData data){
		m_color					= new Color(1f, 1f, 1f, 0f);
	}
	
	private void SetTexture(Texture2D tex, int iIndex){
		m_tex					= tex;
	}
	
	private void Update(){
		if(Time.time > m_fEndTime){
			// Disabling stops Update, so the callback runs once on this path.
			EndUI();
			if(null != m_onConfirm){
				m_onConfirm();
			}
			return;
		}
		
		// Each frame closes a deltaTime share of the gap to 1, so alpha passes 0.5 after about 0.7
		// s at steady frame rates.
		m_color.a				= Mathf.Lerp(m_color.a, 1f, Time.deltaTime);
		
		if(null != m_lMsgBg){
			m_lMsgBg.ColorA		= m_color.a;
		}
		if(null != m_lTitle){
			m_lTitle.ColorA		= m_color.a;
		}
		if(null != m_lMsg){
			m_lMsg.ColorA		= m_color.a;
		}
		if(null != m_btnMsgY){
			m_btnMsgY.ColorA	= m_color.a;
		}
		
		if(m_color.a >= 0.5f){
			CheckBikeInput();
		}
	}
	
	public override void OnGUI () {
		GUI.depth = 0;
		
		if(null != m_lMsgBg){
			m_lMsgBg.Draw();
		}
		if(null != m_lTitle){
			m_lTitle.Draw();
		}
		if(null != m_lMsg){
			m_lMsg.Draw();
		}
		if(null != m_btnMsgY){
			m_btnMsgY.Draw();
		}
		
		if(null != m_tex){
			// The image takes the fade alpha, and GUI.color is reset afterwards so later GUI
			// drawing is not tinted.
			GUI.color	= m_color;
			GUI.DrawTexture(m_rect, m_tex, ScaleMode.ScaleToFit);
			GUI.color	= Color.white;
		}
		
		SetGUIFocus();
	}
	
	private void OnClickY(EventArgs e){
		if(null != m_onConfirm){
			m_onConfirm();
		}
		Destroy(this);
	}
	
	public override void EndUI () {
		enabled = false;
	}
	
	public override void DestroyUI () {
		Destroy(m_loader);
		m_loader	= null;
		
		m_lMsgBg.DestroyUtil();
		m_lTitle.DestroyUtil();
		m_lMsg.DestroyUtil();
		m_btnMsgY.DestroyUtil();
	}
}
