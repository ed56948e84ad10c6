/*
 * Pools objects. Awake registers the single instance and prepares every ObjectCache, and Spawn
 * reuses a cached instance when the prefab has a cache or otherwise instantiates a new one.
 * Destroy deactivates objects that came from a cache and destroys all others, so callers use the
 * same pair of calls either way.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour
{
    public static Spawner spawner;

    public ObjectCache[] caches;
    private Hashtable activeCachedObjects;		//臨時物件,暫時好像是做grenade的,投擲型道具

    void Awake()
    {
        spawner = this;

        int cacheSizeSum = 0;

        for (int i = 0; i < caches.Length; i++)
        {
            caches[i].Initialize();
            cacheSizeSum += caches[i].cacheSize;
        }

        activeCachedObjects = new Hashtable(cacheSizeSum);
    }

    //生成
    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        // Find the correct cache.
        ObjectCache cache = null;

        if (spawner)
        {
            // The loop does not stop at a match, so when two caches share a prefab the last one is
            // used.
            for (int i = 0; i < spawner.caches.Length; ++i)
            {
                if (spawner.caches[i].prefab == prefab)
                {
                    cache = spawner.caches[i];
                }
            }
        }

        //本來沒有的東西就生成
        if (cache == null)
        {
            return Instantiate(prefab, position, rotation) as GameObject;
        }

        //啟動這個物件
        GameObject instance = cache.GetNextObjectInCache();

        instance.transform.position = position;
        instance.transform.rotation = rotation;
        instance.SetActive(true);

        // Marks the instance so that Destroy recognises it as pooled. Entries stay in the table
        // after release and are set to false.
        spawner.activeCachedObjects[instance] = true;

        return instance;
    }

    public static void Destroy(GameObject objectToDestroy)
    {
        if (spawner && spawner.activeCachedObjects.ContainsKey(objectToDestroy))
        {
            objectToDestroy.SetActive(false);
            spawner.activeCachedObjects[objectToDestroy] = false;
        }
        else
        {
            Object.Destroy(objectToDestroy);
        }
    }
}
