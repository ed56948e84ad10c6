/*
 * Plain data types for skills. SkillData holds one row of the skill table and keeps its stock in
 * PlayerPrefs. SkillShopData holds a shop row whose name and comment come from Language.
 * PlayerSkillData takes its SkillData from Main.g_skillManager, so it shares that object's stock
 * with every other holder while keeping its own cooldown clock.
 */
using UnityEngine;
using System;

public enum eVariableType
{
    DOUBLE = 0,
    SKILL_CD,
    NUM,
};

public class SkillData
{
	public int iSkillID ;
	public string szName = string.Empty;
	
	//技能的啟動條件
	public eActiveConditionType eActiveCondition;
	public int iActiveConditionArg;
	
	//技能所在的滿槽順序
	public eEquipPosiEnum eEquipPosi;
	
	//技能個效果的界接s
	public int[] iSkillMaterialIDs = new int[3];

    //道具使用時特效的ID
    public int iParticleSetID = 0;

    //道具使用時特效顯示時間
    public int iParticleInterval = 0;
	
	//道具在商店的ID
	public string szItemID = string.Empty;

    //道具CD
    public int iCD = 0;

    //icon
	public string szUIImg = string.Empty;
    public string szGameImg = string.Empty;

    //道具庫存
    private int iCount = 0;
    public eSkillIconType eSkillIcon;

    public SkillData()
    {
    }

    public SkillData(int iID, string szSkillName, int iActiveCond, int iActiveCondArg, int iEquipPosi, int iMaterialID0, int iMaterialID1, int iMaterialID2, int iPartSetID, int iPartInterval, string szItem, int iCoolDown, string szUIImage, string szGameImage)
    {
        iSkillID = iID;
        szName = szSkillName;
        eActiveCondition = (eActiveConditionType)iActiveCond;
        iActiveConditionArg = iActiveCondArg;
        eEquipPosi = (eEquipPosiEnum)iEquipPosi;

        iSkillMaterialIDs[0] = iMaterialID0;
        iSkillMaterialIDs[1] = iMaterialID1;
        iSkillMaterialIDs[2] = iMaterialID2;

        iParticleInterval = iPartInterval;
        iParticleSetID = iPartSetID;

        szItemID = szItem;

        iCD = iCoolDown;

        szUIImg = szUIImage;
        szGameImg = szGameImage;

        //讀取PlayerPrefs的道具數量
        if (PlayerPrefs.HasKey("skill" + iSkillID + "Amount"))
        {
            iCount = PlayerPrefs.GetInt("skill" + iSkillID + "Amount");
        }
        else
        {
            iCount = 0;
        }
    }

    /// <summary>
    /// Stock is read by the field constructor, and written back here, under the PlayerPrefs key
    /// "skill" + ID + "Amount", such as "skill5Amount" for ID 5; the parameterless constructor
    /// leaves it at 0 without reading.
    /// </summary>
    public int Count
    {
        get { return iCount; }
        set
        {
            // Negative values clamp to 0, so setting -2 stores 0, and every set writes
            // PlayerPrefs, even when the value is unchanged.
            if (0 > value)
            {
                iCount = 0;
            }
            else
            {
                iCount = value;
            }

            //儲存數量到PlayerPrefs
            PlayerPrefs.SetInt("skill" + iSkillID + "Amount", iCount);
        }
    }
};

public class SkillShopData
{
    private int iSkillID;
    private int iMoney;
    private int iNameID;
    private int iCommentID;

    public SkillShopData(int iID, int iMoneyTmp, int iNameIDTmp, int iCommentIDTmp)
    {
        iSkillID = iID;
        iMoney = iMoneyTmp;
        iNameID = iNameIDTmp;
        iCommentID = iCommentIDTmp;
    }

    public int SkillID
    {
        get { return iSkillID; }
    }

    public int Money
    {
        get { return iMoney; }
    }

    public string Name
    {
        // Looked up through Language on each read; the loader passes -1 when the row has no name
        // column.
        get { return Language.GetString(iNameID); }
    }

    public string Comment
    {
        get { return Language.GetString(iCommentID); }
    }
}

public class PlayerSkillData
{
	public int iSkillID;
    public SkillData skillData;
    private float fNextTime = 0;

	public PlayerSkillData()
	{
	}
	
	public PlayerSkillData( int id )
	{
		iSkillID = id ;

        skillData = Main.g_skillManager.GetSkillData(iSkillID);
	}

    /// <summary>
    /// Cooldown is checked before stock, so a skill still cooling down logs the cooldown warning
    /// even with no stock left; skillData must be non-null, and the constructor gets null when the
    /// manager has no row for the ID.
    /// </summary>
    public bool Use()
    {
        //CD時間
        if (fNextTime > Time.time)
        {
            Debug.LogWarning("Skill id " + iSkillID + " cold down");
            return false;
        }

        if (skillData.Count <= 0)
        {
            Debug.LogWarning("Skill id " + iSkillID + " count<=0");
            return false;
        }

        skillData.Count = skillData.Count - 1;
        // iCD is added to Time.time, so it counts seconds: used at 10.0 with iCD 5, the next use
        // passes once Time.time reaches 15.0, since only a strictly greater fNextTime blocks it.
        fNextTime = Time.time + skillData.iCD;

        return true;
    }
};
