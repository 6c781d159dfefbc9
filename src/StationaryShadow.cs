/*
 * Keeps a shadow offset up and right of its parent by Height, or by 3 when Height is zero, and 0.5
 * along forward; it destroys itself on low quality.
 */
using UnityEngine;

public class StationaryShadow : MonoBehaviour {

	public float Height;
	
	// Use this for initialization
	void Start () {
		UpdatePosition();
		if (QualityHelper.IsLowQuality())
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		UpdatePosition();
	}
	
	private void UpdatePosition()
	{
		if (transform.parent == null || !transform.parent.gameObject.active)
		{
			return;
		}
		
		float scale = 3f;
		if (Height != 0f)
		{
			scale = Height;
		}
		
		transform.position = transform.parent.position + Vector3.up * scale + Vector3.right * scale + Vector3.forward * .5f;
	}	
}
