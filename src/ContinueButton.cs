/*
 * Button that shows the pressed material on click, and on release restores the normal material and
 * calls ShowPauseMenu(true). Both handlers refresh the render queue afterward.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour {

	GameWorldView gameWorld;

	public Material NormalMaterial;
	public Material PressedMaterial;

	// Use this for initialization
	void Start () {
		gameWorld = GameWorldView.GameWorldStatic;
	}

	void OnUp (OnUpInfo info)
	{
		renderer.material = NormalMaterial;
		gameWorld.ShowPauseMenu(true);
		UpdateRenderQueue ();
	}

	void OnClick (OnClickInfo info)
	{
		// Marks the click as consumed so the event is treated as handled.
		info.Consumed = true;
		renderer.material = PressedMaterial;
		UpdateRenderQueue ();
	}
	
	void UpdateRenderQueue ()
	{
		SetRenderQueue setQueue = GetComponent<SetRenderQueue>();
		// The swapped material carries its own queue, so a SetRenderQueue component, if there is
		// one, reapplies its setting.
		if (setQueue != null) setQueue.UpdateRenderQueue();	
	}
}
