/*
 * Keeps a shadow at its parent's position, offset up and right by the parent's Height and 10 along
 * forward; it removes itself on low quality.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	public IParentWithHeight parent;

	// Use this for initialization
	void Start () {
		// This runs before parent is looked up, so the first placement uses the default 25.
		UpdatePosition();
		parent = transform.parent.gameObject.GetComponent(typeof(IParentWithHeight)) as IParentWithHeight;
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
		
		float scale = 25f;
		if (parent != null)
		{
			scale = parent.Height;
		}	
		transform.position = transform.parent.position + Vector3.up * scale + Vector3.right * scale + Vector3.forward * 10f;
		
	}	
}
