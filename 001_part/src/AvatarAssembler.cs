/*
 * Builds a single skinned avatar mesh from hair, face, upper-body and lower-body parts, and
 * manages three accessory slots on a skeleton instance. setAvatarPart records the part, starts a
 * SkinnedLoader or an AvatarAccessory load, hides the renderer and enables Update. Update waits
 * until every skinned loader is done, then merges their meshes, bones and materials into the one
 * SkinnedMeshRenderer. It then reapplies the stored skin and hair colors and shows the renderer.
 * The bone dictionary built in Awake serves both the loaders and accessory attachment, so Awake
 * must run before any part is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarAssembler : MonoBehaviour
{
	public class AvatarPartInfo
	{
		public string	m_szModel	= string.Empty;
		public string	m_szMaterial = string.Empty;
		
		public AvatarPartInfo( string szModel, string szMat )
		{
			m_szModel = szModel;
			m_szMaterial = szMat;
		}
	}

	// color
	int m_iSkinColorIndex = 0;
	int m_iHairColorIndex = 0;
	
	// body parts
	AvatarPartInfo[] m_avatarPartInfos = null;
	
	
	/// <summary>
	/// setAvatarPart indexes m_skinnedLoaders by (int)ePart, so the four skinned parts must have
	/// enum values 0 to 3.
	/// </summary>
	eAvatarPart[]    m_eSkinnedPart = { eAvatarPart.HAIR, eAvatarPart.FACE, eAvatarPart.UBODY, eAvatarPart.LBODY };
	SkinnedLoader	 [] m_skinnedLoaders = null;
	
	eAvatarPart[]    m_eAccessoryPart = { eAvatarPart.A_BACK, eAvatarPart.A_HAND, eAvatarPart.A_HEAD };
	AvatarAccessory  [] m_accessories = null;
	
	SkinnedMeshRenderer m_renderer = null;
	Dictionary<string, Transform> m_boneDictionary = null;
	
	public bool isAccessoryPart( eAvatarPart ePart )
	{
		switch( ePart )
		{
		case eAvatarPart.A_BACK:
		case eAvatarPart.A_HAND:
		case eAvatarPart.A_HEAD:
			return true;
		}
		
		return false;
	}
	
	public int getAccessoryIndex( eAvatarPart ePart )
	{
		// This is the offset from A_BACK, so the accessory values must follow A_BACK consecutively
		// to land inside m_accessories.
		return (int)ePart - (int)eAvatarPart.A_BACK;
	}
	
	public Transform getSkeleton( string szName )
	{
		if( m_boneDictionary != null && m_boneDictionary.ContainsKey( szName ) )
		{
			return m_boneDictionary[szName];
		}
		
		return null;
	}
	
	public void setAvatarPart( eAvatarPart ePart, string szModelName, string szMatName )
	{
		int index = (int)ePart;
		
		m_avatarPartInfos[index] = null;
		m_avatarPartInfos[index] = new AvatarPartInfo( szModelName, szMatName );
		
		if( isAccessoryPart( ePart ) )
		{
			index = getAccessoryIndex( ePart );
			// Each slot's AvatarAccessory component is created once and reloaded on later changes.
			if( !m_accessories[index] )
			{
				m_accessories[index] = this.gameObject.AddComponent<AvatarAccessory>();
			}
			m_accessories[index].load( szModelName );
		}
		else
		{
			if( m_skinnedLoaders[index] != null )
			{
				m_skinnedLoaders[index].clear();
				m_skinnedLoaders[index] = null;
			}
			
			m_skinnedLoaders[index] = new SkinnedLoader();			
			m_skinnedLoaders[index].load( szModelName, szMatName );
		}
		this.enabled = true;
		// Hidden until Update finishes the rebuild, so a half-loaded avatar is not drawn.
		m_renderer.enabled = false;
	}
	
	public void setHairColor( int iIndex )
	{
		// hair color
		m_iHairColorIndex = iIndex;
		Color col = AvatarManager.getColor( eAvatarColorType.HAIR, m_iHairColorIndex );
		// Reading materials gives per-renderer instances, so the tint affects only this avatar.
		// Before the first rebuild there may be nothing to tint, but applyPlayerColor reapplies
		// the stored index after each rebuild.
		Material[] mats = m_renderer.materials;
		foreach( Material mat in mats )
		{
			if( mat.name.Contains( "_" + eAvatarPart.HAIR.ToString() ) )
			{
				mat.color = col;
			}
		}
	}
	
	public void setSkinColor( int iIndex )
	{
		// skin color
		m_iSkinColorIndex = iIndex;
		Color col = AvatarManager.getColor( eAvatarColorType.SKIN, m_iSkinColorIndex );
		Material[] mats = m_renderer.materials;
		foreach( Material mat in mats )
		{
			if( mat.name.Contains( "_" + eAvatarPart.FACE.ToString() ) )
			{
				mat.color = col;
			}
			else if( mat.name.Contains( "_" + eAvatarPart.UBODY.ToString() ) )
			{
				mat.color = col;
			}
			else if( mat.name.Contains( "_" + eAvatarPart.LBODY.ToString() ) )
			{
				mat.color = col;
			}
		}
	}
	
	private void applyPlayerColor()
	{	
		Color skinColor = AvatarManager.getColor( eAvatarColorType.SKIN, m_iSkinColorIndex );
		Color hairColor = AvatarManager.getColor( eAvatarColorType.HAIR, m_iHairColorIndex );
		
		Material[] mats = m_renderer.materials;
		// The else-if chain means a material whose name contains both _HAIR and a body tag gets
		// the hair color.
		foreach( Material mat in mats )
		{
			if( mat.name.Contains( "_" + eAvatarPart.HAIR.ToString() ) )
			{
				mat.color = hairColor;
			}
			else if( mat.name.Contains( "_" + eAvatarPart.FACE.ToString() ) )
			{
				mat.color = skinColor;
			}
			else if( mat.name.Contains( "_" + eAvatarPart.UBODY.ToString() ) )
			{
				mat.color = skinColor;
			}
			else if( mat.name.Contains( "_" + eAvatarPart.LBODY.ToString() ) )
			{
				mat.color = skinColor;
			}
		}
	}
		
	void Awake()
	{   
		this.enabled = false;
		m_renderer = this.gameObject.GetComponent<SkinnedMeshRenderer>();
		if( !m_renderer )
		{
			m_renderer = this.gameObject.AddComponent<SkinnedMeshRenderer>();
		}
		m_renderer.enabled = false;
		
		m_avatarPartInfos	= new AvatarPartInfo[(int)eAvatarPart.NUM]; // 4 skinned parts and 3 accessory parts
		m_skinnedLoaders	= new SkinnedLoader[m_eSkinnedPart.Length];
		m_accessories		= new AvatarAccessory[m_eAccessoryPart.Length];
		m_boneDictionary = new Dictionary<string, Transform>();
		// Transform names must be unique under the skeleton, since Dictionary.Add throws on a
		// duplicate key.
		Transform[] all = this.gameObject.GetComponentsInChildren<Transform>();
		foreach( Transform tr in all )
		{
			m_boneDictionary.Add( tr.name, tr );
		}
	}

	void Update()
	{
		// Accessories are not waited on; only the skinned loaders hold back the rebuild.
		foreach( SkinnedLoader sl in m_skinnedLoaders )
		{
			if( sl != null && !sl.isDone() )
				return;
		}
		
		List<CombineInstance> list = new List<CombineInstance>();
		List<Material>	mats = new List<Material>();
		List<Transform> bones = new List<Transform>();
		
		foreach( SkinnedLoader sl in m_skinnedLoaders )
		{
			if( sl != null )
				sl.generate( ref m_boneDictionary, list, mats, bones );
		}
		
		if( null != m_renderer.sharedMesh )
			Destroy( m_renderer.sharedMesh );
		
		if( m_renderer )
		{
			m_renderer.sharedMesh = new Mesh();
			// With mergeSubMeshes false, each part stays its own submesh in the same order as the
			// material list; with useMatrices false, the transforms in each CombineInstance are
			// ignored.
			m_renderer.sharedMesh.CombineMeshes( list.ToArray(), false, false );
			m_renderer.bones = bones.ToArray();
			m_renderer.materials = mats.ToArray();
		}
        
		list.Clear();
		mats.Clear();
		bones.Clear();
        
		applyPlayerColor();
        m_renderer.enabled = true;
	
		this.enabled = false;
	}
	
	public void OnDestroy()
	{
		if( m_renderer )
		{
			Destroy( m_renderer );
			m_renderer = null;
		}
		
		if( m_skinnedLoaders != null )
		{
			for( int i = m_skinnedLoaders.Length-1; i >= 0; i-- )
			{
				if( m_skinnedLoaders[i] != null )
				{
					m_skinnedLoaders[i].clear();
					m_skinnedLoaders[i] = null;
				}
			}
			
			m_skinnedLoaders = null;
		}
		
		if( m_avatarPartInfos != null )
		{
			for( int i = m_avatarPartInfos.Length-1; i >= 0; i-- )
			{
				m_avatarPartInfos[i] = null;
			}
			
			m_avatarPartInfos = null;
		}

		Destroy( this.gameObject );
		Debug.Log( this.gameObject );
	}
    
    /// <summary>
    /// True whenever Update is off: before any part is set and after each rebuild.
    /// </summary>
    public bool IsDone
    {
        get { return !this.enabled; }    
    }
}
