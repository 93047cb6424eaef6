// Permanent upgrades sold in the shop.
public enum PermUpgradeType
{
	CookieTripler = 0,
	CookieGrabber,
	BlueSparkGrabber,
};
