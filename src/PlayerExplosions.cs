/*
 * Spawns a burst of explosions scattered over the player craft's bounds once Init is called.
 */
using UnityEngine;
using System.Collections;

public class PlayerExplosions : MonoBehaviour
{
    public GameObject Explosion;

    // Use this for initialization
    void Start()
    {
    }

    public void Init(PlayerCraftView playerCraft)
    {
        StartCoroutine(SpawnExplosions(playerCraft));
    }

    private IEnumerator SpawnExplosions(PlayerCraftView playerCraft)
    {
        // Half the bounds on each axis, so explosions fall within the craft's extents around this
        // object's position.
        var maxSizeX = playerCraft.Model.Bounds.X / 2;
        var maxSizeY = playerCraft.Model.Bounds.Y / 2;

        // Twenty explosions, each followed by a 0.2 to 0.4 s wait, spread over roughly 4 to 8
        // seconds.
        for (int i = 0; i < 20; i++)
        {
            Instantiate(this.Explosion, this.transform.position + GetRandomPos(maxSizeX, maxSizeY), Quaternion.identity);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.4f));
        }
    }

    private Vector3 GetRandomPos(float maxSizeX, float maxSizeY)
    {
        return new Vector3(UnityEngine.Random.Range(-maxSizeX, maxSizeX), UnityEngine.Random.Range(-maxSizeY, maxSizeY), 0.0f);
    }
}
