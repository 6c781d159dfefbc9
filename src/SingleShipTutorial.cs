/*
 * Shows a tutorial hint at a player craft's position, using either the multiple-launch or the
 * reload material chosen in Init, which also sets its lifetime. It hides while paused without
 * counting down, and destroys itself when the lifetime runs out or the craft is gone.
 */
using UnityEngine;

public class SingleShipTutorial : MonoBehaviour {

	public Material MultipleLaunchesMaterial;
	public Material ReloadMaterial;
	
	private PlayerCraftView Parent;
	private GameWorldView gameWorld;
	private float? destroyTime;
	private Transform child;
	
	// Use this for initialization
	void Start () {
		gameWorld = GameWorldView.GameWorldStatic;
        if (gameWorld.VerticalMovement)
        {
            // In vertical mode the local position is lowered by 20 once, at Start.
            Vector3 pos = transform.localPosition;
            pos.y -= 20f;
            transform.localPosition = pos;
        }
	}
	
	public void Init(PlayerCraftView parent, bool isMultipleLaunch, float lifetime)
	{	gameWorld = GameWorldView.GameWorldStatic;
		
		destroyTime = lifetime;
		Parent = parent;
		child = transform.GetChild(0);
		transform.position = Parent.transform.position;
		
		if (isMultipleLaunch)
		{
			child.renderer.material = MultipleLaunchesMaterial;
		}else{
			child.renderer.material = ReloadMaterial;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Until Init runs Parent is null, so an uninitialised hint is destroyed on its first
		// Update.
		if (Parent == null)
		{
			Destroy(gameObject);
			return;
		}
		
		child.renderer.enabled = !gameWorld.IsPaused;
		if (gameWorld.IsPaused)
		{
			return;
		}
		
		if (destroyTime != null)
		{
			destroyTime -= Time.deltaTime;
		}
		
		if (destroyTime != null && destroyTime <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
