using UnityEngine;

[System.Serializable]
public class LevelDef {

	public string	name;
	public int		levelID;
	public LEVEL_TYPE levelType;

	public int		startingCoins;
	
	public int		numWaves;
	public WAVETYPE[] waveTypes;

	public bool         enablePiggyBank;
	public bool         enableBlaster;
	public bool         enableFlashlight;
	public bool         enableGlue;
	public bool         enableBoomerang;
	public bool         enableShuriken;
	public bool         enableOil;
	public bool         enableUFO;
	public bool         enableSpider;
	public bool         enableWhirlwind;
	public bool 		enableBattery;
	public bool 		enableCrossbow;
	public bool 		enablePotOGold;
	public bool 		enableJackOBlaster;
	public bool 		enablePunchingGlove;

	public int		doorHP;
	public int		doorX;
	public int		doorY;

	public int		numRoadTiles;
	public GameTile.Direction[] roadDirections;

	// this is no longer necessary, because we just use the
	// state of the last tile in the road to determine where
	// the bed goes and which direction it faces.
	public GameTile.Direction bedFacingNotValidInClassicLevels;

	public Tileset	tileset;
	public DOODAD[,] doodadArray;
	public TOWER_TYPE[,] preplacedTowerArray;
	
	public int		mapWidth;
	public int		mapHeight;

	// the levels in the classic pack and endurance levels (which are technically
	// the same levels) have a couple parameters that differ based on whether
	// it's easy, normal, or hard mode.
	public bool		slowCreeps;
	public int		creepDiffStartLevel;
	public float	creepHealthMult;
	public float[,] doodadHealthArray;

	// new parameters for "open ended path" where the bed and road no longer have to start at a door
	public bool		isOpenPathLevel;
	public int		openBedX;
	public int		openBedY;
	public bool		openBedIsFlipped;
	public int		numPathSegments;
	public PathSegment[] pathSegments;
}
