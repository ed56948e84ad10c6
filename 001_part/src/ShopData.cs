/*
 * Holds one shop entry, converting raw integers for type and state into enums.
 */
using UnityEngine;

public class ShopData 
{
	public bool bIsAvailable = true;
	public eShopType eType = eShopType.BIKE_COLOR;
	public int iSubType;
	public eShopState eStateType;
	public int iStar;
	public int iGold;
	public int iItemID;
	
	public ShopData(bool bIsAvailableTmp, int iTypeTmp, int iSubTypeTmp, int iItemIDTmp, int iStarTmp, int iGoldTmp, int iStateTmp)
	{
		bIsAvailable = bIsAvailableTmp;
		// The casts do not check range, so an integer outside the enum yields an unnamed enum
		// value.
		eType = (eShopType)iTypeTmp;
		iSubType = iSubTypeTmp;
		iStar = iStarTmp;
		iGold = iGoldTmp;
		iItemID = iItemIDTmp;
		eStateType = (eShopState)iStateTmp;
	}
}
