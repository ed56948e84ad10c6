using UnityEngine;

//外物效果
public enum eSkillMaterialType
{
    NONE = 1,

    HORSE = 2,	//坐騎

    SIZE_EFFECT = 3,	//大小

    EXTRA_SPEED = 4,	//瞬間的加速度

    EXTEND_PROTECT_TIME = 5,	//防護罩

    SPEED_BONUS = 6,	//能力持續性的額外增益	
    ROTATE_SPEED_BONUS = 7, //能力持續性的額外增益
    ACCELERATION_BONUS = 8, //能力持續性的額外增益
    MASS_BONUS = 9,	//能力持續性的額外增益

    SPEED_DOWN = 10,//能力持續性的額外減少	
    ROTATE_SPEED_DOWN = 11,//能力持續性的額外減少
    ACCELERATION_DOWN = 12,//能力持續性的額外減少
    MASS_DOWN = 13,	//能力持續性的額外減少

    KNOCKBACK = 14,	//擊退
};

/// <summary>
/// One effect row from skillDataMaterial; the copy constructor lets each user change its own copy.
/// </summary>
public class SkillMaterial
{
    public int iID;

    public string szName = string.Empty;

    public eSkillMaterialType eType;

    public int iArg;

    public int iDuration;

    public int iInterval;

    public string szIconID = string.Empty;

    public SkillMaterial()
    {

    }

    public SkillMaterial(int id, string name, int type, int arg, int duration, int interval, string iconID)
    {
        iID = id;
        szName = name;
        // The number is cast without a range check, so values outside 1..14 give an unnamed enum
        // value.
        eType = (eSkillMaterialType)type;
        iArg = arg;
        iDuration = duration;
        iInterval = interval;
        szIconID = iconID;
    }

    public SkillMaterial(SkillMaterial mat)
    {
        iID = mat.iID;
        szName = mat.szName;
        eType = mat.eType;
        iArg = mat.iArg;
        iDuration = mat.iDuration;
        iInterval = mat.iInterval;
        szIconID = mat.szIconID;
    }
};
