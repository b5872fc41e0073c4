using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Buys the products that promotions offer: the consumables listed for the product are handed to
/// IAP, which adds them when the purchase succeeds.
/// </summary>
public class PromoIAP : MonoBehaviour
{
	public static PromoIAP instance;
	public PromoProduct[] promoProducts = new PromoProduct[0];

	void Awake()
	{
		instance = this;
	}

	public void Purchase(string productID)
	{
		IAP iap = IAP.instance;
		iap.ResetProducts();
		foreach (PromoProduct product in promoProducts) {
			if (product.productID == productID) {
				iap.consumables.Add(product);
			}
		}
		iap.BuyProduct(productID);
	}
}
