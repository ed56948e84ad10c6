/*
 * Shows the player's gold as a background label plus a text label from the GOLD entries "bg" and
 * "gold"; UpdateGold writes "$ " and the gold right-aligned in eight characters, and must be
 * called again whenever the gold changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIPartGold {
	
	private GUIUtilLabel m_lBg;
	private GUIUtilLabel m_lGold;
	
	public GUIPartGold(TextureLoader loader) {
		Dictionary<string, GUIData> dictTemp = GUIManager.GetData(eGUIName.GOLD);
		m_lBg = new GUIUtilLabel(dictTemp["bg"], loader);
		m_lGold = new GUIUtilLabel(dictTemp["gold"], loader);
		UpdateGold();
	}
	
	public void UpdateGold() {
		m_lGold.Text = string.Format("$ {0,8}", Main.g_playerDatabase.Gold);
	}
	
	public void Draw() {
		if(null != m_lBg) {
			m_lBg.Draw();
		}
		if(null != m_lGold) {
			m_lGold.Draw();
		}
	}
	
	public void DestroyUtil() {
		if(null != m_lBg) {
			m_lBg.DestroyUtil();
		}
		if(null != m_lGold) {
			m_lGold.DestroyUtil();
		}
	}
	
}
