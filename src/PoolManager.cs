using System.Collections.Generic;
using UnityEngine;

// Object pools for effects and bullets; the copies outlive scene loads.
public static class PoolManager
{
    private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static void WarmPool(GameObject prefab, int size)
    {
        for (int i = 0; i < size; i++)
        {
            MakeCopy(prefab).SetActive(false);
        }
    }

    public static GameObject SpawnObject(GameObject prefab)
    {
        GameObject copy = null;
        if (pools.TryGetValue(prefab, out List<GameObject> pool))
        {
            pool.RemoveAll(x => x == null);
            copy = pool.Find(x => !x.activeSelf);
        }
        if (copy == null)
        {
            copy = MakeCopy(prefab);
        }
        copy.SetActive(true);
        return copy;
    }

    public static void ReleaseObject(GameObject copy)
    {
        copy.SetActive(false);
    }

    private static GameObject MakeCopy(GameObject prefab)
    {
        GameObject copy = (GameObject)Object.Instantiate(prefab);
        Object.DontDestroyOnLoad(copy);
        if (!pools.ContainsKey(prefab))
        {
            pools[prefab] = new List<GameObject>();
        }
        pools[prefab].Add(copy);
        return copy;
    }
}
