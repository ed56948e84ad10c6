/// <summary>
/// 類型為ResHandle的檔案路徑集合
/// </summary>
public enum eResourceType
{
    /// <summary>
    /// Values start at 0 and rise by one per member.
    /// </summary>
    AVATAR,
    PET,
    MAP,
    BIKE,
    MUSIC,
    SOUND,
    GUI_DATA,
    GUI_TEXTURE,
    SKILL,
    LANGUAGE,
    EFFECT,
    ITEM,
    SKILL_ICON,
    STATE_ICON,
    PROP,
    /// <summary>
    /// NUM is 15, the count of members before it.
    /// </summary>
    NUM
};
