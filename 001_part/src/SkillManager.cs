/*
 * Loads three tab-separated text tables from the skill folder under StreamingAssets, one coroutine
 * each, into dictionaries keyed by ID, then answers lookups for skills, materials and shop rows.
 * Init must be run as a coroutine before most lookups, since only GetSkillData and
 * getPlayerSkillData test for a missing dictionary, and the icon methods need the TextureLoader
 * added at its end. m_skills holds the IDs with stock above zero; it is built at load and changed
 * only by SetSkillCount and ResetData. Counts live on the shared SkillData objects and persist
 * through PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour 
{
	private List<int>				m_skills;

    private Dictionary<int, SkillShopData> m_skillShopDatas;
    /// <summary>
    /// Shop IDs in file order, so GetSkillShopIDList keeps the table's row order.
    /// </summary>
    private List<int> m_skillShopDataIDList;
    

    private Dictionary<int, SkillData> m_skillDatas;
	private Dictionary<int, SkillMaterial> m_skillMaterials;	//道具
	
    public TextureLoader    texLoader = null;

	/// <summary>
	/// Each load is awaited before the next starts; a table that fails to download or is empty
	/// leaves its collection empty, not null, and Init still finishes.
	/// </summary>
	public IEnumerator Init()
	{		
        yield return StartCoroutine(loadSkillMaterial());
        yield return StartCoroutine(loadSkillData());
        yield return StartCoroutine(loadSkillShopData());

        texLoader = gameObject.AddComponent<TextureLoader>();
	}
	
	public SkillData GetSkillData(int iID)
	{
		if ((null != m_skillDatas) && m_skillDatas.ContainsKey(iID))
		{
			return m_skillDatas[iID];
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns a new PlayerSkillData on each call, so every caller gets its own cooldown while the
	/// stock stays shared.
	/// </summary>
	public PlayerSkillData getPlayerSkillData( int iID )
	{
		if( (null != m_skillDatas) && m_skillDatas.ContainsKey( iID ) )
		{
			return new PlayerSkillData( iID );
		}

        Debug.LogError("[SkillManager] error getPlayerSkillData " + iID + ", m_skillDatas:" + m_skillDatas);
		
		return null;
	}
	
	public SkillMaterial getSkillMaterial( int iID )
	{
		if( m_skillMaterials.ContainsKey( iID ) )
			return m_skillMaterials[ iID ] ;
        return null;
	}
	
	//讀取道具資訊
	IEnumerator loadSkillData()
	{
		m_skillDatas = new Dictionary<int, SkillData>();
        m_skills = new List<int>();

		string szWWWPath = WWWManager.getWWWLoadingPath( eResourceType.SKILL, "skillData", eAssetType.TEXT ) ;
        WWW www = new WWW(szWWWPath);

        Debug.Log("[SkillManager] loading skillData path = " + szWWWPath);

		if( null == www )
		{
            Debug.LogWarning("[SkillManager] null www");
            yield break;
		}
		
		while( !www.isDone )
		{
			// Yields a frame per check until the download finishes.
			yield return false;
		}

		if( null != www.error )
		{
            Debug.LogWarning("[SkillManager] loading skillData error = " + www.error);

            yield break;
		}
		
		string szContext = www.text;
		if( null == szContext || 0 == szContext.Length )
		{
            Debug.Log("[SkillManager] loaded skillData text empty " + szContext);
            yield break;
		}
		
		// Rows split on "\n" only, and each row's "\r" is removed below; a blank row, such as one
		// after a final newline, has one column and is logged as a length error.
		string[] szLines = szContext.Split('\n');
		
		foreach( string szLine in szLines )
		{
			string[] szSplit = szLine.Replace( "\r", string.Empty ).Split('\t') ;

			int iSkillID = 0 ;

            int iActiveCondition = 0;
            int iActiveConditionArg = 0;

            int iPosi = 0;

            int[] iSkillMaterialIDs = new int[3];

            int iParticleSetID = 0;
            int iParticleInterval = 0;

            int iCD = 0;

			// Rows need at least 15 columns: 0 ID, 1 name, 2 and 3 activation condition and
			// argument, 4 cooldown, 5 equip slot, 6 to 8 material IDs, 10 particle set, 11
			// particle interval, 12 shop item ID, 13 and 14 image names; column 9 is not read.
			if( null != szSplit && 15 <= szSplit.Length )
			{
				//去除BOM (utf8 char with bom)
				if( 1 <= szSplit[ 0 ].Length )
				{
					// Drops a leading byte order mark character from the first cell so the first
					// ID can parse.
					if( 65279 == szSplit[ 0 ][ 0 ] )
					{
                        Debug.Log("utf8 with bom big-endian");
						szSplit[ 0 ] = szSplit[ 0 ].Remove( 0, 1 ) ; 
					}
					
					if( 65534 == szSplit[ 0 ][ 0 ] )
					{
                        Debug.Log("utf8 with bom little-endian");
						szSplit[ 0 ] = szSplit[ 0 ].Remove( 0, 1 ) ; 
					}
				}
				
				// ID, condition, argument, slot and first material are required; the other numbers
				// fall back to 0 when they do not parse.
				if( int.TryParse( szSplit[ 0 ], out iSkillID ) && int.TryParse( szSplit[ 2 ], out iActiveCondition ) && int.TryParse( szSplit[ 3 ], out iActiveConditionArg )
                    && int.TryParse(szSplit[5], out iPosi) && int.TryParse(szSplit[6], out iSkillMaterialIDs[0]) )
                {
                    if( !int.TryParse( szSplit[ 4 ], out iCD ) )
                    {
                        iCD = 0;
                    }

                    if (!int.TryParse(szSplit[7], out iSkillMaterialIDs[1]))
                    {
                        iSkillMaterialIDs[1] = 0;
                    }

                    if (!int.TryParse(szSplit[8], out iSkillMaterialIDs[2]))
                    {
                        iSkillMaterialIDs[2] = 0;
                    }

                    if(!int.TryParse(szSplit[10], out iParticleSetID))
                    {
                        iParticleSetID = 0;
                    }

                    if (!int.TryParse(szSplit[11], out iParticleInterval))
                    {
                        iParticleInterval = 0;
                    }

                    Debug.Log(iSkillID);

					SkillData	skill = new SkillData(iSkillID, szSplit[1], iActiveCondition, iActiveConditionArg, iPosi, iSkillMaterialIDs[0], iSkillMaterialIDs[1], iSkillMaterialIDs[2], iParticleSetID, iParticleInterval, szSplit[12], iCD, szSplit[13], szSplit[14]);
					
                    // A repeated skill ID keeps the first row, as the material table does.
                    if (m_skillDatas.ContainsKey(iSkillID))
                    {
                        Debug.LogError("same skill already exist " + iSkillID);
                        continue;
                    }
                    m_skillDatas.Add(iSkillID, skill);

                    // Only skills with stored stock above zero enter m_skills at load.
                    if (skill.Count > 0)
                    {
                        m_skills.Add(iSkillID);
                    }
				}
				else
				{
					Debug.LogError( "parse skill error " + szLine ) ;
				}
			}
			else
			{
                Debug.LogError("[SkillManager] parse skill data error, length " + szSplit.Length + " " + szLine);
			}
		}
	}

	
	/// <summary>
	/// Material rows need at least 6 columns: 0 ID, 2 name, 3 type, 4 argument, 5 duration and an
	/// optional 6 interval; column 1 is not read, the icon ID is always empty, and rows whose
	/// numbers do not parse are skipped without a log.
	/// </summary>
	IEnumerator loadSkillMaterial()
	{
		m_skillMaterials = new Dictionary<int, SkillMaterial>();

		string szWWWPath = WWWManager.getWWWLoadingPath( eResourceType.SKILL, "skillDataMaterial", eAssetType.TEXT ) ;

        WWW www = new WWW(szWWWPath);
        Debug.Log("[SkillManager] loading skillMaterial path = " + szWWWPath);

		if( null == www )
		{
            Debug.LogWarning("[SkillManager] null www");
            yield break;
		}
		
		while( !www.isDone )
		{
			yield return false;
		}

		if( null != www.error )
		{
            Debug.LogWarning("[SkillManager] loading skillMaterial " + www.error);
            yield break;
		}
		
		string szContext = www.text;
		
		if( null == szContext || 0 == szContext.Length )
		{
            Debug.Log("[SkillManager] loaded skillMaterial text empty " + szContext);
            yield break;
		}

		string[] szLines = szContext.Split('\n');
		
		foreach( string szLine in szLines )
		{
			// Rows keep their "\r" here; a trailing one on the last numeric column still parses,
			// since integer parsing allows trailing white space.
			string[] szSplit = szLine.Split('\t');

			if( szSplit != null && 6 <= szSplit.Length )
			{
				int iID ;
				int iType, iArg, iDuration, iInterval = 0 ;
				
				if( int.TryParse( szSplit[0], out iID ) && int.TryParse( szSplit[3], out iType ) && 
                    int.TryParse(szSplit[4], out iArg) && int.TryParse(szSplit[5], out iDuration))
				{
					if( !m_skillMaterials.ContainsKey( iID ) )
					{
                        if (6 < szSplit.Length)
                        {
                            // A failed parse sets the interval to 0.
                            int.TryParse(szSplit[6], out iInterval);
                        }

						m_skillMaterials.Add(iID, new SkillMaterial(iID, szSplit[2], iType, iArg, iDuration, iInterval, string.Empty));
					}
					else
					{
						Debug.LogError( "same skill already exist " + iID );
					}
				}
			}
			else
			{
                Debug.LogError("[SkillManager] parse skill material error, length " + szSplit.Length + " " + szLine);
			}
		}
	}

    //讀取道具資訊
    IEnumerator loadSkillShopData()
    {
        m_skillShopDatas = new Dictionary<int, SkillShopData>();
        m_skillShopDataIDList = new List<int>();

        string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.SKILL, "skillShopData", eAssetType.TEXT);

        WWW www = new WWW(szWWWPath);

        Debug.Log("[SkillManager] loading skillShopData path = " + szWWWPath);

        if (null == www)
        {
            Debug.LogWarning("[SkillManager] null www");
            yield break;
        }

        while (!www.isDone)
        {
            yield return false;
        }

        if (null != www.error)
        {
            Debug.LogWarning("[SkillManager] loading skillShopData " + www.error);
            yield break;
        }

        string szContext = www.text;

        if (null == szContext || 0 == szContext.Length)
        {
            Debug.Log("[SkillManager] loaded skillShopData text empty " + szContext);
            yield break;
        }

        string[] szLines = szContext.Split('\n');

        foreach (string szLine in szLines)
        {
            //道具ID  商店價格    道具名稱    道具描述
            //0     1           2           3

            string[] szSplit = szLine.Split('\t');

            int iID;
            int iMoney;
            int iNameID = -1;
            int iCommentID = -1;

            // Rows need only ID and price; a missing name or comment column gives -1, while one
            // that is present but does not parse gives 0, as TryParse sets its output to 0 on
            // failure.
            if (szSplit != null && 1 < szSplit.Length)
            {
                if (int.TryParse(szSplit[0], out iID) && int.TryParse(szSplit[1], out iMoney))
                {
                    if (!m_skillShopDatas.ContainsKey(iID))
                    {
                        if (2 < szSplit.Length)
                        {
                            int.TryParse(szSplit[2], out iNameID);
                        }
                        else
                        {
                            iNameID = -1;
                        }

                        if (3 < szSplit.Length)
                        {
                            int.TryParse(szSplit[3], out iCommentID);
                        }
                        else
                        {
                            iCommentID = -1;
                        }

                        m_skillShopDatas.Add(iID, new SkillShopData(iID, iMoney, iNameID, iCommentID));
                        m_skillShopDataIDList.Add(iID);
                    }
                    else
                    {
                        Debug.LogError("same skillShopData already exist " + iID);
                    }
                }
            }
            else
            {
                Debug.LogError("[SkillManager] parse skillShopData error, length " + szSplit.Length + " " + szLine);
            }
        }
    }

	/// <summary>
	/// Spawns the prefab Resources/Effect/effect_ plus the set ID, such as effect_3 for set 3, as a
	/// child of the player at its origin with no rotation, and has DestroyAfterSeconds remove it
	/// after iParticleInterval. An interval of 0 or less shows nothing, while a set ID of 0 passes,
	/// so a row whose set column did not parse looks for effect_0.
	/// </summary>
	public static void GetEffect(SkillData skill, Player player)
    {
		if( null == skill )
		{
            return;
		}
		
		if( skill.iParticleSetID < 0 )
		{
			return ;
		}
		
		if( skill.iParticleInterval <= 0 )
        {
			return ;
		}
		
		if( null == player)
        {
			return ;
		}
		
		Object		effectObj = Resources.Load("Effect/effect_" + skill.iParticleSetID);
		
		if( null == effectObj)
        {
			return ;
		}
		
		GameObject 	effect = GameObject.Instantiate(effectObj) as GameObject;
		
		if( null == effect)
        {
			return ;
		}
		
		effect.AddComponent<DestroyAfterSeconds>().Init(skill.iParticleInterval);
		
		effect.transform.parent 		 = player.transform;
		effect.transform.localPosition   = Vector3.zero;
		effect.transform.localEulerAngles= Vector3.zero;
	}

    public int[] GetSkillList()
    {
        // Returns a copy, so callers cannot change m_skills through it.
        return m_skills.ToArray();
    }

    public int[] GetSkillShopIDList()
    {
        return m_skillShopDataIDList.ToArray();
    }

    public SkillShopData GetSkillShopData(int iID)
    {
        if (m_skillShopDatas.ContainsKey(iID))
        {
            return m_skillShopDatas[iID];
        }

        return null;
    }

    /// <summary>
    /// A count of 0 or less clears the stock of a skill listed in m_skills; a positive count is
    /// stored and the skill listed in m_skills.
    /// </summary>
    public bool SetSkillCount(int iID, int iCount)
    {
        // For a count of 0 or less, a skill absent from m_skills returns false and its stored
        // count is left as it is, even if above zero.
        if (0 >= iCount)
        {
            int idx = m_skills.IndexOf(iID);
            if (0 <= idx)
            {
                m_skills.RemoveAt(idx);
                m_skillDatas[iID].Count = 0;
                return true;
            }
        }
        else
        {
            if (m_skillDatas.ContainsKey(iID))
            {
                // SetSkillCount(7, 4) for a loaded skill 7 stores 4 in PlayerPrefs and appends 7;
                // calling it again with 2 updates the count without a second entry.
                m_skillDatas[iID].Count = iCount;
                if (!m_skills.Contains(iID))
                    m_skills.Add(iID);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Zeros every skill's stock, writing each to PlayerPrefs, then gives ID 1, when loaded, a
    /// stock of 3 and makes it the only entry in m_skills.
    /// </summary>
    public void ResetData()
    {
        m_skills.Clear();
        foreach (SkillData skill in m_skillDatas.Values)
        {
            skill.Count = 0;
        }

        if (m_skillDatas.ContainsKey(1))
        {
            m_skillDatas[1].Count = 3;
            m_skills.Add(1);
        }
    }

    /// <summary>
    /// Skill and state icons go through the same TextureLoader and differ only in the resource type
    /// passed.
    /// </summary>
    public void getSkillIcon(string szIconID, TextureLoader.SetIndexedTexture setTex, int iIndex)
    {
        texLoader.CoroutineGetTexture(eResourceType.SKILL_ICON, szIconID, setTex, iIndex);
    }

    public void getStateIcon(string szIconID, TextureLoader.SetIndexedTexture setTex, int iIndex)
    {
        texLoader.CoroutineGetTexture(eResourceType.STATE_ICON, szIconID, setTex, iIndex);
    }

    /// <summary>
    /// Unloading takes only the icon ID, so skill and state icons with the same ID are not told
    /// apart here.
    /// </summary>
    public void unloadSkillIcon(string szIconID)
    {
        texLoader.unload(szIconID);
    }

    public void unloadStateIcon(string szIconID)
    {
        texLoader.unload(szIconID);
    }

    public void unloadAllIcon()
    {
        texLoader.clear();
    }
}
