/*
 * Defines the client's network messages as classes nested inside NetProtocol, so outside code
 * names them as NetProtocol.G2C_Login and so on. Each class derives from MsgBase, holds public
 * payload fields, stamps m_sType in its constructor with a number that is distinct for every class
 * here, and usually overrides Log to write its fields to the Unity console. NetProtocol keeps one
 * shared static instance per message class, and InitProtocol hands those instances to
 * NetBase.RegisterClientMessage in one pass. logErrorCode picks out a received type-1 message and
 * logs it as a warning. A few reply classes offer Copy methods or copy constructors that duplicate
 * values field by field into a separate object.
 */
using UnityEngine;
using System;

/// <summary>
/// 协议-数据基元
/// </summary>
public class NetProtocol
{
	/// <summary>
	/// One shared instance per message class is created when NetProtocol's static fields
	/// initialize. kRes_ErrCode is the only one this class ever reassigns: after logErrorCode
	/// handles a type-1 message, it refers to the received object rather than the one created here.
	/// </summary>
	public static	Res_ErrCode		kRes_ErrCode		= new Res_ErrCode();
	public static	Res_Success		kRes_Success		= new Res_Success();
	public static	Req_Quit		kReq_Quit			= new Req_Quit();
	public static	ResAccState		kResAccState		= new ResAccState();
	public static	L2C_SecKey		kL2C_SecKey			= new L2C_SecKey();
	public static	C2L_ReqAcc		kC2L_ReqAcc			= new C2L_ReqAcc();
	public static	L2C_ResAcc		kL2C_ResAcc			= new L2C_ResAcc();
	public static	C2L_ReqAuth		kC2L_ReqAuth		= new C2L_ReqAuth();
	public static	C2L_Login		kC2L_Login			= new C2L_Login();
	public static	L2C_Login		kL2C_Login			= new L2C_Login();
	public static	C2S_Login		kC2S_Login			= new C2S_Login();
	public static	C2S_ReqEnter	kC2S_ReqEnter		= new C2S_ReqEnter();
	public static	C2S_CreateChar	kC2S_CreateChar		= new C2S_CreateChar();
	public static	C2G_Speech		kC2G_Speech			= new C2G_Speech();
	public static	C2G_Login		kC2G_Login			= new C2G_Login();
	public static	C2G_ReqEnterMap	kC2G_ReqEnterMap	= new C2G_ReqEnterMap();
	public static	C2G_MoveEx		kC2G_MoveEx			= new C2G_MoveEx();
	public static	C2G_ReqGetItem	kC2G_ReqGetItem		= new C2G_ReqGetItem();
	public static	C2G_ReqGetGold	kC2G_ReqGetGold		= new C2G_ReqGetGold();
	public static	C2G_ReqFinish	kC2G_ReqFinish		= new C2G_ReqFinish();
	public static	G2C_Login		kG2C_Login			= new G2C_Login();
	public static	G2C_State		kG2C_State			= new G2C_State();
	public static	G2C_MoveEx		kG2C_MoveEx			= new G2C_MoveEx();
	public static	G2C_PopupUI		kG2C_PopupUI		= new G2C_PopupUI();
	public static	G2C_Channel		kG2C_Channel		= new G2C_Channel();
	public static	G2C_EnterMap	kG2C_EnterMap		= new G2C_EnterMap();
	public static	G2C_QuitMap		kG2C_QuitMap		= new G2C_QuitMap();
	public static	G2C_ResGetItem	kG2C_ResGetItem		= new G2C_ResGetItem();
	public static	G2C_SetBike		kG2C_SetBike		= new G2C_SetBike();
	public static	C2G_MapPos		kC2G_MapPos			= new C2G_MapPos();
	public static	G2C_MapPoss		kG2C_MapPoss		= new G2C_MapPoss();
	public static	C2G_BuyGold		kC2G_BuyGold 		= new C2G_BuyGold();
	public static	G2C_ShowEffect	kG2C_ShowEffect		= new G2C_ShowEffect();
	public static	G2C_CharProp	kG2C_CharProp		= new G2C_CharProp();
	public static	G2C_ResFinish	kG2C_ResFinish		= new G2C_ResFinish();
	public static	G2C_MapOver		kG2C_MapOver		= new G2C_MapOver();
	public static	G2C_MapReward	kG2C_MapReward		= new G2C_MapReward();
	public static	G2C_PartyScore	kG2C_PartyScore		= new G2C_PartyScore();
	public static	C2G_EnterRoom	kC2G_EnterRoom		= new C2G_EnterRoom();
	public static	G2C_LobbyRoom	kG2C_LobbyRoom		= new G2C_LobbyRoom();
	public static	C2G_CreateRoom	kC2G_CreateRoom		= new C2G_CreateRoom();
	public static	G2C_RoomMem		kG2C_RoomMem		= new G2C_RoomMem();
	public static	G2C_MemInfo		kG2C_MemInfo		= new G2C_MemInfo();
	public static	G2C_FriendState	kG2C_FriendState	= new G2C_FriendState();
	public static	G2C_ReadyRoom	kG2C_ReadyRoom		= new G2C_ReadyRoom();
	public static	G2C_ReadyMap	kG2C_ReadyMap		= new G2C_ReadyMap();
	public static	C2G_ReqRoomInvite	kC2G_ReqRoomInvite	 = new C2G_ReqRoomInvite();
	public static	G2C_AskRoomInvite	kG2C_AskRoomInvite	 = new G2C_AskRoomInvite();
	public static	C2G_ResRoomInvite	kC2G_ResRoomInvite	 = new C2G_ResRoomInvite();
	public static	C2G_ReqInvite		kC2G_ReqInvite		 = new C2G_ReqInvite();
	public static	G2C_AskInvite		kG2C_AskInvite		 = new G2C_AskInvite();
	public static	C2G_ResInvite		kC2G_ResInvite		 = new C2G_ResInvite();
	public static	C2G_DelFriend		kC2G_DelFriend	 	 = new C2G_DelFriend();
	public static	G2C_BikeSkill		kG2C_BikeSkill	 	 = new G2C_BikeSkill();
	public static	C2G_BikeSkill		kC2G_BikeSkill	 	 = new C2G_BikeSkill();
	public static	C2G_UseSkill		kC2G_UseSkill		 = new C2G_UseSkill();
	public static	G2C_UseSkill		kG2C_UseSkill		 = new G2C_UseSkill();
	public static	G2C_CastSkill		kG2C_CastSkill	 	 = new G2C_CastSkill();
	public static	G2C_ReadySingleMap	kG2C_ReadySingleMap	 = new G2C_ReadySingleMap();
	public static	C2G_Buy				kC2G_Buy			 = new C2G_Buy();
	public static	G2C_Item			kG2C_Item			 = new G2C_Item();
	public static	C2G_ReqBike			kC2G_ReqBike		 = new C2G_ReqBike();
	public static	G2C_SkillList		kG2C_SkillList		 = new G2C_SkillList();
	public static	C2G_SkillUpdate	kC2G_SkillUpdate		 = new C2G_SkillUpdate();
	public static	C2G_MakeUp			kC2G_MakeUp			 = new C2G_MakeUp();
	public static	C2G_FaceOff			kC2G_FaceOff		 = new C2G_FaceOff();
	public static	G2C_SkillBox		kG2C_SkillBox		 = new G2C_SkillBox();
	public static	C2G_BikeChange		kC2G_BikeChange		 = new C2G_BikeChange();
	public static	G2C_BarReward		kG2C_BarReward		 = new G2C_BarReward();
	public static	C2G_ReqLog			kC2G_ReqLog			 = new C2G_ReqLog();
	public static	G2C_ResLog			kG2C_ResLog			 = new G2C_ResLog();
	public static	C2G_ReqRank			kC2G_ReqRank		 = new C2G_ReqRank();
	public static	G2C_ResRank			kG2C_ResRank		 = new G2C_ResRank();
	public static	G2C_ResMyRank		kG2C_ResMyRank		 = new G2C_ResMyRank();
	public static	G2C_ResBank			kG2C_ResBank		 = new G2C_ResBank();
	public static	G2C_AddAchieve		kG2C_AddAchieve		 = new G2C_AddAchieve();
	public static	G2C_AchieveList		kG2C_AchieveList	 = new G2C_AchieveList();
	public static	G2C_AddFriend		kG2C_AddFriend		 = new G2C_AddFriend();
	public static	C2G_GetMemInfo		kC2G_GetMemInfo		 = new C2G_GetMemInfo();
	public static	G2C_Speech			kG2C_Speech			 = new G2C_Speech();
	public static	C2G_SearchFriend	kC2G_SearchFriend	 = new C2G_SearchFriend();
	public static	G2C_InviteList		kG2C_InviteList		 = new G2C_InviteList();
	public static	C2G_CaloriesResult	kC2G_CaloriesResult	 = new C2G_CaloriesResult();
	public static	G2C_Move			kG2C_Move		 = new G2C_Move();
	public static	C2G_Move			kC2G_Move		 = new C2G_Move();
	public static	C2G_Damage			kC2G_Damage	 = new C2G_Damage();
	public static	C2G_PlayerDamage	kC2G_PlayerDamage	 = new C2G_PlayerDamage();
	public static	G2C_DelMob			kG2C_DelMob	 = new G2C_DelMob();

    #region 初始化协议
    /// <summary>
    /// Passes the shared instances to NetBase.RegisterClientMessage one call at a time, in an order
    /// that does not follow the field declarations above. A new message class needs both a static
    /// field and a call here before NetBase receives its instance.
    /// </summary>
    public static void InitProtocol()
    {
        NetBase.RegisterClientMessage(kL2C_Login); 
        NetBase.RegisterClientMessage(kC2L_Login); 
        NetBase.RegisterClientMessage(kRes_ErrCode); 
        NetBase.RegisterClientMessage(kRes_Success ); 
        NetBase.RegisterClientMessage(kReq_Quit); 
        NetBase.RegisterClientMessage(kResAccState); 
        NetBase.RegisterClientMessage(kL2C_SecKey); 
        NetBase.RegisterClientMessage(kC2L_ReqAcc); 
        NetBase.RegisterClientMessage(kL2C_ResAcc); 
        NetBase.RegisterClientMessage(kC2L_ReqAuth);
        NetBase.RegisterClientMessage(kC2S_Login); 
        NetBase.RegisterClientMessage(kC2S_CreateChar); 
        NetBase.RegisterClientMessage(kC2G_Login); 
        NetBase.RegisterClientMessage(kC2G_ReqEnterMap); 
        NetBase.RegisterClientMessage(kC2G_Move);
        NetBase.RegisterClientMessage(kG2C_Login);
		NetBase.RegisterClientMessage(kG2C_State);
        NetBase.RegisterClientMessage(kG2C_Move);
        NetBase.RegisterClientMessage(kG2C_PopupUI);
		NetBase.RegisterClientMessage(kG2C_Channel);
		NetBase.RegisterClientMessage(kG2C_EnterMap);
        NetBase.RegisterClientMessage(kG2C_QuitMap);
        NetBase.RegisterClientMessage(kC2G_ReqGetItem);
        NetBase.RegisterClientMessage(kC2G_ReqGetGold);
        NetBase.RegisterClientMessage(kG2C_ResGetItem);
        NetBase.RegisterClientMessage(kG2C_SetBike);
        NetBase.RegisterClientMessage(kC2G_MapPos);
        NetBase.RegisterClientMessage(kG2C_MapPoss);
		NetBase.RegisterClientMessage(kG2C_ShowEffect);
		NetBase.RegisterClientMessage(kG2C_CharProp);
        NetBase.RegisterClientMessage(kC2G_ReqFinish);
        NetBase.RegisterClientMessage(kG2C_ResFinish);
        NetBase.RegisterClientMessage(kG2C_MapOver);
        NetBase.RegisterClientMessage(kG2C_MapReward);
        NetBase.RegisterClientMessage(kC2G_EnterRoom);
        NetBase.RegisterClientMessage(kG2C_LobbyRoom);
        NetBase.RegisterClientMessage(kC2G_CreateRoom);
        NetBase.RegisterClientMessage(kG2C_RoomMem);
        NetBase.RegisterClientMessage(kG2C_MemInfo);
        NetBase.RegisterClientMessage(kG2C_FriendState);
        NetBase.RegisterClientMessage(kG2C_ReadyRoom);
        NetBase.RegisterClientMessage(kG2C_ReadyMap);
        NetBase.RegisterClientMessage(kC2G_ReqRoomInvite);
        NetBase.RegisterClientMessage(kG2C_AskRoomInvite);
        NetBase.RegisterClientMessage(kC2G_ResRoomInvite);
        NetBase.RegisterClientMessage(kC2G_ReqInvite);
        NetBase.RegisterClientMessage(kG2C_AskInvite);
        NetBase.RegisterClientMessage(kC2G_ResInvite);
        NetBase.RegisterClientMessage(kC2G_DelFriend);
        NetBase.RegisterClientMessage(kG2C_BikeSkill);
        NetBase.RegisterClientMessage(kC2G_BikeSkill);
        NetBase.RegisterClientMessage(kC2G_UseSkill);
        NetBase.RegisterClientMessage(kG2C_UseSkill);
        NetBase.RegisterClientMessage(kG2C_CastSkill);
        NetBase.RegisterClientMessage(kG2C_ReadySingleMap);
        NetBase.RegisterClientMessage(kC2G_Buy);
        NetBase.RegisterClientMessage(kG2C_Item);
        NetBase.RegisterClientMessage(kC2G_BikeChange);
        NetBase.RegisterClientMessage(kC2G_ReqBike);
        NetBase.RegisterClientMessage(kG2C_SkillList);
        NetBase.RegisterClientMessage(kC2G_SkillUpdate);
        NetBase.RegisterClientMessage(kC2G_MakeUp);
        NetBase.RegisterClientMessage(kC2G_FaceOff);
        NetBase.RegisterClientMessage(kG2C_SkillBox);
        NetBase.RegisterClientMessage(kG2C_BarReward);
        NetBase.RegisterClientMessage(kC2G_ReqLog);
        NetBase.RegisterClientMessage(kG2C_ResLog);
        NetBase.RegisterClientMessage(kG2C_PartyScore);
        NetBase.RegisterClientMessage(kG2C_AddFriend);
        NetBase.RegisterClientMessage(kC2G_GetMemInfo);
        NetBase.RegisterClientMessage(kC2G_ReqRank);
        NetBase.RegisterClientMessage(kG2C_ResRank);
        NetBase.RegisterClientMessage(kG2C_ResMyRank);
        NetBase.RegisterClientMessage(kC2G_Speech);
        NetBase.RegisterClientMessage(kG2C_Speech);
        NetBase.RegisterClientMessage(kC2G_SearchFriend);
        NetBase.RegisterClientMessage(kG2C_InviteList);
        NetBase.RegisterClientMessage(kG2C_ResBank);
        NetBase.RegisterClientMessage(kG2C_AddAchieve);
        NetBase.RegisterClientMessage(kG2C_AchieveList);
        NetBase.RegisterClientMessage(kG2C_MoveEx);
        NetBase.RegisterClientMessage(kC2G_MoveEx);
        NetBase.RegisterClientMessage(kC2G_CaloriesResult);
        NetBase.RegisterClientMessage(kC2G_Damage);
        NetBase.RegisterClientMessage(kC2G_PlayerDamage);
        NetBase.RegisterClientMessage(kG2C_DelMob);
    }
    #endregion
    
    /// <summary>
    /// msg must not be null, because m_sType is read before any check. Any type other than 1
    /// returns with no effect. For type 1, the as cast yields null when msg is not a Res_ErrCode;
    /// kRes_ErrCode then holds null and Log is skipped. Otherwise the received object replaces the
    /// shared instance, so later readers of kRes_ErrCode see this message's sErrorId.
    /// </summary>
    public static void logErrorCode( MsgBase msg )
    {
        if ( msg.m_sType == 1 )
        {
            kRes_ErrCode = msg as Res_ErrCode;
            if ( kRes_ErrCode != null )
            {
                kRes_ErrCode.Log();
            }           
        }
    }



	#region 测试协议

    /// <summary>
    /// Type 1, the value logErrorCode tests for. The message carries a single short error id.
    /// </summary>
    public class Res_ErrCode : MsgBase
    {
        public short sErrorId;
        public Res_ErrCode()
        {
            m_sType = 1;
        }
        /// <summary>
        /// Casts sErrorId to eErrCode before ToString, so an id with a matching enum member prints
        /// its name. Any other id prints as a bare number: an unmatched 999 logs as "[ERROR_MSG]
        /// 999".
        /// </summary>
        public override void Log()
        {
            Debug.LogWarning("[ERROR_MSG]  " + ((eErrCode)sErrorId).ToString() );
        }
    }
    /// <summary>
    /// Type 2. Log prints sStatusId twice, first as the raw short and then cast to eSuccCode. A
    /// value with no enum member therefore shows the same number twice, as in "sStatusId 5 5".
    /// </summary>
    public class Res_Success : MsgBase
    {
        public short sStatusId;
        public Res_Success()
        {
            m_sType = 2;
        }
        public override void Log()
        {
            Debug.Log("[Res_Success]\tsStatusId " + sStatusId + " " + (eSuccCode)sStatusId);
        }
    }

    /// <summary>
    /// Type 3. btState is a byte, so it only holds 0 to 255. Log shows it raw and then cast to
    /// eQuitOpt.
    /// </summary>
    public class Req_Quit : MsgBase
    {
        public byte btState;
        public Req_Quit()
        {
            m_sType = 3;
        }
        public override void Log()
        {
            Debug.Log("[Req_Quit]\tbtState " + btState + " " + (eQuitOpt)btState);
        }
    }

    /// <summary>
    /// Type 20. Unlike most replies, Log writes only the eLoginState form of btState as a warning,
    /// without the raw byte beside it. An unmatched value still appears as its number.
    /// </summary>
    public class ResAccState : MsgBase
    {
        public byte btState;/* 1登陆成功 2帐号不存在 3token error 4密码错误 5密码有误 6禁用帐号 7重复帐号 8服务器关闭用户*/
        public ResAccState()
        {
            m_sType = 20;
        }
        public override void Log()
        {
            Debug.LogWarning("[ResAccState]  " + ((eLoginState)btState).ToString());
        }
    }

    /// <summary>
    /// Type 21. It carries one unsigned 16-bit usNum in the range 0 to 65535, which Log writes as a
    /// warning.
    /// </summary>
    public class L2C_SecKey : MsgBase
    {
        public UInt16 usNum;
        public L2C_SecKey()
        {
            m_sType = 21;
        }
        public override void Log()
        {
            Debug.LogWarning("[L2C_SecKey]  " + usNum);
        }
    }

    /// <summary>
    /// Type 22. The field initializers give sGameId its default and set both strings to
    /// string.Empty, so a fresh instance holds no null strings. Log hides szSession: any non-empty
    /// value prints as ***, and null or empty prints nothing.
    /// </summary>
    public class C2L_ReqAcc : MsgBase
    {
        public Int16 sGameId = 2;/* 2 miracle go */
        public string szMacID = string.Empty;
        public string szSession = string.Empty;
        public C2L_ReqAcc()
        {
            m_sType = 22;
        }
        public override void Log()
        {
            Debug.Log("---------- C2L_ReqAcc ----------"
                     + "\n sGameId " + sGameId
                     + "\n szMacID " + szMacID
                     + "\n szSession " + (string.IsNullOrEmpty(szSession) ? "" : "***")
                     + "\n---------- C2L_ReqAcc ----------");
        }
    }
    /// <summary>
    /// Type 23. Both strings start empty, and Log writes them unmasked as a warning between
    /// matching banner lines.
    /// </summary>
    public class L2C_ResAcc : MsgBase
    {
        public string zAppID = string.Empty;
        public string zSimID = string.Empty;
        public L2C_ResAcc()
        {
            m_sType = 23;
        }
        public override void Log()
        {
            Debug.LogWarning("---------- L2C_ResAcc ----------"
                     + "\n zAppID " + zAppID
                     + "\n zSimID " + zSimID
                     + "\n---------- L2C_ResAcc ----------");
        }
    }

    /// <summary>
    /// Type 26. It has the same two field names as L2C_ResAcc, but nothing shown copies values
    /// between the two classes. Until zAppID and zSimID are assigned they remain empty strings.
    /// </summary>
    public class C2L_ReqAuth :MsgBase//C2LS_ReqAuth 双向认证
    {
        public string zAppID = string.Empty;
        public string zSimID = string.Empty;
        public C2L_ReqAuth()
        {
            m_sType = 26;
        }
        public override void Log()
        {
            Debug.LogWarning("---------- C2L_ReqAuth ----------"
                     + "\n zAppID " + zAppID
                     + "\n zSimID " + zSimID
                     + "\n---------- C2L_ReqAuth ----------");
        }
    }

    /// <summary>
    /// Type 25, one above C2L_Login's 24 although it is declared first. It holds iSlavePort as a
    /// 32-bit int and zSlaveIp as a string, which Log prints on separate lines.
    /// </summary>
    public class L2C_Login : MsgBase
    {
        public int  iSlavePort; 
        public string zSlaveIp = string.Empty;
        public L2C_Login()
        {
            m_sType = 25;
        }
        public override void Log()
        {
            Debug.Log("---------- L2C_Login ----------");
            Debug.Log("zSlaveIp " + zSlaveIp);
            Debug.Log("iSlavePort " + iSlavePort );
            Debug.Log("---------- L2C_Login ----------");
        }
    }

    /// <summary>
    /// Type 24. zBikeId starts as the string "99" rather than empty, so an instance read before any
    /// assignment yields that value.
    /// </summary>
    public class C2L_Login : MsgBase
    {
		public string zBikeId = "99";
        public C2L_Login()
        {
            m_sType = 24;
        }
        public override void Log()
        {
            Debug.Log("[C2L_Login] zBikeId " + zBikeId);
        }
    }

    /// <summary>
    /// Type 100. Log masks zSession the same way as C2L_ReqAcc, printing *** for any non-empty
    /// value so the session text never reaches the console.
    /// </summary>
    public class C2S_Login : MsgBase
    {
        public string zSession = string.Empty;
        public C2S_Login()
        {
            m_sType = 100;
        }
        public override void Log()
        {
            Debug.Log("[C2S_Login] zSession " + (string.IsNullOrEmpty(zSession) ? "" : "***"));
        }
    }

    /// <summary>
    /// Type 104 with a single byte btNo. There is no Log override here, so calling Log runs
    /// whatever MsgBase provides.
    /// </summary>
    public class C2S_ReqEnter : MsgBase
    {
        public byte btNo;
        public C2S_ReqEnter()
        {
            m_sType = 104;
        }
    }

    /// <summary>
    /// Type 107. btGender, btM_emote, btM_face, btC_skin and btC_hair are bytes limited to 0 to
    /// 255; usM_ubody, usM_lbody and usM_hair are UInt16 limited to 0 to 65535.
    /// </summary>
    public class C2S_CreateChar : MsgBase
    {
        public byte btGender;
        public UInt16 usM_ubody;
        public UInt16 usM_lbody;
        public UInt16 usM_hair;	
		public byte btM_emote;
        public byte btM_face;
        public byte btC_skin;
        public byte btC_hair;
        public string zCharName = string.Empty;
        public C2S_CreateChar()
        {
            m_sType = 107;
        }
        public override void Log()
        {
            Debug.Log("---------- C2S_CreateChar-------------");
            // Wraps zCharName in underscores so leading or trailing spaces stay visible: a name of
            // " x1" logs as "_ x1_".
            Debug.Log(" zCharName = _" + zCharName + "_");
            Debug.Log(" btGender = " + btGender);
            Debug.Log(" btC_skin = " + btC_skin);
            Debug.Log(" btC_hair = " + btC_hair);
            Debug.Log(" btM_face = " + btM_face);
			Debug.Log(" btM_emote = " + btM_emote);
            Debug.Log(" usM_hair = " + usM_hair);	
			Debug.Log(" usM_ubody = " + usM_ubody);
			Debug.Log(" usM_lbody = " + usM_lbody);
            Debug.Log("---------- C2S_CreateChar-------------");
        }
    }

    /// <summary>
    /// Type 106. The intended way to fill it is through a setData overload. Both overloads assign
    /// all three fields and then call Log.
    /// </summary>
    public class C2G_Login : MsgBase
    {
        public byte btNo;
        public string zSession = string.Empty;
        public string zAccount = string.Empty;
        public C2G_Login()
        {
            m_sType = 106;
        }

        /// <summary>
        /// The checked cast throws OverflowException for any iNo outside 0 to 255, but only after
        /// zSession and zAccount have already been assigned. For example, iNo 3 stores 3, while iNo
        /// 256 throws and leaves the two strings updated and btNo unchanged.
        /// </summary>
        public void setData( string szSession ,string szAccount,int iNo )
        {
            zSession = szSession;
            zAccount = szAccount;
            btNo = checked((byte)iNo);
            Log();
        }

        /// <summary>
        /// Needs no range check because bNo already fits. For an int literal such as 1, C# overload
        /// resolution prefers the int overload because its conversion is exact; this one is chosen
        /// only for a byte argument.
        /// </summary>
        public void setData(string szSession, string szAccount, byte bNo)
        {
            zSession = szSession;
            zAccount = szAccount;
            btNo = bNo;
            Log();
        }

        public override void Log()
        {
            // Applies the same session mask as the other login messages. Account and number are
            // printed as they are.
            Debug.Log("[C2G_Login] set session " + (string.IsNullOrEmpty(zSession) ? "" : "***") + " account " + zAccount + " no " + btNo);
        }
    }

    /// <summary>
    /// Type 202. It carries the requested map as a signed 16-bit sMapId.
    /// </summary>
    public class C2G_ReqEnterMap : MsgBase
    {
        public Int16 sMapId;
        public C2G_ReqEnterMap()
        {
            m_sType = 202;
        }

        /// <summary>
        /// The checked narrowing to Int16 throws OverflowException for ids outside -32768 to 32767
        /// and leaves sMapId unchanged. So 12 stores 12 and is then logged, while 40000 throws
        /// before Log runs.
        /// </summary>
        public void setData( int iMapId )
        {
            sMapId = checked((Int16)iMapId);
            Log();
        }

        public override void Log()
        {
            Debug.Log("[C2G_ReqEnterMap] sMapId " + sMapId);
        }

    }

	/// <summary>
	/// Type 257. It holds position and orientation floats plus a short sPos, and has no Log
	/// override. fSpeed is declared before fAcc here, the reverse of G2C_MoveEx, so code moving
	/// values between the two should match fields by name.
	/// </summary>
	public class C2G_MoveEx : MsgBase
	{
		public byte		btCmd;
		public float	fPosX;
		public float	fPosY;
		public float	fPosZ;
		public float	fAz;
		public float	fPitch;
		public float	fTiltAngle;
		public float	fSpeed;
		public float	fAcc;
		public short	sPos;
		public C2G_MoveEx()
		{
			m_sType = 257;
		}
		
	}

    /// <summary>
    /// Type 210. It holds two bytes, btSeat and btRank, which Log writes on separate lines with the
    /// same prefix.
    /// </summary>
    public class C2G_ReqGetItem : MsgBase
    {
        public byte btSeat;
        public byte btRank;
        public C2G_ReqGetItem()
        {
            m_sType = 210;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ReqGetItem] btSeat " + btSeat);   
            Debug.Log("[C2G_ReqGetItem] btRank " + btRank);   
        }
    }

    /// <summary>
    /// Type 216. It carries only btSeat, a byte in 0 to 255.
    /// </summary>
    public class C2G_ReqGetGold : MsgBase
    {
        public byte btSeat;
        public C2G_ReqGetGold()
        {
            m_sType = 216;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ReqGetGold] btSeat " + btSeat);
        }
    }

    /// <summary>
    /// Type 219. It holds two floats. Log joins them with the default float to string conversion,
    /// so the precision shown depends on that formatting.
    /// </summary>
    public class C2G_ReqFinish : MsgBase
    {
        public float fPosX;
        public float fPosY;
        public C2G_ReqFinish()
        {
            m_sType = 219;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ReqFinish] fPosX " + fPosX + " fPosY " + fPosY);
        }
    }

    /// <summary>
    /// Type 282. It pairs a byte btSrvIdx with a file string. G2C_Speech, type 281, carries the
    /// same two fields plus an iID.
    /// </summary>
    public class C2G_Speech : MsgBase
    {
        public byte btSrvIdx;
        public string zFile = string.Empty;
        public C2G_Speech()
        {
            m_sType = 282;
        }
        public override void Log()
        {
            Debug.Log("[C2G_Speech] btSrvIdx " + btSrvIdx);
            Debug.Log("[C2G_Speech] zFile " + zFile);
        }
    }
    #endregion


    #region 游戏回应协议

    /// <summary>
    /// Type 201. Times and calories are unsigned 32-bit values, while iGold and iID are signed
    /// ints.
    /// </summary>
    public class G2C_Login : MsgBase
    {
        public int iGold;
        public int iID;
        public UInt32 uiSysTime;
        public UInt32 uiTotalTime;
        public UInt32 uiTotalCalories;
        public string zCharName = string.Empty;
        public G2C_Login()
        {
            m_sType = 201;
        }
        public override void Log()
        {
            // Tags its output "[GUIChooseAvatar]" rather than the class name, so search the
            // console for that prefix. uiTotalCalories follows a tab instead of a newline, so it
            // shares a line with uiTotalTime.
            Debug.Log("[GUIChooseAvatar] get G2C_Login\n" +
                      " iGold  " + iGold +
                      "\n iID  " + iID +
                      "\n uiSysTime  " + uiSysTime +
                      "\n uiTotalTime  " + uiTotalTime +
                      "\t uiTotalCalories  " + uiTotalCalories +
                      "\n zCharName = " + zCharName);
        }
    }

    /// <summary>
    /// Type 203. It carries one state byte, which Log prints raw without any enum cast.
    /// </summary>
    public class G2C_State : MsgBase
    {
        public byte btState;
        public G2C_State()
        {
            m_sType = 203;
        }
        public override void Log()
        {
            Debug.Log("[G2C_State] btState " + btState);
        }
    }

	/// <summary>
	/// Type 256. It mirrors C2G_MoveEx but adds iID ahead of the movement fields and orders fAcc
	/// before fSpeed.
	/// </summary>
	public class G2C_MoveEx : MsgBase
	{
		public int		iID;
		public byte		btCmd;
		public float	fPosX;
		public float	fPosY;
		public float	fPosZ;
		public float	fAz;
		public float	fPitch;
		public float	fTiltAngle;
		public float	fAcc;
		public float	fSpeed;
		public short	sPos;
		public G2C_MoveEx()
		{
			m_sType = 256;
		}

		/// <summary>
		/// Assigns every payload field from data one at a time; m_sType is not touched, so this
		/// object keeps its own 256. Later writes to data do not reach this copy. data must not be
		/// null.
		/// </summary>
		public void Copy( G2C_MoveEx data )
		{
			iID  = data.iID; 
			btCmd = data.btCmd; 
			fPosX = data.fPosX;
			fPosY = data.fPosY;
			fPosZ = data.fPosZ;
			fAz = data.fAz;
			fPitch = data.fPitch;
			fTiltAngle = data.fTiltAngle;
			fAcc = data.fAcc;
			fSpeed = data.fSpeed;
			sPos = data.sPos;
		}

		public override void Log()
		{
			// Prints only iID and sPos. The position, angle, speed and acceleration values never
			// appear in the log.
			Debug.Log("[G2C_MoveEx] iID " + iID + " sPos " + sPos);
		}
	}

    /// <summary>
    /// Type 205. It holds a byte btType and a message string, with no Log override.
    /// </summary>
    public class G2C_PopupUI : MsgBase
    {
        public byte btType;
        public string zUiMsg = string.Empty;
        public G2C_PopupUI()
        {
            m_sType = 205;
        }
 
    }

	/// <summary>
	/// Type 206. It overrides both ToString and Log with the same text.
	/// </summary>
	public class G2C_Channel : MsgBase
	{
		public Int16 sType;
		public string zMsg = string.Empty;
		public G2C_Channel()
		{
			m_sType = 206;
		}
		/// <summary>
		/// Because ToString is overridden, string concatenation or interpolation of this message
		/// yields the same line that Log prints.
		/// </summary>
		public override string ToString ()
		{
			return "[G2C_Channel] sType " + sType + " zMsg " + zMsg;		
		}
		public override void Log ()
		{
			Debug.Log("[G2C_Channel] sType " + sType + " zMsg " + zMsg);
		}
	}

	public class G2C_EnterMap : MsgBase
	{
		public int		iID;
		public byte		btGender;
		public UInt16	usM_ubody;
		public UInt16	usM_lbody;
		public UInt16	usM_hair;
		public byte		btM_emote;
		public byte		btM_face;
		public UInt16	usA_hand;
		public UInt16	usA_back;
		public UInt16	usA_head;
		public byte		btC_skin;
		public byte		btC_hair;
		public string zCharName = string.Empty;
		/// <summary>
		/// A fresh instance starts with usBikeModel at 11 and zBikeValue empty. The copy
		/// constructor replaces both with data's values.
		/// </summary>
		public UInt16 usBikeModel = 11;
		public string zBikeValue = string.Empty;

		/// <summary>
		/// Builds a separate instance by assigning each character, appearance and bike field from
		/// data. Later writes to data's fields do not change the new object. data must not be null.
		/// </summary>
		public G2C_EnterMap( G2C_EnterMap data )
		{
			iID			= data.iID;			
			zCharName	= data.zCharName;	
			btGender	= data.btGender;	
			btM_emote	= data.btM_emote;	
			btM_face	= data.btM_face;	
			btC_skin	= data.btC_skin;	
			btC_hair	= data.btC_hair;	
			usM_ubody	= data.usM_ubody;	
			usM_lbody	= data.usM_lbody;	
			usM_hair	= data.usM_hair;	
			usA_hand	= data.usA_hand;	
			usA_back	= data.usA_back;	
			usA_head	= data.usA_head;	
			usBikeModel = data.usBikeModel;
			zBikeValue = data.zBikeValue;
		}

        /// <summary>
        /// Parameterless constructor that sets type 208. The other constructor does not call this
        /// one.
        /// </summary>
        public G2C_EnterMap()
        {
            m_sType = 208;
        }

        public override void Log()
        {
			Debug.Log ("---------- G2C_EnterMap-------------");
			Debug.Log(" iID = " + iID);
			Debug.Log(" zCharName = " + zCharName );
			Debug.Log(" btGender = " + btGender );
			Debug.Log(" btC_skin = " + btC_skin);
			Debug.Log(" btC_hair = " + btC_hair);
			Debug.Log(" btM_face = " + btM_face);
			Debug.Log(" btM_emote = " + btM_emote );
			Debug.Log(" usA_head = " + usA_head );
			Debug.Log(" usM_ubody = " + usM_ubody );
			Debug.Log(" usM_lbody = " + usM_lbody );
			Debug.Log(" usM_hair = " + usM_hair );
			Debug.Log(" usA_back = " + usA_back );
			Debug.Log(" usA_hand = " + usA_hand );
			Debug.Log(" usA_head = " + usA_head );
			Debug.Log(" usBikeModel = " + usBikeModel );
			Debug.Log(" zBikeValue = " + zBikeValue );
            Debug.Log("---------- G2C_EnterMap-------------");
        }
    }

    /// <summary>
    /// Type 209. It carries only the int iID.
    /// </summary>
    public class G2C_QuitMap : MsgBase
    {
        public int iID;
        public G2C_QuitMap()
        {
            m_sType = 209;
        }
        public override void Log()
        {
			Debug.Log("[G2C_ResGetItem] iID " + iID);
        }
    }

    /// <summary>
    /// Type 211. It pairs an unsigned 16-bit usSkill with a byte seat index, which Log prints after
    /// a header line.
    /// </summary>
    public class G2C_ResGetItem : MsgBase
    {
        public UInt16 usSkill;
        public byte btSeat;
        public G2C_ResGetItem()
        {
            m_sType = 211;
        }
        public override void Log()
        {
            Debug.Log("[G2C_ResGetItem]");
            Debug.Log("usSkill " + usSkill + " btSeat " + btSeat);
        }
    }

    /// <summary>
    /// Type 212. It carries one UInt16 usBikeId in 0 to 65535.
    /// </summary>
    public class G2C_SetBike : MsgBase
    {
        public UInt16 usBikeId;
        public G2C_SetBike()
        {
            m_sType = 212;
        }
        public override void Log()
        {
            Debug.Log("[G2C_SetBike] usBikeId " + usBikeId);
        }
    }

    /// <summary>
    /// Type 213. It sends a single byte btPos, so values above 255 cannot be represented.
    /// </summary>
    public class C2G_MapPos : MsgBase
    {
        public byte btPos;
        public C2G_MapPos()
        {
            m_sType = 213;
        }
        public override void Log()
        {
            Debug.Log("[C2G_MapPos] btPos " + btPos);
        }
    }

    /// <summary>
    /// Type 214. Six signed 16-bit slots are logged on one comma-separated line, sPos1 first and
    /// sPos6 last.
    /// </summary>
    public class G2C_MapPoss : MsgBase
    {
        public Int16 sPos1;
        public Int16 sPos2;
        public Int16 sPos3;
        public Int16 sPos4;
        public Int16 sPos5;
        public Int16 sPos6;
        public G2C_MapPoss()
        {
            m_sType = 214;
        }
        public override void Log()
        {
            Debug.Log("[G2C_MapPoss] sPos1~6 " + sPos1 + ", " + sPos2 + ", " + sPos3 + ", " + sPos4 + ", " + sPos5 + ", " + sPos6);
        }
    }

    /// <summary>
    /// Type 215. It carries a signed 32-bit iGold.
    /// </summary>
    public class C2G_BuyGold : MsgBase
    {
        public int iGold;
        public C2G_BuyGold()
        {
            m_sType = 215;
        }
        public override void Log()
        {
            Debug.Log("[C2G_BuyGold] iGold " + iGold);
        }
    }

    /// <summary>
    /// Type 217. Log prints btEffectID both raw and cast to eEftID.
    /// </summary>
    public class G2C_ShowEffect : MsgBase
    {
        public int iID;
        public byte btEffectID;
        public G2C_ShowEffect()
        {
            m_sType = 217;
        }
        public override void Log()
        {
            Debug.Log("[G2C_ShowEffect] iID " + iID);
            Debug.Log("[G2C_ShowEffect] btEffectID " + btEffectID + " " + (eEftID)btEffectID);
        }
    }

    /// <summary>
    /// Type 218. btType selects a property and iValue carries its value. Log shows btType with its
    /// eCharProp name in parentheses.
    /// </summary>
    public class G2C_CharProp : MsgBase
    {
        public byte btType;
        public int iValue;
        public G2C_CharProp()
        {
            m_sType = 218;
        }
        public override void Log()
        {
            Debug.Log("[G2C_CharProp] btType " + btType + "(" + ((eCharProp)btType).ToString() + ")");
            Debug.Log("[G2C_CharProp] iValue " + iValue);
        }

    }

    /// <summary>
    /// Type 220. iOrder is declared UInt32 despite its prefix, so it can never be negative.
    /// </summary>
    public class G2C_ResFinish : MsgBase
    {
        public int iID;
        public UInt32 uiTime;
        public UInt32 iOrder;
        public G2C_ResFinish()
        {
            m_sType = 220;
        }
        public override void Log()
        {
            Debug.Log("[G2C_ResFinish] iID " + iID);
            Debug.Log("uiTime " + uiTime);
            Debug.Log("iOrder " + iOrder);
        }
		/// <summary>
		/// Copies iID, uiTime and iOrder from data, leaving m_sType as set by this object's
		/// constructor. data must not be null.
		/// </summary>
		public void Copy(G2C_ResFinish data)
		{
			iID = data.iID;
			uiTime = data.uiTime;
			iOrder = data.iOrder;
		}
    }

    /// <summary>
    /// Type 221. It holds six iTop slots and six iScore slots. Log prints three of each per line,
    /// with slots 1 to 3 before slots 4 to 6.
    /// </summary>
    public class G2C_MapOver : MsgBase
    {
        public int iTop1;
        public int iTop2;
        public int iTop3;
        public int iTop4;
        public int iTop5;
        public int iTop6;
        public int iScore1;
        public int iScore2;
        public int iScore3;
        public int iScore4;
        public int iScore5;
        public int iScore6;
        public G2C_MapOver()
        {
            m_sType = 221;
        }
        public override void Log()
        {
            Debug.Log("--------- [G2C_MapOver] ------");
            Debug.Log("iTop1 " + iTop1 + " iTop2 " + iTop2 + " iTop3 " + iTop3);
            Debug.Log("iTop4 " + iTop4 + " iTop5 " + iTop5 + " iTop6 " + iTop6);
            Debug.Log("iScore1 " + iScore1 + " iScore2 " + iScore2 + " iScore3 " + iScore3);
            Debug.Log("iScore4 " + iScore4 + " iScore5 " + iScore5 + " iScore6 " + iScore6);
            Debug.Log("--------- [G2C_MapOver] ------");
        }
    }

    /// <summary>
    /// Type 222. Gold, item and star are UInt16, while total time and uiDist are UInt32, each
    /// logged on its own line.
    /// </summary>
    public class G2C_MapReward : MsgBase
    {
        public UInt16 usGold;
        public UInt16 usItemId;
        public UInt16 usStar;
        public UInt32 uiTotalTime;
        public UInt32 uiDist;
        public G2C_MapReward()
        {
            m_sType = 222;
        }
        public override void Log()
        {
            Debug.Log("[G2C_MapReward] usGold " + usGold);
            Debug.Log(" usItemId " + usItemId);
            Debug.Log(" usStar " + usStar);
            Debug.Log(" uiTotalTime " + uiTotalTime);
            Debug.Log(" uiDist " + uiDist);

        }
    }

    /// <summary>
    /// Type 223. It carries two signed ints, iParty and iScore.
    /// </summary>
    public class G2C_PartyScore : MsgBase
    {
        public int iParty;
        public int iScore;
        public G2C_PartyScore()
        {
            m_sType = 223;
        }
        public override void Log()
        {
            Debug.Log("[G2C_PartyScore] iParty " + iParty + " iScore " + iScore);
        }
    }

    /// <summary>
    /// Type 230. It carries a single byte btRoomType.
    /// </summary>
    public class C2G_EnterRoom : MsgBase
    {
        public byte btRoomType;
        public C2G_EnterRoom()
        {
            m_sType = 230;
        }
        public override void Log()
        {
            Debug.Log("[C2G_EnterRoom] btRoomType " + btRoomType);
        }
    }

    /// <summary>
    /// Type 231. iUID is an int, btCount a byte in 0 to 255, and sMapId a short.
    /// </summary>
    public class G2C_LobbyRoom : MsgBase
    {
        public int iUID;
        public byte btCount;
        public short sMapId;
		public G2C_LobbyRoom()
		{
			m_sType = 231;
		}

        /// <summary>
        /// Unlike G2C_EnterMap's copy constructor, this one also sets m_sType to 231 itself, so the
        /// copy carries the same type as a freshly built instance.
        /// </summary>
        public G2C_LobbyRoom(G2C_LobbyRoom data)
        {
            iUID = data.iUID;
            btCount = data.btCount;
            sMapId = data.sMapId;
            m_sType = 231;
        }

        public override void Log()
        {
            Debug.Log("[G2C_LobbyRoom]" + 
                        "iUID " + iUID+
                        " btCount " + btCount +
                        " sMapId " + sMapId);
        }
    }

    /// <summary>
    /// Type 234. It sends sMapId as a short, the same width as the sMapId in G2C_LobbyRoom.
    /// </summary>
    public class C2G_CreateRoom : MsgBase
    {
        public short sMapId;
        public C2G_CreateRoom()
        {
            m_sType = 234;
        }
        public override void Log()
        {
            Debug.Log("[C2G_CreateRoom] sMapId " + sMapId);
        }
    }

    /// <summary>
    /// Type 235. It carries a member's iUID with two bytes, btIndex and btAct, all printed on one
    /// line.
    /// </summary>
    public class G2C_RoomMem : MsgBase
    {
        public int iUID;
        public byte btIndex;
        public byte btAct;
        public G2C_RoomMem()
        {
            m_sType = 235;
        }
        public override void Log()
        {
            Debug.Log("[G2C_RoomMem] " +
                        "iUID " + iUID +
                        " btIndex " + btIndex +
                        " btAct " + btAct);
        }
    }

    /// <summary>
    /// Type 236. It repeats most appearance fields of G2C_EnterMap, adds btState, and stores the
    /// name as zName instead of zCharName.
    /// </summary>
    public class G2C_MemInfo : MsgBase
    {
        public int iUID;
        public byte btGender;
        public UInt16 usM_hair;
        public byte btM_emote;
        public byte btM_face;
        public UInt16 usA_head;
        public byte btC_skin;
        public byte btC_hair;
        public UInt16 usM_ubody;
        public UInt16 usM_lbody;
        public UInt16 usA_hand;
        public UInt16 usA_back;
        public byte btState;
        public string zName = string.Empty;
        public G2C_MemInfo()
        {
            m_sType = 236;
        }
        public override void Log()
        {
            Debug.Log("-------- G2C_MemInfo ---------");
            Debug.Log(" iUID " + iUID);
            Debug.Log(" zName = " + zName);
            Debug.Log(" btGender " + btGender);
            Debug.Log(" btC_skin " + btC_skin);
            Debug.Log(" btC_hair " + btC_hair);
            Debug.Log(" btM_face " + btM_face);
            Debug.Log(" btM_emote " + btM_emote);
            Debug.Log(" btState " + btState);
            Debug.Log(" usM_hair " + usM_hair);
            Debug.Log(" usA_head " + usA_head);
            Debug.Log(" usM_ubody " + usM_ubody);
            Debug.Log(" usM_lbody " + usM_lbody);
            Debug.Log(" usA_hand " + usA_hand);
            Debug.Log(" usA_back " + usA_back);
            Debug.Log("-------- G2C_MemInfo ---------");

        }
    }

    /// <summary>
    /// Type 237. Log prints btState both raw and cast to eMemState in parentheses.
    /// </summary>
    public class G2C_FriendState : MsgBase
    {
        public int iUID;
        public byte btState;/* 0离线 1大厅 2组队 3游戏   */
        public G2C_FriendState()
        {
            m_sType = 237;
        }
        public override void Log()
        {
            Debug.Log("[G2C_FriendState] iUID " + iUID + " btState " + btState + "(" + (eMemState)btState + ")");
        }
    }

    /// <summary>
    /// Type 238. It has no payload fields, so the type number alone is its content.
    /// </summary>
    public class G2C_ReadyRoom : MsgBase
    {
        public G2C_ReadyRoom()
        {
            m_sType = 238;
        }
        public override void Log()
        {
            Debug.Log("[G2C_ReadyRoom]");
        }
    }

    /// <summary>
    /// Type 239. btLoop and uiTick start at 1 rather than 0. Log prints uiSysTime, btLoop,
    /// szMapInfo and all six zPlay strings, but not uiTick.
    /// </summary>
    public class G2C_ReadyMap : MsgBase
    {
        public UInt32 uiSysTime;
        public byte btLoop = 1;
        public UInt32 uiTick = 1;
        public string szMapInfo = string.Empty;
        public string zPlay0 = string.Empty;
        public string zPlay1 = string.Empty;
        public string zPlay2 = string.Empty;
        public string zPlay3 = string.Empty;
        public string zPlay4 = string.Empty;
        public string zPlay5 = string.Empty;

        public G2C_ReadyMap()
        {
            m_sType = 239;
        }

        public override void Log()
        {
            Debug.Log("----- [G2C_ReadyMap] -----");
            Debug.Log("uiSysTime " + uiSysTime);
            Debug.Log("btLoop " + btLoop);
            Debug.Log("szMapInfo " + szMapInfo);
            Debug.Log("zPlay0 " + zPlay0);
            Debug.Log("zPlay1 " + zPlay1);
            Debug.Log("zPlay2 " + zPlay2);
            Debug.Log("zPlay3 " + zPlay3);
            Debug.Log("zPlay4 " + zPlay4);
            Debug.Log("zPlay5 " + zPlay5);
            Debug.Log("----- [G2C_ReadyMap] -----");
        }
    }

    /// <summary>
    /// Type 240. It carries one int target id, iTID.
    /// </summary>
    public class C2G_ReqRoomInvite : MsgBase
    {
        public int iTID;
        public C2G_ReqRoomInvite()
        {
            m_sType = 240;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ReqRoomInvite] iTID " + iTID);
        }
    }

    /// <summary>
    /// Type 241. It carries a short sMapId and an int iFID.
    /// </summary>
    public class G2C_AskRoomInvite : MsgBase
    {
        public Int16 sMapId;
        public int iFID;
        public G2C_AskRoomInvite()
        {
            m_sType = 241;
        }
        public override void Log()
        {
            Debug.Log("[G2C_AskRoomInvite] sMapId " + sMapId + " iFID " + iFID);
        }

        /// <summary>
        /// Copies sMapId and iFID from data. Unlike the other copy helpers, its name is lowercase.
        /// data must not be null.
        /// </summary>
        public void copy(G2C_AskRoomInvite data)
        {
            sMapId = data.sMapId;
            iFID = data.iFID;
        }
    }

    /// <summary>
    /// Type 242. It replies to a room invitation with iFID and a signed 16-bit sAns.
    /// </summary>
    public class C2G_ResRoomInvite : MsgBase
    {
        public int iFID;
        public Int16 sAns;/**0拒绝 1接受*/
        public C2G_ResRoomInvite()
        {
            m_sType = 242;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ResRoomInvite] iFID " + iFID + " sAns " + sAns);
        }
    }

    /// <summary>
    /// Type 243. It has the same single iTID field as C2G_ReqRoomInvite but a different type
    /// number.
    /// </summary>
    public class C2G_ReqInvite : MsgBase
    {
        public int iTID;
        public C2G_ReqInvite()
        {
            m_sType = 243;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ReqInvite] iTID " + iTID);
        }
    }

    /// <summary>
    /// Type 244. It carries only the int iFID.
    /// </summary>
    public class G2C_AskInvite : MsgBase
    {
        public int iFID;
        public G2C_AskInvite()
        {
            m_sType = 244;
        }
        public override void Log()
        {
            Debug.Log("[G2C_AskInvite] iFID " + iFID);
        }
    }

    /// <summary>
    /// Type 245. It has the same fields as C2G_ResRoomInvite, told apart only by its type number.
    /// </summary>
    public class C2G_ResInvite : MsgBase
    {
        public int iFID;
        public Int16 sAns;/**0拒绝 1接受*/
        public C2G_ResInvite()
        {
            m_sType = 245;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ResInvite] iFID " + iFID + " sAns " + sAns);
        }
    }


    /// <summary>
    /// Type 246. It carries one int iTID.
    /// </summary>
    public class C2G_DelFriend : MsgBase
    {
        public int iTID;
        public C2G_DelFriend()
        {
            m_sType = 246;
        }
        public override void Log()
        {
            Debug.Log("[C2G_DelFriend] iTID " + iTID);
        }
    }

    /// <summary>
    /// Type 250. iOverTime is unsigned 32-bit despite its prefix. Each field is logged on its own
    /// line.
    /// </summary>
    public class G2C_BikeSkill : MsgBase
    {
        public UInt16 usBikeModel;
        public UInt16 usSkill;
        public UInt32 iOverTime;
        public byte btType;
        public G2C_BikeSkill()
        {
            m_sType = 250;
        }
        public override void Log()
        {
            Debug.Log("[G2C_BikeSkill] usBikeModel " + usBikeModel);
            Debug.Log("usSkill  " + usSkill);
            Debug.Log("iOverTime  " + iOverTime);
            Debug.Log("btType  " + btType);
        }
    }

    /// <summary>
    /// Type 251. It has the same fields as G2C_BikeSkill except iOverTime.
    /// </summary>
    public class C2G_BikeSkill : MsgBase
    {
        public UInt16 usBikeModel;
        public UInt16 usSkill;
        public byte btType;
        public C2G_BikeSkill()
        {
            m_sType = 251;
        }
        public override void Log()
        {
            Debug.Log("[C2G_BikeSkill] usBikeModel " + usBikeModel);
            Debug.Log("usSkill " + usSkill);
            Debug.Log("btType " + btType);
        }
    }

    /// <summary>
    /// Type 252. It pairs a byte btSeat with a free-form zInfo string.
    /// </summary>
    public class C2G_UseSkill : MsgBase
    {
        public byte btSeat;
        public string zInfo = string.Empty;
        public C2G_UseSkill()
        {
            m_sType = 252;
        }
        public override void Log()
        {
            Debug.Log("[C2G_UseSkill] btSeat " + btSeat);
            Debug.Log("[C2G_UseSkill] zInfo " + zInfo);
        }
    }

    /// <summary>
    /// Type 253. It carries a skill number, the iFromID of its source and a zInfo string.
    /// </summary>
    public class G2C_UseSkill : MsgBase
    {
        public UInt16 usSkill;
        public int iFromID;
        public string zInfo = string.Empty;
        public G2C_UseSkill()
        {
            m_sType = 253;
        }
        public override void Log()
        {
            Debug.Log("[G2C_UseSkill] usSkill " + usSkill);
            Debug.Log("[G2C_UseSkill] iFromID " + iFromID);
            Debug.Log("[G2C_UseSkill] zInfo " + zInfo);
        }
    }

    /// <summary>
    /// Type 254. Its fields match G2C_UseSkill exactly, so only m_sType tells the two apart.
    /// </summary>
    public class G2C_CastSkill : MsgBase
    {
        public UInt16 usSkill;
        public int iFromID;
        public string zInfo = string.Empty;
        public G2C_CastSkill()
        {
            m_sType = 254;
        }
        public override void Log()
        {
            Debug.Log("[G2C_CastSkill] usSkill " + usSkill);
            Debug.Log("[G2C_CastSkill] iFromID " + iFromID);
            Debug.Log("[G2C_CastSkill] zInfo " + zInfo);
        }
    }

    /// <summary>
    /// Type 255. It is the single-player counterpart of G2C_ReadyMap, with one zPlay string. Its
    /// Log, unlike G2C_ReadyMap's, includes uiTick; btLoop and uiTick again default to 1.
    /// </summary>
    public class G2C_ReadySingleMap : MsgBase
    {
        public UInt32 uiSysTime;
        public string zPlay = string.Empty;
        public byte btLoop = 1;
        public UInt32 uiTick = 1;
        public G2C_ReadySingleMap()
        {
            m_sType = 255;
        }
        public override void Log()
        {
            Debug.Log("----- [G2C_ReadySingleMap] -----");
            Debug.Log("uiSysTime " + uiSysTime);
            Debug.Log("btLoop " + btLoop);
            Debug.Log("uiTick " + uiTick);
            Debug.Log("zPlay " + zPlay);
            Debug.Log("----- [G2C_ReadySingleMap] -----");
        }
    }

    /// <summary>
    /// Type 260. btNum is a byte, so one message can carry a quantity of at most 255.
    /// </summary>
    public class C2G_Buy : MsgBase
    {
        public UInt16 usItem;
        public byte btNum;
        public C2G_Buy()
        {
            m_sType = 260;
        }
        public override void Log()
        {
            Debug.Log("[C2G_Buy] usItem " + usItem);
            Debug.Log("btNum " + btNum);
        }
    }

    /// <summary>
    /// Type 261. The whole payload is the string zItem.
    /// </summary>
    public class G2C_Item : MsgBase
    {
        public string zItem = string.Empty;
        public G2C_Item()
        {
            m_sType = 261;
        }
        public override void Log()
        {
            Debug.Log("[G2C_Item] zItem " + zItem);
            
        }
    }

    /// <summary>
    /// Type 264. It carries a single UInt16 usBikeModel.
    /// </summary>
    public class C2G_ReqBike : MsgBase
    {
        public UInt16 usBikeModel;
        public C2G_ReqBike()
        {
            m_sType = 264;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ReqBike] usBikeModel " + usBikeModel);
        }
    }

    /// <summary>
    /// Type 265. The list arrives as one string, zSkillList, which Log prints unparsed.
    /// </summary>
    public class G2C_SkillList : MsgBase
    {
        public string zSkillList = string.Empty;
        public G2C_SkillList()
        {
            m_sType = 265;
        }
        public override void Log()
        {
            Debug.Log("[G2C_SkillList] zSkillList " + zSkillList);
        }
    }

    /// <summary>
    /// Type 270. It carries one UInt16 usSkill.
    /// </summary>
    public class C2G_SkillUpdate : MsgBase
    {
        public UInt16 usSkill;
        public C2G_SkillUpdate()
        {
            m_sType = 270;
        }
        public override void Log()
        {
            Debug.Log("[C2G_SkillUpdate] usSkill " + usSkill);
        }
    }

    /// <summary>
    /// Type 271. The payload is the string zList.
    /// </summary>
    public class C2G_MakeUp : MsgBase
    {
        public string zList = string.Empty;
        public C2G_MakeUp()
        {
            m_sType = 271;
        }
        public override void Log()
        {
            Debug.Log("[C2G_MakeUp] zList " + zList);
        }
    }

    /// <summary>
    /// Type 286. It carries four byte appearance fields plus a UInt16 usItem, each logged
    /// separately.
    /// </summary>
    public class C2G_FaceOff : MsgBase
    {
        public byte btM_emote;
        public byte btM_face;
        public byte btC_skin;
        public byte btC_hair;
        public UInt16 usItem;
        public C2G_FaceOff()
        {
            m_sType = 286;
        }
        public override void Log()
        {
            Debug.Log("[C2G_FaceOff] btM_emote " + btM_emote);
            Debug.Log("[C2G_FaceOff] btM_face " + btM_face);
            Debug.Log("[C2G_FaceOff] btC_skin " + btC_skin);
            Debug.Log("[C2G_FaceOff] btC_hair " + btC_hair);
            Debug.Log("[C2G_FaceOff] usItem " + usItem);
        }
    }

    /// <summary>
    /// Type 274. It carries one zSkills string.
    /// </summary>
    public class G2C_SkillBox : MsgBase
    {
        public string zSkills = string.Empty;
        public G2C_SkillBox()
        {
            m_sType = 274;
        }
        public override void Log()
        {
            Debug.Log("[G2C_SkillBox] zSkills " + zSkills);
        }
    }

    /// <summary>
    /// Type 273, one below G2C_SkillBox's 274 although declared after it. Log prints usSkillItem
    /// first, then usItem and usColorItem.
    /// </summary>
    public class C2G_BikeChange : MsgBase
    {
        public UInt16 usItem;
        public UInt16 usColorItem;
        public UInt16 usSkillItem;
        public C2G_BikeChange()
        {
            m_sType = 273;
        }
        public override void Log()
        {
            Debug.Log("[C2G_BikeChange] usSkillItem " + usSkillItem);
            Debug.Log("[C2G_BikeChange] usItem " + usItem);
            Debug.Log("[C2G_BikeChange] usColorItem " + usColorItem);
        }
    }

    /// <summary>
    /// Type 275. It holds two UInt16 fields, usBox and usItem.
    /// </summary>
    public class G2C_BarReward : MsgBase
    {
        public UInt16 usBox;
        public UInt16 usItem;
        public G2C_BarReward()
        {
            m_sType = 275;
        }
        public override void Log()
        {
            Debug.Log("[G2C_BarReward] usBox " + usBox);
            Debug.Log("[G2C_BarReward] usItem " + usItem);
        }
    }

    /// <summary>
    /// Type 276. Log prints btType raw and cast to eExerciseLogType.
    /// </summary>
    public class C2G_ReqLog : MsgBase
    {
        public int iID;
        public byte btType;/* 0角色 1队伍  */ 
        public C2G_ReqLog()
        {
            m_sType = 276;
        }
        public override void Log()
        {
            Debug.Log("[C2G_ReqLog] iID " + iID);
            Debug.Log("[C2G_ReqLog] btType " + btType + " " + (eExerciseLogType)btType);
  
        }
    }

    /// <summary>
    /// Type 277. zDist and zTime arrive as strings, and Log casts btType to eExerciseLogType, the
    /// same enum C2G_ReqLog uses.
    /// </summary>
    public class G2C_ResLog : MsgBase
    {
        public byte btType;/* 0个人排名 1队伍排名 */ 
        public int iLogID;/* btType==0时 为角色ID btType==1时 为队伍ID */ 
        public string zDist = string.Empty;
        public string zTime = string.Empty;
        public G2C_ResLog()
        {
            m_sType = 277;
        }
        public override void Log()
        {
            Debug.Log("[G2C_ResLog] zDist " + zDist + "\n zTime " + zTime + 
                      "\n btType " + btType + " " + (eExerciseLogType)btType+ 
                      "\n iLogID " + iLogID);
  
        }
    }

    /// <summary>
    /// Type 278. It carries a single Int16 map id.
    /// </summary>
    public class C2G_ReqRank : MsgBase
    {
        public Int16 sMap;/* 地图ID */ 
        public C2G_ReqRank()
        {
            m_sType = 278;
        }
        public override void Log()
        {
            Debug.Log("[G2C_ResMyRank] zMaps " + sMap);
        }
    }


    /// <summary>
    /// Type 279. Each field is logged as received, without splitting.
    /// </summary>
    public class G2C_ResRank : MsgBase
    {
        public Int16 sMap;/* 地图ID */ 
        /* 角色-----------------*/ 
        public string zIDs = string.Empty ;/* 排名的长id链分割 iid1 | iid2| ... | iidn */ 
        public string zNames  = string.Empty;/* 排名的名字链分割 zname1 | zname2 | ... | znamen*/ 
        public string zValues = string.Empty;/* 当前排名的值链分割 当前排名的值  MAP_SCORE MAP_TIME  排名链分割 */ 
        public G2C_ResRank()
        {
            m_sType = 279;
        }
        public override void Log()
        {
            Debug.Log("[G2C_ResRank] sMap " + sMap);
            Debug.Log("[G2C_ResRank] zIDs " + zIDs);
            Debug.Log("[G2C_ResRank] zNames " + zNames);
            Debug.Log("[G2C_ResRank] zValues " + zValues);
        }
    }

    /// <summary>
    /// Type 280. Its three strings are printed as received, one per line.
    /// </summary>
    public class G2C_ResMyRank : MsgBase
    {
        public string zMaps = string.Empty;/* 地图ID 2 3 4 5 */ 
        public string zOrders = string.Empty;/* 排名的 0|0|0|0 */ 
        public string zValues = string.Empty;/* 当前值的 0|0|0|0 */ 
        public G2C_ResMyRank()
        {
            m_sType = 280;
        }
        public override void Log()
        {
            Debug.Log("[G2C_ResMyRank] zMaps " + zMaps);
            Debug.Log("[G2C_ResMyRank] zOrders " + zOrders);
            Debug.Log("[G2C_ResMyRank] zValues " + zValues);
        }
    }

	/// <summary>
	/// Type 283. All three fields are strings that Log prints without parsing.
	/// </summary>
	public class G2C_ResBank : MsgBase//银行列表
	{
		public string zGolds	= string.Empty;
		public string zPrices	= string.Empty;
		public string zExt	= string.Empty; //额外数据  如果是付费点 则显示花费元数据
		public G2C_ResBank()
		{
			m_sType = 283;
		}
		public override void Log()
		{
			Debug.Log("[G2C_ResBank] zGolds " + zGolds);
			Debug.Log("[G2C_ResBank] zPrices " + zPrices);
			Debug.Log("[G2C_ResBank] zExt " + zExt);
		}
	}
	
	/// <summary>
	/// Type 284. Its single field is an unsigned 32-bit uiID.
	/// </summary>
	public class G2C_AddAchieve : MsgBase//通知添加成就点
	{
		public UInt32		uiID;/* 成就ID */
		public G2C_AddAchieve()
		{
			m_sType = 284;
		}
		public override void Log()
		{
			Debug.Log("[G2C_AddAchieve] uiID " + uiID);
		}
	}
	
	/// <summary>
	/// Type 285. It carries one zIDs string.
	/// </summary>
	public class G2C_AchieveList : MsgBase//成就信息
	{
		public string zIDs	= string.Empty;
		public G2C_AchieveList()
		{
			m_sType = 285;
		}
		public override void Log()
		{
			Debug.Log("[G2C_AchieveList] zIDs " + zIDs);
		}
	}

    /// <summary>
    /// Type 232, numbered between G2C_LobbyRoom and C2G_GetMemInfo. It carries three strings,
    /// zFIDs, zNames and zState.
    /// </summary>
    public class G2C_AddFriend : MsgBase
    {
        public string zFIDs = string.Empty;
        public string zNames = string.Empty;
        public string zState = string.Empty;
        public G2C_AddFriend()
        {
            m_sType = 232;
        }
        public override void Log()
        {
            Debug.Log("[G2C_AddFriend] zFIDs " + zFIDs);
            Debug.Log("[G2C_AddFriend] zNames " + zNames);
            Debug.Log("[G2C_AddFriend] zState " + zState);
        }
    }

    /// <summary>
    /// Type 233. It sends ids as a single zFIDs string.
    /// </summary>
    public class C2G_GetMemInfo : MsgBase
    {
        public string zFIDs = string.Empty;
        public C2G_GetMemInfo()
        {
            m_sType = 233;
        }
        public override void Log()
        {
            Debug.Log("[C2G_GetMemInfo] zFIDs " + zFIDs);
        }
    }

    /// <summary>
    /// Type 281. Log prints btSrvIdx and zFile but not iID.
    /// </summary>
    public class G2C_Speech : MsgBase
    {
        public byte btSrvIdx;
        public int iID;
        public string zFile = string.Empty;
        public G2C_Speech()
        {
            m_sType = 281;
        }
        public override void Log()
        {
            Debug.Log("[G2C_Speech] btSrvIdx " + btSrvIdx);
            Debug.Log("[G2C_Speech] zFile " + zFile);
        }
    }

    /// <summary>
    /// Type 287. It sends a name string, zName.
    /// </summary>
    public class C2G_SearchFriend : MsgBase
    {
        public string zName = string.Empty;
        public C2G_SearchFriend()
        {
            m_sType = 287;
        }
        public override void Log()
        {
            Debug.Log("[C2G_SearchFriend] zName " + zName);
        }
    }


    /// <summary>
    /// Type 289. Its three string fields match those of G2C_AddFriend, but the name field here is
    /// the singular zName.
    /// </summary>
    public class G2C_InviteList : MsgBase
    {
        public string zIDs = string.Empty;
        public string zName = string.Empty;
        public string zState = string.Empty;
        public G2C_InviteList()
        {
            m_sType = 289;
        }
        public override void Log()
        {
            Debug.Log("[G2C_InviteList] zIDs " + zIDs);
            Debug.Log("[G2C_InviteList] zName " + zName);
            Debug.Log("[G2C_InviteList] zState " + zState);
        }
    }

	public class C2G_CaloriesResult : MsgBase//游戏结束 服务器检测玩家卡路里情况
	{
		/// <summary>
		/// UInt16, so the value must lie between 0 and 65535.
		/// </summary>
		public UInt16 usCalories;
		public C2G_CaloriesResult()
		{
			m_sType = 290;
		}
		public override void Log()
		{
			Debug.Log("[C2G_CaloriesResult] usCalories " + usCalories);
		}
	}


	#region 测试M走位
	/// <summary>
	/// Type 204. It carries a byte btCmd and a float fTurn.
	/// </summary>
	public class G2C_Move : MsgBase
	{
		public byte btCmd;
		public float fTurn;
		public G2C_Move()
		{
			m_sType = 204;
		}
		/// <summary>
		/// Copies btCmd and fTurn from data into this instance, leaving m_sType untouched. data
		/// must not be null.
		/// </summary>
		public void Copy( G2C_Move data )
		{
			btCmd = data.btCmd;
			fTurn = data.fTurn;
		}
		public override void Log ()
		{
			Debug.Log("[G2C_Move] ");
			Debug.Log("                     btCmd " +btCmd);
			Debug.Log("                     fTurn " +fTurn);
		}
	}

	/// <summary>
	/// Type 207. It adds fAcc to G2C_Move's two fields and has no Log override.
	/// </summary>
	public class C2G_Move : MsgBase
	{
		public byte btCmd;
		public float fTurn;
		public float fAcc;
		public C2G_Move()
		{
			m_sType = 207;
		}
	}
	#endregion

	public class C2G_Damage : MsgBase//角色攻击成功（撞击到导弹）
	{
		/// <summary>
		/// usID and usDamage are both UInt16. Log joins them on one line after colons.
		/// </summary>
		public UInt16 usID;
		public UInt16 usDamage;
		public C2G_Damage()
		{
			m_sType = 291;
		}
		public override void Log()
		{
			Debug.Log("[C2G_Damage] usID:" + usID + " usDamage:" + usDamage );
		}
	}
	
	public class C2G_PlayerDamage : MsgBase//角色被击中
	{
		/// <summary>
		/// The only payload is a UInt16 damage value in the range 0 to 65535.
		/// </summary>
		public UInt16 usDamage;
		public C2G_PlayerDamage()
		{
			m_sType = 292;
		}
		public override void Log ()
		{
			Debug.Log("[C2G_PlayerDamage] usDamage:" + usDamage );
		}
	}
	
	public class G2C_DelMob : MsgBase//通知客户端 删除某个怪物
	{
		/// <summary>
		/// Type 293. usID is UInt16, the same width as the usID in C2G_Damage.
		/// </summary>
		public UInt16 usID;
		public G2C_DelMob()
		{
			m_sType = 293;
		}
		public override void Log ()
		{
			Debug.Log("[G2C_DelMob] usID:" + usID );
		}
	}
    #endregion
}
