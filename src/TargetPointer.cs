using UnityEngine;

public class TargetPointer : PoolObject {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Remove ()
	{
		// The animation is expected to finish the removal by calling Kill.
		if (animation != null && !gameWorld.DEBUG_UIDisabled)
		{
			animation.Play();
		}
	}
	
	public void Kill()
	{
		Destroy();
	}
	
}
