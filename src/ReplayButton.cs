/*
 * Restarts the current level: a click swaps in the pressed material, refreshes any render queue
 * and consumes the input, and release shows every Loading-tagged renderer and reloads the level.
 */
using UnityEngine;

public class ReplayButton : MonoBehaviour {

	public Material NormalMaterial;
	public Material PressedMaterial;
	
	private void OnUp(OnUpInfo info)
	{
		GameObject[] loadingSpinner = GameObject.FindGameObjectsWithTag("Loading");
		foreach (GameObject spinner in loadingSpinner)
		{
			spinner.renderer.enabled = true;
		}
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	private void OnClick(OnClickInfo info)
	{
		renderer.material = PressedMaterial;
        SetRenderQueue renderQueue = GetComponent<SetRenderQueue>();
        if (renderQueue != null)
        {
            renderQueue.UpdateRenderQueue();
        }
        info.Consumed = true;
	}
}
