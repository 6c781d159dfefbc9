/*
 * Rewrites the attached TextMesh once a second with the frame rate and the enemy count, from a
 * coroutine that loops while it runs.
 */
using System.Collections;
using UnityEngine;

public class FPSCounter : MonoBehaviour {
    private TextMesh textMesh;
    private GameWorldView gameWorld;

    // Use this for initialization
    void Start () {
        this.gameWorld = GameWorldView.GameWorldStatic;

        textMesh = this.GetComponent<TextMesh>();

        StartCoroutine(UpdateFPS());
    }

    IEnumerator UpdateFPS()
    {
        while (true)
        {
            // A smoothDeltaTime of 0.02 s gives 50, which the "0." format prints without decimals.
            textMesh.text = string.Format("{0:0.} FPS {1} Enemies", 1 / Time.smoothDeltaTime, gameWorld.NumEnemies);

            yield return new WaitForSeconds(1);
        }

    }
}
