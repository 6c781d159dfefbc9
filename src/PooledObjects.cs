/*
 * Pairs a list of pool prefabs with per-index pool sizes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PooledObjects : MonoBehaviour
{
    public List<PoolObject> ObjectList;
    public List<int> PoolSize;

    /// <summary>
    /// Falls back to 10 when no size is listed for the index or the size is 0; e.g. index 3 with
    /// only two sizes gives 10.
    /// </summary>
    public int GetCount(int index)
    {
        const int Default = 10;

        if (index >= this.PoolSize.Count)
        {
            return Default;
        }

        var value = this.PoolSize[index];
        if (value == 0)
        {
            return Default;
        }

        return value;
    }
}
