using UnityEngine;

public class CDKeyScreen : MonoBehaviour
{
	public void Show() { throw new System.NotImplementedException(); }
	public void ShowAtMap() { throw new System.NotImplementedException(); }
	public void Close() { throw new System.NotImplementedException(); }
}
