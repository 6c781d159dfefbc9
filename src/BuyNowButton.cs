/*
 * On click, calls ShowAtMap on the linked CDKeyScreen.
 */
using UnityEngine;

public class BuyNowButton : MonoBehaviour
{
	public CDKeyScreen cdkeyScreen;

	private void OnClick(OnClickInfo info)
	{
		cdkeyScreen.ShowAtMap();
	}
}
