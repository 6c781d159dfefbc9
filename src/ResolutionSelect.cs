using UnityEngine;

public class ResolutionSelect : MonoBehaviour
{
	public void Show() { throw new System.NotImplementedException(); }
}
