// Look of a level, in the order of the game scenes GameScene_1 .. GameScene_13 (HelpStats walks 0..12).
// eLocked follows them: it indexes the preview tiles shown for a locked level.
public enum Tileset
{
	eGraveyard = 0,
	eMars,
	eOcean,
	eJurassicPark,
	eValentinesDay,
	eStPatricksDay,
	eEaster,
	e4thOfJuly,
	eHalloween,
	eThanksgiving,
	eChristmas,
	eFuturama,
	ePirates,
	eLocked,
};
