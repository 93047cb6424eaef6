// Tower kinds. The values index the per-tower tables (build icon names, costs, built counts,
// tower skins); each X1 name is the same tower as X.
public enum TowerType
{
	Glue = 0,
	Blaster = 1,
	Boomerang = 2,
	Shuriken = 3,
	Flashlight = 4,
	PiggyBank = 5,
	Battery = 6,
	Crossbow = 7,
	PotOGold = 8,
	JackOBlaster = 9,
	UFO = 10,
	Spider = 11,
	Whirlwind = 12,
	Oil = 13,
	PunchingGlove = 14,

	Glue1 = Glue,
	Blaster1 = Blaster,
	Boomerang1 = Boomerang,
	Shuriken1 = Shuriken,
	Flashlight1 = Flashlight,
	PiggyBank1 = PiggyBank,
	Battery1 = Battery,
	Crossbow1 = Crossbow,
	PotOGold1 = PotOGold,
	JackOBlaster1 = JackOBlaster,
	PunchingGlove1 = PunchingGlove,

	numTypes = 15,
};
