/*
 * Holds one achievement record built by the achievement loader: ids, type, rule, argument, four
 * values, an image id and per-level values.
 */
using UnityEngine;

public class AchieveData 
{
	public int m_iAchieveID;
	public eAchieveType m_eType;
	public int m_iRule;
	public int m_iArg;
	public int[] m_iValues;
	public int m_iName;
	public string szImageID = string.Empty;
	public int[] m_iLvPs;
	public int iMaxLV = 4;
	
	public AchieveData()
	{
	}
	
	public AchieveData(int iID,eAchieveType eType,int iRule,int iArg,int[] iVals,string szImg,int iName,int[] iPs)
	{
		m_iAchieveID = iID;
		m_eType = eType;
		m_iRule = iRule;
		m_iArg = iArg;
		m_iValues = iVals;
		m_iName = iName;
		m_iLvPs = iPs;
		szImageID = szImg;
		
		// For rule 1 or 9 the values are scaled down in place, so the caller's array changes: 25
		// becomes 2, since 2.5 is truncated.
		if(m_iRule == 1 || m_iRule == 9)
		{
			for(int i=0;i<m_iValues.Length;i++)
				m_iValues[i] = (int)(m_iValues[i] * 0.1f);
		}
	}
}
