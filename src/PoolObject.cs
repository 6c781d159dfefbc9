/*
 * Base for objects recycled through the world's pools. It keeps its source prefab, Destroy hands
 * it back to the world's pool instead of destroying it, and Init runs on each reuse.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
    public PoolObject Prefab { get; set; }
    public AudioSource Audio { get; set; }

    protected GameWorldView gameWorld;

    protected void Destroy()
    {
        this.gameWorld.DestroyPooled(this);
    }

    public virtual void Init()
    {
        if (this.Audio != null)
        {
            Destroy(this.Audio.gameObject);
        }

        this.gameWorld = GameWorldView.GameWorldStatic;
    }
}
