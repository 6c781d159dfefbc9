using System.Collections;
using UnityEngine;

/// <summary>
/// The settings screen (for the demo only the resolution) with the credits, which scroll while it shows.
/// A HelpOverlay child closes it.
/// </summary>
public class ResolutionSelect : MonoBehaviour
{
	public CreditsMovement Credits;

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		StartCoroutine(BeginCredits());
	}

	IEnumerator BeginCredits()
	{
		// The credits keep their start position in their Start, which runs before their first Update.
		yield return null;
		Credits.Begin();
	}

	private void OnDisable()
	{
		Credits.End();
	}
}
