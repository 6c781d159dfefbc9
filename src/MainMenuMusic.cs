using UnityEngine;

/// <summary>
/// The menu music on this object's AudioSource.
/// </summary>
public class MainMenuMusic : MonoBehaviour
{
	public void Play()
	{
		audio.Play();
	}
}
