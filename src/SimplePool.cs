/*
 * A fixed-size pool of instances of one prefab, created inactive in Init. GetObject hands out the
 * first available instance, activates it and calls its Init. When none is free, it takes back the
 * oldest in-use instance and hands that out again. DestroyObject deactivates an instance and
 * appends it to the available list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimplePool
{
    private PoolObject Prefab;
    /// <summary>
    /// Every instance created in Init; availableObjects and inUseObjects track which are free and
    /// which are handed out.
    /// </summary>
    private List<PoolObject> objectPool;

    private List<PoolObject> availableObjects = new List<PoolObject>();
    private List<PoolObject> inUseObjects = new List<PoolObject>();

    public void Init(int poolSize, PoolObject prefab)
    {
        this.Prefab = prefab;
        this.objectPool = new List<PoolObject>(poolSize);

        for (int i = 0; i < poolSize; i++)
        {
            PoolObject poolObject = Object.Instantiate(prefab) as PoolObject;
            poolObject.Prefab = prefab;
            poolObject.gameObject.SetActiveRecursively(false);

            this.objectPool.Add(poolObject);
            this.availableObjects.Add(poolObject);
        }
    }

    public PoolObject GetObject()
    {
        return GetObject(null, null);
    }

    public PoolObject GetObject(Vector3? position, Quaternion? rotation)
    {
        if (availableObjects.Count > 0)
        {
            // Taking index 0 matters, because InitItem removes availableObjects[0], which must be
            // this same item.
            var item = availableObjects[0];

            InitItem(position, rotation, item);

            return item;
        }
        return ReuseOld(position, rotation);
    }

    private PoolObject ReuseOld(Vector3? position, Quaternion? rotation)
    {
        // ReuseOld runs only when availableObjects is empty, so DestroyObject leaves this item as
        // its sole entry and InitItem's RemoveAt(0) removes exactly it; a pool of size 0 throws
        // here.
        var item = inUseObjects[0];
        DestroyObject(item);

        InitItem(position, rotation, item);

        return item; 
    }

    private void InitItem(Vector3? position, Quaternion? rotation, PoolObject item)
    {
        this.availableObjects.RemoveAt(0);
        this.inUseObjects.Add(item);

        if (position != null)
        {
            item.gameObject.transform.position = position.Value;
        }
        if (rotation != null)
        {
            item.gameObject.transform.rotation = rotation.Value;
        }

        // Position and rotation are set before activation and Init, so the object starts where it
        // is placed.
        item.gameObject.SetActiveRecursively(true);
        item.Init();
    }

    private PoolObject CreateNew()
    {
        var poolObject = Object.Instantiate(Prefab) as PoolObject;
        return poolObject;
    }

    public void DestroyObject(PoolObject obj)
    {
        obj.gameObject.SetActiveRecursively(false);

        // Freed instances join the end of the list, so they are reused in the order they were
        // freed.
        this.availableObjects.Add(obj);
        this.inUseObjects.Remove(obj);
    }
}
