/*
 * Shows a full-screen background that fades in over 2 seconds once StartUI runs. It then stays
 * opaque for about 2 more seconds, fades out during the final second of a 3-second phase, and
 * hands over to the result screen. Update advances the small state machine only while the base
 * class accepts input. The CInitData given to Init is kept and passed on unchanged to the RESULT
 * GUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUILevelClear : GUIBase {

    /// <summary>
    /// The state starts at FADE_IN, the enum's first value. Update's switch acts only on FADE_IN
    /// and GRAY; in any other state it does nothing except check input.
    /// </summary>
    private enum eState
    {
        FADE_IN,
        GRAY,
        RUN_LIST,
        IDLE
    };

    private TextureLoader m_loader;
    
    private GUIUtilLabel m_lBg;

    private eState m_eState;
    private float m_fTime;
    
	/// <summary>
	/// Kept so that the RESULT screen receives the same init data this screen got.
	/// </summary>
	private GUIBase.CInitData m_passData;

    public GUILevelClear()
    {
    }
    
	public override IEnumerator Init(GUIBase.CInitData data)
    {
		m_passData = data;
        Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.LEVEL_CLEAR);

        m_loader = gameObject.AddComponent<TextureLoader>();

        m_lBg = new GUIUtilLabel(dData["bg"], m_loader);

		InitUtil();

		while(m_loader.m_bIsLoading)
		{
			yield return false;
		}
    }
    
    public override void StartUI(GUIBase.CStartData data)
    {
        // Marks the end of the 2-second fade-in.
        m_fTime = Time.time + 2f;
    }
    
    private void Update()
    {
		if(m_bIsAcceptInput)
		{
		    switch(m_eState)
		    {
		        case eState.FADE_IN:
                    if(Time.time <= m_fTime)
                    {
                        // Remaining time divided by 2 runs from 1 down to 0, so the alpha rises
                        // from 0 to 1. For example, with 1 second left, t is 0.5 and the alpha is
                        // 0.5.
                        float fTime = (m_fTime - Time.time) / 2f;
                        if(null != m_lBg)
                        {
                            m_lBg.ColorA = Mathf.Lerp(1.0f, 0f, fTime);
                        }
                    }
                    else
                    {
                        m_eState = eState.GRAY;
                        // The GRAY phase lasts 3 seconds from this point.
                        m_fTime = Time.time + 3f;
                    }
                    break;
		        case eState.GRAY:
                    if(Time.time <= m_fTime)
                    {
                        // Lerp clamps t to the range 0 to 1, so with 3 seconds remaining the alpha
                        // stays at 1 until 1 second is left, then falls to 0. For example, with
                        // 0.5 seconds left the alpha is 0.5.
                        float fTime = m_fTime - Time.time;
                        if(null != m_lBg)
                        {
                            m_lBg.ColorA = Mathf.Lerp(0.0f, 1f, fTime);
                        }
                    }
                    else
                    {
		                // IDLE matches no case in the switch, so the RESULT screen is enabled only
		                // once.
		                m_eState = eState.IDLE;
		                GUIManager.EnableGUI(eGUIName.RESULT,
		                                    m_passData, null, false, true);
                    }
                    break;
		    }
		    
		    CheckBikeInput();
		}
    }

	public override void OnGUI()
	{
        GUI.BeginGroup(m_rWindow);
        GUI.depth = 3;
        m_lBg.Draw();
		SetGUIFocus();
        GUI.EndGroup();
	}

    /// <summary>
    /// Loads the main scene and opens the menu.
    /// </summary>
    private void OnClick(EventArgs e)
    {
        Application.LoadLevel("main");
        GUIManager.EnableGUI(eGUIName.MENU, null, null, false, true);
    }

	public override void EndUI()
	{
		enabled = false;
	}
	
	public override void DestroyUI()
	{
        Destroy(m_loader);
        m_loader = null;
        
        m_lBg.DestroyUtil();
	}
}
