/*
 * Keeps one SimplePool per prefab and routes instantiation and destruction through it; objects
 * whose prefab has no pool are destroyed outright.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimplePoolManager
{
    private Dictionary<PoolObject, SimplePool> pools;

    public SimplePoolManager()
    {
        this.pools = new Dictionary<PoolObject, SimplePool>();
    }

    public void AddPool(PoolObject prefab, int size)
    {
        // A null prefab is ignored; adding the same prefab twice throws from Dictionary.Add.
        if (prefab == null)
        {
            return;
        }

        var pool = new SimplePool();
        pool.Init(size, prefab);

        this.pools.Add(prefab, pool);
    }

    public PoolObject InstantiateFromPool(PoolObject prefab)
    {
        // An unknown prefab yields null rather than a new instance, so callers must handle null.
        if (!this.pools.ContainsKey(prefab))
        {
            return null;
        }

        // Return object to use
        var poolObject = pools[prefab].GetObject();

        return poolObject;
    }

    public PoolObject InstantiateFromPool(PoolObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!this.pools.ContainsKey(prefab))
        {
            return null;
        }

        // Return object to use
        var poolObject = this.pools[prefab].GetObject(position, rotation);

        return poolObject;
    }

    internal void DestroyFromPool(PoolObject obj)
    {
        // Uses the Prefab set by SimplePool.Init; a null Prefab makes ContainsKey throw.
        var prefab = obj.Prefab;
        if (!pools.ContainsKey(prefab))
        {
            Object.Destroy(obj.gameObject);
            return;
        }

        pools[prefab].DestroyObject(obj);
    }
}
