/*
 * Every 0.25 seconds, writes the frame rate, the enemy count against its maximum and the score
 * against the world total to the TextMesh. The text is hidden when the debug UI is disabled.
 */
using UnityEngine;
using BattleGroupModel;

public class FPS : MonoBehaviour
{
	TextMesh textMesh;
	GameWorldView gameWorld;
	float nextUpdate;

	void Start ()
	{
		textMesh = GetComponent<TextMesh>();
		gameWorld = GameWorldView.GameWorldStatic;
	}

	void Update ()
	{
		if (gameWorld == null) return;
		nextUpdate -= Time.deltaTime;
		if (nextUpdate > 0) return;
		nextUpdate = 0.25f;

		// The frame rate is 1 / smoothDeltaTime, so 0.02 shows 50.
		textMesh.text = (1f / Time.smoothDeltaTime).ToString("0") + " " +
			"Objects:" + gameWorld.WorldObjects.NumEnemies + "/" + gameWorld.WorldObjects.MaxEnemies + " " +
				"Rating:" + GameWorld.Scores.TotalPoints + "/" + gameWorld.World.TotalPoints;

		if (gameWorld.DEBUG_UIDisabled) renderer.enabled = false;
	}
}
