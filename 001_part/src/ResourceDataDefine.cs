/// <summary>
/// Defines integer codes for server item kinds, item kinds, outfit and player genders, member
/// presence, exercise log periods and network message types. Each value is either assigned
/// explicitly or is the previous member plus one, so inserting a member renumbers every later
/// member up to the next explicit assignment.
/// </summary>
public enum eServerItemType
{ 
    EBIKE_UPDATE=1,
    EBIKE_COLOR,
    ESALON_SKIN_C,
    ESALON_HAIR_C,
    ESALON_FACE_M,
    ESALON_EMOTE_M,
    EBIKE_FREEUP
};

public enum eItemType
{ 
    NONE,
    BIKE_LEVEL,
    BIKE_COLOR,
    SKIN_COLOR,
    HAIR_COLOR,
    FACE_MODEL,
    FACE_MAT_F,    
    FREE_TICKET,
    BIKE_SKILL_PACK,
    BIKE_SKILL,
    
    /// <summary>
    /// Fixed at 12, so it does not follow on from BIKE_SKILL, which is 9.
    /// </summary>
    FACE_MAT_M = 12,

    NUM = 10
};

public enum eOutfitGender
{ 
	/// <summary>
	/// Here MALE is 0 and FEMALE is 1, the reverse of ePlayerGender, so casting between the two
	/// enums by number swaps the gender.
	/// </summary>
	MALE,
	FEMALE,
	All,
	NUM
};

public enum ePlayerGender
{
    FEMALE,
    MALE,
    NUM
};

public enum eMemState
{
    STRANGER=0,
    OFF_LINE,
    ON_LINE,
    PLAY,
    ROOM,
    CREATE
};

public enum eExerciseLogType
{
    DAILY,
    WEEKLY,
    MONTHLY,
    DATA_RECORD
};
/// <summary>
/// C2* : Client to Server  (Client傳送給Server)
/// *2C : Server to Client  (Server傳送給Client)
/// *2S : Server to Server  (Server傳送給Server)
/// 
/// Res_ErrCode  : 傳送錯誤碼
/// Res_Success  : 傳送成功之訊息碼 
/// </summary>
public enum eNetProtocolType
{
    Res_ErrCode = 1,
    Res_Success,

    Req_Quit,
    
    /// <summary>
    /// Fixed at 20; the next six members run from L2C_SecKey at 21 to C2L_ReqAuth at 26.
    /// </summary>
    ResAccState = 20,

    L2C_SecKey,    
    C2L_ReqAcc, 
    L2C_ResAcc, 
    C2L_Login,
    L2C_Login,
    C2L_ReqAuth,

    C2S_Login = 100,    
    /// <summary>
    /// Fixed at 102, so 101 has no member; C2G_Login is set to 106, which is the value the sequence
    /// would reach anyway.
    /// </summary>
    S2C_Login = 102,
    S2C_CharList,  
    C2S_ReqEnter,
    S2C_ResEnter,    

    C2G_Login = 106,        
    C2S_CreateChar,
    C2S_DelChar,
    S2C_CharDel,

    G2C_Login = 201,
    C2G_ReqEnterMap,    
    G2C_State,    
    G2C_Move,

    G2C_PopupUI,
    G2C_Channel,    

    C2G_Move = 207,     
    G2C_EnterMap,    
    G2C_QuitMap,    

    C2G_ReqGetItem = 210,   
    G2C_ResGetItem,
    G2C_SetBike,
    C2G_MapPos,
    G2C_MapPoss,

    C2G_BuyGold = 215,
    C2G_ReqGetGold,
    G2C_ShowEffect,
    G2C_CharProp,
    C2G_ReqFinish,    

    G2C_ResFinish=220,   
    G2C_MapOver,   
    G2C_MapReward,
    G2C_PartyScore,

    C2G_EnterRoom = 230,
    G2C_LobbyRoom,
    G2C_AddFriend,
        
    C2G_GetMemInfo,
    C2G_CreateRoom,
    G2C_RoomMem,   
    G2C_MemInfo,   
    G2C_FriendState,    
    G2C_ReadyRoom,   
    G2C_ReadyMap,       
       
    C2G_ReqRoomInvite,
    G2C_AskRoomInvite,
    C2G_ResRoomInvite,

    C2G_ReqInvite,
    G2C_AskInvite,
    C2G_ResInvite,

    C2G_DelFriend,   

    G2C_BikeSkill = 250,
    C2G_BikeSkill,
    C2G_UseSkill,
    G2C_UseSkill,
    G2C_CastSkill,
    G2C_ReadySingleMap,

    G2C_MoveEx = 256,
    C2G_MoveEx,

    C2G_Buy = 260,
    G2C_Item,    

    C2G_ReqBike = 264,   
    G2C_SkillList,

    C2G_SkillUpdate=270,
    C2G_MakeUp,

    C2G_BikeChange = 273,
    G2C_SkillBox,
    
    G2C_BarReward,  
    C2G_ReqLog,
    G2C_ResLog,   

    C2G_ReqRank,
    G2C_ResRank,
    G2C_ResMyRank,

    G2C_Speech,
    C2G_Speech,

    G2C_ResBank,

    G2C_AddAchieve,
    G2C_AchieveList,

    C2G_FaceOff,

    C2G_SearchFriend,
    /// <summary>
    /// Fixed at 289 while C2G_SearchFriend is 287, so 288 is unnamed; the four members after it
    /// take 290 to 293.
    /// </summary>
    G2C_InviteList = 289,

    C2G_CaloriesResult,

    C2G_Damage,
    C2G_PlayerDamage,
    G2C_DelMob
};
