/*
 * Loads one accessory prefab for an avatar, attaches it to a named bone of the AvatarAssembler on
 * the same GameObject, and assigns materials to its sub-meshes once they arrive. load starts the
 * download and enables the component. Update then runs in two phases: first it waits for the
 * download and parses the prefab's StringComponent lines, then it waits for every
 * MeshMaterialLoader before applying materials and disabling itself. isDone also turns true in the
 * empty and failed cases. clear, called by load and OnDestroy, tears down the instance, the job
 * and the loaders.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarAccessory : MonoBehaviour
{
	/// <summary>
	/// Found in Awake on the same GameObject; when it is missing, setLinkBone leaves the bone null.
	/// </summary>
	private AvatarAssembler m_assembler = null;
	private bool m_bIsDone = false;
	private WWWLoadingJob m_job = null;
	private GameObject m_accessoryGO = null;
	private string   m_szAccessoryName = string.Empty;
	private string[] m_szAccessoryInfos = null;
	/// <summary>
	/// One entry per StringComponent line after the first, in line order.
	/// </summary>
	private MeshMaterialLoader[] m_meshMatLoaders = null;
	private Transform m_linkBone = null;
		
	public void load(string szName)
	{
        // Releasing the previous instance, job and loaders first lets an existing component be
        // reloaded with a new name, as AvatarAssembler does for each slot.
        clear();
		m_szAccessoryName = szName;
		
		if( szName != null && szName.Length > 0 )
		{
			Debug.Log( szName );
			m_job = WWWManager.getWWWLoadingJob(eResourceType.AVATAR, eAssetType.ACCESSORY, m_szAccessoryName );
		}
		
        // A null or empty name, or no job from WWWManager, finishes at once with no accessory and
        // keeps Update off.
        if( null == m_job )
		{
			m_bIsDone	= true;
			this.enabled	= false;
			return;
		}
		
		m_bIsDone	= false;
		this.enabled	= true;
	}
	
	void Update()
	{        
        if( m_accessoryGO )
        {
			// Null when the prefab carried no StringComponent with at least two lines: no
			// materials to wait for.
			if( m_meshMatLoaders == null )
				m_meshMatLoaders = new MeshMaterialLoader[0];
            
			foreach( MeshMaterialLoader ml in m_meshMatLoaders )
            {
				if( ml != null && !ml.isDone() )
					return;
			}
			
			// Reached only when every loader is done; a mesh name with no matching child is
			// skipped.
			foreach( MeshMaterialLoader ml in m_meshMatLoaders )
			{
				if( ml != null )
				{
					GameObject subGO = getSubGameObject( ml.m_szMeshName );
					if( subGO )
					{
						// getMaterials drops null materials, so the array can be shorter than the
						// list of names.
						subGO.renderer.sharedMaterials = ml.getMaterials();
					}
				}
			}
			
			this.enabled	= false;
			m_bIsDone = true;
		}
		else if( m_job.isDone() )
		{
			// A failed download leaves no asset: done, with no accessory.
			if( !m_job.getAsset() )
			{
				this.enabled	= false;
				m_bIsDone = true;
				return;
			}
			m_accessoryGO = Instantiate( m_job.getAsset() ) as GameObject;
			m_accessoryGO.name = m_szAccessoryName;
			
			 // parse data
            StringComponent stc = m_accessoryGO.GetComponent<StringComponent>();
			
			if( stc != null && stc.m_content != null && stc.m_content.Length >= 2 )
			{
				m_szAccessoryInfos = stc.m_content;
				setLinkBone( m_szAccessoryInfos[0] );
				m_meshMatLoaders = new MeshMaterialLoader[m_szAccessoryInfos.Length-1];
				string[] sList = null;
				
				for( int i = 1; i < m_szAccessoryInfos.Length; i++ )
				{
					sList = m_szAccessoryInfos[i].Split( '\t' );
					m_meshMatLoaders[i-1] = new MeshMaterialLoader( sList[0], sList.Length-1 );
					
					for( int k = 1; k < sList.Length; k++ )
					{
						m_meshMatLoaders[i-1].m_matLoaders[k-1] = new MaterialLoader();
						m_meshMatLoaders[i-1].m_matLoaders[k-1].load( sList[k], eResourceType.AVATAR );
					}
				}
			}
		}
	}
	
	public bool isDone()
	{
		return m_bIsDone;
	}
	
	public void clear()
	{
		if( m_accessoryGO )
		{
			Destroy( m_accessoryGO );
		}
		
		if( m_job != null )
		{
			WWWManager.delWWWLoadingJob( ref m_job );
		}
		
		if( m_meshMatLoaders != null )
		{
			for( int i = m_meshMatLoaders.Length-1; i >= 0; i-- )
			{
				if( m_meshMatLoaders[i] != null )
				{
					m_meshMatLoaders[i].clear();
					m_meshMatLoaders[i] = null;
				}
			}
			
			m_meshMatLoaders = null;
		}
		
        m_szAccessoryInfos = null;
		m_szAccessoryName = null;
	}
	
	// private method
	private GameObject getSubGameObject( string szName )
	{
		// Searches the whole hierarchy, root included, and returns the first Transform whose name
		// matches exactly.
		Transform[] all = m_accessoryGO.GetComponentsInChildren<Transform>();
		foreach( Transform tr in all )
		{
			if( szName == tr.name )
			{
				return tr.gameObject;
			}
		}
		
		return null;
	}
	
	void OnDestroy()
	{
		clear();
	}
	
	private void setLinkBone( string szName )
	{
		if( m_assembler )
		{
			m_linkBone = m_assembler.getSkeleton( szName );
		}
		
		if( m_accessoryGO )
		{
			// A missing bone gives a null parent, which leaves the accessory at the scene root;
			// the zeroed local position and rotation snap it onto the bone when one is found.
			m_accessoryGO.transform.parent = m_linkBone;
			m_accessoryGO.transform.localPosition = Vector3.zero;
			m_accessoryGO.transform.localEulerAngles = Vector3.zero;
		}
		
		Debug.Log( szName + " " + m_assembler + " " + m_linkBone + " " + m_accessoryGO );
	}

	/// <summary>
	/// Starts disabled so Update runs only after load.
	/// </summary>
	void Awake()
	{
		this.enabled = false;
		m_assembler = this.gameObject.GetComponent<AvatarAssembler>();
	}
	
	class MeshMaterialLoader
	{
		public string 		  m_szMeshName	= string.Empty;
		public MaterialLoader[] m_matLoaders	= null;
				
		public MeshMaterialLoader( string szName, int iMatCount )
		{
			m_szMeshName = szName;
			m_matLoaders = new MaterialLoader[iMatCount];
		}
		
		/// <summary>
		/// Every MaterialLoader must be done; Update fills all entries before any loader is
		/// queried.
		/// </summary>
		public bool isDone()
		{
			foreach( MaterialLoader ml in m_matLoaders )
			{
				if( !ml.isDone() )
					return false;
			}
			
			return true;
		}
		
		public Material[] getMaterials()
		{
			List<Material> list = new List<Material>();
			Material mat = null;
			foreach( MaterialLoader ml in m_matLoaders )
			{
				mat = ml.getMaterial();
				if( mat )
				{
					list.Add( mat );
				}
			}
			
			return list.ToArray();
		}
		
		public void clear()
		{
			if( m_matLoaders != null )
			{
				for( int i = m_matLoaders.Length-1; i >= 0; i-- )
				{
					m_matLoaders[i].clear();
					m_matLoaders[i] = null;
				}
				
				m_matLoaders = null;
			}
 		}
	}
}
