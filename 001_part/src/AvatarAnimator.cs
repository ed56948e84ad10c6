/*
 * Loads the shared set of animation clips for a skeleton and adds them to an Animation component
 * on the same GameObject. load queues one download per name in the static table and enables
 * Update. Update walks the jobs in order, stops at the first unfinished one, and adds each
 * finished job's clip once. When no job is pending it sets isReady and disables itself;
 * AvatarSkeleton polls that flag. clear destroys the Animation component and releases every job.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarAnimator : MonoBehaviour
{
	private class AnimationJob
	{
		public WWWLoadingJob m_job = null;
		public bool m_bIsLoaded = false;
		
		public AnimationJob( string szName )
		{
			m_job = WWWManager.getWWWLoadingJob(eResourceType.AVATAR, eAssetType.ANIMATION, szName );
			m_bIsLoaded = false;
		}
	}
	
	// resource
	string m_szSkeletonName = string.Empty;
	bool m_isReady = false;
	List<AnimationJob> m_jobList = null;
	Animation m_animation = null;
	/// <summary>
	/// The order must match eAvatarAnimation, because getAnimationName indexes this array with the
	/// enum's integer value.
	/// </summary>
	static string[] m_szAnimationName = {	"idle",			// IDLE,
											"ride",			// RIDE,
											"Left_B",		// LEFT_B,
											"Left_A",		// LEFT_A,
											"Middle_A",		// MIDDLE_A,
											"Right_B",		// RIGHT_B,
											"Right_A",		// RIGHT_A,
											"Middle_B",		// MIDDLE_B,
											"Winner",		// WINNER,
											"Loser",		// LOSER,
											"ride_right",	// RIDE_RIGHT,	
											"ride_left",	// RIDE_LEFT,
                                            "attack",
												"hello_right",		//HELLO_RIGHT,
												"hello_left",		//HELLO_LEFT,
												"DressUp_G",
												"DressUp_B",
												"Change_Hair",
												"Change_Face",
												"Rank_1",	// RANKING_1,
												"Rank_2",	// RANKING_2,
											    "Rank_3" };	// RANKING_3,
	
	public static string getAnimationName( eAvatarAnimation eType )
	{
		return m_szAnimationName[(int)eType];
	}
	
	public void load( string name )
	{
		m_szSkeletonName = name;
		m_animation = this.gameObject.AddComponent<Animation>();
		m_jobList = new List<AnimationJob>();
		
		for( int i = 0; i < m_szAnimationName.Length; i++ )
		{
			// Asset names join the skeleton and clip names with a double underscore, e.g.
			// female__idle; a name that WWWManager gives no job for is left out.
			AnimationJob job = new AnimationJob( m_szSkeletonName + "__" + m_szAnimationName[i] );
			if( job.m_job != null )
			{
				m_jobList.Add( job );
			}
			Main.Log	= m_szSkeletonName + "__" + m_szAnimationName[i] + "     job null = " + (null==job).ToString();
		}
		
		m_isReady = false;
		this.enabled = true;
	}
	
	public bool isReady()
	{
		return m_isReady;
	}
	
	void Awake()
	{
		this.enabled = false;
	}
	
	void Update()
	{
		if( m_jobList != null && m_jobList.Count > 0 )
		{
			foreach( AnimationJob aj in m_jobList )
			{
				if( aj != null )
				{
					if( aj.m_job != null )
					{
						if( !(aj.m_job.isDone()) )
						{
							return;
						}
						
						// The flag keeps a clip from being added again on later frames while the
						// loop waits on a job further down the list.
						if( !aj.m_bIsLoaded )
						{
							Object obj = aj.m_job.getAsset();
							if( obj )
							{
								GameObject gameObj = obj as GameObject;
								if( gameObj != null && gameObj.animation && gameObj.animation.clip )
								{
									m_animation.AddClip( gameObj.animation.clip, gameObj.animation.clip.name );
								}
							}
							
							aj.m_bIsLoaded = true;
						}
					}
				}
			}
		}
		
		// Also reached when the list is empty, so a skeleton with no clips still becomes ready.
		m_isReady = true;
		this.enabled = false;
	}
	
	public void clear()
	{
		if( m_animation )
		{
			Destroy( m_animation );
		}
		
		if( m_jobList != null )
		{
			for( int i = m_jobList.Count-1; i >= 0; i-- )
			{
				WWWManager.delWWWLoadingJob( ref m_jobList[i].m_job );
				m_jobList.RemoveAt( i );
			}
			m_jobList.Clear();
			m_jobList = null;
		}
	}
	
	public void OnDestroy()
	{
		clear();
	}
}
