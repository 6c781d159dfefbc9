/*
 * Consumes the click, then closes the linked CDKeyScreen when the press is released.
 */
using UnityEngine;

public class CDKeyClose : MonoBehaviour 
{
	public CDKeyScreen screen;

	private void OnClick(OnClickInfo info)
	{
		info.Consumed = true;
	}

	private void OnUp()
	{
		screen.Close();
	}
}
