/*
 * Downloads the tab-separated item table at start and indexes it statically by id and by item
 * type, with each ItemData instance shared between the two maps. It also maps the five face, skin
 * and hair item types to their shop types and back; any other value logs an error and returns the
 * NUM or NONE sentinel. Lookups return null for unknown keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour 
{
	static Dictionary<int,ItemData> m_dItemDatas = null;
	static Dictionary<eItemType,List<ItemData>> m_dItemDataLists;
	
	IEnumerator Start()
	{
		yield return StartCoroutine(loadItemData());
	}

	/// <summary>
	/// Mirrors getShopItemType for the same five pairs: FACE_MODEL maps to the FACE_MODEL shop
	/// type, while any other item type yields eShopType.NUM.
	/// </summary>
	public static eShopType getItemShopType(eItemType eType)
	{
		switch(eType)
		{
		case eItemType.FACE_MAT_F:			return eShopType.FACE_MAT_F;
		case eItemType.FACE_MAT_M:			return eShopType.FACE_MAT_M;
		case eItemType.FACE_MODEL:			return eShopType.FACE_MODEL;
		case eItemType.SKIN_COLOR:			return eShopType.SKIN_COLOR;
		case eItemType.HAIR_COLOR:			return eShopType.HAIR_COLOR;
		default:	Debug.LogError(eType +" not done yet !!");				break;
		}
		return eShopType.NUM;
	}
	
	public static eItemType getShopItemType(eShopType eType)
	{
		switch(eType)
		{
		case eShopType.FACE_MAT_F:			return eItemType.FACE_MAT_F;
		case eShopType.FACE_MAT_M:			return eItemType.FACE_MAT_M;
		case eShopType.FACE_MODEL:			return eItemType.FACE_MODEL;
		case eShopType.SKIN_COLOR:			return eItemType.SKIN_COLOR;
		case eShopType.HAIR_COLOR:			return eItemType.HAIR_COLOR;
		default:	Debug.LogError(eType +" not done yet !!");				break;
		}
		return eItemType.NONE;
	}
	
	public static ItemData getItemData(int iID)
	{
		if(m_dItemDatas.ContainsKey(iID))
			return m_dItemDatas[iID];
		return null;
	}
	
	/// <summary>
	/// The returned list is the stored instance, so a caller that modifies it changes the index.
	/// </summary>
	public static List<ItemData> getItemDatasByType(eItemType eType)
	{
		if(m_dItemDataLists.ContainsKey(eType))
			return m_dItemDataLists[eType];
		
		Debug.LogWarning("[ItemManager] not contains key "+eType);
		return null;
	}
	
	IEnumerator loadItemData()
	{
		m_dItemDatas = new Dictionary<int, ItemData>();
		m_dItemDataLists = new Dictionary<eItemType, List<ItemData>>();
		
		string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.ITEM,"itemData",eAssetType.TEXT);
		WWW www = new WWW(szWWWPath);	
		Debug.Log("[ItemManager] loading itemData path = "+szWWWPath);
		if(www == null) 
		{
			Debug.LogWarning("[ItemManager] null www");
			yield break;
		}	
		
		while(!www.isDone)
			yield return false;
		
		if(www.error != null)
		{
			Debug.LogWarning("[ItemManager] loading itemData error = "+www.error);
			yield break;	
		}
		
		string szContext = www.text;
		
		if(szContext == null || szContext.Length == 0)
		{
			Debug.Log("[ItemManager] loaded itemData text empty "+szContext);
			yield break;
		}
		
		string[] szLines = szContext.Split('\n');
			
		foreach( string szLine in szLines)
		{
			string[] szSplit = szLine.Split('\t');
			int iID = 0;
			int iType = 0;
			eItemType eType = eItemType.NONE;
			int iArg = 0;
			int iInfoID = 0;
			
			// A row needs at least 7 columns, with a numeric id in column 0 and type in column 3;
			// column 1 is never read, column 2 is the string id and column 5 the icon id.
			if(szSplit == null || szSplit.Length <= 6 || int.TryParse(szSplit[0],out iID) == false || int.TryParse(szSplit[3],out iType) == false)
				continue;
			
			// Duplicate ids keep the first row and log the rest.
			if(m_dItemDatas.ContainsKey(iID))
			{
				Debug.LogWarning("[ItemManager] get duplicated "+iID);
				continue;
			}
			
			eType = (eItemType)iType;
					
			if(int.TryParse(szSplit[4],out iArg) == false)	
				iArg = 0;
			
			if(int.TryParse(szSplit[6],out iInfoID) == false)	
				iInfoID = 0;
			
			// Type lists are created only when a row of that type appears, so getItemDatasByType
			// logs and returns null for types with no rows.
			if(m_dItemDataLists.ContainsKey(eType) == false)
			{
				m_dItemDataLists.Add(eType, new List<ItemData>());
			}
			
			ItemData tmp = new ItemData(iID,szSplit[2],eType,iArg,szSplit[5],iInfoID);
			
			m_dItemDataLists[eType].Add(tmp);
			
			m_dItemDatas.Add(iID,tmp);
		}
	}
}
