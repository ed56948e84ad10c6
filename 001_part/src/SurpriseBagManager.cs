/*
 * Downloads the tab-separated surprise bag table at start and stores one SurpriseBagData per id in
 * a static dictionary; getSurpriseBagData returns null for unknown ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SurpriseBagManager : MonoBehaviour 
{
	static Dictionary<int,SurpriseBagData> m_dSurpriseBagDatas = null;
	
	IEnumerator Start()
	{
		yield return StartCoroutine(loadSurpriseBagData());
	}

	public static SurpriseBagData getSurpriseBagData(int iID)
	{
		if(m_dSurpriseBagDatas.ContainsKey(iID))
			return m_dSurpriseBagDatas[iID];
		return null;
	}
	
	IEnumerator loadSurpriseBagData()
	{
		m_dSurpriseBagDatas = new Dictionary<int, SurpriseBagData>();
		
		string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.ITEM,"surpriseBagData",eAssetType.TEXT);
		WWW www = new WWW(szWWWPath);	
		Debug.Log("[SurpriseBagManager] loading surpriseBagData path = "+szWWWPath);
		if(www == null) 
		{
			Debug.LogWarning("[SurpriseBagManager] null www");
			yield break;
		}	
		
		while(!www.isDone)
			yield return false;
		
		if(www.error != null)
		{
			Debug.LogWarning("[SurpriseBagManager] loading surpriseBagData error = "+www.error);
			yield break;	
		}
		
		string szContext = www.text;
		
		if(szContext == null || szContext.Length == 0)
		{
			Debug.Log("[SurpriseBagManager] loaded surpriseBagData text empty "+szContext);
			yield break;
		}
		
		string[] szLines = szContext.Split('\n');
			
		foreach( string szLine in szLines)
		{
			string[] szSplit = szLine.Split('\t');
			int iID = 0;
			string[] szContentSplits = null;
			
			// Rows need at least 4 columns and a numeric id; the first row for an id wins and
			// later ones are logged and skipped.
			if(szSplit == null || szSplit.Length <= 3 || int.TryParse(szSplit[0],out iID) == false)
				continue;
			
			if(m_dSurpriseBagDatas.ContainsKey(iID))
			{
				Debug.LogWarning("[SurpriseBagManager] get duplicated "+iID);
				continue;
			}
			
			szContentSplits = szSplit[3].Split(',');
			if(szContentSplits == null || szContentSplits.Length == 0)
				Debug.LogWarning("[SurpriseBagManager] parse contents error "+szSplit[3]);
			else
			{
				int iParse = 0;
				List<int> iContents = new List<int>();
				// The loop steps by two, reading only entries 0, 2, 4 and so on, so "101,1,102,2"
				// yields items 101 and 102; entries that fail to parse are logged and left out,
				// but the bag is still stored.
				for(int i=0;i<szContentSplits.Length;i++,i++)
				{
					if(int.TryParse(szContentSplits[i],out iParse) == false)
						Debug.LogWarning("[SurpriseBagManager] parse contents error "+szSplit[3]);
					else
						iContents.Add(iParse);
				}
				
				// Availability is true only when column 1 is exactly "1"; column 2 supplies the
				// string id.
				m_dSurpriseBagDatas.Add(iID, new SurpriseBagData(iID,szSplit[2],"1"==szSplit[1],iContents.ToArray()));
			}

		}
	}
}
