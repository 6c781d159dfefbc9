/*
 * Marks each click as consumed, then opens an external purchase page when the press is released.
 */
using UnityEngine;

public class CDKeyBuyNow : MonoBehaviour
{
	private void OnClick(OnClickInfo info)
	{
		info.Consumed = true;
	}

	private void OnUp()
	{
		Application.OpenURL(@"https://secure.bmtmicro.com/servlets/Orders.ShoppingCart?CID=YOUR_CID&PRODUCTID=YOUR_PRODUCT_ID&PAYMENTMETHOD=8");
	}
}
