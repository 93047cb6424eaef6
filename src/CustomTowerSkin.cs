// Skin a tower wears; None is the plain look.
public enum CustomTowerSkin
{
	None = 0,
	JungleBlaster,
	SportsBlaster,
	SeaBlaster,
	GoldBlaster,
};
