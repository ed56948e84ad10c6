/*
 * Downloads a tab-separated achievement table when the component starts and keeps it in two static
 * lookups, records by id and id lists by achievement type. Start only runs the loader coroutine,
 * and the dictionaries fill after the download finishes. Each accepted row becomes an AchieveData
 * that is added to both maps in the same step, so the type lists and the id map agree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchieveManager : MonoBehaviour 
{
	private static Dictionary<int,AchieveData> m_dAchieveDatas = null;
	private static Dictionary<eAchieveType,List<int>> m_dAchieveTypeIDs;
	
	IEnumerator Start()
	{
		yield return StartCoroutine(loadAchieveData());
	}

	public static AchieveData getAchieveData(int iID)
	{
		if(m_dAchieveDatas.ContainsKey(iID))
			return m_dAchieveDatas[iID];
		return null;
	}
	
	public static List<int> getAchieveIDsByType(eAchieveType eType)
	{
		if(m_dAchieveTypeIDs.ContainsKey(eType))
			return m_dAchieveTypeIDs[eType];
		
		Debug.LogWarning("[AchieveManager] not contains key "+eType);
		return null;
	}
	
	IEnumerator loadAchieveData()
	{
		m_dAchieveDatas = new Dictionary<int, AchieveData>();
		m_dAchieveTypeIDs = new Dictionary<eAchieveType, List<int>>();
		
		string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.ITEM,"achieveData",eAssetType.TEXT);
		WWW www = new WWW(szWWWPath);	
		Debug.Log("[AchieveManager] loading AchieveData path = "+szWWWPath);
		if(www == null) 
		{
			Debug.LogWarning("[AchieveManager] null www");
			yield break;
		}	
		
		// Polls once per frame until the download completes.
		while(!www.isDone)
			yield return false;
		
		if(www.error != null)
		{
			Debug.LogWarning("[AchieveManager] loading AchieveData error = "+www.error);
			yield break;	
		}
		
		string szContext = www.text;
		
		if(szContext == null || szContext.Length == 0)
		{
			Debug.Log("[AchieveManager] loaded AchieveData text empty "+szContext);
			yield break;
		}
		
		// Rows are split on newline only, so a carriage return stays on the last column;
		// int.TryParse accepts it as trailing whitespace.
		string[] szLines = szContext.Split('\n');
			
		foreach( string szLine in szLines)
		{
			string[] szSplit = szLine.Split('\t');
			int iID = 0;
			eAchieveType eType = eAchieveType.NONE;
			int iType = 0;
			int iRule = 0;
			int iArg = 0;
			int[] iVals = new int[4];
			int iName = 0;
			int[] iPs = new int[3];
			
			// A row needs at least 14 columns, with a numeric id in column 0 and type in column 2;
			// blank and header rows drop out here, and column 1 is never read.
			if(szSplit == null || szSplit.Length <= 13 || int.TryParse(szSplit[0],out iID) == false || int.TryParse(szSplit[2],out iType) == false)
				continue;
			
			// The first row with a given id wins; later duplicates are logged and dropped.
			if(m_dAchieveDatas.ContainsKey(iID))
			{
				Debug.LogWarning("[AchieveManager] get duplicated "+iID);
				continue;
			}
			
			eType = (eAchieveType)iType;
			// Optional numeric fields fall back to 0, while column 9 is passed through unparsed as
			// the image id.
			if(int.TryParse(szSplit[3],out iRule) == false)
				iRule = 0;
			if(int.TryParse(szSplit[4],out iArg) == false)
				iArg = 0;
			if(int.TryParse(szSplit[5],out iVals[0]) == false)
				iVals[0] = 0;
			if(int.TryParse(szSplit[6],out iVals[1]) == false)
				iVals[1] = 0;
			if(int.TryParse(szSplit[7],out iVals[2]) == false)
				iVals[2] = 0;
			if(int.TryParse(szSplit[8],out iVals[3]) == false)
				iVals[3] = 0;
			if(int.TryParse(szSplit[10],out iName) == false)
				iName = 0;
			if(int.TryParse(szSplit[11],out iPs[0]) == false)
				iPs[0] = 0;
			if(int.TryParse(szSplit[12],out iPs[1]) == false)
				iPs[1] = 0;
			if(int.TryParse(szSplit[13],out iPs[2]) == false)
				iPs[2] = 0;
			
			if(m_dAchieveTypeIDs.ContainsKey(eType) == false)
			{
				Debug.LogWarning("[AchieveManager] new list "+eType);
				m_dAchieveTypeIDs.Add(eType, new List<int>());
			}
			
			AchieveData tmp = new AchieveData(iID,eType,iRule,iArg,iVals,szSplit[9],iName,iPs);
		
			m_dAchieveTypeIDs[eType].Add(iID);
		
			m_dAchieveDatas.Add(iID,tmp);
		}
	}
}
