/*
 * Loads the skin and hair color tables through the ColorPlate base and looks up colors by type and
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarColorPlate : ColorPlate
{
	protected const string m_szHairFileName = "hairColor";
	protected const string m_szSkinFileName = "skinColor";
	
	public static string SkinFileName
	{
		get	{ return m_szSkinFileName; }
	}
	
	public static string HairFileName
	{
		get { return m_szHairFileName; }
	}
	
	public IEnumerator Start()
	{
		m_eResourceType = eResourceType.AVATAR;
        m_colorList = new List<Color[]>();
                
		// Skin loads before hair, which puts skin at list index 0 and hair at 1, matching
		// eAvatarColorType.
		yield return StartCoroutine( loadColorFile( m_szSkinFileName ) );
		yield return StartCoroutine( loadColorFile( m_szHairFileName ) );
	}
	
	// 0 Skin, 1 Hair
	public Color getColor( eAvatarColorType eType, int iIndex )
	{
		int index = (int)eType;
		if( m_colorList.Count > index && m_colorList[index] != null && m_colorList[index].Length > iIndex )
		{
			return m_colorList[index][iIndex];
		}
		
		// Returned before the tables load, or for an index past the table end.
		return new Color( 0.7f, 0.7f, 0.7f, 1.0f );
	}
}
