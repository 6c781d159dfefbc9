/*
 * Each frame draws debug shapes for the game world's crafts: a circle of each enemy's damage
 * radius and a box around each player craft.
 */
using UnityEngine;

public class DebugBounds : MonoBehaviour {
    private GameWorldView gameWorld;

    // Use this for initialization
    void Start()
    {
        this.gameWorld = GameWorldView.GameWorldStatic;
    }

    // Update is called once per frame
    void Update()
    {
        foreach (var enemy in (gameWorld.EnemyCrafts))
        {
            DebugRender.DrawCircle(enemy.transform.position, enemy.Model.DamageRadius);
        }

        foreach (var player in gameWorld.PlayerCrafts)
        {
            // At position (0,0) with Bounds (10,20), the corners come out as (-10,20) and
            // (10,-20).
            var minCorner = player.transform.position + Vector3.left * player.Model.Bounds.X + Vector3.up * player.Model.Bounds.Y;
            var maxCorner = player.transform.position + Vector3.right * player.Model.Bounds.X + Vector3.down * player.Model.Bounds.Y;

            DebugRender.DrawAABB(minCorner, maxCorner);
        }
    }
}
