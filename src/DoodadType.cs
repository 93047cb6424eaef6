// Kind of obstacle placed on the map (Obstacle.doodadType).
public enum DoodadType
{
	eS1 = 0,
	eS2,
	eS3,
	eL1,
	eL2,
	ePlate_L_Flat,
	ePlate_S_Flat,
	ePlate_S_Raised,
	ePresent,
	ePresent_Sparks,
	ePresent_Boomerang,
	ePresent_Shuriken,
	ePresent_Flashlight,
	ePresent_Crossbow,
	ePresent_PotOGold,
	ePresent_JackOBlaster,
	ePresent_UFO,
	ePresent_Whirlwind,
	eSmashedPiggyBank,
	eSweater,
};
