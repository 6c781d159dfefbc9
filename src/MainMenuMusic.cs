using UnityEngine;

public class MainMenuMusic : MonoBehaviour
{
	public void Play() { throw new System.NotImplementedException(); }
}
