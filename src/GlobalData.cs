/*
 * Holds game-wide state in one Unity object that survives scene loads and in static fields, and
 * builds the level table and the creep wave table on first use. The first read of Instance, or
 * Start on a GlobalData placed in a scene, creates the singleton and runs Init. Init reads the
 * player's tower skins, pet and hat from Creeps1FileIO. It then fills levelDefs with a default
 * editor level plus every shipped level parsed by LoadLevelFile, and packs all wave definitions
 * into one array in contiguous blocks. SaveLevelFile writes the same binary layout that
 * LoadLevelFile reads back, and SetLevelPack, GetCurrentLevelIDArray and the GetRandomWave methods
 * choose level IDs and wave rows from these tables.
 */
using System;
using UnityEngine;
using System.IO;


/// <summary>
/// Members after None take 1 through 6 in declaration order, so inserting a member renumbers every
/// later hat.
/// </summary>
public enum HatType
{
	/// <summary>
	/// None is 0, which is also the default of an unset HatType field such as _selectedHat before
	/// Init assigns it.
	/// </summary>
	None = 0
	,

	Hat_Party		,
	Hat_Mariachi	,
	Hat_Wizard		,
	Hat_Witch		,
	Hat_Viking		,
	Hat_Pimp
};

/// <summary>
/// Dogs take 1 through 9 in declaration order after None; 0 is the default of _selectedPet until
/// Init reads the choice from Creeps1FileIO.
/// </summary>
public enum PetType
{
	None	= 0,
	Dog_BlackRed,
	Dog_BrownBlue,
	Dog_BrownGreen,
	Dog_BrownYellow,
	Dog_GreyOrange,
	Dog_GreyPurple,
	Dog_PeachGreen,
	Dog_PinkRed,
	Dog_WhiteRed,
};

//	GlobalData is a singleton class so we can store data that is persistant between scenes

public class GlobalData : MonoBehaviour 
{
	//	singleton instance of GlobalData
	private static GlobalData _instance;

	//	Tower Skin per Tower
	public CustomTowerSkin[]	_towerSkins;

	//	settings for all levels
	public LevelDef[]		_levelDefs;

	//	waves
	public CreepType[][] 	_waveDefs;

	//	pet
	public PetType				_selectedPet;
	//	hats
	public HatType				_selectedHat;


	//	Regular Waves
	public static int			_offset_Fast_10;
	/// <summary>
	/// Each _offset field holds the first waveDefs index of its wave block. The matching
	/// InitWaveDefs method sets it to the sum of the counts of every block built before it, so a
	/// block's offset is only valid after all earlier blocks are built.
	/// </summary>
	public static int			_offset_Slow_10;
	/// <summary>
	/// With the tables in this file the offsets come out as Fast 6, Slow 7, Mixed 8, Boss 20,
	/// BossX2 25, Megaboss 30, MegabossX2BossX2 31, MegabossX2 32, MegabossX3 33, MegabossX4BossX2
	/// 34, MegabossX6BossX3 35 and MegabossX8 38.
	/// </summary>
	public static int			_offset_Mixed_10;


	//	boss waves
	public static int			_offset_Boss_10;
	public static int			_offset_BossX2_10;


	//	megaboss waves
	public static int			_offset_Megaboss_10;

	//	megaboss/boss waves
	public static int			_offset_MegabossX2BossX2_10;
	public static int			_offset_MegabossX2_10;
	public static int			_offset_MegabossX3_10;

	//	megaboss/boss waves 20 waves
	public static int			_offset_MegabossX4BossX2_20;
	/// <summary>
	/// Blocks whose names end in _20 hold twenty-entry rows and the rest hold ten-entry rows, so
	/// the length of a waveDefs row depends on the block it lies in.
	/// </summary>
	public static int			_offset_MegabossX6BossX3_20;
	public static int			_offset_MegabossX8_20;


	//	number of waves of each type
	public int					_numWaves_Normal_10;
	/// <summary>
	/// Counts are instance fields reached through the static numWaves properties. Init zeroes them,
	/// and each InitWaveDefs method raises its own count once for every row it adds.
	/// </summary>
	public int					_numWaves_Fast_10;
	public int					_numWaves_Slow_10;
	//	combined fast/slow waves
	public int					_numWaves_Mixed_10;
	//	boss waves (with a boss in it)
	public int					_numWaves_Boss_10;
	//	two bosses in a wave
	public int					_numWaves_BossX2_10;
	//	megaboss waves
	public int					_numWaves_Megaboss_10;	//	one megaboss + Regular creeps
	public int					_numWaves_MegabossX2BossX2_10;	//	two megabosses + two bosses
	public int					_numWaves_MegabossX2_10;	//	two megaboss
	public int					_numWaves_MegabossX3_10;	//	three megaboss
	public int					_numWaves_MegabossX4BossX2_20;	//	four megaboss two boss
	public int					_numWaves_MegabossX6BossX3_20;	//	six megaboss three boss
	public int					_numWaves_MegabossX8_20;	//	eight megaboss

	/// <summary>
	/// These arrays stay null until SetLevelPack runs, and they stay null for any mode a pack
	/// lacks, so every reader of them has to handle null.
	/// </summary>
	public static int[]			_survivalLevelIDs = null;
	public static int[]			_enduranceLevelIDs = null;
	public static int[]			_doorbusterLevelIDs = null;

	//	keeps track of what level we are playing
	public static int			_currentLevelPack;
	/// <summary>
	/// _currentLevelType decides which of the three ID arrays GetCurrentLevelIDArray returns.
	/// </summary>
	public static LEVEL_TYPE	_currentLevelType;
	public static int			_currentLevelIndex;
	public static Difficulty	_currentGameDifficulty;

	public bool	_triedToAutoShowNews;


	// should we show an interstitial ad
	public static bool 			_showAdAfterLoadingLevelSelectScene;
	public static bool 			_resumeGIP;
	public static bool 			_resumeLevelSelect;

	/// <summary>
	/// Being static, these flags survive scene loads. Init sets each of them to false, and no code
	/// in this class writes them anywhere, so they start over with every launch.
	/// </summary>
	public static bool			_alreadySeenNewbieTutorial;
	public static bool			_alreadySeenDoorbusterTutorial;
	public static bool			_alreadySeenPotOGoldTutorial;
	public static bool			_alreadySeenPiggyBankTutorial;
	public static bool			_alreadySeenBatteryTutorial;
	public static bool			_alreadySeenUFOTutorial;
	public static bool			_alreadySeenWhirlwindTutorial;
	public static bool			_alreadySeenOilTutorial;
	public static bool			_alreadySeenSpiderTutorial;

	public static float			_levelSelectPreviewAnchorOffset;
	public static float			_levelPackSelectPreviewAnchorOffset;


	public static MotherBrain_MainMenu _motherBrainMainMenu;

	public static MotherBrain_LevelSelect _motherBrainLevelSelect;

	public static bool 			_googlePlayServicesConnectionFailed;

	public static string		_sceneToLoad;

	private bool				isInit;

	/// <summary>
	/// Sets a static flag that stays true for the rest of the process, because no code in this
	/// class clears it again.
	/// </summary>
	public static void OnGooglePlayServicesConnectionFailed()
	{
		_googlePlayServicesConnectionFailed = true;
	}

	/// <summary>
	/// Handles the close of the dialog made by NotifyUserToUpdateGooglePlayServices. It first
	/// removes itself from the dispatching dialog so the listener does not stay attached, then
	/// casts the event data to AndroidDialogResult to learn which button was pressed.
	/// </summary>
	private static void OnDialogClose(UnionAssets.FLE.CEvent e)
	{
		(e.dispatcher as AndroidDialog).removeEventListener("complete", OnDialogClose);
		switch((AndroidDialogResult)e.data)
		 {
		 	// YES opens the store page for Google Play Services and then quits. OpenURL runs
		 	// before Quit so the store request is issued before the app closes.
		 	case AndroidDialogResult.YES:  
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.google.android.gms");
				Application.Quit();
		 		break;
		 	// NO leaves the app running as it was; any other result value matches no case and also
		 	// does nothing.
		 	case AndroidDialogResult.NO: 
		 		break;
		 }

	}

	//	called when we determine that the user needs to update their Google Play Services
	public static void NotifyUserToUpdateGooglePlayServices()
	{
		// The dialog offers Update Now and No Thanks. The choice comes back later through the
		// complete event and OnDialogClose, not as a return value from this method.
		AndroidDialog dialog = AndroidDialog.Create("Update Required", "This feature requires an updated version of Google Play Services. Update now?",  "Update Now", "No Thanks");
		dialog.addEventListener ("complete", OnDialogClose);


	}
	


	//	accessors for level arrays
	public static int[]  GetSurvivalIDs()	{	return _survivalLevelIDs;		}
	/// <summary>
	/// These accessors return the arrays that SetLevelPack stored, not copies, so a caller that
	/// writes into one changes the shared list for everyone.
	/// </summary>
	public static int[]  GetEnduranceIDs()	{	return _enduranceLevelIDs;		}
	public static int[]	 GetDoorbusterIDs() 	{	return _doorbusterLevelIDs;	}

	/// <summary>
	/// Records the pack and rebuilds the three ID lists from a fixed table keyed by pack ID. In
	/// most packs the survival and endurance lists pair up slot by slot, as with survival 32 and
	/// endurance 33 in pack 1.
	/// </summary>
	public static void SetLevelPack(int levelPackID)
	{
		_currentLevelPack = levelPackID;


		// Clearing all three first means that a pack setting only some lists, or an ID no case
		// matches, leaves the others null rather than holding the previous pack's IDs.
		_survivalLevelIDs = null;
		_enduranceLevelIDs = null;
		_doorbusterLevelIDs = null;


		switch(levelPackID)
		{
		// Cases are matched by value, so their written order does not matter. Pack 0 draws on
		// slots 0 to 29, the classic levels Init loads first; slot 30, which holds the editor
		// level, appears in no list.
		case 0:
			_survivalLevelIDs = new int[]{0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22};
			_enduranceLevelIDs = new int[]{1, 3, 5, 7, 9, 11, 13, 15, 17, 19, 21, 23};
			_doorbusterLevelIDs = new int[]{24, 25, 26, 27, 28, 29};
			break;
		case 3:	
			_survivalLevelIDs = new int[] {50, 52, 54, 56, 58, 60};
			_enduranceLevelIDs = new int[] {51, 53, 55, 57, 59, 61};
			break;
		case 1:
			_survivalLevelIDs =new int[] {32, 34, 36, 38, 40, 42};
			_enduranceLevelIDs = new int[] {33, 35, 37, 39, 41, 43};
			break;
		// Pack 2 has only doorbuster levels, so its survival and endurance lists stay null; pack 8
		// is the same. Packs 1, 3, 6, 7 and 10 have no doorbuster list.
		case 2:
			_doorbusterLevelIDs = new int[] {44, 45, 46, 47, 48, 49};
			break;
		case 4:
			// Pack 4's lists are not runs of consecutive IDs: survival ends with 275 from the
			// bonus folder and 251 from the Christmas bonus folder, both loaded in Init.
			_survivalLevelIDs = new int[] {213, 214, 215, 216, 217, 218, 219, 275, 251};
			_enduranceLevelIDs = new int[] {276, 277, 278, 279, 280, 281, 282, 283, 284};
			_doorbusterLevelIDs = new int[] {285, 286, 287, 288};
			break;
		case 5:
			_survivalLevelIDs = new int[] {220, 222, 224, 226, 228, 230, 232, 234, 236};
			_enduranceLevelIDs = new int[] {221, 223, 225, 227, 229, 231, 233, 235, 237};
			_doorbusterLevelIDs = new int[] {238, 239, 240, 241};
			break;
		case 6:	
			_survivalLevelIDs = new int[] {64, 66, 68, 70, 72, 74};
			_enduranceLevelIDs = new int[] {65, 67, 69, 71, 73, 75};
			break;
		case 7:
			_survivalLevelIDs = new int[] {76, 78, 80, 82, 84, 86};
			_enduranceLevelIDs = new int[] {77, 79, 81, 83, 85, 87};
			break;
		case 8:
			_doorbusterLevelIDs = new int[] {88, 89, 90, 91, 92, 93};
			break;
		case 9:
			_survivalLevelIDs = new int[] {191, 193, 195, 197, 199, 201, 203, 205, 207};
			_enduranceLevelIDs = new int[] {192, 194, 196, 198, 200, 202, 204, 206, 208};
			_doorbusterLevelIDs = new int[] {209, 210, 211, 212};
			break;
		case 10:
			_survivalLevelIDs = new int[] {253, 255, 257, 259, 261, 263, 265, 267, 269, 271, 273};
			_enduranceLevelIDs = new int[] {254, 256, 258, 260, 262, 264, 266, 268, 270, 272, 274};
			break;
		case 11:
			// Each array keeps the order it is written in, so 307 sits third and 309 leads the
			// doorbuster list even though those slots were loaded after their neighbours.
			_survivalLevelIDs = new int[] {289, 291, 307, 293, 297, 299, 301, 303, 305};
			_enduranceLevelIDs= new int[] {290, 292, 308, 294, 298, 300, 302, 304, 306};
			_doorbusterLevelIDs = new int[] {309, 295, 296, 310};
			break;
		case 12:
			_survivalLevelIDs = new int[] {95, 97, 99, 101, 103, 105, 107, 109, 111};
			_enduranceLevelIDs = new int[] {96, 98, 100, 102, 104, 106, 108, 110, 112};
			_doorbusterLevelIDs = new int[] {113, 114, 115, 116};
			break;
		case 13:
			_survivalLevelIDs = new int[] {117, 119, 121, 123, 125, 127, 129, 131, 133};
			_enduranceLevelIDs = new int[] {118, 120, 122, 124, 126, 128, 130, 132, 134};
			_doorbusterLevelIDs = new int[] {135, 136, 137, 138};
			break;
		case 14:
			_survivalLevelIDs = new int[] {311, 312, 313, 314, 315, 316, 317, 318, 319, 320, 321, 322};
			_enduranceLevelIDs= new int[] {323, 324, 325, 326, 327, 328, 329, 330, 331, 332, 333, 334};
			_doorbusterLevelIDs = new int[] {335, 336, 337, 338, 339, 340};
			break;
		case 15:
			_survivalLevelIDs = new int[] {139, 141, 143, 145, 147, 149, 151, 153, 155};
			_enduranceLevelIDs = new int[] {140, 142, 144, 146, 148, 150, 152, 154, 156};
			_doorbusterLevelIDs = new int[] {157, 158, 159, 160};
			break;
		}

	}



	/// <summary>
	/// Fills slot 30 with a blank 12 by 8 level: 500 coins, 30 of 100 wave slots set to
	/// WAVETYPE_NORMAL, the pirate tileset, a 110000 HP door at column 8 row 3, and five towers
	/// enabled. It indexes levelDefs directly, so Init has to create the 350-slot array before
	/// calling it.
	/// </summary>
	private static void CreateDefaultLevelEditorLevel()
	{
		GlobalData.levelDefs[30] = new LevelDef();
		LevelDef	def = GlobalData.levelDefs[30];
		def.levelID = 30;
		def.mapWidth = 12;
		def.mapHeight = 8;
		def.creepHealthMult = 1.0f;
		def.name = "Editor Level";
		def.levelType			= LEVEL_TYPE.LEVEL_TYPE_NORMAL;
		def.startingCoins		= 500;
		def.numWaves = 30;
		// waveTypes has 100 entries even though numWaves is 30, matching the 100 entries that the
		// file format always stores.
		def.waveTypes = new WAVETYPE[100];
		for(int i = 0; i < 100; i++)
		{
			def.waveTypes[i] = WAVETYPE.WAVETYPE_NORMAL;
		}
		def.tileset				= Tileset.ePirates;

		// Available towers:
		def.enablePiggyBank = false;
		def.enableBlaster = true;
		def.enableFlashlight = true;
		def.enableGlue = true;
		def.enableBoomerang = true;
		def.enableShuriken = true;
		def.enableOil = false;
		def.enableUFO = false;
		def.enableSpider = false;
		def.enableWhirlwind = false;
		def.enableBattery = false;
		def.enableCrossbow = false;
		def.enablePotOGold = false;
		def.enableJackOBlaster = false;
		def.enablePunchingGlove = false;

		def.doorHP		= 110000;
		def.doorX		= 8;
		def.doorY		= 3;
		def.numRoadTiles = 0;
		// roadDirections is sized for the largest 16 by 12 grid, 192 entries. This first loop
		// marks only the first 96; the loop further down marks all 192.
		def.roadDirections = new GameTile.Direction[16*12];
		for(int i = 0; i < 12*8; i++)
			def.roadDirections[i] = GameTile.Direction.eInvalid;
		def.bedFacingNotValidInClassicLevels = GameTile.Direction.eLeft;




		// Grids are allocated at the largest size, 16 by 12, and indexed [x, y]. Only the 12 by 8
		// corner is set here, so the other cells keep the enum's zero value.
		def.preplacedTowerArray	= new TOWER_TYPE[16, 12];



		for(int y=0; y<8; y++)
			for(int x=0; x<12; x++)
			def.preplacedTowerArray[x, y] = TOWER_TYPE.TOWER_TYPE_NONE;

		// Levels don't get created anymore, but this used to be a parameter being passed in.
		def.mapHeight = 8;
		def.mapWidth = 12;
		for(int i = 0; i < 16*12; i++)
			def.roadDirections[i] = GameTile.Direction.eInvalid;
		def.slowCreeps = false;
		def.creepDiffStartLevel = 0;
		def.creepHealthMult	= 1.0f;
		// A null doodadHealthArray is what SaveLevelFile turns into -1 for every one of the 192
		// cells.
		def.doodadHealthArray = null;
		// Unlike the tower grid above, every one of the 192 doodad cells is set to DOODAD_NONE.
		def.doodadArray = new DOODAD[16, 12];
		for(int y=0; y<12; y++)
			for(int x=0; x<16; x++)
			def.doodadArray[x, y] = DOODAD.DOODAD_NONE;

		// Ten segments are prepared with invalid fake end directions. Unlike the loader, this
		// method gives them no roadDirections array of their own.
		int numPathSegments = 10;
		if(def.pathSegments == null)
		{
			def.pathSegments = new PathSegment[numPathSegments];
			for(int i=0; i<numPathSegments; ++i)
			{
				def.pathSegments[i] = new PathSegment();	
				def.pathSegments[i].fakeFirstDir	= GameTile.Direction.eInvalid;
				def.pathSegments[i].fakeLastDir	= GameTile.Direction.eInvalid;
			}
		}
	}


	// Loads the new file format of level.
	public static void LoadLevelFile(string filename, int levelID, int numDoodadTypes = 6)
	{
		// Reads one level into levelDefs[levelID], replacing whatever was there. BinaryReader
		// reads little-endian values in the same order SaveLevelFile writes them: first a block
		// that every file has, then optional sections, each read only if the stream still has
		// bytes left.
		BinaryReader file = null;
		MemoryStream memStream = null;

		// Slot 30 is the editor level and is read from persistentDataPath, where SaveLevelFile
		// writes. Every other ID is read from a TextAsset under Resources, so for those IDs
		// filename is a Resources path.
		if(levelID == 30)
		{
			FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + filename, FileMode.Open);
			file = new BinaryReader(fileStream);
		}
		else
		{
		
			// Resources.Load returns null when no asset matches, and levelText.bytes then throws
			// before any slot is written.
			TextAsset levelText = Resources.Load(filename) as TextAsset;
		    memStream = new MemoryStream(levelText.bytes);
			file = new BinaryReader(memStream);
		}

		// The slot gets a new LevelDef, so any field the file lacks keeps that constructor's
		// value. The three fields set next are the values used by files that end before mapWidth,
		// mapHeight and creepHealthMult are stored.
		levelDefs[levelID] = new LevelDef();
		LevelDef	def = levelDefs[levelID];
		def.levelID		= levelID;
		def.mapWidth = 12;
		def.mapHeight = 8;
		def.creepHealthMult		= 1.0f;

		// ReadChars(64) reads 64 characters with the reader's default UTF-8 encoding. The name
		// keeps at most 63 of them and stops at the first NUL, so "Editor Level" saved with NUL
		// padding comes back as those 12 characters.
		char[] nameArray = file.ReadChars(64);
		def.name = string.Empty;
		for(int i = 0; i < 63 && nameArray[i] != 0; i++)
			def.name					+= nameArray[i];

		// Enum casts from int do not check the range, so a number outside LEVEL_TYPE is kept as it
		// is.
		def.levelType			= (LEVEL_TYPE)file.ReadInt32();
		def.startingCoins		= file.ReadInt32();
		
		def.numWaves			= file.ReadInt32();

		def.waveTypes = new WAVETYPE[100];
		// All 100 wave types are always stored, whatever numWaves says, so the stream position
		// never depends on the wave count.
		for(int i = 0; i < 100; i++)
		{
			def.waveTypes[i] = (WAVETYPE)file.ReadInt32();
		}

		//	skip custom tex
		SPRITE_TEXTURE	bgTexture = (SPRITE_TEXTURE)file.ReadInt32();
		// An unknown background texture falls back to eGraveyard, so a texture missing from the
		// switch loads as the graveyard tileset.
		def.tileset				= GetTilesetFromBGSpriteTexture(bgTexture);
		// This read only advances four bytes; SaveLevelFile writes the background texture a second
		// time at this spot.
		file.ReadInt32();

		def.enablePiggyBank		= file.ReadBoolean();
		def.enableBlaster		= file.ReadBoolean();
		def.enableFlashlight	= file.ReadBoolean();
		def.enableGlue			= file.ReadBoolean();
		def.enableBoomerang		= file.ReadBoolean();
		def.enableShuriken		= file.ReadBoolean();
		def.enableOil			= file.ReadBoolean();
		def.enableUFO			= file.ReadBoolean();
		def.enableSpider		= file.ReadBoolean();
		def.enableWhirlwind		= file.ReadBoolean();
		def.enableBattery		= file.ReadBoolean();
		// The twelfth flag is read and dropped; SaveLevelFile writes false in its place.
		file.ReadBoolean();

		def.doorHP		= file.ReadInt32();
		// Door Y comes before door X in the file, and SaveLevelFile keeps the same order.
		def.doorY		= file.ReadInt32();
		def.doorX		= file.ReadInt32();
		def.numRoadTiles	= file.ReadInt32();
		def.roadDirections = new GameTile.Direction[16*12];
		// The old road block covers the 12 by 8 grid, the first 96 of 192 entries. Files with the
		// newer section overwrite all 192 further down.
		for(int i = 0; i < 12*8; i++)
			def.roadDirections[i] = (GameTile.Direction)file.ReadInt32();
		def.bedFacingNotValidInClassicLevels = (GameTile.Direction)file.ReadInt32();


		def.doodadArray = new DOODAD[16, 12];
		// Old grids are stored row by row, y outer and x inner, into the [x, y] array, so cell (x,
		// y) is the (y*12 + x)th value read: cell (3, 2) is value 27.
		for(int y = 0; y < 8; y++)
		{
			for(int x = 0; x < 12; x++)
			{
				def.doodadArray[x, y] = (DOODAD)file.ReadInt32();
			}
		}

		// Skips numDoodadTypes*3 ints whose contents this loader does not keep: 18 for the default
		// of 6, and 15 for the packs Init loads with 5. A wrong count shifts every field read
		// after it.
		for(int i = 0; i < numDoodadTypes*3; i++)
		{
			file.ReadInt32();
		}


		def.preplacedTowerArray	= new TOWER_TYPE[16, 12];
		for(int y = 0; y < 8; y++)
		{
			for(int x = 0; x < 12; x++)
			{
				TOWER_TYPE readTowerType = (TOWER_TYPE)file.ReadInt32();
				// Every tower number passes through ConvertOldTowerTypeToNew, which clears retired
				// types and turns the save-only pot o' gold code back into a pot o' gold.
				TOWER_TYPE convertedTowerType = ConvertOldTowerTypeToNew(readTowerType);
				def.preplacedTowerArray[x, y] = convertedTowerType;
			}
		}

		// One flag per old grid cell, 96 in all, is read and discarded.
		for(int y = 0; y < 8; y++)
		{
			for(int x = 0; x < 12; x++)
			{
				file.ReadBoolean();
			}
		}
		
		// These two ints are where SaveLevelFile writes the old width and height as zeros; both
		// are skipped.
		file.ReadInt32();
		file.ReadInt32();
		
		// Every Position == Length check ends the load when no further section exists. It closes
		// the reader, which also closes the stream beneath it, and then the MemoryStream if one
		// was made.
		if(file.BaseStream.Position == file.BaseStream.Length)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}

		// Level is from before patch 3.19
		if(file.BaseStream.Length == 1832)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}


		// The three newer tower flags each sit in their own optional section, read in the order
		// SaveLevelFile writes them: crossbow, pot o' gold, then jack-o-blaster.
		def.enableCrossbow		= file.ReadBoolean();

		if(file.BaseStream.Position == file.BaseStream.Length)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}


		// Level is from before patch 3.30
		if(file.BaseStream.Length == 1844)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}
		def.enablePotOGold = file.ReadBoolean();
		
		if(file.BaseStream.Position == file.BaseStream.Length)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}


		// Level is from before patch 3.31
		if(file.BaseStream.Length == 1848)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}

		def.enableJackOBlaster		= file.ReadBoolean();
		
		// The flag read here is dropped; SaveLevelFile writes false at this spot.
		file.ReadBoolean();

		
		// Height is read before width, matching the writer, and both replace the 12 by 8 values
		// set at the top of this method.
		def.mapHeight = file.ReadInt32();
		def.mapWidth = file.ReadInt32();
		
		// This section stores the full 16 by 12 grids, 192 values each, replacing the 96-cell data
		// read earlier.
		for(int i = 0; i < 16*12; i++)
			def.roadDirections[i] = (GameTile.Direction)file.ReadInt32();
		
		for(int y = 0; y < 12; y++)
		{
			for(int x = 0; x < 16; x++)
			{
				def.doodadArray[x, y] = (DOODAD)file.ReadInt32();
			}
		}

		// Towers in the full grid also pass through the converter, so a pot o' gold is kept only
		// if it was written with the save-only code.
		for(int y = 0; y < 12; y++)
		{
			for(int x = 0; x < 16; x++)
			{
				TOWER_TYPE readTowerType = (TOWER_TYPE)file.ReadInt32();
				TOWER_TYPE convertedTowerType = ConvertOldTowerTypeToNew(readTowerType);
				def.preplacedTowerArray[x, y] = convertedTowerType;
			}
		}
		
		
		// One flag per full-grid cell, 192 in all, is read and discarded.
		for(int i = 0; i < 16*12; i++)
		{
			file.ReadBoolean();
		}
		
		def.slowCreeps			= file.ReadBoolean();
		
		// These three flags are read only to advance; the writer emits false for each of them.
		file.ReadBoolean();
		file.ReadBoolean();
		file.ReadBoolean();
		
		def.creepDiffStartLevel	= file.ReadInt32();
		// ReadSingle reads a 4-byte float, the counterpart of BinaryWriter.Write(float) in
		// SaveLevelFile.
		def.creepHealthMult		= file.ReadSingle();

		// It is set to null before the optional health section, so a file that ends here yields a
		// level with no doodad health grid.
		def.doodadHealthArray = null;
		
		if(file.BaseStream.Position == file.BaseStream.Length)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}


		// A health grid, when present, covers all 192 cells. The writer stores -1 in every cell
		// when its array was null, so a saved level reloads with a grid of -1 values rather than
		// null.
		def.doodadHealthArray = new float[16, 12];
		for(int y = 0; y < 12; y++)
		{
			for(int x = 0; x < 16; x++)
			{
				def.doodadHealthArray[x, y] = file.ReadSingle();
			}
		}
		

		// End of Level file, since we switched to a new file for the level editor levels.
		if(file.BaseStream.Position == file.BaseStream.Length)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}
		
		def.enablePunchingGlove			= file.ReadBoolean();

		if(file.BaseStream.Position == file.BaseStream.Length)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}

		// A file with exactly three bytes left after the glove flag is also treated as finished,
		// leaving the open-path fields unread.
		if(file.BaseStream.Position == file.BaseStream.Length - 3)
		{
			file.Close();
			if (memStream != null) memStream.Close();
			return;
		}


		// The open-path header holds whether the level uses open paths, the bed's flip and
		// position, and the number of path segments that follow.
		def.isOpenPathLevel			= file.ReadBoolean();
		def.openBedIsFlipped		= file.ReadBoolean();
		def.openBedX				= file.ReadInt32();
		def.openBedY				= file.ReadInt32();
		def.numPathSegments			= file.ReadInt32();

		
		int numPathSegments = 10;
		// Ten segments, each with a 192-entry road array, are allocated only when isOpenPathLevel
		// is set. The read loop below indexes this array from 0 up to numPathSegments minus one.
		if(def.isOpenPathLevel && def.pathSegments == null)
		{
			def.pathSegments = new PathSegment[numPathSegments];
			for(int i=0; i<numPathSegments; ++i)
			{
				def.pathSegments[i] = new PathSegment();	
				def.pathSegments[i].fakeFirstDir	= GameTile.Direction.eInvalid;
				def.pathSegments[i].fakeLastDir	= GameTile.Direction.eInvalid;
				def.pathSegments[i].roadDirections = new GameTile.Direction[16*12];
				def.pathSegments[i].roadDirections[0]		= GameTile.Direction.eInvalid;
			}
		}



		// Each segment record holds x, y, a tile count, that many direction ints, then the two
		// fake end directions, so records vary in length: a segment with 5 tiles takes 3 + 5 + 2 =
		// 10 ints, 40 bytes.
		for(int i=0; i<def.numPathSegments; ++i)
		{
			def.pathSegments[i].x		= file.ReadInt32();
			def.pathSegments[i].y		= file.ReadInt32();
			def.pathSegments[i].numRoadTiles = file.ReadInt32();

			for(int j=0; j<def.pathSegments[i].numRoadTiles; ++j)
				def.pathSegments[i].roadDirections[j] = (GameTile.Direction)file.ReadInt32();

			def.pathSegments[i].fakeFirstDir = (GameTile.Direction)file.ReadInt32();
			def.pathSegments[i].fakeLastDir = (GameTile.Direction)file.ReadInt32();
		}


		// This is where a file with every section ends. The reader's Close also closes the
		// FileStream opened for slot 30.
		file.Close();
		if (memStream != null) memStream.Close();
	}


	/// <summary>
	/// Writes def to persistentDataPath in the full layout LoadLevelFile reads, creating or
	/// truncating the file. Old-format fields are written as zeros or false to keep every offset in
	/// place, and every optional section is written, so the loader reads a saved file to its end.
	/// def needs 100 waveTypes, 192 roadDirections, 16 by 12 doodad and tower grids, and a
	/// pathSegments entry for each counted segment.
	/// </summary>
	public static void SaveLevelFile(string filename, LevelDef def)
	{
		FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + filename, FileMode.Create);
		BinaryWriter file = new BinaryWriter(fileStream);

		
		// The name is padded with NULs to 64 characters and anything past 64 is cut; the loader
		// then keeps 63 at most.
		for(int i = 0; i < 64; i++)
		{
			if(i < def.name.Length)
				file.Write(def.name[i]);
			else
				file.Write('\0');
		}
		
		file.Write((int)def.levelType);
		file.Write(def.startingCoins);
		
		file.Write(def.numWaves);

		for(int i = 0; i < 100; i++)
		{
			file.Write((int)def.waveTypes[i]);
		}
		
		// An unlisted tileset is saved as the graveyard background. The value is written twice so
		// that the int the loader skips is filled.
		SPRITE_TEXTURE	texture = GetSpriteTextureFromTileset(def.tileset);
		file.Write((int)texture);
		file.Write((int)texture);

		file.Write(def.enablePiggyBank);
		file.Write(def.enableBlaster);
		file.Write(def.enableFlashlight);
		file.Write(def.enableGlue);
		file.Write(def.enableBoomerang);
		file.Write(def.enableShuriken);
		file.Write(def.enableOil);
		file.Write(def.enableUFO);
		file.Write(def.enableSpider);
		file.Write(def.enableWhirlwind);
		file.Write(def.enableBattery);
		// This false fills the twelfth flag, which the loader drops.
		file.Write(false);


		file.Write(def.doorHP);
		file.Write(def.doorY);
		file.Write(def.doorX);
		file.Write(def.numRoadTiles);
		// The old 96-cell road block is all zeros; the real directions go into the full-grid
		// section below.
		for(int i = 0; i < 12*8; i++)
			file.Write(0);

		file.Write((int)def.bedFacingNotValidInClassicLevels);

		// The old 8 by 12 doodad grid is still written from the 12 by 8 corner of doodadArray,
		// even though the loader later overwrites it with the full grid.
		for(int y = 0; y < 8; y++)
		{
			for(int x = 0; x < 12; x++)
			{
				file.Write((int)def.doodadArray[x, y]);
			}
		}
		
		// These 18 zero ints fill the skipped doodad-type block at the loader's default count of
		// 6; loading a saved file with 5 would misalign everything after it.
		for(int i = 0; i < 18; i++)
		{
			file.Write(0);
		}

		// The old tower grid is all zeros here; towers are written in the full-grid section
		// instead.
		for(int y = 0; y < 8; y++)
		{
			for(int x = 0; x < 12; x++)
			{
				file.Write(0);
			}
		}
		
		for(int i = 0; i < 12*8; i++)
		{
			file.Write(false);
		}

		// this is mapWidth and devHeight for old level files (this is unused for new level files)
		file.Write(0);
		file.Write(0);


		// These three flags plus the following false fill the three single-flag optional sections
		// and the dropped flag, in the loader's order.
		file.Write(def.enableCrossbow);
		file.Write(def.enablePotOGold);
		file.Write(def.enableJackOBlaster);
		file.Write(false);

		
		// Height is written before width, matching the loader.
		file.Write(def.mapHeight);
		file.Write(def.mapWidth);
		
		for(int i = 0; i < 16*12; i++)
			file.Write((int)def.roadDirections[i]);
		
		for(int y = 0; y < 12; y++)
		{
			for(int x = 0; x < 16; x++)
			{
				file.Write((int)def.doodadArray[x, y]);
			}
		}

		// The full tower grid uses the same y-outer, x-inner order as the doodad grid above.
		for(int y = 0; y < 12; y++)
		{
			for(int x = 0; x < 16; x++)
			{
				// A loaded pot o' gold goes back to the number the loader reads as one.
				file.Write((int)(def.preplacedTowerArray[x, y] == TOWER_TYPE.TOWER_TYPE_POTOGOLD ? TOWER_TYPE.TOWER_TYPE_POTOGOLD_SAVELOADONLY : def.preplacedTowerArray[x, y]));
			}
		}
		
		
		for(int i = 0; i < 16*12; i++)
		{
			file.Write(false);
		}
		
		file.Write(def.slowCreeps);
		
		file.Write(false);
		file.Write(false);
		file.Write(false);
		
		file.Write(def.creepDiffStartLevel);
		// Write(float) emits 4 bytes, which the loader reads back with ReadSingle.
		file.Write(def.creepHealthMult);


		for(int y = 0; y < 12; y++)
		{
			for(int x = 0; x < 16; x++)
			{
				// With no health array, every cell is written as -1, so this section is always
				// present and a saved file always reloads with a health grid.
				if(def.doodadHealthArray != null)
					file.Write(def.doodadHealthArray[x, y]);
				else
					file.Write(-1.0f);
			}
		}


		// new data...






		file.Write(def.enablePunchingGlove);



		// The open-path header follows the glove flag. numPathSegments decides how many segment
		// records come next, and the loader uses the same count.
		file.Write(def.isOpenPathLevel);
		file.Write(def.openBedIsFlipped);
		file.Write(def.openBedX);
		file.Write(def.openBedY);
		file.Write(def.numPathSegments);

		// Each record writes exactly the first numRoadTiles entries of roadDirections plus the two
		// fake ends, matching the loader's variable-length read.
		for(int i=0; i<def.numPathSegments; ++i)
		{
			file.Write(def.pathSegments[i].x);
			file.Write(def.pathSegments[i].y);
			file.Write(def.pathSegments[i].numRoadTiles);

			for(int j=0; j<def.pathSegments[i].numRoadTiles; ++j)
				file.Write((int)def.pathSegments[i].roadDirections[j]);
			
			file.Write((int)def.pathSegments[i].fakeFirstDir);
			file.Write((int)def.pathSegments[i].fakeLastDir);
		}





		
		// Closing flushes the writer's buffered bytes; until then the file on disk may be
		// incomplete.
		file.Close();
		fileStream.Close();
	}

	/// <summary>
	/// Maps tower numbers read from files: the two retired types and a plain pot o' gold become
	/// NONE, the save-only pot o' gold code becomes a real pot o' gold, and every other value
	/// passes through unchanged. SaveLevelFile writes a placed pot o' gold as the save-only code,
	/// so it survives a save and reload, while a plain pot o' gold number in a file is cleared.
	/// </summary>
	private static TOWER_TYPE ConvertOldTowerTypeToNew(TOWER_TYPE oldTowerType)
	{
		if(oldTowerType == TOWER_TYPE.TOWER_TYPE_NOTUSED || oldTowerType == TOWER_TYPE.TOWER_TYPE_NOTUSED2 || oldTowerType == TOWER_TYPE.TOWER_TYPE_POTOGOLD)
		{
			oldTowerType = TOWER_TYPE.TOWER_TYPE_NONE;
		}
		else if(oldTowerType == TOWER_TYPE.TOWER_TYPE_POTOGOLD_SAVELOADONLY)
		{
			oldTowerType = TOWER_TYPE.TOWER_TYPE_POTOGOLD;
		}

		return oldTowerType;
	}

	/// <summary>
	/// Maps each of 13 tilesets to its background texture; anything else falls back to the
	/// graveyard background.
	/// </summary>
	private static SPRITE_TEXTURE GetSpriteTextureFromTileset(Tileset tileset)
	{
		SPRITE_TEXTURE	texture = SPRITE_TEXTURE.SPRITE_TEXTURE_GRAVEYARD_BG;
		switch(tileset)
		{
		case Tileset.eGraveyard:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_GRAVEYARD_BG;
			break;
		case Tileset.eMars:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_MARS_BG;
			break;
		case Tileset.eOcean:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_OCEAN_BG;
			break;
		case Tileset.eJurassicPark:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_JURASSICPARK_BG;
			break;
		case Tileset.eValentinesDay:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_VALENTINE_BG;
			break;
		case Tileset.eStPatricksDay:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_PATTY_BG;
			break;
		case Tileset.eEaster:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_EASTER_BG;
			break;
		case Tileset.e4thOfJuly:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_JULY_BG;
			break;
		case Tileset.eHalloween:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_HALLOWEEN_BG;
			break;
		case Tileset.eThanksgiving:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_TURKEY_BG;
			break;
		case Tileset.eChristmas:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_XMAS_BG;
			break;
		case Tileset.eFuturama:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_FUTURAMA_BG;
			break;
		case Tileset.ePirates:
			texture = SPRITE_TEXTURE.SPRITE_TEXTURE_PIRATES_BG;
			break;
		default:
			break;
		}

		return texture;
	}

	/// <summary>
	/// This is the inverse of GetSpriteTextureFromTileset for the same 13 pairs, so those tilesets
	/// survive a save and reload, while an unlisted texture loads as eGraveyard.
	/// </summary>
	private static Tileset GetTilesetFromBGSpriteTexture(SPRITE_TEXTURE bgTexture)
	{
		Tileset tileset = Tileset.eGraveyard;
		switch(bgTexture)
		{
		case SPRITE_TEXTURE.SPRITE_TEXTURE_GRAVEYARD_BG:
			tileset = Tileset.eGraveyard;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_MARS_BG:
			tileset = Tileset.eMars;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_OCEAN_BG:
			tileset = Tileset.eOcean;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_JURASSICPARK_BG:
			tileset = Tileset.eJurassicPark;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_VALENTINE_BG:
			tileset = Tileset.eValentinesDay;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_PATTY_BG:
			tileset = Tileset.eStPatricksDay;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_EASTER_BG:
			tileset = Tileset.eEaster;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_JULY_BG:
			tileset = Tileset.e4thOfJuly;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_HALLOWEEN_BG:
			tileset = Tileset.eHalloween;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_TURKEY_BG:
			tileset = Tileset.eThanksgiving;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_XMAS_BG:
			tileset = Tileset.eChristmas;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_FUTURAMA_BG:
			tileset = Tileset.eFuturama;
			break;
		case SPRITE_TEXTURE.SPRITE_TEXTURE_PIRATES_BG:
			tileset = Tileset.ePirates;
			break;
		default:
			break;
		}

		return tileset;
	}

	/// <summary>
	/// A GlobalData placed in a scene becomes the singleton only if none exists yet. When the
	/// Instance getter made the object, _instance is already set to it, so this Start skips Init
	/// and Init does not run a second time for that object.
	/// </summary>
	void Start () 
	{
		if(_instance == null)
		{
			_instance = this;
			// DontDestroyOnLoad keeps the object, and with it every instance field, through scene
			// changes.
			DontDestroyOnLoad(_instance);
			
			Init();
		}
	}

	public static GlobalData Instance
	{
		get
		{
			// Every static property below goes through here, so the first read of selectedPet,
			// levelDefs or a wave count creates the object and runs all of Init, including every
			// level file load.
			if (_instance == null)
			{
				// _instance is assigned before Init because Init's setters call Instance again. If
				// the assignment came later, that inner call would find null and create another
				// object.
				_instance = new GameObject("_GlobalData").AddComponent<GlobalData>();

				DontDestroyOnLoad(_instance);

				Init();
			}

			return _instance;
		}
	}


	public static PetType selectedPet {
		get { return Instance._selectedPet; }
		set { Instance._selectedPet = value; }
	}

	public static HatType selectedHat {
		get { return Instance._selectedHat; }
		set { Instance._selectedHat = value; }
	}


	public static bool triedToAutoShowNews{
		get { return Instance._triedToAutoShowNews; }
		set { Instance._triedToAutoShowNews = value; }
	}


	//	level defs
	public static LevelDef[] levelDefs
	{
		// Setting levelDefs replaces the whole array, and LoadLevelFile and
		// CreateDefaultLevelEditorLevel write into whichever array is current at the time.
		get { return Instance._levelDefs; }
		set { Instance._levelDefs = value; }
	}


	//	tower skins
	public static CustomTowerSkin[] towerSkins
	{
		get { return Instance._towerSkins; }
		set { Instance._towerSkins = value; }
	}


	//	wave defs
	public static CreepType[][] waveDefs
	{
		get { return Instance._waveDefs; }
		set { Instance._waveDefs = value; }
	}



	public static int numWaves_Normal_10
	{
		get { return Instance._numWaves_Normal_10; }
		set { Instance._numWaves_Normal_10 = value; }
	}

	public static int numWaves_Fast_10
	{
		get { return Instance._numWaves_Fast_10; }
		set { Instance._numWaves_Fast_10 = value; }
	}

	public static int numWaves_Slow_10
	{
		get { return Instance._numWaves_Slow_10; }
		set { Instance._numWaves_Slow_10 = value; }
	}

	public static int numWaves_Boss_10
	{
		get { return Instance._numWaves_Boss_10; }
		set { Instance._numWaves_Boss_10 = value; }
	}

	public static int numWaves_Megaboss_10
	{
		get { return Instance._numWaves_Megaboss_10; }
		set { Instance._numWaves_Megaboss_10 = value; }
	}

	public static int numWaves_Mixed_10
	{
		get { return Instance._numWaves_Mixed_10; }
		set { Instance._numWaves_Mixed_10 = value; }
	}

	public static int numWaves_BossX2_10
	{
		get { return Instance._numWaves_BossX2_10; }
		set { Instance._numWaves_BossX2_10 = value; }
	}

	public static int numWaves_MegabossX2BossX2_10
	{
		get { return Instance._numWaves_MegabossX2BossX2_10; }
		set { Instance._numWaves_MegabossX2BossX2_10 = value; }
	}

	public static int numWaves_MegabossX2_10
	{
		get { return Instance._numWaves_MegabossX2_10; }
		set { Instance._numWaves_MegabossX2_10 = value; }
	}

	public static int numWaves_MegabossX3_10
	{
		get { return Instance._numWaves_MegabossX3_10; }
		set { Instance._numWaves_MegabossX3_10 = value; }
	}

	public static int numWaves_MegabossX4BossX2_20
	{
		get { return Instance._numWaves_MegabossX4BossX2_20; }
		set { Instance._numWaves_MegabossX4BossX2_20 = value; }
	}

	public static int numWaves_MegabossX6BossX3_20
	{
		get { return Instance._numWaves_MegabossX6BossX3_20; }
		set { Instance._numWaves_MegabossX6BossX3_20 = value; }
	}

	public static int numWaves_MegabossX8_20
	{
		get { return Instance._numWaves_MegabossX8_20; }
		set { Instance._numWaves_MegabossX8_20 = value; }
	}


	
	/// <summary>
	/// Order matters here. The 350-slot level array must exist before slot 30 and the level files
	/// fill it, and the wave counts must be zeroed before the InitWaveDefs calls, which compute
	/// their offsets from those counts.
	/// </summary>
	static void Init()
	{
		towerSkins = new CustomTowerSkin[20];
		// There are 20 skin slots, indexed by the int value of TowerType 0 through 19.
		for(int towerType = 0; towerType < 20; ++towerType)
		{
			towerSkins[towerType] = Creeps1FileIO.GetSkinSelected((TowerType)towerType);	//	returns enabled skin
		}
		// Pet and hat go through the static setters, which reach Instance again; this works
		// without recursion only because the caller sets _instance before calling Init.
		selectedPet = Creeps1FileIO.GetSelectedPet();
		selectedHat = Creeps1FileIO.GetSelectedHat();

		_alreadySeenNewbieTutorial = false;
		_alreadySeenDoorbusterTutorial = false;
		_alreadySeenPotOGoldTutorial = false;
		_alreadySeenPiggyBankTutorial = false;
		_alreadySeenBatteryTutorial = false;
		_alreadySeenUFOTutorial = false;
		_alreadySeenWhirlwindTutorial = false;
		_alreadySeenOilTutorial = false;
		_alreadySeenSpiderTutorial = false;


		// 350 slots leave room above the highest ID filled here, 340. Slots that are never loaded,
		// such as 31, 63 and 171 to 190, stay null, so code indexing levelDefs has to check for
		// null.
		levelDefs = new LevelDef[350];

		CreateDefaultLevelEditorLevel();
		
		// Survival-type classic levels go to even slots 0 to 22, their endurance versions to odd
		// slots 1 to 23, and slots 24 to 29 take six more, matching pack 0 in SetLevelPack.
		LoadLevelFile("ClassicLevels/classic_0.lev", 0, 6);
		LoadLevelFile("ClassicLevels/classic_2.lev", 2, 6);	
		LoadLevelFile("ClassicLevels/classic_4.lev", 4, 6);
		LoadLevelFile("ClassicLevels/classic_6.lev", 6, 6);
		LoadLevelFile("ClassicLevels/classic_8.lev", 8, 6);
		LoadLevelFile("ClassicLevels/classic_10.lev", 10, 6);
		LoadLevelFile("ClassicLevels/classic_12.lev", 12, 6);
		LoadLevelFile("ClassicLevels/classic_14.lev", 14, 6);
		LoadLevelFile("ClassicLevels/classic_16.lev", 16, 6);
		// The number in a classic file name is not always its slot: classic_24 goes to 18 and
		// classic_18 to 22, so the slot argument, not the name, decides where a level lands.
		LoadLevelFile("ClassicLevels/classic_24.lev", 18, 6);	
		LoadLevelFile("ClassicLevels/classic_22.lev", 20, 6);	
		LoadLevelFile("ClassicLevels/classic_18.lev", 22, 6);	

		LoadLevelFile("ClassicLevels/classic_1.lev", 1, 6);	
		LoadLevelFile("ClassicLevels/classic_3.lev", 3, 6);
		LoadLevelFile("ClassicLevels/classic_5.lev", 5, 6);
		LoadLevelFile("ClassicLevels/classic_7.lev", 7, 6);
		LoadLevelFile("ClassicLevels/classic_9.lev", 9, 6);
		LoadLevelFile("ClassicLevels/classic_11.lev", 11, 6);
		LoadLevelFile("ClassicLevels/classic_13.lev", 13, 6);
		LoadLevelFile("ClassicLevels/classic_15.lev", 15, 6);
		LoadLevelFile("ClassicLevels/classic_17.lev", 17, 6);
		LoadLevelFile("ClassicLevels/classic_25.lev", 19, 6);
		LoadLevelFile("ClassicLevels/classic_23.lev", 21, 6);
		LoadLevelFile("ClassicLevels/classic_19.lev", 23, 6);

		LoadLevelFile("ClassicLevels/classic_20.lev", 24, 6);
		LoadLevelFile("ClassicLevels/classic_28.lev", 25, 6);
		LoadLevelFile("ClassicLevels/classic_26.lev", 26, 6);
		LoadLevelFile("ClassicLevels/classic_21.lev", 27, 6);
		LoadLevelFile("ClassicLevels/classic_27.lev", 28, 6);
		LoadLevelFile("ClassicLevels/classic_29.lev", 29, 6);

		// Bonus levels go to scattered slots: 62, 94, 161 to 163, and 275, which pack 4's survival
		// list includes.
		LoadLevelFile("0_BonusLevels/Bonus1.lev", 62, 6);
		LoadLevelFile("0_BonusLevels/zig.lev", 94, 6);
		LoadLevelFile("0_BonusLevels/crossmyheart.lev", 161, 6);
		LoadLevelFile("0_BonusLevels/pattyo.lev", 162, 6);
		LoadLevelFile("0_BonusLevels/wall.lev", 163, 6);
		LoadLevelFile("0_BonusLevels/theway.lev", 275, 6);

		// Levels from folders 1, 2 and 3 pass 5 as numDoodadTypes, which makes LoadLevelFile skip
		// 15 ints instead of 18; every other call passes 6.
		LoadLevelFile("1_DinosaurDanger/agon_33_01.lev", 32, 5);
		LoadLevelFile("1_DinosaurDanger/GoesAround.lev", 34, 5);
		LoadLevelFile("1_DinosaurDanger/MuckyMuck.lev", 36, 5);
		LoadLevelFile("1_DinosaurDanger/ThisLittlePiggy.lev", 38, 5);
		LoadLevelFile("1_DinosaurDanger/StarPower2.lev", 40, 5);
		LoadLevelFile("1_DinosaurDanger/agon_33_03.lev", 42, 5);

		LoadLevelFile("1_DinosaurDanger/agon_33_01e.lev", 33, 5);
		LoadLevelFile("1_DinosaurDanger/GoesAround_E.lev", 35, 5);
		LoadLevelFile("1_DinosaurDanger/MuckyMuck_E.lev", 37, 5);
		LoadLevelFile("1_DinosaurDanger/ThisLittlePiggy_E.lev", 39, 5);
		LoadLevelFile("1_DinosaurDanger/StarPower2_E.lev", 41, 5);
		LoadLevelFile("1_DinosaurDanger/agon_33_03e.lev", 43, 5);

		LoadLevelFile("2_DinosaurDoorbusters/surrounded.lev", 44, 5);
		LoadLevelFile("2_DinosaurDoorbusters/SixPack.lev", 45, 5);
		LoadLevelFile("2_DinosaurDoorbusters/BlackSwamp.lev", 46, 5);
		LoadLevelFile("2_DinosaurDoorbusters/DontBlink.lev", 47, 5);
		LoadLevelFile("2_DinosaurDoorbusters/SlowMo.lev", 48, 5);
		LoadLevelFile("2_DinosaurDoorbusters/Twisted.lev", 49, 5);



		LoadLevelFile("3_VarietyPack/Fishy.lev", 50, 5);
		LoadLevelFile("3_VarietyPack/Face.lev", 52, 5);
		LoadLevelFile("3_VarietyPack/TheChevron.lev", 54, 5);
		LoadLevelFile("3_VarietyPack/UpAndDown.lev", 56, 5);
		LoadLevelFile("3_VarietyPack/Grin.lev", 58, 5);
		LoadLevelFile("3_VarietyPack/Attack.lev", 60, 5);


		LoadLevelFile("3_VarietyPack/Fishy_E.lev", 51, 5);
		LoadLevelFile("3_VarietyPack/Face_E.lev", 53, 5);
		LoadLevelFile("3_VarietyPack/TheChevron_E.lev", 55, 5);
		LoadLevelFile("3_VarietyPack/UpAndDown_E.lev", 57, 5);
		LoadLevelFile("3_VarietyPack/Grin_E.lev", 59, 5);
		LoadLevelFile("3_VarietyPack/Attack_E.lev", 61, 5);


		LoadLevelFile("4_SuperCharged/intro.lev", 64, 6);
		LoadLevelFile("4_SuperCharged/anchors.lev", 66, 6);
		LoadLevelFile("4_SuperCharged/sparks.lev", 68, 6);
		LoadLevelFile("4_SuperCharged/batty.lev", 70, 6);
		LoadLevelFile("4_SuperCharged/two.lev", 72, 6);
		LoadLevelFile("4_SuperCharged/boss.lev", 74, 6);


		LoadLevelFile("4_SuperCharged/intro_e.lev", 65, 6);
		LoadLevelFile("4_SuperCharged/anchors_e.lev", 67, 6);
		LoadLevelFile("4_SuperCharged/sparks_e.lev", 69, 6);
		LoadLevelFile("4_SuperCharged/batty_e.lev", 71, 6);
		LoadLevelFile("4_SuperCharged/two_e.lev", 73, 6);
		LoadLevelFile("4_SuperCharged/boss_e.lev", 75, 6);


		LoadLevelFile("5_AssaultAndBatteries/upgrade.lev", 76, 6);
		LoadLevelFile("5_AssaultAndBatteries/destruction.lev", 78, 6);
		LoadLevelFile("5_AssaultAndBatteries/fast.lev", 80, 6);
		LoadLevelFile("5_AssaultAndBatteries/revolting.lev", 82, 6);
		LoadLevelFile("5_AssaultAndBatteries/outeredge.lev", 84, 6);
		LoadLevelFile("5_AssaultAndBatteries/windy.lev", 86, 6);

		LoadLevelFile("5_AssaultAndBatteries/upgrade_e.lev", 77, 6);
		LoadLevelFile("5_AssaultAndBatteries/destruction_e.lev", 79, 6);
		LoadLevelFile("5_AssaultAndBatteries/fast_e.lev", 81, 6);
		LoadLevelFile("5_AssaultAndBatteries/revolting_e.lev", 83, 6);
		LoadLevelFile("5_AssaultAndBatteries/outeredge_e.lev", 85, 6);
		LoadLevelFile("5_AssaultAndBatteries/windy_e.lev", 87, 6);



		LoadLevelFile("6_VoltageDoorbusters/stair.lev", 88, 6);
		LoadLevelFile("6_VoltageDoorbusters/impossible.lev", 89, 6);
		LoadLevelFile("6_VoltageDoorbusters/rock.lev", 90, 6);
		LoadLevelFile("6_VoltageDoorbusters/astar.lev", 91, 6);
		LoadLevelFile("6_VoltageDoorbusters/starfish.lev", 92, 6);
		LoadLevelFile("6_VoltageDoorbusters/hurry.lev", 93, 6);


		LoadLevelFile("7_ValentineMegapack/diamond.lev", 95, 6);
		LoadLevelFile("7_ValentineMegapack/miles.lev", 97, 6);
		LoadLevelFile("7_ValentineMegapack/heartu.lev", 99, 6);
		LoadLevelFile("7_ValentineMegapack/long2.lev", 101, 6);
		LoadLevelFile("7_ValentineMegapack/boom.lev", 103, 6);
		LoadLevelFile("7_ValentineMegapack/rose.lev", 105, 6);
		LoadLevelFile("7_ValentineMegapack/lips.lev", 107, 6);
		LoadLevelFile("7_ValentineMegapack/rock2.lev", 109, 6);
		LoadLevelFile("7_ValentineMegapack/tango.lev", 111, 6);
		
		LoadLevelFile("7_ValentineMegapack/diamond_e.lev", 96, 6);
		LoadLevelFile("7_ValentineMegapack/miles_e.lev", 98, 6);
		LoadLevelFile("7_ValentineMegapack/heartu_e.lev", 100, 6);
		LoadLevelFile("7_ValentineMegapack/long2_e.lev", 102, 6);
		LoadLevelFile("7_ValentineMegapack/boom_e.lev", 104, 6);
		LoadLevelFile("7_ValentineMegapack/rose_e.lev", 106, 6);
		LoadLevelFile("7_ValentineMegapack/lips_e.lev", 108, 6);
		LoadLevelFile("7_ValentineMegapack/rock_e.lev", 110, 6);
		LoadLevelFile("7_ValentineMegapack/tango_e.lev", 112, 6);

		LoadLevelFile("7_ValentineMegapack/ziggawhat.lev", 113, 6);
		LoadLevelFile("7_ValentineMegapack/steps.lev", 114, 6);
		LoadLevelFile("7_ValentineMegapack/burnin.lev", 115, 6);
		LoadLevelFile("7_ValentineMegapack/bust.lev", 116, 6);


		LoadLevelFile("8_Patty/daisy.lev", 117, 6);
		LoadLevelFile("8_Patty/crossroad.lev", 119, 6);
		LoadLevelFile("8_Patty/flower.lev", 121, 6);
		LoadLevelFile("8_Patty/stone.lev", 123, 6);
		LoadLevelFile("8_Patty/emerald.lev", 125, 6);
		LoadLevelFile("8_Patty/square.lev", 127, 6);
		LoadLevelFile("8_Patty/snake.lev", 129, 6);
		LoadLevelFile("8_Patty/crash.lev", 131, 6);
		LoadLevelFile("8_Patty/threesixty.lev", 133, 6);
		
		LoadLevelFile("8_Patty/daisy_e.lev", 118, 6);
		LoadLevelFile("8_Patty/crossroad_e.lev", 120, 6);
		LoadLevelFile("8_Patty/flower_e.lev", 122, 6);
		LoadLevelFile("8_Patty/stone_e.lev", 124, 6);
		LoadLevelFile("8_Patty/emerald_e.lev", 126, 6);
		LoadLevelFile("8_Patty/square_e.lev", 128, 6);
		LoadLevelFile("8_Patty/snake_e.lev", 130, 6);
		LoadLevelFile("8_Patty/crash_e.lev", 132, 6);
		LoadLevelFile("8_Patty/threesixty_e.lev", 134, 6);

		LoadLevelFile("8_Patty/rocky.lev", 135, 6);
		LoadLevelFile("8_Patty/king.lev", 136, 6);
		LoadLevelFile("8_Patty/crown.lev", 137, 6);
		LoadLevelFile("8_Patty/sham.lev", 138, 6);


		LoadLevelFile("9_Easter/grilled.lev", 139, 6);
		LoadLevelFile("9_Easter/greatwall.lev", 141, 6);
		LoadLevelFile("9_Easter/hockey.lev", 143, 6);
		LoadLevelFile("9_Easter/vortex.lev", 145, 6);
		LoadLevelFile("9_Easter/somanystars.lev", 147, 6);
		LoadLevelFile("9_Easter/metal.lev", 149, 6);
		LoadLevelFile("9_Easter/bend.lev", 151, 6);
		LoadLevelFile("9_Easter/under.lev", 153, 6);
		LoadLevelFile("9_Easter/hole.lev", 155, 6);
		
		LoadLevelFile("9_Easter/grilled_e.lev", 140, 6);
		LoadLevelFile("9_Easter/greatwall_e.lev", 142, 6);
		LoadLevelFile("9_Easter/hockey_e.lev", 144, 6);
		LoadLevelFile("9_Easter/vortex_e.lev", 146, 6);
		LoadLevelFile("9_Easter/somanystars_e.lev", 148, 6);
		LoadLevelFile("9_Easter/metal_e.lev", 150, 6);
		LoadLevelFile("9_Easter/bend_e.lev", 152, 6);
		LoadLevelFile("9_Easter/under_e.lev", 154, 6);
		LoadLevelFile("9_Easter/hole_e.lev", 156, 6);

		LoadLevelFile("9_Easter/triple.lev", 157, 6);
		LoadLevelFile("9_Easter/piggy.lev", 158, 6);
		LoadLevelFile("9_Easter/lily.lev", 159, 6);
		LoadLevelFile("9_Easter/cone.lev", 160, 6);

		// These levels fill slots 164 to 170, none of which appears in SetLevelPack's lists.
		LoadLevelFile("10_July/pier3.lev", 164, 6);
		LoadLevelFile("10_July/elake.lev", 165, 6);
		LoadLevelFile("10_July/locked.lev", 166, 6);
		LoadLevelFile("10_July/wet.lev", 167, 6);
		LoadLevelFile("10_July/ez.lev", 168, 6);
		LoadLevelFile("10_July/small.lev", 169, 6);
		LoadLevelFile("10_July/boardwalk.lev", 170, 6);

		LoadLevelFile("11_Halloween/r1.lev", 191, 6);
		LoadLevelFile("11_Halloween/d6.lev", 193, 6);
		LoadLevelFile("11_Halloween/d7.lev", 195, 6);
		LoadLevelFile("11_Halloween/d5.lev", 197, 6);
		LoadLevelFile("11_Halloween/r2.lev", 199, 6);
		LoadLevelFile("11_Halloween/d3.lev", 201, 6);
		LoadLevelFile("11_Halloween/d2.lev", 203, 6);
		LoadLevelFile("11_Halloween/r3.lev", 205, 6);
		LoadLevelFile("11_Halloween/d4.lev", 207, 6);

		LoadLevelFile("11_Halloween/r1e.lev", 192, 6);
		LoadLevelFile("11_Halloween/d6e.lev", 194, 6);
		LoadLevelFile("11_Halloween/d7e.lev", 196, 6);
		LoadLevelFile("11_Halloween/d5e.lev", 198, 6);
		LoadLevelFile("11_Halloween/r2e.lev", 200, 6);
		LoadLevelFile("11_Halloween/d3e.lev", 202, 6);
		LoadLevelFile("11_Halloween/d2e.lev", 204, 6);
		LoadLevelFile("11_Halloween/r3e.lev", 206, 6);
		LoadLevelFile("11_Halloween/d4e.lev", 208, 6);

		LoadLevelFile("11_Halloween/r4.lev", 209, 6);
		LoadLevelFile("11_Halloween/r5.lev", 210, 6);
		LoadLevelFile("11_Halloween/r6.lev", 211, 6);
		LoadLevelFile("11_Halloween/r7.lev", 212, 6);

		LoadLevelFile("12_Thanksgiving/tr1.lev", 213, 6);
		LoadLevelFile("12_Thanksgiving/d1.lev", 214, 6);
		LoadLevelFile("12_Thanksgiving/td2.lev", 215, 6);
		LoadLevelFile("12_Thanksgiving/td1.lev", 216, 6);
		LoadLevelFile("12_Thanksgiving/td3.lev", 217, 6);
		LoadLevelFile("12_Thanksgiving/tr3.lev", 218, 6);
		LoadLevelFile("12_Thanksgiving/tr8.lev", 219, 6);

		LoadLevelFile("12_Thanksgiving/baleout_e.lev", 276, 6);
		LoadLevelFile("12_Thanksgiving/pumpkinpath_e.lev", 277, 6);
		LoadLevelFile("12_Thanksgiving/m_e.lev", 278, 6);
		LoadLevelFile("12_Thanksgiving/leafmealone_e.lev", 279, 6);
		LoadLevelFile("12_Thanksgiving/figureeight_e.lev", 280, 6);
		LoadLevelFile("12_Thanksgiving/picketlines_e.lev", 281, 6);
		LoadLevelFile("12_Thanksgiving/fallinline_e.lev", 282, 6);
		LoadLevelFile("12_Thanksgiving/intheway_e.lev", 283, 6);
		LoadLevelFile("12_Thanksgiving/onstrong_e.lev", 284, 6);

		LoadLevelFile("12_Thanksgiving/hereapiggy.lev", 285, 6);
		LoadLevelFile("12_Thanksgiving/treetastic.lev", 286, 6);
		LoadLevelFile("12_Thanksgiving/turkeyplatter.lev", 287, 6);
		LoadLevelFile("12_Thanksgiving/scav.lev", 288, 6);

		LoadLevelFile("13_XMas/ch1.lev", 220, 6);
		LoadLevelFile("13_XMas/ch15.lev", 222, 6);
		LoadLevelFile("13_XMas/ch2.lev", 224, 6);
		LoadLevelFile("13_XMas/ch24.lev", 226, 6);
		LoadLevelFile("13_XMas/ch4.lev", 228, 6);
		LoadLevelFile("13_XMas/ch14.lev", 230, 6);
		LoadLevelFile("13_XMas/ch7.lev", 232, 6);
		LoadLevelFile("13_XMas/ch3.lev", 234, 6);
		LoadLevelFile("13_XMas/ch9.lev", 236, 6);
		
		LoadLevelFile("13_XMas/ch1_e.lev", 221, 6);
		LoadLevelFile("13_XMas/ch15_e.lev", 223, 6);
		LoadLevelFile("13_XMas/ch2_e.lev", 225, 6);
		LoadLevelFile("13_XMas/ch24_e.lev", 227, 6);
		LoadLevelFile("13_XMas/ch4_e.lev", 229, 6);
		LoadLevelFile("13_XMas/ch14_e.lev", 231, 6);
		LoadLevelFile("13_XMas/ch7_e.lev", 233, 6);
		LoadLevelFile("13_XMas/ch3_e.lev", 235, 6);
		LoadLevelFile("13_XMas/ch9_e.lev", 237, 6);

		LoadLevelFile("13_XMas/ch16.lev", 238, 6);
		LoadLevelFile("13_XMas/ch6.lev", 239, 6);
		LoadLevelFile("13_XMas/ch18.lev", 240, 6);
		LoadLevelFile("13_XMas/ch25.lev", 241, 6);

		LoadLevelFile("14_XMasBonus/ch17.lev", 242, 6);
		LoadLevelFile("14_XMasBonus/ch21.lev", 243, 6);
		LoadLevelFile("14_XMasBonus/ch22.lev", 244, 6);
		LoadLevelFile("14_XMasBonus/ch23.lev", 245, 6);
		LoadLevelFile("14_XMasBonus/ch11.lev", 246, 6);
		LoadLevelFile("14_XMasBonus/ch12.lev", 247, 6);
		LoadLevelFile("14_XMasBonus/ch13.lev", 248, 6);
		LoadLevelFile("14_XMasBonus/ch8.lev", 249, 6);
		LoadLevelFile("14_XMasBonus/ch20.lev", 250, 6);
		LoadLevelFile("14_XMasBonus/ch19.lev", 251, 6);
		LoadLevelFile("14_XMasBonus/ch10.lev", 252, 6);

		LoadLevelFile("15_NewYearMegapack/tunnel.lev", 253, 6);
		LoadLevelFile("15_NewYearMegapack/metalplated.lev", 255, 6);
		LoadLevelFile("15_NewYearMegapack/nest.lev", 257, 6);
		LoadLevelFile("15_NewYearMegapack/overpowered.lev", 259, 6);
		LoadLevelFile("15_NewYearMegapack/stonewall.lev", 261, 6);
		LoadLevelFile("15_NewYearMegapack/saver.lev", 263, 6);
		LoadLevelFile("15_NewYearMegapack/underpowered.lev", 265, 6);
		LoadLevelFile("15_NewYearMegapack/sock.lev", 267, 6);
		LoadLevelFile("15_NewYearMegapack/hayu.lev", 269, 6);
		LoadLevelFile("15_NewYearMegapack/noglue.lev", 271, 6);
		LoadLevelFile("15_NewYearMegapack/represent.lev", 273, 6);

		LoadLevelFile("15_NewYearMegapack/tunnel_e.lev", 254, 6);
		LoadLevelFile("15_NewYearMegapack/metalplated_e.lev", 256, 6);
		LoadLevelFile("15_NewYearMegapack/nest_e.lev", 258, 6);
		LoadLevelFile("15_NewYearMegapack/overpowered_e.lev", 260, 6);
		LoadLevelFile("15_NewYearMegapack/stonewall_e.lev", 262, 6);
		LoadLevelFile("15_NewYearMegapack/saver_e.lev", 264, 6);
		LoadLevelFile("15_NewYearMegapack/underpowered_e.lev", 266, 6);
		LoadLevelFile("15_NewYearMegapack/sock_e.lev", 268, 6);
		LoadLevelFile("15_NewYearMegapack/hayu_e.lev", 270, 6);
		LoadLevelFile("15_NewYearMegapack/noglue_e.lev", 272, 6);
		LoadLevelFile("15_NewYearMegapack/represent_e.lev", 274, 6);

		// Robot levels are loaded into slots 289 to 310, not in file-name order, and pack 11's
		// lists refer to them by this slot numbering.
		LoadLevelFile("16_Futurama/Robot1.lev", 289, 6);
		LoadLevelFile("16_Futurama/Robot1e.lev", 290, 6);
		LoadLevelFile("16_Futurama/Robot2.lev", 291, 6);
		LoadLevelFile("16_Futurama/Robot2e.lev", 292, 6);
		LoadLevelFile("16_Futurama/Robot3.lev", 293, 6);
		LoadLevelFile("16_Futurama/Robot3e.lev", 294, 6);
		LoadLevelFile("16_Futurama/Robot6.lev", 297, 6);
		LoadLevelFile("16_Futurama/Robot6e.lev", 298, 6);
		LoadLevelFile("16_Futurama/Robot7.lev", 299, 6);
		LoadLevelFile("16_Futurama/Robot7e.lev", 300, 6);
		LoadLevelFile("16_Futurama/Robot8.lev", 301, 6);
		LoadLevelFile("16_Futurama/Robot8e.lev", 302, 6);
		LoadLevelFile("16_Futurama/Robot9.lev", 303, 6);
		LoadLevelFile("16_Futurama/Robot9e.lev", 304, 6);
		LoadLevelFile("16_Futurama/Robot10.lev", 305, 6);
		LoadLevelFile("16_Futurama/Robot10e.lev", 306, 6);
		LoadLevelFile("16_Futurama/Robot13.lev", 307, 6);
		LoadLevelFile("16_Futurama/Robot13e.lev", 308, 6);

		LoadLevelFile("16_Futurama/Robot4d.lev", 295, 6);
		LoadLevelFile("16_Futurama/Robot5d.lev", 296, 6);
		LoadLevelFile("16_Futurama/Robot11.lev", 309, 6);
		LoadLevelFile("16_Futurama/Robot12d.lev", 310, 6);



		LoadLevelFile("17_Pirates/p_01_palms.lev", 311, 6); 
		LoadLevelFile("17_Pirates/p_07_intro.lev", 312, 6); 
		LoadLevelFile("17_Pirates/p_02_trove.lev", 313, 6); 
		LoadLevelFile("17_Pirates/p_04_rum.lev", 314, 6); 
		LoadLevelFile("17_Pirates/p_03_barrels.lev", 315, 6); 
		LoadLevelFile("17_Pirates/p_10_drunk.lev", 316, 6); 
		LoadLevelFile("17_Pirates/p_05_3way.lev", 317, 6); 
		LoadLevelFile("17_Pirates/p_12_vault.lev", 318, 6); 
		LoadLevelFile("17_Pirates/p_08_3kings.lev", 319, 6); 
		LoadLevelFile("17_Pirates/p_11_clear.lev", 320, 6); 
		LoadLevelFile("17_Pirates/p_06_detour.lev", 321, 6); 
		LoadLevelFile("17_Pirates/p_09_shipping.lev", 322, 6); 

		LoadLevelFile("17_Pirates/p_01e_palms.lev", 323, 6); 
		LoadLevelFile("17_Pirates/p_07e_intro.lev", 324, 6); 
		LoadLevelFile("17_Pirates/p_02e_trove.lev", 325, 6); 
		LoadLevelFile("17_Pirates/p_04e_rum.lev", 326, 6); 
		LoadLevelFile("17_Pirates/p_03e_barrels.lev", 327, 6); 
		LoadLevelFile("17_Pirates/p_10e_drunk.lev", 328, 6); 
		LoadLevelFile("17_Pirates/p_05e_3way.lev", 329, 6); 
		LoadLevelFile("17_Pirates/p_12e_vault.lev", 330, 6); 
		LoadLevelFile("17_Pirates/p_08e_3kings.lev", 331, 6); 
		LoadLevelFile("17_Pirates/p_11e_clear.lev", 332, 6); 
		LoadLevelFile("17_Pirates/p_06e_detour.lev", 333, 6); 
		LoadLevelFile("17_Pirates/p_09e_shipping.lev", 334, 6); 

		LoadLevelFile("17_Pirates/p_13_bbb.lev", 335, 6); 
		LoadLevelFile("17_Pirates/p_14_wall.lev", 336, 6); 
		LoadLevelFile("17_Pirates/p_15_bend.lev", 337, 6); 
		LoadLevelFile("17_Pirates/p_16_last.lev", 338, 6); 
		LoadLevelFile("17_Pirates/p_17_close.lev", 339, 6); 
		LoadLevelFile("17_Pirates/p_18_like.lev", 340, 6); 


		// waves
		//
		numWaves_Normal_10 = 0;
		// All counts are zeroed before building, since each InitWaveDefs places its rows at offset
		// plus count and derives its offset from the counts of earlier blocks.
		numWaves_Fast_10 = 0;
		numWaves_Slow_10 = 0;
		numWaves_Mixed_10 = 0;

		numWaves_Boss_10 = 0;
		numWaves_BossX2_10 = 0;

		numWaves_Megaboss_10 = 0;
		numWaves_MegabossX2BossX2_10 = 0;
		numWaves_MegabossX2_10 = 0;
		numWaves_MegabossX3_10 = 0;

		numWaves_MegabossX4BossX2_20 = 0;
		numWaves_MegabossX6BossX3_20 = 0;
		numWaves_MegabossX8_20 = 0;

		// There are 100 rows, of which 39 are filled: 6 normal, 1 fast, 1 slow, 12 mixed, 5 boss
		// and 5 two-boss rows, 1 each for Megaboss, MegabossX2BossX2, MegabossX2, MegabossX3 and
		// MegabossX4BossX2, 3 MegabossX6BossX3 and 1 MegabossX8.
		waveDefs = new CreepType[100][];

		// The call order fixes the block layout; moving one call changes every offset computed
		// after it.
		InitWaveDefs_Normal_10();
		InitWaveDefs_Fast_10();
		InitWaveDefs_Slow_10();
		InitWaveDefs_Mixed_10();
		InitWaveDefs_Boss_10();
		InitWaveDefs_BossX2_10();
		InitWaveDefs_Megaboss_10();
		InitWaveDefs_MegabossX2BossX2_10();
		InitWaveDefs_MegabossX2_10();
		InitWaveDefs_MegabossX3_10();
		InitWaveDefs_MegabossX4BossX2_20();
		InitWaveDefs_MegabossX6BossX3_20();
		InitWaveDefs_MegabossX8_20();
	}




	/// <summary>
	/// The Normal block always starts at index 0, so its offset is a local constant rather than a
	/// stored field, and GetRandomWave_Normal_10 uses 0 directly.
	/// </summary>
	static void InitWaveDefs_Normal_10()
	{
		int _offset_Normal_10 = 0;

		// Post-increment uses the current count as the index and then raises it, so the six rows
		// land at 0 to 5 and the count ends at 6.
		waveDefs[_offset_Normal_10 + numWaves_Normal_10++] = new CreepType[]{CreepType.eNormal1	, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eNormal1	};
		waveDefs[_offset_Normal_10 + numWaves_Normal_10++] = new CreepType[]{CreepType.eNormal2	, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eNormal2	};
		waveDefs[_offset_Normal_10 + numWaves_Normal_10++] = new CreepType[]{CreepType.eNormal3	, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eNormal3	};
		
		waveDefs[_offset_Normal_10 + numWaves_Normal_10++] = new CreepType[]{CreepType.eNormal1	, CreepType.eNormal1, CreepType.eNormal2, CreepType.eNormal2	,CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eNormal2	,CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eNormal1	};
		waveDefs[_offset_Normal_10 + numWaves_Normal_10++] = new CreepType[]{CreepType.eNormal2	, CreepType.eNormal2, CreepType.eNormal3, CreepType.eNormal3	,CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eNormal3	,CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eNormal2	};
		waveDefs[_offset_Normal_10 + numWaves_Normal_10++] = new CreepType[]{CreepType.eNormal3	, CreepType.eNormal3, CreepType.eNormal1, CreepType.eNormal1	,CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eNormal1	,CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eNormal3	};
	}

	static void InitWaveDefs_Fast_10()
	{
		// The offset equals the Normal count, 6, so the single fast row sits at index 6.
		_offset_Fast_10 = numWaves_Normal_10;
		waveDefs[_offset_Fast_10 + numWaves_Fast_10++] = new CreepType[]{CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast, CreepType.eFast};
	}

	static void InitWaveDefs_Slow_10()
	{
		_offset_Slow_10 = numWaves_Normal_10 + numWaves_Fast_10;
		waveDefs[_offset_Slow_10 + numWaves_Slow_10++] = new CreepType[]{CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow};
	}

	static void InitWaveDefs_Mixed_10()
	{
		// The offset is 8, after six normal, one fast and one slow row; the twelve rows below fill
		// indexes 8 to 19.
		_offset_Mixed_10 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10;

		//	in every ten slots at least 2 have to be Normal or above

		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eFast, CreepType.eFast, CreepType.eNormal1, CreepType.eNormal1, CreepType.eFast, CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eFast, CreepType.eFast};
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eFast, CreepType.eFast, CreepType.eNormal2, CreepType.eNormal2, CreepType.eFast, CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eFast, CreepType.eFast};
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eFast, CreepType.eFast, CreepType.eNormal3, CreepType.eNormal3, CreepType.eFast, CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eFast, CreepType.eFast};
		
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1	,CreepType.eNormal1	,CreepType.eFast, CreepType.eFast};
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2	,CreepType.eNormal2	,CreepType.eFast, CreepType.eFast};
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3	,CreepType.eNormal3	,CreepType.eFast, CreepType.eFast};
		
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast};
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast};
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast};
		
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eNormal1	, CreepType.eNormal1, CreepType.eNormal1, CreepType.eSlow, CreepType.eNormal2, CreepType.eNormal2, CreepType.eSlow, CreepType.eNormal1, CreepType.eNormal1, CreepType.eNormal1};
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eNormal2	, CreepType.eNormal2, CreepType.eNormal2, CreepType.eSlow, CreepType.eNormal3, CreepType.eNormal3, CreepType.eSlow, CreepType.eNormal2, CreepType.eNormal2, CreepType.eNormal2};
		waveDefs[_offset_Mixed_10 + numWaves_Mixed_10++] = new CreepType[]{CreepType.eNormal3	, CreepType.eNormal3, CreepType.eNormal3, CreepType.eSlow, CreepType.eNormal1, CreepType.eNormal1, CreepType.eSlow, CreepType.eNormal3, CreepType.eNormal3, CreepType.eNormal3};
	}

	static void InitWaveDefs_Boss_10()
	{
		// Boss rows leave eNone in positions 2, 6, 7 and 8 and put the boss last, in position 9.
		_offset_Boss_10 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10;
		waveDefs[_offset_Boss_10	+ numWaves_Boss_10++]		= new CreepType[]{CreepType.eNormal1	, CreepType.eNormal1	, CreepType.eNone, CreepType.eNormal1	, CreepType.eNormal1	, CreepType.eNormal1	, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossNormal1};
		waveDefs[_offset_Boss_10	+ numWaves_Boss_10++]		= new CreepType[]{CreepType.eNormal2	, CreepType.eNormal2	, CreepType.eNone, CreepType.eNormal2	, CreepType.eNormal2	, CreepType.eNormal2	, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossNormal2};
		waveDefs[_offset_Boss_10	+ numWaves_Boss_10++]		= new CreepType[]{CreepType.eNormal3	, CreepType.eNormal3	, CreepType.eNone, CreepType.eNormal3	, CreepType.eNormal3	, CreepType.eNormal3	, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossNormal3};
		
		waveDefs[_offset_Boss_10	+ numWaves_Boss_10++]		= new CreepType[]{CreepType.eFast	, CreepType.eFast	, CreepType.eNone		, CreepType.eFast	, CreepType.eFast	, CreepType.eFast	, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossFast};
		waveDefs[_offset_Boss_10	+ numWaves_Boss_10++]		= new CreepType[]{CreepType.eSlow	, CreepType.eSlow	, CreepType.eNone		, CreepType.eSlow	, CreepType.eSlow	, CreepType.eSlow	, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eBossSlow};
	}

	static void InitWaveDefs_BossX2_10() 
	{
		_offset_BossX2_10 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10;
		// These rows put two bosses at positions 2 and 7 of each ten.
		waveDefs[_offset_BossX2_10	+ numWaves_BossX2_10++]		= new CreepType[]{CreepType.eNormal1	, CreepType.eNormal1	, CreepType.eBossNormal1, CreepType.eNormal1	, CreepType.eNormal1	, CreepType.eNormal1	, CreepType.eNormal1	, CreepType.eBossNormal1, CreepType.eNormal1	, CreepType.eNormal1};
		waveDefs[_offset_BossX2_10	+ numWaves_BossX2_10++]		= new CreepType[]{CreepType.eNormal2	, CreepType.eNormal2	, CreepType.eBossNormal2, CreepType.eNormal2	, CreepType.eNormal2	, CreepType.eNormal2	, CreepType.eNormal2	, CreepType.eBossNormal2, CreepType.eNormal2	, CreepType.eNormal2};
		waveDefs[_offset_BossX2_10	+ numWaves_BossX2_10++]		= new CreepType[]{CreepType.eNormal3	, CreepType.eNormal3	, CreepType.eBossNormal3, CreepType.eNormal3	, CreepType.eNormal3	, CreepType.eNormal3	, CreepType.eNormal3	, CreepType.eBossNormal3, CreepType.eNormal3	, CreepType.eNormal3};
		
		waveDefs[_offset_BossX2_10	+ numWaves_BossX2_10++]		= new CreepType[]{CreepType.eFast		, CreepType.eFast		, CreepType.eBossFast	, CreepType.eFast		, CreepType.eFast		, CreepType.eFast		, CreepType.eFast		, CreepType.eBossFast	, CreepType.eFast		, CreepType.eFast};
		waveDefs[_offset_BossX2_10	+ numWaves_BossX2_10++]		= new CreepType[]{CreepType.eSlow		, CreepType.eSlow		, CreepType.eBossSlow	, CreepType.eSlow		, CreepType.eSlow		, CreepType.eSlow		, CreepType.eSlow		, CreepType.eBossSlow	, CreepType.eSlow		, CreepType.eSlow};
	}

	static void InitWaveDefs_Megaboss_10()
	{
		_offset_Megaboss_10 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10;
		waveDefs[_offset_Megaboss_10 + numWaves_Megaboss_10++] = new CreepType[]{CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eFast, CreepType.eFast, CreepType.eNone, CreepType.eMegaboss};
	}

	static void InitWaveDefs_MegabossX2BossX2_10()
	{
		_offset_MegabossX2BossX2_10 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10;
		waveDefs[_offset_MegabossX2BossX2_10 + numWaves_MegabossX2BossX2_10++] = new CreepType[]{CreepType.eMegaboss, CreepType.eFast, CreepType.eFast, CreepType.eBossSlow, CreepType.eFast, CreepType.eFast, CreepType.eBossSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eMegaboss};
	}

	static void InitWaveDefs_MegabossX2_10()
	{
		_offset_MegabossX2_10 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10;
		waveDefs[_offset_MegabossX2_10 + numWaves_MegabossX2_10++] = new CreepType[]{CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eSlow, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss};
	}

	static void InitWaveDefs_MegabossX3_10()
	{
		_offset_MegabossX3_10 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10 + numWaves_MegabossX2_10;
		waveDefs[_offset_MegabossX3_10 + numWaves_MegabossX3_10++] = new CreepType[]{CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eFast, CreepType.eMegaboss, CreepType.eFast, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss};
	}

	static void InitWaveDefs_MegabossX4BossX2_20()
	{
		_offset_MegabossX4BossX2_20 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10 + numWaves_MegabossX2_10 + numWaves_MegabossX3_10;
		// This row has twenty entries, unlike the ten in each block before it.
		waveDefs[_offset_MegabossX4BossX2_20 + numWaves_MegabossX4BossX2_20++] = new CreepType[]{CreepType.eMegaboss, CreepType.eNone, CreepType.eSlow, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eSlow, CreepType.eNone, CreepType.eBossSlow, CreepType.eNone, CreepType.eNone, CreepType.eBossFast, CreepType.eNone, CreepType.eSlow, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eSlow, CreepType.eNone, CreepType.eMegaboss};
	}

	static void InitWaveDefs_MegabossX6BossX3_20()
	{
		_offset_MegabossX6BossX3_20 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10 + numWaves_MegabossX2_10 + numWaves_MegabossX3_10 + numWaves_MegabossX4BossX2_20;
		waveDefs[_offset_MegabossX6BossX3_20 + numWaves_MegabossX6BossX3_20++] = new CreepType[]{CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal1, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal1, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal1, CreepType.eNone, CreepType.eMegaboss};
		waveDefs[_offset_MegabossX6BossX3_20 + numWaves_MegabossX6BossX3_20++] = new CreepType[]{CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal2, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal2, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal2, CreepType.eNone, CreepType.eMegaboss};
		waveDefs[_offset_MegabossX6BossX3_20 + numWaves_MegabossX6BossX3_20++] = new CreepType[]{CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal3, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal3, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eBossNormal3, CreepType.eNone, CreepType.eMegaboss};
	}

	static void InitWaveDefs_MegabossX8_20()
	{
		_offset_MegabossX8_20 = numWaves_Normal_10 + numWaves_Fast_10 + numWaves_Slow_10 + numWaves_Mixed_10 + numWaves_Boss_10 + numWaves_BossX2_10 + numWaves_Megaboss_10 + numWaves_MegabossX2BossX2_10 + numWaves_MegabossX2_10 + numWaves_MegabossX3_10 + numWaves_MegabossX4BossX2_20 + numWaves_MegabossX6BossX3_20;
		waveDefs[_offset_MegabossX8_20 + numWaves_MegabossX8_20++] = new CreepType[]{CreepType.eMegaboss, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss, CreepType.eNone, CreepType.eNone, CreepType.eMegaboss };
	}



	/// <summary>
	/// Unity's integer Random.Range excludes its max, so each method returns an index from offset
	/// up to offset plus count minus one; for Mixed that is 8 to 19. With a count of 0, Range
	/// returns the min, which is the first index of the next block.
	/// </summary>
	public static int			GetRandomWave_Normal_10()			{ return UnityEngine.Random.Range(0, numWaves_Normal_10);																			}
	public static int			GetRandomWave_Fast_10()				{ return UnityEngine.Random.Range(_offset_Fast_10, _offset_Fast_10 + numWaves_Fast_10);												}
	public static int			GetRandomWave_Slow_10()				{ return UnityEngine.Random.Range(_offset_Slow_10, _offset_Slow_10 + numWaves_Slow_10);												}
	public static int			GetRandomWave_Mixed_10()			{ return UnityEngine.Random.Range(_offset_Mixed_10, _offset_Mixed_10 + numWaves_Mixed_10);											}
	public static int			GetRandomWave_Boss_10()				{ return UnityEngine.Random.Range(_offset_Boss_10, _offset_Boss_10 + numWaves_Boss_10);												}
	public static int			GetRandomWave_BossX2_10()			{ return UnityEngine.Random.Range(_offset_BossX2_10, _offset_BossX2_10 + numWaves_BossX2_10);										}
	/// <summary>
	/// A block with a single row always returns its offset: 30 here, and 31, 32, 33 and 34 for the
	/// next four methods.
	/// </summary>
	public static int			GetRandomWave_Megaboss_10()			{ return UnityEngine.Random.Range(_offset_Megaboss_10, _offset_Megaboss_10 + numWaves_Megaboss_10);									}
	public static int			GetRandomWave_MegabossX2BossX2_10()	{ return UnityEngine.Random.Range(_offset_MegabossX2BossX2_10, _offset_MegabossX2BossX2_10 + numWaves_MegabossX2BossX2_10);				}
	public static int			GetRandomWave_MegabossX2_10()		{ return UnityEngine.Random.Range(_offset_MegabossX2_10, _offset_MegabossX2_10 + numWaves_MegabossX2_10);							}
	public static int			GetRandomWave_MegabossX3_10()		{ return UnityEngine.Random.Range(_offset_MegabossX3_10, _offset_MegabossX3_10 + numWaves_MegabossX3_10);							}
	public static int			GetRandomWave_MegabossX4BossX2_20()	{ return UnityEngine.Random.Range(_offset_MegabossX4BossX2_20, _offset_MegabossX4BossX2_20 + numWaves_MegabossX4BossX2_20);			}
	public static int			GetRandomWave_MegabossX6BossX3_20()	{ return UnityEngine.Random.Range(_offset_MegabossX6BossX3_20, _offset_MegabossX6BossX3_20 + numWaves_MegabossX6BossX3_20);			}
	/// <summary>
	/// MegabossX8 has one row, so this always returns 38.
	/// </summary>
	public static int			GetRandomWave_MegabossX8_20()		{ return UnityEngine.Random.Range(_offset_MegabossX8_20, _offset_MegabossX8_20 + numWaves_MegabossX8_20);							}


	/// <summary>
	/// Returns the list SetLevelPack stored for the current mode, or null when this pack has no
	/// list for that mode or the type is not one of the three cases.
	/// </summary>
	public static int[]			GetCurrentLevelIDArray()			
	{ 
		switch(_currentLevelType)
		{
			case LEVEL_TYPE.LEVEL_TYPE_NORMAL:
				return _survivalLevelIDs; 
			case LEVEL_TYPE.LEVEL_TYPE_ENDLESS:
				return _enduranceLevelIDs;
			case LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER:
				return _doorbusterLevelIDs;
		}	

		return null;
	}




	public void CallFBInit()
	{
		if (isInit) return;
	}
	
	private void OnInitComplete()
	{
	}
	
	private void OnHideUnity(bool isGameShown)
    {
		Debug.Log("Is game showing? " + isGameShown);
    }




	/// <summary>
	/// Maps the listed skin values to short display names; any value not listed returns "Unknown".
	/// </summary>
	public static string GetTowerSkinName( CustomTowerSkin towerSkinType )
	{			
		switch(towerSkinType)
		{

		case CustomTowerSkin.None				:	return "None";

		case CustomTowerSkin.JungleBlaster		:	return "Jungle";
		case CustomTowerSkin.SportsBlaster		:	return "Sports";	
		case CustomTowerSkin.SeaBlaster			:	return "Sea";
		case CustomTowerSkin.GoldBlaster		:	return "Gold";

		}	

		return "Unknown";			
	}

	/// <summary>
	/// Every HatType member has a case, so "Unknown" is returned only for a number cast outside the
	/// enum.
	/// </summary>
	public static string GetHatName( HatType hatType )
	{			
		switch(hatType)
		{
			case HatType.None				:	return "None";

			case HatType.Hat_Party			:	return "Party";
			case HatType.Hat_Mariachi			:	return "Mariachi";
			case HatType.Hat_Wizard			:	return "Wizard";
			case HatType.Hat_Witch			:	return "Witch";
			case HatType.Hat_Viking			:	return "Viking";
			case HatType.Hat_Pimp			:	return "Pimp";
		}			
		
		return "Unknown";			
	}

	/// <summary>
	/// Every PetType member has a case, so only an out-of-range cast reaches "Unknown".
	/// </summary>
	public static string GetPetName(PetType petType)
	{
		switch(petType)
		{
			case PetType.None					:	return "None";

			case PetType.Dog_BlackRed			:	return "BlackRed";
			case PetType.Dog_BrownBlue			:	return "BrownBlue";
			case PetType.Dog_BrownGreen			:	return "BrownGreen";
			case PetType.Dog_BrownYellow		:	return "BrownYellow";
			case PetType.Dog_GreyOrange			:	return "GreyOrange";
			case PetType.Dog_GreyPurple			:	return "GreyPurple";
			case PetType.Dog_PeachGreen			:	return "PeachGreen";
			case PetType.Dog_PinkRed			:	return "PinkRed";
			case PetType.Dog_WhiteRed			:	return "WhiteRed";
		}

		return "Unknown";
	}



}
