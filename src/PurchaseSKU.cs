// One value per store product; the value indexes GPaymentManager.purchaseSKUNames.
// The first 26 are the ones the un-purchase cheat consumes: cookie packs (ShopIAPCategory.IAP_LG1..4),
// upgrades, tower skins, hats and pets. The level packs follow.
public enum PurchaseSKU
{
	CookiePack1 = 0,
	CookiePack2,
	CookiePack3,
	CookiePack4,

	CookieTripler,
	CookieGrabber,
	BlueSparkGrabber,

	JungleBlaster,
	SportsBlaster,
	SeaBlaster,
	GoldBlaster,

	Hat_Party,
	Hat_Mariachi,
	Hat_Wizard,
	Hat_Witch,
	Hat_Viking,
	Hat_Pimp,

	Dog_BlackRed,
	Dog_BrownBlue,
	Dog_BrownGreen,
	Dog_BrownYellow,
	Dog_GreyOrange,
	Dog_GreyPurple,
	Dog_PeachGreen,
	Dog_PinkRed,
	Dog_WhiteRed,

	LevelPack1,
	LevelPack2,
	LevelPack3,
	LevelPack4,
	LevelPack5,
	LevelPack6,
	LevelPack7,
	LevelPack8,
	LevelPack9,
	LevelPack10,
	LevelPack11,
	LevelPack12,
	LevelPack13,
	LevelPack14,
	LevelPack15,
};
