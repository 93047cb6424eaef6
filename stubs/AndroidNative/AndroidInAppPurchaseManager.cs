// Stand-in for the Android plug-in's billing (AndroidInAppPurchaseManager, its inventory, BillingResult,
// GoogleProductTemplate, GooglePurchaseTemplate): the store opens and lists no product details, and every
// purchase comes back unpaid (a failed result). Only tests may set testPaid, which makes purchases paid.
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate
{
	public string SKU;
	public string price;
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public bool isSuccess;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(bool isSuccess, string message, GooglePurchaseTemplate purchase)
	{
		this.isSuccess = isSuccess;
		this.message = message;
		this.purchase = purchase;
	}
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		return products.Find(p => p.SKU == SKU);
	}

	public bool IsProductPurchased(string SKU)
	{
		return purchases.Exists(p => p.SKU == SKU);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public const string STORE_LOADED = "store_loaded";
	public const string PRODUCT_PURCHASED = "product_purchased";
	public const string PRODUCT_CONSUMED = "product_consumed";

	// Set by tests only: purchases then come back paid. The game and the host never set it.
	public static bool testPaid;

	public AndroidInventory inventory = new AndroidInventory();

	// Opens the store; it lists no product details.
	public void loadStore()
	{
		Debug.Log("Billing: store opened");
		dispatch(STORE_LOADED, new BillingResult(true, "", null));
	}

	public void purchase(string SKU)
	{
		GooglePurchaseTemplate p = new GooglePurchaseTemplate { SKU = SKU };
		if (testPaid)
		{
			inventory.purchases.Add(p);
		}
		Debug.Log("Billing: purchase " + SKU + (testPaid ? " paid" : " not paid"));
		dispatch(PRODUCT_PURCHASED, new BillingResult(testPaid, testPaid ? "" : "Purchase not paid", p));
	}

	public void consume(string SKU)
	{
		GooglePurchaseTemplate p = inventory.purchases.Find(x => x.SKU == SKU);
		inventory.purchases.Remove(p);
		dispatch(PRODUCT_CONSUMED, new BillingResult(p != null, p != null ? "" : "Item not owned", p));
	}
}
