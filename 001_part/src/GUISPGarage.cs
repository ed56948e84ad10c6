/*
 * Shop screen where the player buys and equips skills: Init reads the SP_GARAGE layout, builds one
 * CBtn row per shop ID from the skill manager stacked vertically, and registers each row button
 * with OnSelect. Two indices are kept apart: m_iIndex is the focused row whose details are drawn
 * and which the buy key acts on, while m_iSelectIndex is the equipped row whose skill ID is
 * written to the player database. Buying opens a confirm dialog; while m_bIsShowConfirm is set,
 * bike input, the key hint and a second dialog are held back until OnBuyConfirm clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUISPGarage : GUIBase {
	
	/// <summary>
	/// One loader is shared by every label, button and row texture on this screen; Init waits on it
	/// and DestroyUI removes it.
	/// </summary>
	private TextureLoader m_loader;
	
	GUIPartButtonHint m_hint;
	GUIPartGold m_gold;
	
	GUIUtilLabel m_lBG;
	GUIUtilLabel m_lLeftBG;
	GUIUtilLabel m_lLeftWeaponTitle;
	
	GUIUtilLabel m_lRightBG;
	
	GUIUtilLabel m_lMidBG;
	
	GUIUtilButton m_btnUp;
	GUIUtilButton m_btnDown;
	
	int[] m_arShopID;
	
	/// <summary>
	/// Parallel to m_arShopID: row a shows shop ID a.
	/// </summary>
	CBtn[] m_arBtn;
	int m_iIndex;
	/// <summary>
	/// Stays -1 when the player's current skill ID is not in the shop list, so no row shows the
	/// select marker.
	/// </summary>
	int m_iSelectIndex;
	
	bool m_bIsShowConfirm;
	
	public GUISPGarage(){
	}
	
	public override IEnumerator Init(CInitData data){
		Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.SP_GARAGE);
		
		m_loader = gameObject.AddComponent<TextureLoader>();
		
		m_lBG						= new GUIUtilLabel(dData["bg"], m_loader);
		m_lLeftBG					= new GUIUtilLabel(dData["leftBg"], m_loader);
		m_lLeftWeaponTitle 			= new GUIUtilLabel(dData["weaponTextTitle"], m_loader);
		
		m_lMidBG					= new GUIUtilLabel(dData["midBg"], m_loader);
		m_lRightBG					= new GUIUtilLabel(dData["rightBg"], m_loader);
		
		m_btnUp						= new GUIUtilButton(dData["btnUp"], m_loader, true);
		m_btnDown					= new GUIUtilButton(dData["btnDown"], m_loader, true);
		
		m_hint						= new GUIPartButtonHint(m_loader);
		m_hint.SetUpDown(m_loader, Language.GetString(LANGUAGE_TYPE.SELECT), OnUpPushed, OnDownPushed);
		m_hint.SetKey(eBikeButton.R_LEFT,  m_loader, Language.GetString(LANGUAGE_TYPE.BUY),	OnRLeftPushed);
		m_hint.SetKey(eBikeButton.R_RIGHT, m_loader, Language.GetString(LANGUAGE_TYPE.EQUIP),	OnMiddlePushed);
		m_hint.SetKey(eBikeButton.R_DOWN,  m_loader, Language.GetString(LANGUAGE_TYPE.BACK),	OnCancelPushed);
		m_hint.SetKey(eBikeButton.R_UP,  m_loader, Language.GetString(LANGUAGE_TYPE.HELP),		OnRUpPushed);
		m_hint.Init();
		
		m_gold						= new GUIPartGold(m_loader);
		
		m_btnUp.SetOnClick(OnBtnUpPushed, eSoundID.CLICK);
		
		m_btnDown.SetOnClick(OnBtnDownPushed, eSoundID.CLICK);
		
		m_iIndex					= 0;
		m_arShopID					= Main.g_skillManager.GetSkillShopIDList();
		m_arBtn						= new CBtn[m_arShopID.Length];
		float fY					= 0;
		// Rows are stacked with a 10% gap: a 60-pixel button gives row offsets 0, 66, 132 and so
		// on.
		float fHeight				= dData["btn"].rect.height * 1.1f;
		
		int iCurrentSkillID			= Main.g_playerDatabase.SkillID;
		m_iSelectIndex				= -1;
		
		for(int a=0; a<m_arShopID.Length; a++){
			if(iCurrentSkillID == m_arShopID[a]){
				m_iSelectIndex		= a;
				m_arBtn[a]			= new CBtn(dData, m_loader, fY, m_arShopID[a], true);
			} else {
				m_arBtn[a]			= new CBtn(dData, m_loader, fY, m_arShopID[a], false);
			}
			RegisterUtil(m_arBtn[a].m_btn, eEventType.CLICK, OnSelect, eSoundID.CLICK);
			fY						+= fHeight;
		}
		
		InitUtil();
		
		// Yields each frame until the shared loader reports no pending load, including each row's
		// skill image.
		while(m_loader.m_bIsLoading){
			yield return false;
		}
	}
	
	public override void StartUI(CStartData data){
	}
	
	protected override void OnRLeftPushed(){
		// Ignores the key while a dialog is already open or the index is out of range, as with an
		// empty shop list.
		if(0 <= m_iIndex && m_iIndex < m_arBtn.Length && !m_bIsShowConfirm){
			m_bIsShowConfirm		= true;
			m_arBtn[m_iIndex].ShowBuyConfirm(OnBuyConfirm);
		}
	}
	
	public void OnBuyConfirm(bool bIsBuy){
		m_bIsShowConfirm		= false;
		if(bIsBuy){
			// Buy checks and spends the gold; when it fails nothing changes and an error message
			// is shown instead.
			if(m_arBtn[m_iIndex].Buy()){
				m_gold.UpdateGold();
			} else {
				GUIManager.ShowError(Language.GetString(LANGUAGE_TYPE.NOT_ENOUSH), 1f);
			}
		}
	}
	
	protected override void OnCancelPushed(){
		GUIManager.EnableGUI(eGUIName.MENU, null, null, false, false);
	}
	
	protected override void OnRUpPushed(){
		SwitchHelpUI();
	}
	
	private void OnBtnUpPushed(EventArgs e){
		OnUpPushed();
	}
	
	private void OnBtnDownPushed(EventArgs e){
		OnDownPushed();
	}
	
	protected override void OnIndexChanged(){
		for(int a=0; a<m_arBtn.Length; a++){
			// Maps the focused control back to its row; if focus is on a control that is not a row
			// button, m_iIndex keeps its last value.
			if(m_currentUtil == m_arBtn[a].m_btn){
				m_iIndex			= a;
				break;
			}
		}
	}
	
	private void Update(){
		if(!m_bIsShowConfirm){
			CheckBikeInput();
		}
	}
	
	public override void OnGUI () {
		GUI.BeginGroup(m_rWindow);
		GUI.depth = 3;
		
		CheckHideHelpUI();
		
		m_lBG.Draw();
		m_lLeftBG.Draw();
		m_lLeftWeaponTitle.Draw();
		m_lRightBG.Draw();
		
		m_lMidBG.Draw();
		
		m_btnUp.Draw();
		m_btnDown.Draw();
		
		if(null != m_arBtn && 0 < m_arBtn.Length){
			for(int a=0; a<m_arBtn.Length; a++){
				m_arBtn[a].DrawBtn();
			}
			// The details panel follows the focused entry.
			m_arBtn[m_iIndex].DrawInfo();
		}
		
		if(!m_bIsShowConfirm){
			m_hint.Draw();
		}
		
		m_gold.Draw();
		
		SetGUIFocus();
		GUI.EndGroup();
	}
	
	private void OnSelect(EventArgs e){
		if(null != m_arBtn){
			for(int a=0; a<m_arBtn.Length; a++){
				// Rows are matched by control name, and the first row whose button name matches
				// wins.
				if(e.szUtilName == m_arBtn[a].m_btn.Name){
					m_iIndex			= a;
					
					if(0 <= m_iSelectIndex && m_iSelectIndex < m_arBtn.Length){
						// Clicking equips: switching from row 2 to row 0 clears row 2's marker,
						// sets row 0's and stores row 0's skill ID as the player's skill.
						m_arBtn[m_iSelectIndex].m_bIsSelect		= false;
					}
					
					m_iSelectIndex		= a;
					Main.g_playerDatabase.SkillID				= m_arBtn[a].skillData.iSkillID;
					m_arBtn[a].m_bIsSelect		= true;
					
					break;
				}
			}
		}
	}
	
	public override void EndUI () {
		enabled = false;
	}
	
	public override void DestroyUI () {
		Object.Destroy(m_loader);
		m_loader	= null;
		
		m_hint.DestroyUtil();
		m_gold.DestroyUtil();
		
		m_lBG.DestroyUtil();
		m_lLeftBG.DestroyUtil();
		m_lLeftWeaponTitle.DestroyUtil();
		m_lRightBG.DestroyUtil();
		m_lMidBG.DestroyUtil();
		
		m_btnUp.DestroyUtil();
		m_btnDown.DestroyUtil();
		
		if(null != m_arBtn){
			for(int a=0; a<m_arBtn.Length; a++){
				m_arBtn[a].DestroyUtil();
				m_arBtn[a]	= null;
			}
			m_arBtn			= null;
		}
	}
	
	/// <summary>
	/// One shop entry: the button, name, price and marker drawn in the list, plus a detail panel
	/// (image, name, comment, owned count) drawn only for the focused row.
	/// </summary>
	public class CBtn{
		public SkillShopData skillShopData;
		public SkillData skillData;
		
		public bool m_bIsSelect;
		
		public GUIUtilLabel m_lNameInBtn;
		
		public GUIUtilLabel m_lName;
		
		public GUIUtilLabel m_lText;
		public GUIUtilLabel m_lCount;
		public Rect m_texRect;
		public Texture2D m_tex;
		
		public GUIUtilButton m_btn;
		
		public GUIUtilLabel m_lMoney;
		public GUIUtilLabel m_lMoneyIcon;
		
		public GUIUtilLabel m_lSelect;
		
		public CBtn(Dictionary<string, GUIData> dData, TextureLoader loader, float fYOffset, int iDataID, bool bIsSelect){
			m_lName					= new GUIUtilLabel(dData["weaponName"], loader);
			
			m_lText					= new GUIUtilLabel(dData["weaponText"], loader);
			m_lCount				= new GUIUtilLabel(dData["weaponCount"], loader);
			m_texRect				= dData["carPhoto"].rect;
			
			m_btn					= new GUIUtilButton(dData["btn"], loader, true);
			// Only the list items are moved down by fYOffset; the detail-panel labels and image
			// rect keep their layout position, so every row's panel occupies the same spot.
			m_btn.Y					+= fYOffset;
			
			m_lNameInBtn			= new GUIUtilLabel(dData["nameInBtn"], loader);
			m_lNameInBtn.Y			+= fYOffset;
			
			m_lMoney				= new GUIUtilLabel(dData["moneyInBtn"], loader);
			m_lMoney.Y				+= fYOffset;
			
			m_lMoneyIcon			= new GUIUtilLabel(dData["moneyIconInBtn"], loader);
			m_lMoneyIcon.Y			+= fYOffset;
			
			m_lSelect				= new GUIUtilLabel(dData["selectInBtn"], loader);
			m_lSelect.Y				+= fYOffset;
			
			m_bIsSelect				= bIsSelect;
			
			skillShopData			= Main.g_skillManager.GetSkillShopData(iDataID);
			skillData				= Main.g_skillManager.GetSkillData(iDataID);
			
			// The skill image arrives later through SetTexture; until then DrawInfo skips it.
			loader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, skillData.szUIImg, SetTexture, 0);
			
		    m_lMoney.Text			= skillShopData.Money.ToString();
			m_lNameInBtn.Text		= m_lName.Text			= skillShopData.Name;
			m_lText.Text			= skillShopData.Comment;
			m_lCount.Text			= skillData.Count.ToString();
		}
		
		public void ShowBuyConfirm(GUIConfirmMsg.OnConfirm onConfirm){
			string szMsg			= string.Format(Language.GetString(LANGUAGE_TYPE.BUY_SKILL), skillShopData.Money, m_lNameInBtn.Text);
			GUIManager.ShowMsg(szMsg, Language.GetString(LANGUAGE_TYPE.YES), Language.GetString(LANGUAGE_TYPE.NO), onConfirm, 100f);
		}
		
		public bool Buy(){
			// Example: with 500 gold and a price of 300, gold drops to 200 and the owned count
			// rises by one; with 200 gold it returns false and changes nothing.
			if(skillShopData.Money <= Main.g_playerDatabase.Gold){
				Main.g_playerDatabase.Gold	-= skillShopData.Money;
				skillData.Count++;
				
				m_lCount.Text		= skillData.Count.ToString();
				
				return true;
			}
			return false;
		}
		
		private void SetTexture(Texture2D tex, int iIndex){
			m_tex					= tex;
		}
		
		public void DrawBtn(){
			m_btn.Draw();
			m_lNameInBtn.Draw();
			m_lMoney.Draw();
			m_lMoneyIcon.Draw();
			
			if(m_bIsSelect){
				m_lSelect.Draw();
			}
		}
		
		public void DrawInfo(){
			if(null != m_tex){
				GUI.DrawTexture(m_texRect, m_tex);
			}
			
			m_lName.Draw();
			m_lText.Draw();
			m_lCount.Draw();
		}
		
		public void DestroyUtil(){
			skillShopData		= null;
			skillData			= null;
			
			m_lNameInBtn.DestroyUtil();
			
			m_lName.DestroyUtil();
			
			m_lText.DestroyUtil();
			m_lCount.DestroyUtil();
			
			if(null != m_tex){
				m_tex			= null;
			}
			
			m_btn.DestroyUtil();
			
			m_lMoney.DestroyUtil();
			m_lMoneyIcon.DestroyUtil();
			
			m_lSelect.DestroyUtil();
		}
	}
}
