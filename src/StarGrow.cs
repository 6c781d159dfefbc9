/*
 * Hides this object's renderer when HideStar is called.
 */
using UnityEngine;

public class StarGrow : MonoBehaviour {

	public void HideStar ()
	{
		renderer.enabled = false;
	}

}
