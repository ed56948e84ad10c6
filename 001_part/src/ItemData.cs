/*
 * Holds one row of the item table as the item loader parses it: numeric and string ids, item type,
 * argument, icon id and info id, with Log printing them over two lines.
 */
using UnityEngine;

public class ItemData 
{
	public int iID;
	public string szID = string.Empty;
	public eItemType eType;
	public int iArg;
	public string szIconID = string.Empty;
	public int iInfoID;
	
	public ItemData(int iIDTmp,string szIDTmp,eItemType eTypeTmp,int iArgTmp,string szIconIDTmp,int iInfoIDTmp)
	{
		iID = iIDTmp;
		szID = szIDTmp;
		eType = eTypeTmp;
		iArg = iArgTmp;
		szIconID = szIconIDTmp;
		iInfoID = iInfoIDTmp;
	}
	
	public void Log()
	{
		Debug.Log("iID "+iID+" szID "+szID+" eType "+eType);	
		Debug.Log("iArg "+iArg+" szIconID "+szIconID+" iInfoID "+ iInfoID);
	}
}
