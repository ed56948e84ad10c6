/// <summary>
/// 音效的ID
/// </summary>
public enum eSoundID
{
    NONE = 0,
    CLICK = 1,    
    YELL = 7,
    EXPLOSION = 16,
    ENGINE_START_SUCC = 17,
    /// <summary>
    /// Every member is assigned explicitly, so declaration order sets no value; ENGINE_START_FAIL
    /// is 23.
    /// </summary>
    ENGINE_START_FAIL = 23,
    CAR_GO = 18,
    REPAIR = 19,
    DAMAGE_BITE = 20,
    DAMAGE_CLAW = 21,
    WARNING = 22,
    PLAYER_DAMAGE = 25
};
