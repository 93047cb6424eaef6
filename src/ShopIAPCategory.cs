// Store items by their index in GPaymentManager.purchaseSKUNames: the four cookie packs.
public enum ShopIAPCategory
{
	IAP_LG1 = (int)PurchaseSKU.CookiePack1,
	IAP_LG2 = (int)PurchaseSKU.CookiePack2,
	IAP_LG3 = (int)PurchaseSKU.CookiePack3,
	IAP_LG4 = (int)PurchaseSKU.CookiePack4,
};
