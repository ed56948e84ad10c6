using UnityEngine;

/// <summary>
/// Loads one material bundle through WWWManager's shared loading jobs. The job is held until
/// clear, because releasing the last reference unloads the bundle and the material with it.
/// </summary>
public class MaterialLoader
{
	private WWWLoadingJob m_job = null;

	public void load(string szMaterial, eResourceType eType)
	{
		clear();
		m_job = WWWManager.getWWWLoadingJob(eType, eAssetType.MATERIAL, szMaterial);
	}

	/// <summary>
	/// Also true when no job could be made (an empty name); getMaterial then gives null.
	/// </summary>
	public bool isDone()
	{
		return null == m_job || m_job.isDone();
	}

	/// <summary>
	/// Null until done, and when the bundle failed or held no material.
	/// </summary>
	public Material getMaterial()
	{
		if (null == m_job)
		{
			return null;
		}

		return m_job.getAsset() as Material;
	}

	public void clear()
	{
		if (null != m_job)
		{
			WWWManager.delWWWLoadingJob(ref m_job);
		}
	}
}
