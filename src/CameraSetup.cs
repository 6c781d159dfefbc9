/*
 * Sets the orthographic camera size for the screen, using 960 by 640 as the base layout.
 */
using UnityEngine;

public class CameraSetup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		Vector2 baseAspectRatio = new Vector2(960, 640);
		
		float cameraAspect = baseAspectRatio.x / baseAspectRatio.y;
		
		int heightMulti = (Screen.width / Screen.height);
		
		if (heightMulti == cameraAspect) return;
		
		float pixelToScreenRatio = Screen.width / baseAspectRatio.x;
		
		int newHeight = (int)((Screen.height) / pixelToScreenRatio);
		
		var halfNewHeight = newHeight * 0.5f;

		var heightIncrease = halfNewHeight - baseAspectRatio.y * 0.5f;
		
		// Splits the difference with the base half-height: on 1136x640 the ratio is 1.1833,
		// newHeight is 540, the increase is 270 - 320 = -50, and the size becomes 320 - 25 = 295.
		camera.orthographicSize = baseAspectRatio.y * 0.5f + heightIncrease * 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
