/*
 * Runs a steering calibration screen from OnGUI: on the left step it records the smallest raw
 * stem-lean reading, on the right step the largest, and each R_RIGHT bike button press moves one
 * step on. Leaving the right step computes the midpoint, gives the range to Main.g_bikeInput and
 * saves it through BikeCalibratePersist under the bike ID, skipping the mid step. Init builds the
 * controls from GUIManager data and waits for their textures. Finish runs from the confirm button
 * or from R_RIGHT on the complete step, and it removes this component and opens LOGIN.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BikeCalibrate : GUIBase
{
	/// <summary>
	/// Step order of the screen; each value is also an index into m_ariMsg, whose five entries line
	/// up with NONE through COMPLETE, so a new step needs a matching message entry.
	/// </summary>
	private enum EProcedure : int
	{
		NONE = 0,

		STEER_LEFT_LIMIT,
		STEER_RIGHT_LIMIT,
		STEER_MID_LIMIT,

		COMPLETE,



		NUM_PROCEDURE
	}
	
	private TextureLoader				m_loader				= null;
	private BikeCalibratePersist		m_pkPersist				= null;
	private EProcedure					m_eProcedure			= EProcedure.STEER_LEFT_LIMIT;
	/// <summary>
	/// Language string IDs per step, looked up when the step changes.
	/// </summary>
	private int[]						m_ariMsg				= null;
	
	// Controls
	private GUIUtilLabel				m_lBg					= null;
	private GUIUtilLabel				m_lText					= null;
	private GUIUtilLabel				m_lImgRight				= null;
	private GUIUtilLabel				m_lImgLeft				= null;
	private GUIUtilLabel				m_lImgMid				= null;

	private GUIUtilButton				m_btnComfirm			= null;

	// Bike Calibration Data
	private int							m_iMinSteering			= 9999;
	/// <summary>
	/// Start values lie outside the readings the code expects, so the first left reading lowers the
	/// minimum and the first right reading raises the maximum; if every left reading is 0, the
	/// minimum stays 9999.
	/// </summary>
	private int							m_iMaxSteering			= -9999;
	private int							m_iMidSteering			= -9999;
	private int							m_iMinLeftBreak			= 9999;
	private int							m_iMaxLeftBreak			= -9999;

	/// <summary>
	/// Builds the controls from the BikeCalibrate GUI data, whose keys bg, text, img_left,
	/// img_right, img_mid and btn must all exist or the lookup throws, then yields each frame until
	/// the texture loader is done before InitUtil runs.
	/// </summary>
	public override System.Collections.IEnumerator Init(CInitData data)
	{
		// Restarts the sequence at the left step; the recorded extremes are not reset here.
		m_eProcedure					= EProcedure.STEER_LEFT_LIMIT;

		Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.BikeCalibrate);

		m_loader						= gameObject.AddComponent<TextureLoader>();
		m_ariMsg						= new int[]{ 0, 28, 29, 32, 31 };

		// Create controls
		m_lBg							= new GUIUtilLabel(dData["bg"], m_loader);
		m_lText							= new GUIUtilLabel(dData["text"], m_loader);
		
		m_lImgLeft						= new GUIUtilLabel(dData["img_left"], m_loader);
		m_lImgRight						= new GUIUtilLabel(dData["img_right"], m_loader);
		m_lImgMid						= new GUIUtilLabel(dData["img_mid"], m_loader);
		m_btnComfirm					= new GUIUtilButton(dData["btn"], m_loader, true);

		// Finish is tied to the confirm button, which OnGUI draws only on the COMPLETE step.
		RegisterUtil(m_btnComfirm, eEventType.CLICK, Finish, eSoundID.CLICK);

		// Let's wait for the texture loading to be finished
		while (m_loader.m_bIsLoading) yield return false;

		// Init all utils and references
		InitUtil();

		yield break;
	}

	public override void StartUI(CStartData data)
	{

	}

	private void Update()
	{
		if (m_eProcedure == EProcedure.COMPLETE)
			CheckBikeInput();
	}
	
	/// <summary>
	/// Load fails when the file is missing, has fewer than 13 lines or holds a non-integer, and
	/// then cancel does nothing.
	/// </summary>
	protected override void OnCancelPushed()
	{
		BikeCalibratePersist pkPersist				= new BikeCalibratePersist();

		// 記録がある場合はBack出来る
		if (pkPersist.Load(Main.g_pkMyBikeSystem.GetBikeID()))
			GUIManager.EnableGUI(eGUIName.LOGIN, null, null, false, true);
	}

	public override void OnGUI()
	{
		GUI.depth						= 3;
		
		GUI.BeginGroup(m_rWindow);
		
		{
			if(m_lBg != null)
				m_lBg.Draw();
			if(m_lText != null)
				m_lText.Draw();

			// GetButton is read on every OnGUI event; the first read uses the press up, so one press
			// moves on one step.
			bool bNextFlag					= Main.g_bikeInput.GetButton(eBikeButton.R_RIGHT);
			int iVal						= 0;

			switch (m_eProcedure)
			{
			case EProcedure.STEER_LEFT_LIMIT:
				iVal						= Main.g_bikeInput.GetStemLeanRaw();

				if (m_lImgLeft != null)
					m_lImgLeft.Draw();

				// Zero readings never become the minimum; the right step has no such filter, so a
				// 0 there can still raise the maximum.
				if (iVal != 0 && iVal < m_iMinSteering) 
					m_iMinSteering			= iVal;

				if (bNextFlag)
				{
					m_eProcedure		= EProcedure.STEER_RIGHT_LIMIT;
					m_lText.Text		= Language.GetString(m_ariMsg[(int)m_eProcedure]);

					Debug.Log("m_iMinSteering " + m_iMinSteering );
					Debug.Log( " ------- STEER_RIGHT_LIMIT ----------" ) ;
				}
				break;
			case EProcedure.STEER_RIGHT_LIMIT:
				iVal						= Main.g_bikeInput.GetStemLeanRaw();

				if (m_lImgRight != null)
					m_lImgRight.Draw();

				if (iVal > m_iMaxSteering) 
					m_iMaxSteering			= iVal;

				if (bNextFlag)
				{
					// Midpoint of the limits, e.g. min -100 and max 140 give RoundToInt(40 * 0.5)
					// = 20.
					m_iMidSteering			= Mathf.RoundToInt((m_iMaxSteering + m_iMinSteering)*0.5f);

					Debug.Log("m_iMaxSteering " + m_iMaxSteering );
					Debug.Log( " ------- STEER_MID_LIMIT ----------" ) ;
				
					// Skip the Steer mid step
					m_eProcedure			= EProcedure.COMPLETE;
					m_lText.Text			= Language.GetString(m_ariMsg[(int)m_eProcedure]);

					Debug.Log( " ------- COMPLETE ------- " ) ;
				
					// The live input gets the range before the file write, so it applies for this
					// session even if saving fails, since Save only logs its errors.
					Main.g_bikeInput.SetStemCalibrateValue(m_iMinSteering, m_iMaxSteering, m_iMidSteering);
					Main.g_bikeInput.SetLBreakCalibrateValue(m_iMinLeftBreak, m_iMaxLeftBreak);
				
					// save calibration data to file
					if (null == m_pkPersist)
					{
						// Made once per screen instance, so button IDs are captured on the first
						// save and reused on any later one.
						m_pkPersist							= new BikeCalibratePersist();
						
						m_pkPersist.m_iBtnLUpID				= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.L_UP);
						m_pkPersist.m_iBtnLLeftID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.L_LEFT);
						m_pkPersist.m_iBtnLRightID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.L_RIGHT);
						m_pkPersist.m_iBtnLDownID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.L_DOWN);
						
						m_pkPersist.m_iBtnRUpID				= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.R_UP);
						m_pkPersist.m_iBtnRLeftID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.R_LEFT);
						m_pkPersist.m_iBtnRRightID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.R_RIGHT);
						m_pkPersist.m_iBtnRDownID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.R_DOWN);						
					}
					
					m_pkPersist.m_iMinSteering				= m_iMinSteering;
					m_pkPersist.m_iMaxSteering				= m_iMaxSteering;
					m_pkPersist.m_iMidSteering				= m_iMidSteering;
					// The file gets a fixed 0 to 100 left brake range, not m_iMinLeftBreak and
					// m_iMaxLeftBreak.
					m_pkPersist.m_iMinLeftBreak				= 0;
					m_pkPersist.m_iMaxLeftBreak				= 100;
				
					m_pkPersist.Save(Main.g_pkMyBikeSystem.GetBikeID());
				}
				break;
			case EProcedure.STEER_MID_LIMIT:
				iVal						= Main.g_bikeInput.GetStemLeanRaw();

				if (m_lImgMid != null)
					m_lImgMid.Draw();

				// Overwritten on every OnGUI call, so the mid value is the reading current when
				// the press is seen.
				m_iMidSteering				= iVal;
				if (bNextFlag)
				{
					Debug.Log("m_iMidSteering " + m_iMidSteering );
					m_eProcedure		= EProcedure.COMPLETE;
					m_lText.Text		= Language.GetString(m_ariMsg[(int)m_eProcedure]);

					Debug.Log( " ------- COMPLETE ------- " ) ;

					Main.g_bikeInput.SetStemCalibrateValue(m_iMinSteering, m_iMaxSteering, m_iMidSteering);
					Main.g_bikeInput.SetLBreakCalibrateValue(m_iMinLeftBreak, m_iMaxLeftBreak);

					// save calibration data to file
					if (null == m_pkPersist)
					{
						m_pkPersist							= new BikeCalibratePersist();

						m_pkPersist.m_iBtnLUpID				= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.L_UP);
						m_pkPersist.m_iBtnLLeftID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.L_LEFT);
						m_pkPersist.m_iBtnLRightID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.L_RIGHT);
						m_pkPersist.m_iBtnLDownID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.L_DOWN);
						
						m_pkPersist.m_iBtnRUpID				= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.R_UP);
						m_pkPersist.m_iBtnRLeftID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.R_LEFT);
						m_pkPersist.m_iBtnRRightID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.R_RIGHT);
						m_pkPersist.m_iBtnRDownID			= Main.g_bikeInput.getEBikeButtonValue(eBikeButton.R_DOWN);						
					}

					m_pkPersist.m_iMinSteering				= m_iMinSteering;
					m_pkPersist.m_iMaxSteering				= m_iMaxSteering;
					m_pkPersist.m_iMidSteering				= m_iMidSteering;
					m_pkPersist.m_iMinLeftBreak				= 0;
					m_pkPersist.m_iMaxLeftBreak				= 100;

					m_pkPersist.Save(Main.g_pkMyBikeSystem.GetBikeID());
					
				}
				break;
			case EProcedure.COMPLETE:
				if (m_btnComfirm != null)
					m_btnComfirm.Draw();

				if (bNextFlag)
					Finish(null);

				SetGUIFocus();

				break;
			}
		}
		
		GUI.EndGroup();
	}

	private void Finish(EventArgs e)
	{
		// Destroys only this component, not its GameObject, then opens LOGIN.
		Destroy(gameObject.GetComponent("BikeCalibrate"));
		GUIManager.EnableGUI(eGUIName.LOGIN, null, null, false, true);
	}

	public override void EndUI()
	{
		// Disabling stops Update and OnGUI for this component.
		enabled							= false;
	}

	public override void DestroyUI()
	{
		Destroy(m_loader);
		m_loader						= null;
	}
}
