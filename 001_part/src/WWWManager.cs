/*
 * Builds StreamingAssets paths for each resource type and hands out asset bundle download jobs
 * shared by name. getWWWLoadingJob and getWWWLoadingJob_File both key m_jobDictionary by the
 * lower-cased name, so a later request for that name, from either source, gets the existing job
 * with its reference count raised. delWWWLoadingJob lowers the count and, at zero, removes the
 * entry and unloads the bundle. WWWLoadingJob starts its download in its constructor and reports
 * completion through isDone, which also takes the bundle's main asset.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class WWWLoadingJob
{
    private string m_szUrl = string.Empty;

    private WWW m_www;

    private string m_szAssetName;

    private UnityEngine.Object m_object;

    public WWWLoadingJob(string szUrl, string szAssetName)
    {
        // A null or empty URL leaves m_www null, so isDone returns true at once, getProgress
        // reports 1 and getAsset gives null.
        if (szUrl == null || 0 >= szUrl.Length)
        {
            return;
        }

        m_szUrl = szUrl;

        m_szAssetName = szAssetName;

        m_www = new WWW(szUrl);
    }

    public bool isDone()
    {
        if (null == m_www)
        {
            Debug.LogWarning("[WWWLoadingJob] www null " + m_szUrl);
            return true;
        }

        // The error is checked before completion, so a failed download reports done with no asset.
        if (null != m_www.error)
        {
            Debug.LogWarning("[WWWLoadingJob] loading error " + m_szAssetName + "\n" + m_www.error);
            Debug.LogWarning(m_szUrl);
            m_object = null;

            return true;
        }

        if (m_www.isDone)
        {
            try
            {
                // On an exception the asset keeps its earlier value and the job still reports
                // done.
                m_object = m_www.assetBundle.mainAsset;
            }
            catch
            {
                Debug.LogError("[WWWLoadingJob] error loading mainAsset without error " + m_szUrl);
            }

            return true;
        }

        return false;
    }

    public float getProgress()
    {
        if (null == m_www)
        {
            return 1.0f;
        }

        return m_www.progress;
    }

    public UnityEngine.Object getAsset()
    {
        return m_object;
    }

    ~WWWLoadingJob()
    {
    }

    /// <summary>
    /// Unloads the bundle together with every object loaded from it; it is reached only through
    /// delWWWLoadingJob, by reflection, once no references remain.
    /// </summary>
    private void clear()
    {
        if (null != m_www)
        {
            if (null == m_www.error)
            {
                if (null != m_www.assetBundle)
                {
                    m_www.assetBundle.Unload(true);
                }
            }

            m_www = null;
        }
    }

    public string AssetName
    {
        get { return m_szAssetName; }
    }

    public string Url
    {
        get { return m_szUrl; }
    }
}

public class WWWManager
{
    static private bool m_bPatchError = false;

    /// <summary>
    /// Indexed by the integer value of eResourceType, so entries must stay in the enum's order;
    /// each path starts and ends with a slash.
    /// </summary>
    static string[] m_szResourcePath = { "/avatarBundles/",		// AVATAR = 0
                                         "/petBundles/",        // NPC
                                         "/mapBundles/",		// MAP
                                         "/bikeBundles/",		// MOTORCYCLE
                                         "/musicBundles/",	    // MUSIC
                                         "/soundBundles/",	    // SOUND
                                         "/gui/GUIData/",	    // GUI_DATA
                                         "/gui/image/",         // IMAGE
                                         "/skillData/",			// SKILL
                                         "/Language/",			// LANGUAGE
                                         "/EffectData/",		// EFFECT
                                         "/item/",			    // ITEM
                                         "/skillData/skillIcon/",	// SKILL_ICON
                                         "/skillData/stateIcon/",	// STATE_ICON
                                         "/propData/"	            // PROP
                                       };

    /// <summary>
    /// Counts holders of one job: it starts at 1 for the first requester, and delRef reports true
    /// when the count falls to 0 or below.
    /// </summary>
    class ReferenceJob
    {
        private WWWLoadingJob m_job;
        private int m_iRefCount;

        public ReferenceJob(WWWLoadingJob job)
        {
            m_job = job;
            m_iRefCount = 1;
        }

        public WWWLoadingJob addRef()
        {
            m_iRefCount++;

            return m_job;
        }

        public bool delRef()
        {
            m_iRefCount--;

            if ( m_iRefCount <= 0 )
            {
                return true;
            }

            return false;
        }

        public int RefCount
        {
            get { return m_iRefCount; }
        }

        public WWWLoadingJob Job
        {
            get { return m_job; }
        }
    };

    static Dictionary<string, ReferenceJob> m_jobDictionary = new Dictionary<string, ReferenceJob>();

	public static WWWLoadingJob getWWWLoadingJob(eResourceType resourceType, eAssetType eType, string szName)
	{
        if( null != szName && 0 < szName.Length )
		{
            szName = szName.ToLower();

            if (m_jobDictionary.ContainsKey(szName))
            {
                // A cached job is returned whatever resourceType was asked for this time.
                return m_jobDictionary[szName].addRef();
            }

			// Always asks for the bundle form, since NUM gives the ".assetbundle" extension; eType
			// only appears in the warning below. For SKILL and "Fire" the key is "fire" and the
			// path is streamingAssetsPath + "/skillData/fire.assetbundle".
			string szWWWPath = WWWManager.getWWWLoadingPath( resourceType, szName, eAssetType.NUM) ;
            Debug.Log("[getWWWLoadingJob] " + szWWWPath + " " + szName);
            
            WWWLoadingJob job = new WWWLoadingJob(szWWWPath, szName);

            m_jobDictionary.Add(szName, new ReferenceJob(job));

            return job;
		}

        Debug.LogWarning("[!] error loading " + resourceType + " - " + eType + " - " + szName);

		return null;
	}

    public static WWWLoadingJob getWWWLoadingJob_File(string szFullPath, string szName)
    {
        if (0 < szName.Length)
        {
            szName = szName.ToLower();

            if (m_jobDictionary.ContainsKey(szName))
            {
                return m_jobDictionary[szName].addRef();
            }

            if (File.Exists(szFullPath))
            {
                WWWLoadingJob job = new WWWLoadingJob("file://" + szFullPath, szName);

                m_jobDictionary.Add(szName, new ReferenceJob(job));

                return job;
            }
            else
            {
                Debug.LogWarning("[!] file not exist " + szFullPath);
            }
        }

        Debug.LogWarning("[!] error loading from file system: " + szName);

        return null;
    }

    public static void delWWWLoadingJob(ref WWWLoadingJob job)
    {
        if (null == job)
        {
            return;
        }

        if (m_jobDictionary.ContainsKey(job.AssetName))
        {
            if (m_jobDictionary[job.AssetName].delRef())
            {
                m_jobDictionary.Remove(job.AssetName);

                // clear is private to WWWLoadingJob, so it is looked up and invoked through
                // reflection.
                var method = job.GetType().GetMethod("clear", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                method.Invoke(job, null);
            }
        }
        else
        {
            Debug.LogWarning("[!] not found ReferenceJob");
        }

        // Nulls the caller's variable through ref; other holders keep their own references to the
        // job.
        job = null;
    }

    public static string getResourceDirPath(eResourceType eType)
    {
        return m_szResourcePath[(int)eType];
    }

    public static string getResourceDirFullPath(eResourceType resourceType)
    {
        return m_szResourcePath[(int)resourceType];
    }

    /// <summary>
    /// The relative folder keeps its trailing slash, so a name can be appended directly.
    /// </summary>
    public static string getResourcePersistentFullPath(eResourceType resourceType)
    {
        return Application.persistentDataPath + m_szResourcePath[(int)resourceType];
    }

    //WWW路徑
    public static string getWWWLoadingPath(eResourceType resourceType, string szName, eAssetType assetType = eAssetType.NUM)
    {
        // TEXT gives ".txt" and any other asset type ".assetbundle"; (SKILL, "skillData", TEXT)
        // gives streamingAssetsPath + "/skillData/skillData.txt".
        string szExt = null;

        if (assetType == eAssetType.TEXT)
        {
            szExt = ".txt";
        }
        else
        {
            szExt = ".assetbundle";
        }

        if(m_bPatchError)
            return Application.streamingAssetsPath + m_szResourcePath[(int)resourceType] + szName + szExt;
        else
            return Application.streamingAssetsPath + m_szResourcePath[(int)resourceType] + szName + szExt;
    }

    public static string getPatchServerAddress()
    {
        return "ftp://127.0.0.1/Upload";
    }

    public static void SetPatchError()
    {
        m_bPatchError = true;
    }
}
