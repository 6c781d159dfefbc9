/*
 * Shows the world's score percentage each frame on this object's TextMesh, as a whole number in
 * parentheses.
 */
using BattleGroupModel;
using UnityEngine;

public class MissionOverlay : MonoBehaviour 
{
    private TextMesh textMesh;
    private GameWorldView gameWorld;

	void Start () 
    {
        textMesh = GetComponent<TextMesh>();
        gameWorld = GameWorldView.GameWorldStatic;
	}

    void Update()
    {
        if (GameWorld.Scores == null || gameWorld == null)
        {
            return;
        }

        var scores = GameWorld.Scores;
        // Example: GetPercentage returning 0.456 gives 45.6, which the "0." format rounds to
        // "(46)".
        textMesh.text = string.Format("({0:0.})", scores.GetPercentage(gameWorld.World.TotalPoints) * 100);
    }
}
