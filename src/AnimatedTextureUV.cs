using UnityEngine;

public class AnimatedTextureUV : MonoBehaviour
{
	public int uvAnimationTileX = 24; //Here you can place the number of columns of your sheet
	public int uvAnimationTileY = 1; //Here you can place the number of rows of your sheet
	public float framesPerSecond = 10f;
	
	public bool DestroyAfterPlay;
	public bool InactiveAfterPlay;
	
	private float startTime;
	
	void Start()
	{
		Init();
	}
	
    void Init()
	{
		startTime = Time.time;
        // Remeber this has to be done when this godObject goes active again
        Update();
    }
    void OnEnable() 
	{
        // Restarts the clock each time the object is re-enabled.
        Init();
    }
	void Update()
	{
		// Frame index comes from time since Init, so it keeps pace with framesPerSecond whatever
		// the frame rate.
		int index = (int) ((Time.time-startTime) * framesPerSecond);
		
		int uvCountTotal = uvAnimationTileX * uvAnimationTileY;
		if( DestroyAfterPlay || InactiveAfterPlay ) {
			// A play-once sheet ends after uvAnimationTileX * uvAnimationTileY frames, e.g. 24
			// frames at 10 fps ends after 2.4 s.
			if( index >= uvCountTotal ) {
				if( DestroyAfterPlay ) {
				    Destroy(gameObject);
				} else if ( InactiveAfterPlay ) {
					gameObject.active = false;
				}
				return;
			}
		}
		// Looping sheets wrap around. Both tile counts must be at least 1.
		index = index % uvCountTotal;
	
		 //Size of every tile
        Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		//split into horizontal and vertical index
        int uIndex = index % uvAnimationTileX;
        int vIndex = index / uvAnimationTileX;
 
 		//build offset
        Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
 
        renderer.material.SetTextureOffset ("_MainTex", offset);
        renderer.material.SetTextureScale  ("_MainTex", size);
	}
}
