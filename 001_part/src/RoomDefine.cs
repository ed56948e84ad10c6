/// <summary>
/// Integer codes for quit targets, room states, room kinds and room actions; both invite-answer
/// enums map NO to 0 and YES to 1.
/// </summary>
public enum eQuitOpt
{ 
    LOGIN,
    CHAR
};

public enum eRoomState
{ 
    WAIT_ENTER,
    WAIT_JOIN,
    WAIT_START,
    WAIT_GO,
    OK_GO,
    WAIT_FINISH,
    FINISH,
    QUIT
};

public enum eResRoomInviteAnswer
{ 
    NO,
    YES
};

public enum eResFriendInviteAnswer
{
    NO,
    YES
};

public enum eRoomType
{
    NONE,
    LOBBY,
    SHOP,
    GARAGE,
    SALON,
    TITLE,
    ACHIEVE,
    SKILL,
    LaBar,
    GAME_MAP,
    EnterLog,
    MyRoom,
    Bank,
    FRIENDROOM,
    FRIEND_INVITE
};

public enum eRoomAct
{ 
    LEAVE,
    JOIN
};
