// The cookie packs sold in the shop, in the order of ShopIAPCategory.IAP_LG1..IAP_LG4.
public enum CookiePack
{
	Pack1 = 0,
	Pack2,
	Pack3,
	Pack4,
};
