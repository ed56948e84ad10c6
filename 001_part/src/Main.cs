/*
 * Boots the game and keeps a single, persistent hub that the rest of the code reaches through
 * static properties. Start runs once: it records the instance, waits for the bike sensor to report
 * ready, loads the "main" scene, then creates and initialises each manager as a component on its
 * own GameObject. Loading progress is stored in m_iLoadRate, which LoadingRate reads. Scene
 * changes go through LoadGame and unloadGame. Server time is mapped to local game time through two
 * offsets that setTime records. Other components become message receivers by being parented under
 * this object, so BroadcastMessage can reach them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static NetProtocol;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Set by ConnectDorlaTro and read through the static g_ properties below, which dereference
    /// m_instance and so only work after Start has assigned it.
    /// </summary>
    private BikeSensorSystem2 m_pkMyBikeSystem;  // 骑行系统
    private MusicPlayer m_pkMusicPlayer; // 音乐管理
    private BikeInput m_bikeInput;  //骑行输入
    private SoundManager m_soundManager; //声音管理
    private GUIManager m_guiManager; //UI管理
    private SkillManager m_skillManager;
    public ZombieGameController m_gameController; //游戏逻辑
    private PlayerDatabase m_playerDatabase;  //玩家数据
    private DateTime m_fTimeSincePause;
    public const int GAME_SERVICE_NO = 15856;
    public const float g_fPercentNoHP = 0.5f;

    /// <summary>
    /// These managers are held in static fields rather than on the instance, so their g_ getters
    /// return null, not throw, before Start creates them.
    /// </summary>
    private static ShopManager m_shopManager = null;
    private static CarManager m_carManager = null;
    private static OutfitManager m_outfitManager = null;
    private static ItemManager m_itemManager = null;
    private static SurpriseBagManager m_surpriseBagManager = null;
    public static SpeechManager m_pkSpeechManager = null;
    public static AchieveManager m_pkAchieveManager = null; // 成就;
    public static bool g_bIsLoadingGame = false;

    #region 游戏基础数值

    /**基础移速*/
    public const int g_iStandardSpeed = 17;
    /**基础加速度*/
    public const int g_iStandardAcceleration = 1;
    /**基础HP*/
    public const int g_iStandardHP = 100;
    /**基础转向度*/
    public const int g_iStandardTilt = 30;
    /**基础最大限速*/
    public const int g_iStandardSpeedMaxLimit = 100;
    /**基础最大加速度*/
    public const int g_iStandardAccelerationMaxLimit = 10;
    /**基础最大HP*/
    public const int g_iStandardHPMaxLimit = 500;
    /**基础最大转向度*/
    public const int g_iStandardTiltMaxLimit = 20;

    //玩家后退时的速度
    public const int g_iStandardBackwardSpeed = 16;
    //玩家撞墙时的速度
    public const int g_iStandardHitWallSpeed = 16;
    //易难度道具撞墙时的速度
    public const int g_iEasyHitWallSpeed = 20;
    #endregion

    /**最大好友数量*/
    public const int g_ciMaxFriendCount = 20;
    /**在这个范围内才能查看别人信息*/
    public const float g_fAroundDistance = 50.0f;
    public const byte g_btFatFaceModel = 4;

    public const float g_fRoadWidth = 7.0f;
    public const int g_iRoadZombieCount = 7;
    public const float g_fMinShootDistance = 9.0f;

    /// <summary>
    /// Unity layer indices used to tell ground, mobs, players, bullets and the rest apart in
    /// physics and cameras.
    /// </summary>
    public const int g_iGroundLayer = 8;
    public const int g_iMobLayer = 9;
    public const int g_iRouteLayer = 10;
    public const int g_iInvisibleMobLayer = 11;
    public const int g_iPlayerLayer = 12;
    public const int g_iBarrierLayer = 13;
    public const int g_iEatLayer = 14;
    public const int g_iGateLayer = 15;
    public const int g_iCarLayer = 16;
    public const int g_iBulletLayer = 17;
    public const int g_iCamLayer1 = 18;
    public const int g_iCamLayer2 = 19;
    public const int g_iAllVisibleLayer = 227073;

    private static eLanguageType m_eLanguageType = eLanguageType.CHINESE;

    private static string m_szMsg = string.Empty;
    //游戏身份
    private static Main m_instance = null;
    /// <summary>
    /// Main's own transform. registerMsgReceiver parents receivers under it so that
    /// sendMsgToReceivers can reach them.
    /// </summary>
    private static Transform m_trans = null;
    public static ShopManager g_shopManager { get { return m_shopManager; } }
    public static CarManager g_carManager { get { return m_carManager; } }
    public static OutfitManager g_outfitManager { get { return m_outfitManager; } }
    public static ItemManager g_itemManager { get { return m_itemManager; } }
    public static SurpriseBagManager g_surpriseBagManager { get { return m_surpriseBagManager; } }

    public static BikeSensorSystem2 g_pkMyBikeSystem { get { return m_instance.m_pkMyBikeSystem; } }
    public static MusicPlayer g_pkMusicPlayer { get { return m_instance.m_pkMusicPlayer; } }
    public static BikeInput g_bikeInput { get { return m_instance.m_bikeInput; } }
    public static SoundManager g_soundManager { get { return m_instance.m_soundManager; } }
    public  static GUIManager g_guiManager { get { return m_instance.m_guiManager; } }
    public static SkillManager g_skillManager { get { return m_instance.m_skillManager; } }
    public static ZombieGameController g_gameController { get { return m_instance.m_gameController; } set { m_instance.m_gameController = value; } }
    public static eLanguageType g_eLanguageType { get { return m_eLanguageType; } }
    public static PlayerDatabase g_playerDatabase { get { return m_instance.m_playerDatabase; } }
    public static Main getInstance { get { return m_instance; } }
    /// <summary>
    /// setTime fills these two offsets together; getGameTime needs both.
    /// </summary>
    public static uint m_uiServerTimeOffset = 0;//服务器时间与本机时间偏移
    public static uint m_uiGameTimeOffset = 0;//游戏时间偏移
    private static MsgBase m_msg = null;

    private static eApplicationState g_eApplicationState = eApplicationState.START;

    const int m_ciStringIDLeaveTooLong = 802;

    public static int g_iRoomOtherPlayerCount = 5;  // 房间里除自己以外的机器人数量
    
    public static int[] g_iRoomPlayerCounts = new int[] { 6, 3, 1, 3 };

    private static int m_iMapID = -1;  // 地图ID,-1为无效

    public static eRoomType g_eLastRoomType = eRoomType.NONE;

    //队伍颜色
    public static Color[] g_cTeams = new Color[]
    {
        new Color(255/255.0f, 200/255.0f, 10/255.0f,1),
	    new Color(0/255.0f, 190/255.0f, 232/255.0f,1),
	    new Color(62/255.0f, 232/255.0f, 130/255.0f,1),
        new Color(255/255.0f, 136/255.0f, 232/255.0f,1),
	    new Color(119/255.0f, 0/255.0f, 236/255.0f,1),
	    new Color(225/255.0f, 126/255.0f, 95/255.0f,1),
    };

    public static eWeaponType[] m_areWeapons = new eWeaponType[]
    {
        eWeaponType.MACHINE_GUN,
        eWeaponType.SHOT_GUN,
        eWeaponType.SHIELD,
        eWeaponType.ROCKET_GRENADE,
    };

	public const int g_ciAchieveLV = 4;
    /// <summary>
    /// Start raises this to 0, 30 and then 50 as initialisation steps finish.
    /// </summary>
    static int m_iLoadRate = 0;
	/// <summary>
	/// The divisor in GetFOV: the field of view widens across this many speed units above
	/// g_fFOVStartSpeed.
	/// </summary>
	private float m_fFOVSpeedInterval = 20.0f;
    public const int g_ciServiceID = 15826;
    public const int g_ciGameID = 1;

    #region 类函数
    public static void setApplicationState(eApplicationState state)
    {
        g_eApplicationState = state;
    }

    /// <summary>
    /// Switches magnet resistance off while the app is paused and back on when it resumes, when a
    /// bike system exists.
    /// </summary>
    IEnumerator OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Debug.Log("[app] paused = true");
            if (null != g_pkMyBikeSystem)
            {
                g_pkMyBikeSystem.SWControlMagnetResist(false);
            }
        }
        else
        {
            Debug.Log("[app] paused = false");
            if (null != g_pkMyBikeSystem)
            {
                g_pkMyBikeSystem.SWControlMagnetResist(true);
            }
        }
        yield break;
    }

    /// <summary>
    /// Marks the application as activated and does not read the login data.
    /// </summary>
    public static void inSlave(L2C_Login data)
    {
        g_eApplicationState = eApplicationState.ACTIVATED;
    }

    public static void clearAvatarCharList()
    {
    }

    //主角数据处理
    public static void showGUIChooseAvatar()
    {
    }

    //显示信息
    public static string Log
    {
        get
        {
            return m_szMsg;
        }
        set
        {
            // Each stored message gets the current Time.time appended; for example, "ok" set at
            // 3.5 s reads back as "ok 3.5".
            m_szMsg = value + " " + Time.time;
        }
    }

    public static void setGameLoader()
    {
    }

    /**切换场景到大厅，并删除数据*/
    public static void unloadGame()
    {
        // Both checks are needed, because g_gameController dereferences m_instance.
        if (null != m_instance && null != g_gameController)
        {
            // Main survives scene loads, so a controller still parented under it would survive as
            // well. Detaching it lets the load of "main" destroy it.
            g_gameController.transform.parent = null;
            g_soundManager.Stop();
            Application.LoadLevel("main");
        }
    }

    /**切换场景到游戏*/
    public static void LoadGame()
    {
        // MapID starts at -1, so nothing loads until a positive ID is set. With MapID 3 the scene
        // loaded is "gameMap_3".
        if (Main.MapID > 0)
        {
            Main.g_bIsLoadingGame = true;
            Debug.LogError("gameMap_" + Main.MapID);
            Application.LoadLevel("gameMap_" + Main.MapID);
        }
    }

    IEnumerator ConnectDorlaTro()
    {
        Debug.Log("start connecting molo sport");
        // The sensor component lives on Main's GameObject. OnDestroy turns its resistance off and
        // then stops and destroys it.
        m_pkMyBikeSystem = gameObject.AddComponent<BikeSensorSystem2>();
        m_pkMyBikeSystem.InitDevice("YOUR_DEVELOPER_ID");
        int iStatus = 0;
        bool bSystemReady = false;
        // The status is polled once per frame until it reaches 2. For status 3 the device is
        // initialised again and polling goes on, as it does for any other value.
        while (!bSystemReady)
        {
            iStatus = m_pkMyBikeSystem.GetStatus();
            switch (iStatus)
            {
                case 0:
                    yield return null;
                    break;
                case 1:
                    yield return null;
                    break;
                case 2:
                    bSystemReady = true;
                    m_pkMyBikeSystem.SWControlMagnetResist(true); // 默认开启阻尼
                    break;
                case 3:
                    Debug.LogError("DorlaTro Auth Failed, maybe due to network issue, restart bike system");
                    m_pkMyBikeSystem.InitDevice("YOUR_DEVELOPER_ID");
                    Debug.LogError("MyBikeSystem2 InitDevice Called.");
                    yield return null;
                    break;
                default:
                    yield return null;
                    break;
            }
        }
    }

    // Use this for initialization
    IEnumerator Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Set before anything yields, so the static getters used later in this method and by
        // ConnectDorlaTro's callers already resolve.
        m_instance = this;
        m_trans = transform;
        // Nothing further runs until the sensor status reaches 2.
        yield return StartCoroutine(ConnectDorlaTro());
		Application.LoadLevel("main");
        // Keeps this object and every manager added to it alive across the later scene loads.
        DontDestroyOnLoad(gameObject);
        
        m_iLoadRate = 0;

        Debug.Log(g_eLanguageType);
        //语言
        m_language = gameObject.AddComponent<Language>();
        // Each managed Init is awaited in turn, so a later manager can rely on the ones created
        // before it.
        yield return StartCoroutine(m_language.Init(Main.m_eLanguageType));

        //UI管理
        m_guiManager = gameObject.AddComponent<GUIManager>();
        yield return StartCoroutine(m_guiManager.Init());

        m_iLoadRate = 30;
        
        m_skillManager = gameObject.AddComponent<SkillManager>();
        yield return StartCoroutine(m_skillManager.Init());
        
        m_iLoadRate = 50;

        //玩家数据管理
        m_playerDatabase = gameObject.AddComponent<PlayerDatabase>();

        //音乐管理
        m_pkMusicPlayer = gameObject.AddComponent<MusicPlayer>();
        yield return StartCoroutine(m_pkMusicPlayer.Init("http://music-host.example:15890/tracks"));
		// Main music starts only when the player's Init reports success. Otherwise startup goes on
		// without music.
		if (m_pkMusicPlayer.IsInitSucceed() ) {
		    m_pkMusicPlayer.Play (eMusicName.MUSIC_MAIN, 1.0f);
		    Debug.LogWarning("music start");
		}

        Debug.Log("init input");
        //骑行输入
        m_bikeInput = gameObject.AddComponent<BikeInput>();
        // The component is enabled here, but it is told about a connection only at the end of
        // Start.
        m_bikeInput.enabled = true;

        m_carManager = gameObject.AddComponent<CarManager>();
        yield return StartCoroutine(m_carManager.Init());
        m_shopManager = gameObject.AddComponent<ShopManager>();
        m_outfitManager = gameObject.AddComponent<OutfitManager>();
        m_itemManager = gameObject.AddComponent<ItemManager>();
        m_surpriseBagManager = gameObject.AddComponent<SurpriseBagManager>();
        m_pkAchieveManager = gameObject.AddComponent<AchieveManager>();
        m_pkSpeechManager = gameObject.AddComponent<SpeechManager>();
        yield return StartCoroutine(gameObject.AddComponent<AvatarManager>().init());
      
        m_soundManager = gameObject.AddComponent<SoundManager>();

        Debug.Log("init complete");

        // Resistance is switched on again and BikeInput is notified only when the sensor is still
        // connected after the whole setup.
        if( g_pkMyBikeSystem.IsInConnectedState() ) {
            g_pkMyBikeSystem.SWControlMagnetResist(true); // 默认开启阻尼
            m_bikeInput.OnConnectSucc();
        }

        // The temporary camera is removed only once every manager has been created.
        Destroy(tmpCamera);
    }

    public GameObject tmpCamera;

    /// <summary>
    /// Polls the Java class's static GetEvent once per frame until it returns 1. This also creates
    /// the Java class that HideMainMenu and ShowMainMenu check for.
    /// </summary>
    IEnumerator WaitDorlaTrosSystemReady() {
        Debug.Log("start wait molo...");
        m_dorlaTrosJavaClass = new AndroidJavaClass( "dorlatros.api.DorlaTrosAPI" );
        bool bSystemReady = false;
        while( !bSystemReady ) {
            int iEventNo = m_dorlaTrosJavaClass.CallStatic<int>("GetEvent");
            switch(iEventNo) {
            case 1:          
                bSystemReady = true;
                break;
            default:
                yield return null;
                break;
            }
        }
        Debug.Log("@!!! MoLo Sports System Ready...");
    }

    public static void HideMainMenu()
    {
        Debug.Log("HideMainMenu");
        // The flag makes hiding and showing happen once each. Both are skipped until
        // WaitDorlaTrosSystemReady has created the Java class.
        if( m_instance.m_dorlaTrosJavaClass==null || !m_instance.m_bShowMenu ) {
            return;
        }
        m_instance.m_dorlaTrosJavaClass.CallStatic("HideMainMenu");
        m_instance.m_bShowMenu = false;
    }

    public static void ShowMainMenu()
    {
        Debug.Log("ShowMainMenu");
        // Mirrors HideMainMenu: it returns early when the menu is already shown or the Java class
        // does not exist yet.
        if( m_instance.m_dorlaTrosJavaClass==null || m_instance.m_bShowMenu ) {
            return;
        }
         m_instance.m_dorlaTrosJavaClass.CallStatic("DisplayMainMenu");
         m_instance.m_bShowMenu = true;
    }

    private bool m_bShowMenu = false;
    private Language m_language;
    private AndroidJavaClass m_dorlaTrosJavaClass;
    public  ThirdPersonController m_thirdPersonController;

    void OnDestroy()
    {
        Destroy(m_guiManager);

        Destroy(AvatarManager.getInstance);
        if (null != m_pkMyBikeSystem)
        {
            Debug.LogError(" m_pkMyBikeSystem null Destroy !!!");
            // Resistance is switched off before the sensor is stopped and its component destroyed.
            m_pkMyBikeSystem.SWControlMagnetResist(false);
            m_pkMyBikeSystem.StopAll();
            Destroy(m_pkMyBikeSystem);
        }
        m_language = null;
    }
#endregion

    #region 外部函数

    #region 登陆
    // 重新登陆回调
    private void onConfirmReLogin()
    {
        // Quitting and unloading happen only from IN_GAME or LOADING, after the state is reset to
        // ACTIVATED. The login screen is shown in every case.
        if (g_eApplicationState == eApplicationState.IN_GAME ||
            g_eApplicationState == eApplicationState.LOADING)
        {
            g_eApplicationState = eApplicationState.ACTIVATED;
            sendQuit();

            unloadGame();
        }

        // 显示登陆界面
        GUIManager.EnableGUI(eGUIName.LOGIN, null, null, false, true);
    }

    public static void sendQuit()
    {
        // Fills the shared quit request object with state 0 and passes it to its Log method.
        kReq_Quit.btState = 0;
        kReq_Quit.Log();
    }

    #endregion  // 登陆

    #region 好友
    /**选择是否接受这个好友*/
    public static void onConfirmFriend(bool bIsConfirm)
    {
        // The reply reuses the friend ID from the last received invite, with answer 1 to accept
        // and 0 to refuse.
        kC2G_ResInvite.iFID = kG2C_AskInvite.iFID;
        if (bIsConfirm)
        {
            kC2G_ResInvite.sAns = 1;
        }
        else
        {
            kC2G_ResInvite.sAns = 0;
        }
        kC2G_ResInvite.Log();
    }
    #endregion

    #region 房间
    // 处理房间邀请
    protected static void processRoomInvite()
    {
        
    }

    // 拒绝房间里的所有邀请。
    protected void refuseAllRoomInvite()
    {

    }

    // 是否加入邀请者的房间。
    public static void onConfirmJoinRoom(bool bIsConfirm)
    {

    }

    #endregion  // 房间
    #endregion  // 外部函数

    #region 游戏时间
    /**获取游戏时间（换算服务器时间）*/
    public static int getGameTime(uint iServerTime)
    {
        Debug.Log(iServerTime + " " + Main.m_uiServerTimeOffset + " " + Main.m_uiGameTimeOffset);
        // The arithmetic is unsigned. For example, after setTime(1000) at Time.time 12.7 the
        // offsets are 1000 and 12, so a server time of 1030 gives 1030 − 1000 + 12 = 42.
        return (int)(iServerTime - Main.m_uiServerTimeOffset + Main.m_uiGameTimeOffset);
    }

    public static void setTime(uint iServerTime)
    {
        // Takes the server time and the local game time, truncated to whole seconds, at the same
        // moment as a pair of reference points.
        m_uiServerTimeOffset = iServerTime;
        m_uiGameTimeOffset = (uint)Time.time;
        Debug.Log("set time " + iServerTime + " " + m_uiServerTimeOffset + " gameTime " + m_uiGameTimeOffset + " " + Time.time);
    }
    #endregion

    #region 消息
    /**注册消息接收者*/
    public static void registerMsgReceiver(Component co)
    {
        if (null != co)
        {
            Transform trans = co.transform;
            if (null != trans)
            {
                // Parenting under Main's transform is what makes the component a target of
                // sendMsgToReceivers, and it also keeps the component alive across scene loads.
                trans.parent = m_trans;
            }
        }
    }

    /**群发消息到所有消息接收者*/
    void sendMsgToReceivers(MsgBase msg)
    {
        if (null != msg)
        {
            // BroadcastMessage reaches this GameObject and all of its children.
            // DontRequireReceiver stops objects without OnReceiveMsg from raising errors.
            this.BroadcastMessage("OnReceiveMsg", msg, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion

    public static bool requestEnterRoom(eRoomType eType)
    {
        kC2G_EnterRoom.btRoomType = (byte)eType;
        kC2G_EnterRoom.Log();
        // Returns true for every room type once the request has been logged.
        return true;
    }

    public static void startYieldClearRequestRoom(int iTime)
    {

    }

    public static IEnumerator yieldClearRequestRoom(int iTime)
    {
        Debug.LogWarning("[Main] yieldClearRequestRoom " + iTime + "s...");

        // The room type is captured before the wait so it can be compared afterwards. If another
        // request changes g_eLastRoomType during the wait, that newer value is left alone instead
        // of being cleared.
        eRoomType eType = g_eLastRoomType;

        yield return new WaitForSeconds(iTime);

        if (eType == g_eLastRoomType)
        {
            g_eLastRoomType = eRoomType.NONE;
        }
        else
        {
            Debug.LogWarning("[Main] yieldClearRequestRoom break! " + g_eLastRoomType);
        }
        yield return true;
    }

    public int LoadingRate()
    {
        return m_iLoadRate;
    }

    public static int MapID
    {
        get { return Main.m_iMapID; }
        set { Main.m_iMapID = value;
            Debug.Log(Main.m_iMapID);
        }
    }
	
	public static float GetFOV(float fSpeed){
		// Speed is mapped to 60–75 degrees. For example, 50 or less gives 60, 60 gives 0.5 × 15 +
		// 60 = 67.5, and 70 or more gives 75.
		return Mathf.Clamp01((fSpeed - g_fFOVStartSpeed)/m_instance.m_fFOVSpeedInterval)*15 + 60;
	}

	const float g_fFOVStartSpeed = 50.0f;
	const float g_fFOVEndSpeed = 70.0f;
	public const float g_fFullSpeed = 100;//满速
    public static void GetSpeedlineInfo(float fPercent, ref bool bIsDraw, ref Color color)
    {
        // The speed lines are hidden below half of full. From there, alpha rises linearly: 0.75
        // gives (0.75 − 0.5) × 2 = 0.5, and 1.0 gives full opacity.
        if (fPercent < g_fPercentNoHP)
        {
            bIsDraw = false;
        }
        else
        {
            bIsDraw = true;
            color.a = (fPercent - g_fPercentNoHP) * 2;
        }
    }

    /**重新开始游戏所调用（如重新出场，第二天领养等）*/
    public static void ResetData()
    {
        // Runs through the g_ getters, so it needs Start to have created the player database, car
        // manager and skill manager.
        g_playerDatabase.ResetData();
        g_carManager.ResetData();
        g_skillManager.ResetData();
        GUIManager.ResetData();
    }
}
