/*
 * Pooled aim line: Remove starts its legacy animation, Update copies the public Alpha into both
 * line end colors while that animation plays, and Kill parks both points offscreen before Destroy.
 */
using UnityEngine;

public class AimLine : PoolObject {
	
	public float Alpha;
    private LineRenderer lineRenderer;
	
	private Vector3 offscreenPos = new Vector3(1000, 0, 0);
	
	void Start() 
	{
		gameWorld = GameWorldView.GameWorldStatic;
		lineRenderer = GetComponent<LineRenderer>();
		Alpha = 1f;
	}

	public override void Init() 
	{
		base.Init();
		Alpha = 1;
	}
	
	void Update() 
	{
		if( lineRenderer == null || gameWorld.DEBUG_UIDisabled )
			return;
		
		if( animation == null || !animation.isPlaying )
			return;
		
		Color c;
		c = new Color(1,1,1,Alpha);
		lineRenderer.SetColors( c, c );
	}
	
	public void Remove() {
		if( animation != null && !gameWorld.DEBUG_UIDisabled ) {
			animation.Play();
		}
	}
	
	public void Kill() {
		// Both ends share one point, so the line has zero length.
		lineRenderer.SetPosition( 0, offscreenPos );
		lineRenderer.SetPosition( 1, offscreenPos );
		Destroy();
	}
}
