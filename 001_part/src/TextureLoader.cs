using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads textures for its owner through WWWManager's shared loading jobs and hands each one to a
/// callback. The jobs stay held until unload, clear or OnDestroy, because releasing the last
/// reference unloads the bundle and the texture with it.
/// </summary>
public class TextureLoader : MonoBehaviour
{
	public delegate void SetIndexedTexture(Texture2D tex, int index);

	/// <summary>
	/// True while any request is still loading; screens wait on it at the end of their Init.
	/// </summary>
	public bool m_bIsLoading = false;

	private int m_iLoadingCount = 0;

	/// <summary>
	/// One entry per request, so a name asked for twice holds two references.
	/// </summary>
	private List<WWWLoadingJob> m_listJobs = new List<WWWLoadingJob>();

	public void CoroutineGetTexture(eResourceType eType, string szName, SetIndexedTexture setTex, int iIndex)
	{
		WWWLoadingJob job = WWWManager.getWWWLoadingJob(eType, eAssetType.TEXTURE, szName);

		// An empty name gives no job, and nothing is loaded or handed on.
		if (null == job)
		{
			return;
		}

		m_listJobs.Add(job);

		++m_iLoadingCount;
		m_bIsLoading = true;

		StartCoroutine(GetTexture(job, setTex, iIndex));
	}

	IEnumerator GetTexture(WWWLoadingJob job, SetIndexedTexture setTex, int iIndex)
	{
		// A job released by unload or clear meanwhile stops the wait and hands nothing on.
		while (m_listJobs.Contains(job) && !job.isDone())
		{
			yield return false;
		}

		--m_iLoadingCount;
		m_bIsLoading = (0 < m_iLoadingCount);

		if (m_listJobs.Contains(job) && null != setTex)
		{
			// A failed load hands on null.
			setTex(job.getAsset() as Texture2D, iIndex);
		}
	}

	/// <summary>
	/// Releases every job this loader holds for the name; job names are lower-cased.
	/// </summary>
	public void unload(string szName)
	{
		string szKey = szName.ToLower();

		for (int i = m_listJobs.Count - 1; i >= 0; i--)
		{
			if (szKey == m_listJobs[i].AssetName)
			{
				WWWLoadingJob job = m_listJobs[i];
				m_listJobs.RemoveAt(i);
				WWWManager.delWWWLoadingJob(ref job);
			}
		}
	}

	public void clear()
	{
		for (int i = m_listJobs.Count - 1; i >= 0; i--)
		{
			WWWLoadingJob job = m_listJobs[i];
			WWWManager.delWWWLoadingJob(ref job);
		}

		m_listJobs.Clear();
	}

	void OnDestroy()
	{
		clear();
	}
}
