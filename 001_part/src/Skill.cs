/// <summary>
/// SkillIcon的編號
/// </summary>
public enum eSkillIconType
{
    /// <summary>
    /// NUM (5) is one past the highest icon, HEAL = 4.
    /// </summary>
    NONE = 0,
    ATTACK = 1,
    SHIELD = 2,
    INVISIBLE = 3,
    HEAL = 4,
    NUM = 5
};

/// <summary>
/// 技能位置
/// </summary>
public enum eSkillSeat
{
    TALENT = 0,
    SKILL_BASE = 1,
    /// <summary>
    /// RIGHT is an alias of SKILL_BASE (1), so the skill seats are 1 to 4.
    /// </summary>
    SKILL_RIGHT = SKILL_BASE,
    SKILL_LEFT,
    SKILL_TOP,
    SKILL_BOTTOM,

    PROP_BASE = 5,
    /// <summary>
    /// The prop seats are 5 and 6, and NUM is 7, so TALENT through PROP_LEFT fill 0 to 6.
    /// </summary>
    PROP_RIGHT = PROP_BASE,
    PROP_LEFT,

    /// <summary>
    /// At 200 this is outside the 0 to NUM range.
    /// </summary>
    SKILL_BOMB = 200,

    NUM = 7
};

/// <summary>
/// 技能用到的道具類型
/// </summary>
public enum eSkillMaterialType
{
    /// <summary>
    /// Implicit values run from 0 to FILLRATE_ADD = 12, so order defines the ids.
    /// </summary>
    NONE = 0,
    INSTANT_HP_ADD,     // 回復血量
    SLOW_BOMB,          // 減速炸彈
    EQUIP_MULT,         // 強化
    GET_GOLD_MULT,      // 獲得金幣效果
    GET_DAMAGE_MULT,    // 造成傷害強化
    SUPER,              // 超級炸彈
    BOMB,               // 防身炸彈
    MAX_HP_ADD,         // 最大血量強化
    MAX_HP_MULT,        // 最大血量倍率
    REBORN,             // 重生能力
    FILLRATE_MULT,      // 血量回復倍率強化
    FILLRATE_ADD        // 血量回復量強化

};

/// <summary>
/// 武器的種類
/// </summary>
public enum eWeaponType
{
    MACHINE_GUN = 1,
    SHOT_GUN    = 2,
    FIRE_GUN    = 3,
    ROCKET_GRENADE = 4,
    /// <summary>
    /// This is 5, and NUM is 6.
    /// </summary>
    SHIELD,
    NUM
}
