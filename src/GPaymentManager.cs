/*
 * In-app purchases through the billing plug-in. init() opens the store; when it answers, the object in
 * _notifyThisObjectOnceInitialized is sent OnPaymentManagerInitialized (or OnPaymentManagerInitFailed)
 * and, when _restoreAfterInitialized is set, purchases are restored. A paid purchase delivers once: a
 * cookie pack adds its cookies and is consumed, an upgrade is saved owned and equipped, a level pack is
 * unlocked; the scene hears of it through DeliverCookies, DeliverUpgrade or MaybeStartUnlockVisuals.
 * An unpaid or failed purchase delivers nothing.
 */
using System;
using UnityEngine;
using UnionAssets.FLE;

public class GPaymentManager
{
	// One store SKU per PurchaseSKU value, in the enum's order.
	public static string[] purchaseSKUNames = LowerCaseNames(Enum.GetNames(typeof(PurchaseSKU)));

	// Cookies in each CookiePack (IAP_LG1..IAP_LG4).
	public static int[] cookiesPerPack = { 50, 150, 400, 1000 };

	public static bool isInited;

	public static GameObject _notifyThisObjectOnceInitialized;

	public static bool _restoreAfterInitialized;

	private static string[] LowerCaseNames(string[] names)
	{
		for (int i = 0; i < names.Length; i++)
		{
			names[i] = names[i].ToLower();
		}
		return names;
	}

	private static AndroidInAppPurchaseManager Store
	{
		get { return SA_Singleton<AndroidInAppPurchaseManager>.instance; }
	}

	public static void init()
	{
		// The store outlives a new start of the game's statics, so it is listened to once however often init runs.
		Store.removeEventListener(AndroidInAppPurchaseManager.STORE_LOADED, OnStoreLoaded);
		Store.removeEventListener(AndroidInAppPurchaseManager.PRODUCT_PURCHASED, OnProductPurchased);
		Store.addEventListener(AndroidInAppPurchaseManager.STORE_LOADED, OnStoreLoaded);
		Store.addEventListener(AndroidInAppPurchaseManager.PRODUCT_PURCHASED, OnProductPurchased);
		Store.loadStore();
	}

	public static bool isOwned(string SKU)
	{
		return Store.inventory.IsProductPurchased(SKU);
	}

	public static void consume(string SKU)
	{
		Store.consume(SKU);
	}

	// Delivers again what the store still holds; cookie packs are consumables and are left out.
	public static void RestorePurchases()
	{
		foreach (GooglePurchaseTemplate p in Store.inventory.purchases.ToArray())
		{
			Deliver(p.SKU, false);
		}
	}

	private static void OnStoreLoaded(CEvent e)
	{
		isInited = (e.data as BillingResult).isSuccess;
		GameObject notify = _notifyThisObjectOnceInitialized;
		_notifyThisObjectOnceInitialized = null;
		if (notify != null)
		{
			notify.SendMessage(isInited ? "OnPaymentManagerInitialized" : "OnPaymentManagerInitFailed", SendMessageOptions.DontRequireReceiver);
		}
		if (isInited && _restoreAfterInitialized)
		{
			_restoreAfterInitialized = false;
			RestorePurchases();
		}
	}

	private static void OnProductPurchased(CEvent e)
	{
		BillingResult result = e.data as BillingResult;
		if (!result.isSuccess)
		{
			Debug.Log("Purchase failed: " + result.message);
			return;
		}
		Deliver(result.purchase.SKU, true);
	}

	private static void Deliver(string SKU, bool bought)
	{
		int index = Array.IndexOf(purchaseSKUNames, SKU);
		if (index >= (int)ShopIAPCategory.IAP_LG1 && index <= (int)ShopIAPCategory.IAP_LG4)
		{
			if (bought)
			{
				int pack = index - (int)ShopIAPCategory.IAP_LG1;
				Creeps1FileIO.AddToCookies(cookiesPerPack[pack]);
				Creeps1FileIO.AddToCookiesCollected(cookiesPerPack[pack]);
				consume(SKU);
				Broadcast("DeliverCookies", (CookiePack)pack);
			}
		}
		else if (index >= (int)PurchaseSKU.CookieTripler && index <= (int)PurchaseSKU.BlueSparkGrabber)
		{
			PermUpgradeType upgrade = (PermUpgradeType)(index - (int)PurchaseSKU.CookieTripler);
			if (bought || !Creeps1FileIO.GetUpgradeOwned(upgrade))
			{
				Creeps1FileIO.SetUpgradeOwnedAndEquipped(upgrade, true, true);
				Broadcast("DeliverUpgrade", upgrade);
			}
		}
		else if (index >= (int)PurchaseSKU.LevelPack1)
		{
			int levelPack = index - (int)PurchaseSKU.LevelPack1 + 1;
			if (bought || !Creeps1FileIO.IsLevelPackUnlocked(levelPack))
			{
				Creeps1FileIO.UnlockLevelPack(levelPack);
				Broadcast("MaybeStartUnlockVisuals", null);
			}
		}
	}

	// Sends the message to every active object of the scene.
	private static void Broadcast(string message, object value)
	{
		foreach (GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)))
		{
			if (go.transform.parent != null)
			{
				continue;
			}
			if (value == null)
			{
				go.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				go.BroadcastMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
