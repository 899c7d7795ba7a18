// Stand-in for the Google Play billing service (AndroidIABService), which is not rebuilt here. It
// answers unpaid: every payment fails and product info is not found. Only a test's own call of a
// callback makes a purchase go through.
using UnityEngine;

public class AndroidIABService : MonoBehaviour
{
	public delegate void PaymentPurchasedCallback(string productId);
	public delegate void PaymentFailCallback(string error);
	public delegate void ProductInfoReceivedCallback(string productId, string productTitle, string productDescription, string price);
	public delegate void ProductInfoFailCallback(string productId);

	public PaymentPurchasedCallback kPaymentPurchasedCallback;
	public PaymentFailCallback kPaymentFailCallback;
	public ProductInfoReceivedCallback kProductInfoReceivedCallback;
	public ProductInfoFailCallback kProductInfoFailCallback;

	public void Init() => Debug.Log("[Billing] connected");

	public void Pay(string productId)
	{
		Debug.Log("[Billing] payment for " + productId + " not made");
		if (kPaymentFailCallback != null)
			kPaymentFailCallback("payment for " + productId + " not made");
	}

	public void RequestProductInfo(string productId)
	{
		Debug.Log("[Billing] no product info for " + productId);
		if (kProductInfoFailCallback != null)
			kProductInfoFailCallback(productId);
	}
}
