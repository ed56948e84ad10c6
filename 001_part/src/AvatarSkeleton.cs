/*
 * Loads the shared skeleton asset, keeps one persistent master copy, and hands out clones for
 * avatars. load starts the download under the fixed shared name; the given name only labels the
 * copies. Update instantiates the downloaded asset, releases the job and adds an AvatarAnimator,
 * then reports done once the animator's clips are ready.
 */
using UnityEngine;

public class AvatarSkeleton : MonoBehaviour
{
	bool m_bIsDone = false;
	WWWLoadingJob m_job = null;
	GameObject m_skeletonGO = null;
	AvatarAnimator m_animator = null;
	string m_szSkeletonName = string.Empty;
	
	const string szShareSkeletonName = "female";
	
	public void load( string szName )
	{
		Debug.Log ( szName );
		this.m_szSkeletonName = szName;
		
		m_job = WWWManager.getWWWLoadingJob( eResourceType.AVATAR, eAssetType.SKELETON, szShareSkeletonName );
		if( null == m_job )
		{
			this.enabled = false;
		}
		else
		{
			m_bIsDone = false;
			this.enabled = true;
		}
	}
	
	public GameObject GetSkeletonInstance()
	{
		if( m_skeletonGO )
		{
			GameObject go = Instantiate( m_skeletonGO ) as GameObject;
			go.name = m_szSkeletonName;
			
			// Removes the clone's copy of AvatarAnimator, leaving animation loading to the master
			// copy.
			Destroy( go.GetComponent<AvatarAnimator>( ) );
			
			return go;
		}
		
		return null;
	}
	
	public bool isDone()
	{
		return m_bIsDone;
	}

	void Update()
	{
		if( m_skeletonGO )
		{

			if( m_animator.isReady( ) )
			{
				this.enabled = false;	
				m_bIsDone = true;
			}
		}
		else if( m_job.isDone( ) )
		{
			m_skeletonGO = Instantiate( m_job.getAsset( ) ) as GameObject;
			m_skeletonGO.name = m_szSkeletonName;		
			// The master copy persists across scene loads so clones can be made later.
			GameObject.DontDestroyOnLoad( m_skeletonGO );
			WWWManager.delWWWLoadingJob( ref m_job );
			
			m_animator = m_skeletonGO.AddComponent<AvatarAnimator>();
			m_animator.load( szShareSkeletonName );
		}
	}
	
	public void OnDestroy()
	{
		if( null != m_skeletonGO )
		{
			Destroy( m_skeletonGO );
		}
		
		if( m_job != null )
		{
			WWWManager.delWWWLoadingJob( ref m_job );
		}
		
		if( null != m_animator )
		{
			Destroy( m_animator );
			m_animator = null;
		}
	}
	
	void Awake()
	{
		this.enabled = false;
	}
}
