// Index into GlobalData.towerSkins, which is indexed by TowerType.
public enum TOWER_SKINS
{
	BLASTER = (int)TowerType.Blaster,
};
