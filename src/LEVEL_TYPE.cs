// The three kinds of level. Survival is also called normal or standard; HelpStats walks 0..2.
public enum LEVEL_TYPE
{
	LEVEL_TYPE_NORMAL = 0,
	LEVEL_TYPE_SURVIVAL = LEVEL_TYPE_NORMAL,
	LEVEL_TYPE_STANDARD = LEVEL_TYPE_NORMAL,
	LEVEL_TYPE_ENDLESS = 1,
	LEVEL_TYPE_DOORBUSTER = 2,
};
