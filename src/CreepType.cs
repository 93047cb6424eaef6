// One slot of a wave definition; eNone is an empty slot.
public enum CreepType
{
	eNone = 0,
	eSlow,
	eFast,
	eNormal1,
	eNormal2,
	eNormal3,
	eBossSlow,
	eBossFast,
	eBossNormal1,
	eBossNormal2,
	eBossNormal3,
	eMegaboss,
};
