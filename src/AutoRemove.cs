/*
 * Pooled object that hands itself back to the game world's pool LifeTime seconds after each Init.
 */
using UnityEngine;
using System.Collections;

public class AutoRemove : PoolObject {

    public float LifeTime;

    public override void Init()
    {
        base.Init();
        StartCoroutine(RemoveAfter(LifeTime));
    }

    private IEnumerator RemoveAfter(float LifeTime)
    {
        yield return new WaitForSeconds(LifeTime);
        gameWorld.DestroyPooled(this);
    }
}
