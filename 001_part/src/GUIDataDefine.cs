/// <summary>
/// Defines integer codes for GUI screens, layers, widget kinds, event kinds, languages and info
/// kinds; every NUM member is implicit, so it equals the count of members before it.
/// </summary>
public enum eGUIName
{ 
    LOGIN,
    BikeCalibrate,
    ALERT,
    CONFIRM_MSG,
    GAME_HUD,
    RESULT,
    MENU,
    GARAGE,
    REFORM,
    CREATE_CHAR,
    SP_GARAGE,
    LEVEL_CLEAR,
    BIKE_INPUT,
    UNLOCK_MSG,
    GOLD,
    BTN_HINT,
    PART_PROFILE,
    NUM
};

public enum eGUILayer
{ 
    NOTIFY,
    MESSAGE,
    UI,
    NORMAL
};

public enum eGUIUtilityType
{ 
    LABEL,
    BUTTON,
    TEXT_FIELD
};

public enum eEventType
{ 
    CLICK,
    CHANGE
};

public enum eLanguageType
{
    CHINESE,
    ENGLISH,
    NUM
};

public enum eInfoType
{
    SKINNEDMESH_BONE,
    ACCESSORY,
    NUM
};
