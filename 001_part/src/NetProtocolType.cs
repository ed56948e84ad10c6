/// 網路封包傳輸正確與否
public enum eSuccCode
{
    MAP_LOADED = 1,
    L2S_Login,
    L2S_Quit,
    G2S_SALON,
    C2G_BlackHeart,
    C2G_HitWall,
    /// <summary>
    /// Fixed at 10, so 7 to 9 have no member; the members after it run from 11 to 15.
    /// </summary>
    C2G_ClearSkill = 10,
    G2C_ClearSkill,
    G2C_MapLoop,
    C2G_Hitable,
    G2C_HitedOK,
    C2G_HitedFinish,
    /// <summary>
    /// Fixed at 19, leaving 16 to 18 unnamed; the next two members take 20 and 21.
    /// </summary>
    C2G_QuitMap = 19,
    G2C_ONLINE_INVITE,
    G2C_OFFLINE_INVITE,
	/// <summary>
	/// Fixed at 23, so 22 has no member.
	/// </summary>
	G2C_RoomInvite = 23
}

/// 網路封包傳輸錯誤
public enum eErrCode
{
    /// <summary>
    /// Zero means no error, and every failure code is negative, set in bands from -1 to -6, -49 to
    /// -78 and -96 to -99.
    /// </summary>
    NO_ERROR = 0,

    LoginError  = -1,
    KICK_CON    = -2,
    KickOtherCon= -3,
    ServerMaintain = -4,

    ErrorAuth = -5,
    CreateAccFail = -6,

    CreateFail = -49,
    DataError  = -50,
    CreateRoom = -51,
    NoRoom     = -52,
    ROOM_OVER  = -53,
    NoMap      = -54,
    OffLine    = -55,
    InviteNoCreate = -56,
    IsFriend   = -57,
    InviteTime = -58,
    InviteNoJoin = -59,
    ANS_NO     = -60,

    CoolTime    = -61,
    NoBike      = -62,
    NoSale      = -63,
    NoStar      = -64,
    NoGold      = -65,  
    GenderError = -66,
    MakeUpError = -67,
    NoSkill     = -68,
    BuyError    = -69,
    NoItem      = -70,
    ErrorCombine= -71,
    ErrorBox    = -72,
    AuthError   = -73,

    NoLaBarTime = -74,
    ErrorLaBar  = -75,
    ErrSkillExist=-76,
    NameExist   = -77,
    NoSearchID  = -78,


    ErrorNumStr = -96, // 含數字
    ErrorEnNumStr  = -97, // 含英數字
    ErrorEnStr  = -98, // 含英文字
    ErrorSpcStr = -99,    // 特殊符號
}
