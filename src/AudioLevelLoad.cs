/*
 * Loads the scene named by LevelName when this object receives an OnClick message.
 */
using UnityEngine;

public class AudioLevelLoad : MonoBehaviour 
{
	public string LevelName;

	private void OnClick(OnClickInfo clickInfo)
	{
		Application.LoadLevel(LevelName);
	}
}
