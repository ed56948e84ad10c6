/*
 * Runs the title screen: background, logo and a start button whose click goes to the menu when
 * saved player data exists and to character creation otherwise. It also holds a network login
 * handler, OnReceiveMsg. Each server reply there stores the message in a NetProtocol static and
 * sends the next request, so the replies chain toward the C2S_Login request or switch screens.
 * m_bIsConnecting and m_bIsShowLoading track a login attempt, and Reset clears both and restores
 * the start button's original text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUILogin : GUIBase
{
    /// <summary>
    /// The number of seconds added to Time.time whenever m_fNextReconnectTime is set.
    /// </summary>
    private const float m_fReconnectInterval = 15f;
    
	/// <summary>
	/// The start button's layout text, saved in Init so that Reset can restore it.
	/// </summary>
	private string m_szOriText;

	private TextureLoader m_loader;

	private GUIUtilButton m_btnStart;
    
    private GUIUtilLabel m_lBG;
    private GUIUtilLabel m_lLogo;
    
    private bool m_bIsConnecting;
    private bool m_bIsShowLoading;
    
    private float m_fNextReconnectTime;
    
    //////////
    // functions
    //////////
    
    public GUILogin()
    {
    }

	public override IEnumerator Init(GUIBase.CInitData data)
    {
        Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.LOGIN);

        m_loader = gameObject.AddComponent<TextureLoader>();

        m_btnStart = new GUIUtilButton(dData["start"], m_loader, true);
        m_lBG = new GUIUtilLabel(dData["bg"], m_loader);
        m_lLogo = new GUIUtilLabel(dData["logo"], m_loader);

        RegisterUtil(m_btnStart, eEventType.CLICK, OnClick, eSoundID.CLICK);

        m_szOriText = m_btnStart.Text;

		InitUtil();

		while(m_loader.m_bIsLoading)
		{
			yield return false;
		}
    }

	public override void StartUI(GUIBase.CStartData data)
	{
	}
	
	private void Update()
	{
        CheckBikeInput();
	}
	
	public override void OnGUI()
	{
        GUI.BeginGroup(m_rWindow);
        GUI.depth = 3;
        m_lBG.Draw();
		m_lLogo.Draw();
        m_btnStart.Draw();
		SetGUIFocus();
        GUI.EndGroup();
	}
	
	/// <summary>
	/// Does anything only while a login attempt is in progress or loading is shown; the button text
	/// is restored only if the button exists.
	/// </summary>
	public void Reset()
	{
	    if(m_bIsConnecting || m_bIsShowLoading)
	    {
	        m_bIsConnecting = false;
            if(null != m_btnStart)
            {
                m_btnStart.Text = m_szOriText;
            }
            m_bIsShowLoading = false;
	    }
	}
	
	/// <summary>
	/// Chooses by whether the player database reports saved data; the data is loaded before the
	/// menu opens because the menu reads player fields during its Init.
	/// </summary>
	private void OnClick(EventArgs e)
	{
	    if(Main.g_playerDatabase.HasData())
	    {
	       Main.g_playerDatabase.LoadData();
           GUIManager.EnableGUI(eGUIName.MENU, null, null, false, true);
	    }
	    else
	    {
            GUIManager.EnableGUI(eGUIName.CREATE_CHAR, null, null, false, true);
	    }
	}
	
	/// <summary>
	/// A second call while a connection is in progress only logs and returns, so the menu is
	/// enabled once per attempt; the loading flag is set either way.
	/// </summary>
	private void Login()
	{
        if(!m_bIsShowLoading)
        {
            m_bIsShowLoading = true;
        }
        if(m_bIsConnecting)
        {
            Debug.Log("IsConnecting");
            return;   
        }
        
        m_bIsConnecting = true;
        m_fNextReconnectTime = Time.time + m_fReconnectInterval;
        
        GUIManager.EnableGUI(eGUIName.MENU, null, null, false, true);
	}
	
	/// <summary>
	/// Dispatches on the message type. Each `as` cast gives null when the message object is not of
	/// the expected class, and only the L2C_Login case checks for that.
	/// </summary>
	private void OnReceiveMsg(MsgBase msg)
    {
        if(null != msg)
        {
            msg.Log();
            switch((eNetProtocolType)(msg.m_sType))
            {
                case eNetProtocolType.Res_ErrCode:
                    Reset();
                    break;
                    
                case eNetProtocolType.L2C_SecKey:
                    NetProtocol.kL2C_SecKey = msg as NetProtocol.L2C_SecKey;
                    
                    NetProtocol.kC2L_ReqAcc.sGameId = Main.g_ciGameID;
                    NetProtocol.kC2L_ReqAcc.szMacID = string.Empty;
                    // The session string is the key number from L2C_SecKey followed by a fixed
                    // suffix; the L2C_Login case reuses it for C2S_Login.
                    NetProtocol.kC2L_ReqAcc.szSession = NetProtocol.kL2C_SecKey.usNum + "1234567890";
                    
                    NetBase.SendNCMessage(NetProtocol.kC2L_ReqAcc);
                    
                    break;
                    
                case eNetProtocolType.ResAccState:
                    NetProtocol.kResAccState = msg as NetProtocol.ResAccState;
                    
                    // The account state picks the next step: with no account an auth request is
                    // sent, after auth the login request is sent, and with no character the
                    // character creation screen opens. Other states do nothing here.
                    switch((eLoginState) NetProtocol.kResAccState.btState)
                    {
                        case eLoginState.eNoAcc:
                            NetProtocol.kC2L_ReqAuth.zAppID = string.Empty;
                            NetProtocol.kC2L_ReqAuth.zSimID = string.Empty;
                            
                            NetBase.SendNCMessage(NetProtocol.kC2L_ReqAuth);
                            break;

                        case eLoginState.eAuthOK:
                            NetProtocol.kC2L_Login.zBikeId = string.Empty;
                            NetBase.SendNCMessage(NetProtocol.kC2L_Login);
                            break;
                            
                        case eLoginState.eNoChar:
                            GUIManager.EnableGUI(eGUIName.CREATE_CHAR,
                                                    null, null, false, true);
                            break;
                    }
                    break;

                case eNetProtocolType.L2C_ResAcc:
                    NetProtocol.kL2C_ResAcc = msg as NetProtocol.L2C_ResAcc;
                    NetProtocol.kC2L_Login.zBikeId = string.Empty;
                    NetBase.SendNCMessage(NetProtocol.kC2L_Login);
                    break;
                    
                case eNetProtocolType.G2C_Login:
                    NetProtocol.kG2C_Login = msg as NetProtocol.G2C_Login;
                    NetProtocol.kG2C_Login.Log();
                    GUIManager.EnableGUI(eGUIName.MENU, null, null, false, true);
                    break;

                case eNetProtocolType.L2C_Login:
                    // The reconnect deadline moves forward each time this reply arrives.
                    m_fNextReconnectTime = Time.time + m_fReconnectInterval;
                    Debug.Log("----- got L2C_Login, release time: " + m_fNextReconnectTime);
                    Main.Log = "Receiving CLogin";
                    NetProtocol.kL2C_Login = msg as NetProtocol.L2C_Login;
                    if(null != NetProtocol.kL2C_Login)
                    {
                        // The client leaves one fixed service and joins Main.g_ciServiceID before
                        // sending the login request on it.
                        NetBase.LeaveService(15815);
                        NetBase.AddService(Main.g_ciServiceID);
                        NetProtocol.kC2S_Login.zSession = NetProtocol.kC2L_ReqAcc.szSession;
                        NetProtocol.kC2S_Login.Log();
                        NetBase.SendNCMessage(NetProtocol.kC2S_Login);
                    }
                    else
                    {
                        Debug.Log("NULL NetProtocol.kL2C_Login!!!!!");
                    }
                    break;
            }
        }   //if(null != msg)
    }

	/// <summary>
	/// Waits one second, joins the service and sends C2S_Login, using NetBase's auth key as the
	/// session instead of the ReqAcc session.
	/// </summary>
	private IEnumerator DisconnectAndLink()
	{
		yield return new WaitForSeconds(1.0f);
		NetBase.AddService(Main.g_ciServiceID);
		NetProtocol.kC2S_Login.zSession = NetBase.GetAuthKey();
		NetBase.SendNCMessage(NetProtocol.kC2S_Login);
	}


	public override void EndUI()
	{
		enabled = false;
	}

	public override void DestroyUI()
	{
        Destroy(m_loader);
        m_loader = null;
        
        m_lBG.DestroyUtil();
		m_lLogo.DestroyUtil();
        m_btnStart.DestroyUtil();
	}
}
