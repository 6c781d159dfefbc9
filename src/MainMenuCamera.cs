using UnityEngine;

public class MainMenuCamera : MonoBehaviour
{
	public string CurrentLevel { get { throw new System.NotImplementedException(); } }
	public string GetHint(string levelName) { throw new System.NotImplementedException(); }
	public void GoToPosition(int index, System.Action callback) { throw new System.NotImplementedException(); }
}
