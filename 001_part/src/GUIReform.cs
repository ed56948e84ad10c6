/*
 * Shows an upgrade screen for one car, with one row per upgradable attribute (damage, bullet, fill
 * rate). Init builds a CCarToView for each row from the shared layout data, and each row keeps its
 * own next-upgrade price and value. SetCar redraws the stat bars for the selected row. Choosing a
 * row with an upgrade available opens a yes/no message; OnBuyConfirm then calls that row's Buy,
 * refreshes the gold display and calls SetCar again. While the message is open, m_bIsShowConfirm
 * blocks controller input in Update.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIReform : GUIBase
{
	public class CData : CInitData
	{
		public CCar car = null;
	}
	
	/// <summary>
	/// One button row for a single attribute of the car. Every row points at the same CCar and
	/// reads the same layout keys, so the name, comment and photo are identical across rows. Only
	/// the button, its label and its price labels are moved down by the row offset.
	/// </summary>
	private class CCarToView
	{
		public CCar.eCarAttributeType m_eAtt = CCar.eCarAttributeType.NONE;
		public int m_iUpgradePrice = 0;
		public float m_fUpgradeValue = 0f;
		/// <summary>
		/// True while the car reports another upgrade step for m_eAtt; it decides whether the price
		/// labels are drawn and whether a purchase can start.
		/// </summary>
		public bool m_bIsUpdateAvailable = false;
		
		public GUIUtilLabel m_lNameInBtn = null;
		public GUIUtilLabel m_lName = null;
		public GUIUtilLabel m_lText = null;
		public Rect m_texRect;
		public Texture2D m_tex = null;
		
		public GUIUtilButton m_btn = null;
		
		public GUIUtilLabel m_lMoney = null;
		public GUIUtilLabel m_lMoneyIcon = null;
			
		public CCar data = null;
		
		/// <summary>
		/// fYOffset is added only to the button and the labels inside it, which stacks the rows
		/// vertically. The photo rect and the info labels keep their layout position.
		/// </summary>
		public CCarToView(Dictionary<string, GUIData> dData, TextureLoader loader, float fYOffset, CCar car, CCar.eCarAttributeType eAtt)
		{
			m_lName = new GUIUtilLabel(dData["weaponName"], loader);
			m_lText = new GUIUtilLabel(dData["weaponText"], loader);
			m_texRect = dData["carPhoto"].rect;
			m_btn = new GUIUtilButton(dData["btn"], loader, true);
			m_btn.Y += fYOffset;
			
			m_lNameInBtn = new GUIUtilLabel(dData["nameInBtn"], loader);
			m_lNameInBtn.Y += fYOffset;
			
			m_lMoney = new GUIUtilLabel(dData["moneyInBtn"], loader);
			m_lMoney.Y += fYOffset;
			m_lMoneyIcon = new GUIUtilLabel(dData["moneyIconInBtn"], loader);
			m_lMoneyIcon.Y += fYOffset;
			
			m_eAtt = eAtt;
			data = car;
			
			// The texture arrives later through SetTexture, so m_tex stays null until the loader
			// finishes; DrawInfo skips the photo until then.
			loader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, data.TexUIID, SetTexture, 0);
			
			m_iUpgradePrice = 0;
			// GetNextUpgradeInfo fills the price and value of the next step through out parameters
			// and returns whether such a step exists. The money label text is only set when it
			// does.
			m_bIsUpdateAvailable = data.GetNextUpgradeInfo(m_eAtt, out m_fUpgradeValue, out m_iUpgradePrice);
			if (m_bIsUpdateAvailable)
			{	
				m_lMoney.Text = m_iUpgradePrice.ToString();
			}
			
			
			Debug.LogError(m_eAtt + " " + m_bIsUpdateAvailable + " " + m_fUpgradeValue + " " + m_iUpgradePrice);
			
			m_lNameInBtn.Text = CCar.GetUpdateTypeString(m_eAtt);
			
			m_lName.Text = data.Name;
			m_lText.Text = data.Comment;
		}
		
		public void ShowBuyConfirm(GUIConfirmMsg.OnConfirm onConfirm)
		{
			// The localized message is a format string that receives the price as the first
			// argument and the attribute label as the second.
			string szMsg = string.Format(Language.GetString(62), m_iUpgradePrice, m_lNameInBtn.Text);
			GUIManager.ShowMsg(szMsg, Language.GetString(LANGUAGE_TYPE.YES), Language.GetString(LANGUAGE_TYPE.NO), onConfirm);
		}
		
		/// <summary>
		/// Takes the price from the player's gold only if the gold covers it, applies the upgrade,
		/// then asks the car for the following step so the price label and availability reflect the
		/// new level. Returns false, changing nothing, when gold is short.
		/// </summary>
		public bool Buy()
		{
			if (Main.g_playerDatabase.Gold >= m_iUpgradePrice)
			{
				Main.g_playerDatabase.Gold -= m_iUpgradePrice;
				data.Upgrade(m_eAtt);
				m_iUpgradePrice = 0;
				m_bIsUpdateAvailable = data.GetNextUpgradeInfo(m_eAtt, out m_fUpgradeValue, out m_iUpgradePrice);
				if (m_bIsUpdateAvailable)
				{	
					m_lMoney.Text = m_iUpgradePrice.ToString();
				}
				
				Debug.LogError(m_eAtt + " " + m_bIsUpdateAvailable + " " + m_fUpgradeValue + " " + m_iUpgradePrice);
				return true;
			}
			
			return false;
		}
		
		private void SetTexture(Texture2D tex, int iIndex)
		{
			m_tex = tex;
		}
		
		/// <summary>
		/// The price and coin icon appear only while another upgrade is available, so a fully
		/// upgraded row shows just its name.
		/// </summary>
		public void DrawBtn()
		{
			m_btn.Draw();
			m_lNameInBtn.Draw();
			if (m_bIsUpdateAvailable)
			{
				m_lMoney.Draw();
				m_lMoneyIcon.Draw();
			}
		}
		
		public void DrawInfo()
		{
			if (null != m_tex)
			{
				GUI.DrawTexture(m_texRect, m_tex);
			}
			
			m_lName.Draw();
			m_lText.Draw();
		}
		
		public void DestroyUtil()
		{
			data = null;
			m_lNameInBtn.DestroyUtil();
			m_lName.DestroyUtil();
			m_lText.DestroyUtil();
			if (null != m_tex)
			{
				m_tex = null;
			}
			m_btn.DestroyUtil();
			
			m_lMoney.DestroyUtil();
			m_lMoneyIcon.DestroyUtil();
		}
	}
	
	/// <summary>
	/// m_iIndex is the row whose stats and info are shown. It is also the row a confirmed purchase
	/// is applied to.
	/// </summary>
	private Rect m_rPhoto;
	private CCarToView[] m_carsToView = null;
	private int m_iIndex = 0;
	private int m_iSelectIndex = 0;
	private bool m_bIsBuy = false;
	
	
	private TextureLoader m_loader = null;
	
	private GUIUtilButton m_btnUp = null;
	private GUIUtilButton m_btnDown = null;
	private GUIUtilLabel m_lBg = null;
	private GUIUtilLabel m_lLeftBG = null;
	private GUIUtilLabel m_lLeftWeaponTitle = null;
	private GUIUtilLabel m_lMidBG = null;
	private GUIUtilLabel m_lRightBG = null;
	
	private GUIUtilLabel m_lDamageValue = null;
	private GUIUtilLabel m_lBulletValue = null;
	private GUIUtilLabel m_lFillRateValue = null;
	
	private GUIUtilLabel m_lDamageValueMax = null;
	private GUIUtilLabel m_lBulletValueMax = null;
	private GUIUtilLabel m_lFillRateValueMax = null;
	
	private GUIUtilLabel m_lFiringDistanceValue = null;
	private GUIUtilLabel m_lFiringRateValue = null;
	
	private GUIUtilLabel m_lUpgrade = null;
	
	
	private GUIPartButtonHint m_hint = null;
	
	private GUIPartGold m_gold = null;
	
	/// <summary>
	/// Full bar width taken from the damage bar's layout width before SetCar resizes it. All stat
	/// bars scale a value against this width.
	/// </summary>
	private float m_fValueMaxWidth = 0f;
	
	private bool m_bIsShowConfirm = false;
	
	public override System.Collections.IEnumerator Init(CInitData data)
	{
		CData dataTmp = data as CData;
		// Without a car there is nothing to show, so control returns straight to the garage
		// screen.
		if (null == dataTmp || null == dataTmp.car)
		{
			GUIManager.EnableGUI(eGUIName.GARAGE);
			yield break;
		}
		
		Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.REFORM);
		
		m_loader = this.gameObject.AddComponent<TextureLoader>();
		
		m_gold = new GUIPartGold(m_loader);
		
		m_hint = new GUIPartButtonHint(m_loader);
		
		m_hint.SetUpDown(m_loader, Language.GetString(LANGUAGE_TYPE.SELECT), OnUpPushed, OnDownPushed);
		m_hint.SetKey(eBikeButton.R_RIGHT, m_loader, Language.GetString(4), OnMiddlePushed);
		m_hint.SetKey(eBikeButton.R_DOWN, m_loader, Language.GetString(LANGUAGE_TYPE.BACK), OnCancelPushed);
		m_hint.SetKey(eBikeButton.R_UP, m_loader, Language.GetString(LANGUAGE_TYPE.HELP), OnRUpPushed);
		m_hint.Init();
		
		m_lBg = new GUIUtilLabel(dData["bg"], m_loader);
			
		m_lLeftBG = new GUIUtilLabel(dData["leftBg"], m_loader);
		m_lLeftWeaponTitle = new GUIUtilLabel(dData["weaponTextTitle"], m_loader);
		m_lMidBG = new GUIUtilLabel(dData["midBg"], m_loader);
		m_lRightBG = new GUIUtilLabel(dData["rightBg"], m_loader);
		m_btnUp = new GUIUtilButton(dData["btnUp"], m_loader, true);
		m_btnDown = new GUIUtilButton(dData["btnDown"], m_loader, true);
		
		m_lDamageValue = new GUIUtilLabel(dData["damageValue"], m_loader);
		m_lBulletValue = new GUIUtilLabel(dData["bulletValue"], m_loader);
		m_lFillRateValue = new GUIUtilLabel(dData["fillRateValue"], m_loader);
		// This must be read before SetCar changes m_lDamageValue.Width; otherwise the scale would
		// be based on an already scaled bar.
		m_fValueMaxWidth = m_lDamageValue.Width;
		m_lDamageValueMax = new GUIUtilLabel(dData["damageValueMax"], m_loader);
		m_lBulletValueMax = new GUIUtilLabel(dData["bulletValueMax"], m_loader);
		m_lFillRateValueMax = new GUIUtilLabel(dData["fillRateValueMax"], m_loader);
		// The max bars show the car's ceiling relative to the game-wide maximum. For example, with
		// a full width of 200, DamageMax 50 and GameMaxDamage 100, the bar is 100 wide.
		m_lDamageValueMax.Width = dataTmp.car.DamageMax * m_fValueMaxWidth / Main.g_carManager.GameMaxDamage;
		m_lBulletValueMax.Width = dataTmp.car.BulletMax * m_fValueMaxWidth / Main.g_carManager.GameMaxBullet;;
		m_lFillRateValueMax.Width = dataTmp.car.FillRateMax * m_fValueMaxWidth / Main.g_carManager.GameMaxFillRate;
		
		m_lFiringDistanceValue = new GUIUtilLabel(dData["fireDistanceValue"], m_loader);
		m_lFiringRateValue = new GUIUtilLabel(dData["fireRateValue"], m_loader);
		m_lUpgrade = new GUIUtilLabel(dData["hpValueBg"], m_loader);
		
		m_rPhoto = dData["carPhoto"].rect;
		
		m_btnUp.SetOnClick(this.OnBtnUpPushed, eSoundID.CLICK);
		m_btnDown.SetOnClick(this.OnBtnDownPushed, eSoundID.CLICK);
		
		int iIndex = 0;
		m_iSelectIndex = 0;
		float fOffset = 0f;
		// Rows are spaced at 110% of the button height. A 50-high button gives offsets of 0, 55
		// and 110 for the three rows.
		float fHeight = dData["btn"].rect.height * 1.1f;
				
		
		CCar.eCarAttributeType[] areType = {CCar.eCarAttributeType.DAMAGE, CCar.eCarAttributeType.BULLET, CCar.eCarAttributeType.FILL_RATE};
		m_carsToView = new CCarToView[areType.Length];
		for (int i = 0; i < m_carsToView.Length; ++i)
		{
			m_carsToView[i] = new CCarToView(dData, m_loader, fOffset, dataTmp.car, areType[i]);
			RegisterUtil(m_carsToView[i].m_btn, eEventType.CLICK, OnSelect, eSoundID.CLICK);
			fOffset += fHeight;
		}
		
		SetCar(iIndex);
		
		InitUtil();
		
		// The coroutine yields each frame until every queued texture has loaded; OnGUI also draws
		// nothing until then.
		while (m_loader.m_bIsLoading)
		{
			yield return false;
		}
		
		Debug.Log("!!!!!");
		
		yield break;
	}
	
	/// <summary>
	/// Finds the clicked row by matching the event's util name against each row button. The confirm
	/// message opens only if that row can still upgrade and no other confirm is already open.
	/// </summary>
	private void OnSelect(EventArgs e)
	{
		m_iCurrentGUI = -1;
		m_iHotCurrentGUI = m_szlistGUIKeys.IndexOf(e.szUtilName);
		if (null != m_carsToView)
		{
			for (int i = 0; i < m_carsToView.Length; ++i)
			{
				if (e.szUtilName == m_carsToView[i].m_btn.Name)
				{
					m_iIndex = i;
					if (m_carsToView[m_iIndex].m_bIsUpdateAvailable && !m_bIsShowConfirm)
					{
						m_bIsShowConfirm = true;
						m_carsToView[m_iIndex].ShowBuyConfirm(this.OnBuyConfirm);
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs for both answers. The flag is cleared first so input resumes, and SetCar runs after the
	/// purchase so the bars and hint show the upgraded values.
	/// </summary>
	public void OnBuyConfirm(bool bIsBuy)
	{
		m_bIsShowConfirm = false;
		if (bIsBuy)
		{	
			if (m_carsToView[m_iIndex].Buy())
			{
				m_gold.UpdateGold();
			}
			else
			{
				GUIManager.ShowError(Language.GetString(LANGUAGE_TYPE.NOT_ENOUSH));
			}
		}
		
		SetCar(m_iIndex);
	}
	
	public override void StartUI(CStartData data){}
	
	/// <summary>
	/// Every bar width is value * full width / game maximum. The upgrade bar is moved onto the
	/// selected attribute's row and sized by the next step's value. The R_RIGHT hint text is
	/// cleared when no upgrade is left.
	/// </summary>
	private void SetCar(int iIndex)
	{
		Debug.Log("setCar " + iIndex);
		m_iIndex = iIndex;	
		if ( m_iIndex < m_carsToView.Length && null != m_carsToView[m_iIndex])
		{
			CCar car = m_carsToView[m_iIndex].data;
			m_lDamageValue.Width = car.Damage * m_fValueMaxWidth / Main.g_carManager.GameMaxDamage;
			m_lBulletValue.Width = car.Bullet * m_fValueMaxWidth / Main.g_carManager.GameMaxBullet;
			m_lFillRateValue.Width = car.FillRate * m_fValueMaxWidth / Main.g_carManager.GameMaxFillRate;
			m_lFiringRateValue.Width = car.FiringRate * m_fValueMaxWidth / Main.g_carManager.GameMaxFiringRate;
			m_lFiringDistanceValue.Width = car.FiringDistance * m_fValueMaxWidth / Main.g_carManager.GameMaxFiringDistance;
			switch (m_carsToView[m_iIndex].m_eAtt)
			{
			case CCar.eCarAttributeType.FILL_RATE:
				m_lUpgrade.Y = m_lFillRateValue.Y;
				m_lUpgrade.Width = m_carsToView[m_iIndex].m_fUpgradeValue * m_fValueMaxWidth / Main.g_carManager.GameMaxFillRate;
				break;
				
			case CCar.eCarAttributeType.BULLET:
				m_lUpgrade.Y = m_lBulletValue.Y;
				m_lUpgrade.Width = m_carsToView[m_iIndex].m_fUpgradeValue * m_fValueMaxWidth / Main.g_carManager.GameMaxBullet;
				break;
				
			case CCar.eCarAttributeType.DAMAGE:
				m_lUpgrade.Y = m_lDamageValue.Y;
				m_lUpgrade.Width = m_carsToView[m_iIndex].m_fUpgradeValue * m_fValueMaxWidth / Main.g_carManager.GameMaxDamage;
				break;	
			}
			
			
			if (m_carsToView[m_iIndex].m_bIsUpdateAvailable)
			{
				m_hint.UpdateKeyString(eBikeButton.R_RIGHT, Language.GetString(4));
			}
			else
			{
				m_hint.UpdateKeyString(eBikeButton.R_RIGHT, null);
			}
			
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
		// Controller input is ignored while the buy message is open, so a second purchase cannot
		// start underneath it.
		if (!m_bIsShowConfirm && m_bIsAcceptInput)
		{
			CheckBikeInput();
		}
	}
	
	public override void OnGUI()
	{	
		// Nothing is drawn until the loader exists and has finished, because the labels' textures
		// may still be missing.
		if (null == m_loader || m_loader.m_bIsLoading)
		{
			return;
		}
		
		GUI.BeginGroup(m_rWindow);
		
		CheckHideHelpUI();
		
		m_lBg.Draw();
		
		GUI.depth = 3;
		
		m_lLeftBG.Draw();
		m_lLeftWeaponTitle.Draw();
		m_lMidBG.Draw();
		m_lRightBG.Draw();
		m_btnUp.Draw();
		m_btnDown.Draw();
		m_lUpgrade.Draw();
		
		
		m_lDamageValueMax.Draw();
		m_lBulletValueMax.Draw();
		m_lFillRateValueMax.Draw();
		
		m_lDamageValue.Draw();
		m_lBulletValue.Draw();
		m_lFillRateValue.Draw();
		m_lFiringRateValue.Draw();
		m_lFiringDistanceValue.Draw();
		
		
		for (int i = 0; i < m_carsToView.Length; ++i)
		{
			if (null != m_carsToView[i])
			{
				m_carsToView[i].DrawBtn();
				// Every row's button is drawn, but only the selected row's photo and text are
				// drawn, since all rows share the same info position.
				if (i == m_iIndex)
				{
					m_carsToView[m_iIndex].DrawInfo();
				}
			}
		}
		
		m_hint.Draw();
		
		m_gold.Draw();
		
		SetGUIFocus();
		
		GUI.EndGroup();
	}
	
	protected override void OnRUpPushed()
	{
		SwitchHelpUI();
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
	/// When keyboard or controller focus moves, the row owning the focused button becomes the shown
	/// row.
	/// </summary>
	protected override void OnIndexChanged()
	{
		for (int i = 0; i < m_carsToView.Length; ++i)
		{
			if (m_currentUtil == m_carsToView[i].m_btn)
			{
				SetCar(i);
				break;
			}
		}
	}
	
	protected override void OnCancelPushed()
	{
		GUIManager.EnableGUI(eGUIName.GARAGE, null, null, false, false);
	}
	
	public override void EndUI()
	{		
		// Leaving this screen for the in-game HUD loads the "map" scene.
		if (GUIManager.CurrentGUIType == eGUIName.GAME_HUD)
		{
			Application.LoadLevel("map");
		}
	}
	
	public override void DestroyUI()
	{
		Debug.Log("!!");
		for (int i = 0; i < m_carsToView.Length; ++i)
		{
			if (null != m_carsToView[i])
			{
				m_carsToView[i].DestroyUtil();
			}
		}
		
		// The TextureLoader was added as a component in Init, so it is destroyed as a component
		// here.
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
		m_gold.DestroyUtil();
		m_lUpgrade.DestroyUtil();
		
		m_lDamageValueMax.DestroyUtil();
		m_lBulletValueMax.DestroyUtil();
		m_lFillRateValueMax.DestroyUtil();
		
		m_lDamageValue.DestroyUtil();
		m_lBulletValue.DestroyUtil();
		m_lFillRateValue.DestroyUtil();
		m_lFiringRateValue.DestroyUtil();
		m_lFiringDistanceValue.DestroyUtil();
	}
}
