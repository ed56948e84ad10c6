/*
 * Asks a web service for the current version of this bundle ID. If the reply parses to a number
 * other than GameBundleVersion.version, it shows a centred window that sends the player to the
 * lobby and quits. On a failed request, a non-numeric reply or a matching version, it adds a
 * BikeServiceChecker to the same object and destroys itself, so its OnGUI stops drawing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class VersionChecker : MonoBehaviour 
{ 
	public static string VERSION_CHECK_URL = "http://game-server.example:15890/letsgobikingv2/check_version.aspx?gameid=";
	
	public IEnumerator Start()
	{
		string szURL = VERSION_CHECK_URL + GameBundleVersion.BundleID;
		
		Debug.Log("CheckVersion URL:" + szURL);
		// The appended timestamp makes the request URL differ from one second to the next.
		szURL += "&" + System.DateTime.Now.ToString("s");
		WWW www = new WWW(szURL);
		
		yield return www;
		
		m_bNeedUpdate = false;
		
		// A network error counts as no update needed, so the game goes on to the next check.
		if (Util.WWWError(www) == true)
		{
			Debug.Log("WWW Error");
		}
		else
		{	
			string szVer = www.text;
			int iNewVer = -1;
			
			Debug.Log("New Version:" + szVer);
			Debug.Log("Current Version:" + GameBundleVersion.version.ToString());
			
			if( int.TryParse(szVer, out iNewVer))
			{
				// A reply of -1 is treated the same as a matching version.
				if (iNewVer != GameBundleVersion.version && -1 != iNewVer)
				{
					Debug.Log("Need update");
					m_bNeedUpdate = true;
				}
			}
		}
		
		if( false == m_bNeedUpdate)
		{
			gameObject.AddComponent<BikeServiceChecker>();
			GameObject.Destroy(this);
		}
	}
	
	public void OnDestroy()
	{
	}

	private GUIStyle m_kBoxStyle;
	private bool m_bNeedUpdate = false;
	
	private int m_iDefaultWidth = 1200;
	private int m_iDefaultHeight = 800;
	public void OnGUI() 
	{
		Vector3 rescaledRatio;
		// Layout uses a fixed 1200x800 space scaled to the screen; on 1920x1080 the ratios are 1.6
		// and 1.35.
		rescaledRatio.x = ((float)UnityEngine.Screen.width / m_iDefaultWidth);
		rescaledRatio.y = ((float)UnityEngine.Screen.height / m_iDefaultHeight);
		rescaledRatio.z = 1;
		
		Debug.Log(rescaledRatio.x);
		Matrix4x4 backup = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, rescaledRatio);
		
		if( null == m_kBoxStyle)
		{
			InitGUIStyle();
		}
		
		if( true == m_bNeedUpdate)
		{
			int iWidth = 550;
			int iHeight = 250;
			// Centres the 550x250 window: x = (1200-550)/2 = 325 and y = (800-250)/2 = 275.
			int iX = (m_iDefaultWidth - iWidth) / 2;
			int iY = (m_iDefaultHeight - iHeight) / 2;
			GUILayout.Window( 0,new Rect(iX, iY, iWidth, iHeight), DrawForm, "訊息視窗", m_kBoxStyle);
		}
		
		// Restoring the matrix keeps the scaling out of other OnGUI drawing.
		GUI.matrix = backup;
	}
	
	private void DrawForm(int iNo)
	{
		GUILayout.BeginVertical();
		
		int iButtonWidth = 120;
		int iButtonHeight= 60;
		int iWidth = 550;
		int iHeight = 250;

		// Inside the window the message top is (250-60)/2-20 = 75, and the button sits at x
		// (550-120)/2 = 215, y 250-60-12 = 178.
		int iMsgY = ((iHeight - (iButtonHeight)) / 2) - 20;
		// GetStyle returns the skin's own style object, so these settings also apply to later
		// drawing that uses this skin's Label style.
		GUIStyle labelstyle = GUI.skin.GetStyle("Label");
		labelstyle.alignment = TextAnchor.MiddleCenter;
		labelstyle.fontSize = 22;
		GUI.Label(new Rect(0,iMsgY,iWidth,60), "應用程式需要更新，將導引至大廳下載", labelstyle);
		
		int iButtonX = (iWidth - iButtonWidth) / 2;
		int iButtonY = iHeight - iButtonHeight - 12;
		GUIStyle buttonstyle = GUI.skin.GetStyle("Button");
		buttonstyle.alignment = TextAnchor.MiddleCenter;
		buttonstyle.fontSize = 22;
		if( GUI.Button(new Rect(iButtonX,iButtonY,iButtonWidth,iButtonHeight), "確認",buttonstyle) == true)
		{
			dorlaTroLoginAPI.StartLobby();
			Application.Quit();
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
		Color[] pix = new Color[4];
		pix[0] = Color.blue;
		pix[1] = Color.blue;
		pix[2] = Color.blue;
		pix[3] = Color.blue;
		
		Texture2D backgroundTexture = new Texture2D(2, 2);
		backgroundTexture.SetPixels(pix);
		backgroundTexture.Apply();
		return backgroundTexture;
	}
}
