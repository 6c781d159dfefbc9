/*
 * Destroys its own game object on the first frame it has no children.
 */
using UnityEngine;

public class AutoDestroyParent : MonoBehaviour
{

	void Update ()
	{
		if (transform.GetChildCount() > 0) return;
		
		Destroy(gameObject);	
	}
}
