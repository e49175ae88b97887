// Stand-in for the Prime31 Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo). No store is reached: billing is supported, but a purchase is not paid and fails
// unless a test sets TestPays. The inventory lists only the asked skus that a test has priced in
// TestPrices (none by default), and the purchases made and not yet consumed. Answers come on the
// next frame (see AbstractManager). As src names them, the plug-in's classes stand
// outside the Prime31 namespace, which holds Utils and P31Error.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Prime31;

public class GoogleIAB
{
	// Set by tests only.
	public static bool TestPays;
	public static readonly Dictionary<string, string> TestPrices = new Dictionary<string, string>();

	static readonly List<GooglePurchase> _owned = new List<GooglePurchase>();
	static int _orders;

	public static void init(string publicKey)
	{
		AbstractManager.post(() => GoogleIABManager.billingSupportedEvent?.Invoke());
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>(_owned);
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			if (TestPrices.ContainsKey(sku))
				skuInfos.Add(new GoogleSkuInfo { productId = sku, price = TestPrices[sku] });
		}
		AbstractManager.post(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, skuInfos));
	}

	public static void purchaseProduct(string sku, string developerPayload = "")
	{
		if (!TestPays)
		{
			// 1 is the store's "user canceled" response.
			AbstractManager.post(() => GoogleIABManager.purchaseFailedEvent?.Invoke("Purchase not paid", 1));
			return;
		}
		GooglePurchase purchase = new GooglePurchase { orderId = "test." + ++_orders, productId = sku, developerPayload = developerPayload, signature = string.Empty };
		purchase.originalJson = JsonConvert.SerializeObject(new { purchase.orderId, purchase.productId, purchase.developerPayload });
		_owned.Add(purchase);
		AbstractManager.post(() =>
		{
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent?.Invoke(purchase.originalJson, purchase.signature);
			GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase);
		});
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus)
		{
			GooglePurchase purchase = _owned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				AbstractManager.post(() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke(sku + " is not owned"));
				continue;
			}
			_owned.Remove(purchase);
			AbstractManager.post(() => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase));
		}
	}
}

public class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string developerPayload;
	public string originalJson;
	public string signature;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
