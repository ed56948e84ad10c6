/*
 * Holds one outfit record: an id, availability, string id, gender, six ushort fields and an icon
 * id.
 */
using UnityEngine;

public class OutfitData 
{
	public int iID;
	public bool bIsAvailable = true;
	
	public string szID = string.Empty;
	public eOutfitGender eGender = eOutfitGender.All;
	public ushort usM_hair;
	public ushort usM_ubody;
	public ushort usM_lbody;
	public ushort usA_head;
	public ushort usA_back;
	public ushort usA_hand;
	public string szIconID = string.Empty;
	
	/// <summary>
	/// Every argument is copied straight into its field without validation, so the field
	/// initializers, such as eOutfitGender.All, are always replaced.
	/// </summary>
	public OutfitData (int iIDTmp, bool bIsAvailableTmp, string szIDTmp, eOutfitGender eGenderTmp, ushort usM_hairTmp, ushort usM_ubodyTmp, ushort usM_lbodyTmp, ushort usA_headTmp, ushort usA_backTmp, ushort usA_handTmp, string szIconIDTmp)
	{
		iID = iIDTmp;
		bIsAvailable = bIsAvailableTmp;
		szID = szIDTmp;
		eGender = eGenderTmp;
		usM_hair = usM_hairTmp;
		usM_ubody = usM_ubodyTmp;
		usM_lbody = usM_lbodyTmp;
		usA_head = usA_headTmp;
		usA_back = usA_backTmp;
		usA_hand = usA_handTmp;
		szIconID = szIconIDTmp;
	}
}
