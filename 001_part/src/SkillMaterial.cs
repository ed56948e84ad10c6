/*
 * Holds one row of the skill material table; the loader fills it through the field constructor,
 * which casts the type number to eSkillMaterialType, and the third constructor copies all seven
 * fields from another instance into a new object.
 */
using UnityEngine;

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
