/*
 * Writes the public queue value into the renderer's shared material at Start, so every object
 * sharing that material gets the same render queue.
 */
using UnityEngine;

// Set a rendering queue for rendering. 
[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Effects/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {

	public int queue = 1;
	
	public void Start () {
		UpdateRenderQueue ();
	}
	
	public void UpdateRenderQueue () {	
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial)
			return;
		
		GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
	}
}
