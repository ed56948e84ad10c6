/*
 * Downloads the tab-separated shop table at start and files each entry into one list per shop
 * type, indexed by the enum value, with eShopType.NUM as the array length. The array is only
 * allocated after the loader's first yield, so it is null until the coroutine resumes.
 * getShopDatasByType returns the stored list for an in-range type and logs and returns null
 * otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour 
{
	static List<ShopData>[] m_shopDatas = null;
	
	IEnumerator Start()
	{
		yield return StartCoroutine(loadShopData());
	}

	public static List<ShopData> getShopDatasByType(eShopType eType)
	{
		int iIdx = (int)eType;
		if(iIdx >= m_shopDatas.Length)
			Debug.LogWarning("[ShopManager] out of range "+iIdx+"/"+m_shopDatas.Length);
		else
			return m_shopDatas[iIdx];
		return null;
	}
	
	IEnumerator loadShopData()
	{
		yield return true;
		
		m_shopDatas = new List<ShopData>[(int)eShopType.NUM];
		for(int a=0;a<m_shopDatas.Length;a++)
			m_shopDatas[a] = new List<ShopData>();
		
		string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.ITEM,"shopData",eAssetType.TEXT);
		WWW www = new WWW(szWWWPath);	
		Debug.Log("[ShopManager] loading shopData path = "+szWWWPath);
		if(www == null) 
		{
			Debug.LogWarning("[ShopManager] null www");
			yield break;
		}	
		
		while(!www.isDone)
			yield return false;
		
		if(www.error != null)
		{
			Debug.LogWarning("[ShopManager] loading shopData error = "+www.error);
			yield break;	
		}
		
		string szContext = www.text;
		
		if(szContext == null || szContext.Length == 0)
		{
			Debug.Log("[ShopManager] loaded shopData text empty "+szContext);
			yield break;
		}
		
		string[] szLines = szContext.Split('\n');
			
		foreach( string szLine in szLines)
		{
			string[] szSplit = szLine.Split('\t');
			int iType = 0;
			int iSubType = 0;
			int iItemID = 0;
			int iStar = 0;
			int iGold = 0;
			int iState = 0;
			
			bool bIsAviliableTmp = true;
			
			if(szSplit != null && szSplit.Length > 6)	
			{
				// Only rows whose column 0 parses to 1 are kept; iType first holds that flag and
				// is then overwritten by the shop type from column 1, and item id in column 3 and
				// gold in column 5 must also parse.
				if (int.TryParse(szSplit[0],out iType) && iType == 1 &&
						int.TryParse(szSplit[1],out iType) && 
						int.TryParse(szSplit[3],out iItemID) && 
						int.TryParse(szSplit[5],out iGold))
				{
					// Types at or past NUM are logged and skipped.
					if(iType >= m_shopDatas.Length)
						Debug.LogWarning("[ShopManager] get error shop type "+iType+" "+iItemID+" "+iGold);
					else
					{
						if(int.TryParse(szSplit[2],out iSubType) == false)	
							iSubType = 0;
						if(int.TryParse(szSplit[4],out iStar) == false) 
							iStar = 0;
						if(int.TryParse(szSplit[6],out iState) == false) 
							iState = 0;
						
						bIsAviliableTmp = szSplit[0] == "1";
						m_shopDatas[iType].Add(new ShopData(bIsAviliableTmp, iType ,iSubType,iItemID,iStar,iGold,iState));
					}
				}
			}
			else
				Debug.LogWarning("[ShopManager] split length error "+szLine);
		}
	}
}
