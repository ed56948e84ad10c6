/*
 * Holds one surprise bag, its ids, availability flag and item id array, and can dump them to the
 * log.
 */
using UnityEngine;

public class SurpriseBagData 
{
	public int iID;
	public string szID;
	public bool bIsAvailable;
	public int[] iItemIDs;
	
	public SurpriseBagData(int iIDTmp,string szIDTmp,bool bIsAvailableTmp, int[] iItemIDsTmp)
	{
		iID = iIDTmp;
		szID = szIDTmp;
		bIsAvailable = bIsAvailableTmp;
		iItemIDs = iItemIDsTmp;
	}
	
	public void Log()
	{
		Debug.Log("iID "+iID+" szID "+szID+" bIsAvailable "+bIsAvailable);	
		
		if(iItemIDs == null)
			Debug.Log("iItemIDs null");
		else
		{
			// Item ids are joined with a trailing comma and space, so ids 101 and 102 print as
			// "101, 102, ".
			string szLog = string.Empty;
			foreach(int i in iItemIDs)
				szLog += i + ", ";
			Debug.Log(szLog);
		}
		
	}
}
