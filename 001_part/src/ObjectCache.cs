using UnityEngine;

/// <summary>
/// A pool of inactive copies of one prefab, made by Initialize and handed out by Spawner.Spawn.
/// AIController keeps entries of the same kind and spawns through their gameObject, which is the
/// prefab, so an entry also listed in Spawner.caches is served from its pool.
/// </summary>
[System.Serializable]
public class ObjectCache
{
	public GameObject prefab;
	public int cacheSize = 10;

	private GameObject[] m_arObjects = null;
	// Next copy to hand out; copies go round in order, so this is the oldest one.
	private int m_iCacheIndex = 0;

	/// <summary>
	/// The prefab, under the name a component's object has, for Spawner.Spawn.
	/// </summary>
	public GameObject gameObject
	{
		get { return prefab; }
	}

	public void Initialize()
	{
		m_arObjects = new GameObject[cacheSize];
		m_iCacheIndex = 0;

		for (int i = 0; i < cacheSize; i++)
		{
			m_arObjects[i] = Object.Instantiate(prefab) as GameObject;
			m_arObjects[i].SetActive(false);
		}
	}

	/// <summary>
	/// Gives the oldest inactive copy. When every copy is in use, the oldest is taken back
	/// (deactivated) and given again; Spawner activates whatever this returns.
	/// </summary>
	public GameObject GetNextObjectInCache()
	{
		GameObject obj = null;

		for (int i = 0; i < cacheSize; i++)
		{
			obj = m_arObjects[m_iCacheIndex];
			m_iCacheIndex = (m_iCacheIndex + 1) % cacheSize;

			if (!obj.activeSelf)
			{
				return obj;
			}
		}

		obj = m_arObjects[m_iCacheIndex];
		m_iCacheIndex = (m_iCacheIndex + 1) % cacheSize;
		Debug.LogWarning("[ObjectCache] all " + cacheSize + " copies of " + prefab.name + " in use, reusing " + obj.name);
		obj.SetActive(false);

		return obj;
	}
}
