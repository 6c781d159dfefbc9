/*
 * Shows a tutorial hint that follows a player craft. It switches to the shoot material when that
 * craft's first weapon is the selected one and can fire at the first aim position. It hides while
 * the game is paused and destroys itself when its parent is gone. Once SetDestroyTime has started
 * a countdown, it reports running out of time to the game world and destroys itself.
 */
using UnityEngine;

public class SecondaryShipTutorial : MonoBehaviour {

	public Material SecondaryMaterial;
	public Material SecondaryShootMaterial;
	
	public PlayerCraftView Parent;
	private GameWorldView gameWorld;
	
	/// <summary>
	/// Null means no countdown; only SetDestroyTime starts one.
	/// </summary>
	private float? destroyTime;
	
	private SetRenderQueue renderQueue;
	
	private Transform child;
	
	// Use this for initialization
	void Start () {
		gameWorld = GameWorldView.GameWorldStatic;
        this.UpdateVerticalPos();
		child = transform.GetChild(0);
        this.renderQueue = child.GetComponent<SetRenderQueue>();
	}
    private void UpdateVerticalPos()
    {
        if (this.gameWorld.VerticalMovement)
        {
            Vector3 position = this.Parent.transform.position;
            // In vertical mode the hint sits 100 below the parent on x and 120 above it on y, at a
            // fixed z of -50.
            position.x -= 100f;
            position.y += 120f;
            position.z = -50f;
            this.transform.position = position;
        }
    }
	// Update is called once per frame
	void Update () {
	    if (Parent == null)
		{
			Destroy(gameObject);
			return;
		}
		
		if (gameWorld.IsPaused)
		{
			
			child.renderer.enabled = false;
			return;
		}
		child.renderer.enabled = true;
		
		// The countdown is frozen while paused because the pause branch returns before this point.
		if (destroyTime != null)
		{
			destroyTime -= Time.deltaTime;
		}
		
		transform.position = Parent.transform.position;
        UpdateVerticalPos();
		
		bool hasTarget = gameWorld.currentAimPosition.Count > 0 && Parent.GetWeapon1().CanFire(gameWorld.currentAimPosition[0].Position.ToVector2Pos()) == BattleGroupModel.FireAtPositionResult.Ok;
		bool pointingAtTarget = Parent.GetWeapon1() == gameWorld.currentWeapon && hasTarget;
		if (pointingAtTarget)
		{
			child.renderer.material = SecondaryShootMaterial;
		}
		else
		{
			child.renderer.material = SecondaryMaterial;
		}
        if (renderQueue != null)
        {
            renderQueue.UpdateRenderQueue();
        }
		
		if (destroyTime != null)
		{
			
			if (destroyTime != null && destroyTime <= 0f)
			{
				gameWorld.SecondaryTutorialRanOutOfTime();
				Destroy(gameObject);
			}
		}
	}

	internal void SetDestroyTime (int time)
	{
		destroyTime = time;
	}
}
