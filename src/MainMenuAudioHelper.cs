using UnityEngine;

/// <summary>
/// Plays the menu's sounds through its AudioSource; Clips (set in the scene) are named after their
/// MainMenuClip.
/// </summary>
public class MainMenuAudioHelper : MonoBehaviour
{
	public AudioClip[] Clips;

	public void PlayClip(MainMenuClip clip)
	{
		foreach (AudioClip c in Clips)
		{
			if (c.name == clip.ToString())
			{
				audio.clip = c;
				audio.Play();
			}
		}
	}
}
