/*
 * Decides how the game starts based on the bike service. Start calls
 * BikeSensorSystem2.CheckService, and when the service exists it enables the Main component on the
 * same object and removes this checker. Otherwise OnGUI shows a centred message window in a 1200
 * by 800 layout scaled to the real screen. Its two buttons either open a download page and quit,
 * or continue to Main without the service.
 */
using UnityEngine;

public class BikeServiceChecker : MonoBehaviour
{
	private GUIStyle m_kBoxStyle = null;
	private bool m_bHasService = false;
	public static string SOLROTIX_SPORT_LOBBY_PACKAGE = "dorlatros.game.lobbyv2plus";
	
	private int m_iDefaultWidth = 1200;
	private int m_iDefaultHeight = 800;
	
	void Start()
	{
		m_bHasService = BikeSensorSystem2.CheckService();
		if(m_bHasService == true)
		{
			SwitchToMainScript();
			Destroy(this);
		}
	}
	
	public void OnGUI()
	{
		Vector3 scale;
		// Each axis is scaled separately, so a 1920 by 1080 screen gives 1.6 by 1.35 and the
		// layout stretches to fill it.
		scale.x = (float)Screen.width / m_iDefaultWidth;
		scale.y = (float)Screen.height / m_iDefaultHeight;
		scale.z = 1f;
		Debug.Log(scale.x);
		Matrix4x4 svMat = GUI.matrix;			// save current matrix
    	// substitute matrix - only scale is altered from standard
    	GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		if(m_kBoxStyle == null)
		{
			InitGUIStyle();
		}
		
		if(m_bHasService == false)
		{
			int iWidth = 550;
			int iHeight = 250;
			// This centres the 550 by 250 window in layout units: left is (1200-550)/2 = 325 and
			// top is (800-250)/2 = 275.
			int iLeft = (m_iDefaultWidth - iWidth) / 2;
			int iTop = (m_iDefaultHeight - iHeight) / 2;
			
			GUILayout.Window(0, new Rect(iLeft, iTop, iWidth, iHeight), DrawForm, "訊息視窗", m_kBoxStyle);
		}
		
		GUI.matrix = svMat;		// restore matrix
	}
	
	private void DrawForm(int iNo)
	{
		GUILayout.BeginVertical();
		int iButtonWidth = 120;
		int iButtonHeight = 60;
		
		int iWindowWidth = 550;
		int iWindowHeight = 250;
		
		// Positions are relative to the window. The label top is (250-60)/2-30 = 65, the buttons
		// sit at 250-60-20 = 170, and the button left edges are 215 minus and plus 80, which gives
		// 135 and 295.
		int iTop = (iWindowHeight-iButtonHeight) / 2 - 30;
		
		// GetStyle returns the skin's own Label style, so the alignment and font size set here
		// stay on it for any other GUI code that uses this skin.
		GUIStyle kLabelStyle = GUI.skin.GetStyle("Label");
		kLabelStyle.alignment = TextAnchor.MiddleCenter;
		kLabelStyle.fontSize = 22;
		
		GUI.Label(new Rect(0,iTop,iWindowWidth,iButtonHeight), "需要安裝moLo Sport磁控版大廳App 才可用健身車進行遊戲", kLabelStyle);
		
		int iLeft = (iWindowWidth-iButtonWidth) / 2 - 80;
		iTop = iWindowHeight - iButtonHeight - 20;
		
		GUIStyle kButtonStyle = GUI.skin.GetStyle("Button");
		kButtonStyle.alignment = TextAnchor.MiddleCenter;
		kButtonStyle.fontSize = 22;

		if(GUI.Button(new Rect(iLeft, iTop, iButtonWidth, iButtonHeight), "安裝", kButtonStyle))
		{
			SwitchToOfficialWebsite();
		}
		iLeft = (iWindowWidth-iButtonWidth) / 2 + 80;
		if(GUI.Button(new Rect(iLeft, iTop, iButtonWidth, iButtonHeight), "忽略", kButtonStyle))
		{
			SwitchToMainScript();
		}
		
		GUILayout.EndVertical();
	}
	
	private void InitGUIStyle()
	{
		m_kBoxStyle = new GUIStyle(GUI.skin.window);
		m_kBoxStyle.fontSize = 22;
	}
	
	private Texture2D MakeBkgndTexture()
	{
		Color[] pixels = new Color[4];
		pixels[0] = Color.blue;
		pixels[1] = Color.blue;
		pixels[2] = Color.blue;
		pixels[3] = Color.blue;
		Texture2D pTex = new Texture2D(2, 2);
		pTex.SetPixels( pixels );
		pTex.Apply();
		return pTex;
	}
	
	private void SwitchToMainScript()
	{
		// Expects a Main component on the same object. Main is enabled and this checker is
		// removed, so its OnGUI stops drawing the window.
		Main pMain = ((Main)gameObject.GetComponent(typeof(Main)));
		pMain.enabled = true;
		Destroy(this);
	}
	
	private void SwitchToGooglePlay()
	{
		Application.OpenURL("market://details?id=" + SOLROTIX_SPORT_LOBBY_PACKAGE);
		Application.Quit();
	}
	
	private void SwitchToOfficialWebsite()
	{
		Application.OpenURL("http://vendor.example/Download");
		Application.Quit();
	}
}
