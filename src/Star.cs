/*
 * Displays a rating star: ShowFull switches to the full-star material, makes it visible, refreshes
 * its render queue and plays any attached animation; ShowEmpty does nothing.
 */
using UnityEngine;

public class Star : MonoBehaviour 
{
	public Material EmptyStar;
	public Material FullStar;

    private SetRenderQueue renderQueue;

	private void Start()
	{
        this.renderQueue = GetComponent<SetRenderQueue>();
	}

	private void Update()
	{
	}

	internal void ShowEmpty()
	{
	}

	internal void ShowFull()
	{
		renderer.material = FullStar;
		renderer.enabled = true;
        this.renderQueue.UpdateRenderQueue();
		
		if (animation != null)
		{
			animation.Play();
		}
	}
}
