using UnityEngine;

public class MainMenuAudioHelper : MonoBehaviour
{
	public void PlayClip(MainMenuClip clip) { throw new System.NotImplementedException(); }
}
