/*
 * Shows a message for a fixed time. Init builds a background label and a message label from the
 * ALERT GUI data and waits until their textures have loaded. Only then does it start the countdown
 * of fInterval seconds. Update ends the UI when the countdown passes, and OnGUI draws the
 * background before the message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIAlert : GUIBase
{
	public class CAlertInitData : CInitData {
		public float fInterval;
		public string szMsg;        // msg
	}

	float m_fInterval = 0;
    float m_fEndTime = 0;

	TextureLoader m_loader = null;

    GUIUtilLabel m_lMsgBg, m_lMsg;
	public void Awake(){
        // A far-future end time stops Update from ending the alert before Init sets the real one.
        m_fEndTime = Time.time + 9999;
	}


	override public IEnumerator Init (CInitData data) {
		CAlertInitData initData = data as CAlertInitData;

		Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.ALERT);

		m_loader = gameObject.AddComponent<TextureLoader>();
		m_lMsg = new GUIUtilLabel(dData["msg"], m_loader);
        m_lMsg.Text = initData.szMsg;
		m_lMsgBg = new GUIUtilLabel(dData["msgBg"], m_loader);
		m_fInterval = initData.fInterval;
		// This yields once per frame while loading, so the countdown excludes load time.
		while (m_loader.m_bIsLoading) {
			yield return false;
		}
		m_fEndTime = Time.time + m_fInterval;
		enabled = true;
		yield break;
	}
	
	override public void StartUI (CStartData data) {

	}

	void Update () {
		if (Time.time > m_fEndTime) {
			EndUI();		
		}
	}
	
	override public void  OnGUI (){
        GUI.depth = 0;

		if( null != m_lMsgBg ) {
			m_lMsgBg.Draw();
		}
		if( null != m_lMsg ) {
			m_lMsg.Draw();
		}
		SetGUIFocus();
	}

	override public void EndUI(){
		// Disabling the component stops Update and OnGUI; DestroyUI is the step that releases the
		// loader and labels.
		enabled = false;
	}
	override public void DestroyUI(){
		Destroy(m_loader);
		m_loader = null;
		m_lMsgBg.DestroyUtil();
		m_lMsg.DestroyUtil();
	}
}
