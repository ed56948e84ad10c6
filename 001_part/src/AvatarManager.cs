/*
 * Holds one loaded skeleton per gender and the avatar color plate, and turns a CharShow record
 * into a dressed avatar. init, run as a coroutine, creates the skeletons and the color plate, then
 * waits for the skeletons. getAvatarAssembler clones the gender's skeleton and adds an
 * AvatarAssembler. setAvatarAssembler applies the colors and the four skinned parts, deriving
 * asset names from numeric codes through getModelMatString and getFaceModelMatString. The static
 * fields are shared, so the last AvatarManager to run Awake becomes the instance.
 */
using UnityEngine;
using System.Collections;

public class AvatarManager : MonoBehaviour
{
	private static AvatarSkeleton[] m_skeletons = null;
	private static AvatarManager m_instance = null;
	private static AvatarColorPlate m_colorPlate = null;
	
	public static AvatarManager getInstance
    {
        get { return m_instance; }
    }
	
	public AvatarColorPlate ColorPlate
	{
		get { return m_colorPlate; }
	}
	
	public void Awake()
	{
		m_instance = this;
	}
	
	public IEnumerator init()
	{
		m_skeletons = new AvatarSkeleton[(int)ePlayerGender.NUM];
		
		for( int i = 0; i < m_skeletons.Length; i++ )
		{
			m_skeletons[i] = this.gameObject.AddComponent<AvatarSkeleton>();
			// Each skeleton is named after the gender enum's text.
			m_skeletons[i].load( ((ePlayerGender)i).ToString() );
		}
		
		m_colorPlate = this.gameObject.AddComponent<AvatarColorPlate>();
		
		yield return loading();
	}
	
	// 성별에 따라서 스켈레톤이 작성된 AvatarAssembler를 리턴해준다.
	public static AvatarAssembler getAvatarAssembler( ePlayerGender eGender )
	{
		int index = (int)eGender;
		// Null when init has not run, the gender is out of range, or that skeleton has not
		// finished loading.
		if( m_skeletons != null && index < m_skeletons.Length )
		{
			GameObject instance = m_skeletons[index].GetSkeletonInstance();
			
			if( instance )
			{
				return instance.AddComponent<AvatarAssembler>();
			}
		}
		
		return null;
	}
	
	public static AvatarAssembler getAvatarAssembler( CharShow charShow )
	{	
		if( charShow == null )
		{
			return null;
		}
		
		ePlayerGender eGender = (ePlayerGender)charShow.btGender;
	
		AvatarAssembler assembler = getAvatarAssembler( eGender );
		
		if( null == assembler || !assembler.gameObject )
		{
			Debug.LogWarning( "[AvatarAssembler] " + eGender + " null" );
		}
		
		// Called even after the warning; setAvatarAssembler returns at once on a null assembler.
		setAvatarAssembler( assembler, charShow );
		
		return assembler;
	}

	public static void setAvatarAssembler( AvatarAssembler assembler, CharShow charShow )
	{
		if( charShow == null || null == assembler )
		{
			return;
		}
		
		string szModel = string.Empty;
		string szMat = string.Empty;
		
		ePlayerGender eGender = (ePlayerGender)charShow.btGender;
		
		// Colors go first; the assembler stores the indices and reapplies them once the parts
		// finish building.
		assembler.setHairColor( charShow.btC_hair );
        assembler.setSkinColor( charShow.btC_skin ); 
		
		getFaceModelMatString( charShow.btM_face, charShow.btM_emote, eGender, out szModel, out szMat );
		assembler.setAvatarPart( eAvatarPart.FACE, szModel, szMat );

		getModelMatString( charShow.usM_hair, eGender, eAvatarPart.HAIR, out szModel, out szMat );
        assembler.setAvatarPart( eAvatarPart.HAIR, szModel, szMat );

		getModelMatString( charShow.usM_ubody, eGender, eAvatarPart.UBODY, out szModel, out szMat );
        assembler.setAvatarPart( eAvatarPart.UBODY, szModel, szMat );

		getModelMatString( charShow.usM_lbody, eGender, eAvatarPart.LBODY, out szModel, out szMat );
		assembler.setAvatarPart( eAvatarPart.LBODY, szModel, szMat );
	}
		
	public static void getModelMatString( int iCode, ePlayerGender eGender, eAvatarPart ePart, out string szModel, out string szMat )
	{
		if( ePart == eAvatarPart.UBODY )
		{
			// Upper-body codes split into the thousands, the next two digits and the last digit,
			// with zeros raised to 1; 2153 gives model MALE_UBODY_15_2 and material
			// matMALE_UBODY_15_3.
			int	iSuffix	= iCode / 1000;
				iSuffix	= iSuffix == 0 ? 1 : iSuffix;
			int iMatIdx	= ( iCode % 1000 ) / 10;
			int	iMatSubIdx = iCode % 10;
			
			if( iMatIdx < 1 )
			{
				iMatIdx = 1;
			}
			
			if( iMatSubIdx < 1 )
			{
				iMatSubIdx = 1;
			}
			
			string szTmp = eGender.ToString() + "_" + ePart.ToString() + "_" + iMatIdx;
			szModel = szTmp + "_" + iSuffix;
			szMat = "mat" + szTmp + "_" + iMatSubIdx;
		}
		else if( ePart == eAvatarPart.FACE )  // Face 
		{
			// 305 gives model MALE_FACE_3 and material matMALE_FACE_1_5; the material always uses
			// face set 1.
			int iMainIndex = ( iCode % 1000 ) / 100;
			int iSubIndex = iCode % 100;
			if( iMainIndex < 1 )
			{
				iMainIndex = 1;
			}
			
			if( iSubIndex < 1 )
			{
				iSubIndex = 1;
			}
			
			szModel = eGender.ToString() + "_" + ePart.ToString() + "_" + iMainIndex;
			szMat = "mat" + eGender.ToString() + "_" + ePart.ToString() + "_" + "1_" + iSubIndex;
		}
		else
		{
			// Only the last three digits count: 1234 gives MALE_HAIR_23 and matMALE_HAIR_23_4, and
			// the default 11 gives MALE_HAIR_1 and matMALE_HAIR_1_1.
			int iMatIdx = ( iCode / 10 ) % 100;
			int iMatSubIdx = iCode % 10;
			
			if( iMatIdx < 1 )
			{
				iMatIdx = 1;
			}
			
			if( iMatSubIdx < 1 )
			{
				iMatSubIdx = 1;
			}
			
			szModel = eGender.ToString() + "_" + ePart.ToString() + "_" + iMatIdx;
			szMat = "mat" + szModel + "_" + iMatSubIdx.ToString();
		}
	}
	
	public static void getFaceModelMatString( int iFace, int iEmote, ePlayerGender eGender, out string szModel, out string szMat )
	{
		if( iFace < 1 )
		{
			iFace = 1;
		}
		
		if( iEmote < 1 )
		{
			iEmote = 1;
		}
		
		szModel = eGender.ToString() + "_" + eAvatarPart.FACE.ToString() + "_" + iFace;
		szMat = "mat" + eGender.ToString() + "_" + eAvatarPart.FACE.ToString() + "_" + "1_" + iEmote;
	}
	
	private static ePlayerGender charShowGetGender( int iGenderPart )
	{
		// Values 0 to 3 map to MALE and higher values to FEMALE; charShowGetPart subtracts 4 from
		// the latter, so 5 is FEMALE with part value 1.
		if( iGenderPart <= 3 )
		{
			return ePlayerGender.MALE;
		}
		
		return ePlayerGender.FEMALE;
	}
	
	private static eAvatarPart charShowGetPart( int iGenderPart )
	{
		if( iGenderPart >= 4 )
		{
			iGenderPart -= 4;
		}
		
		return (eAvatarPart)iGenderPart;
	}
	
	public static Color getColor( eAvatarColorType eType, int iIndex )
	{
		if( null != m_colorPlate )
		{
			return m_colorPlate.getColor( eType, iIndex );
		}
		
		return new Color( 0.7f, 0.7f, 0.7f, 1.0f );
	}
	
	private IEnumerator loading()
	{
		for( int i = 0; i < m_skeletons.Length; i++ )
		{
			// Recurses while any skeleton reports not done; null entries are skipped.
			if( null != m_skeletons[i] && !m_skeletons[i].isDone() )
			{
				yield return false;
				yield return loading();
			}
		}
		
		yield return true;
	}
}
