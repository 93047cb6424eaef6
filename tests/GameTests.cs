// Playing a level, each from the main menu's Play through the level select: start a level, waves, the win,
// build, shoot and kill, upgrade and sell, target an obstacle, open-path level, speed, sparks.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : TestGame
{
	GameManager gm;

	/// <summary>
	/// Builds a 12 by 8 test level. The road starts at the door (0,3) and takes 11 steps right, so
	/// it covers 12 tiles, (0,3) to (11,3), which matches numRoadTiles. The arrays are sized 16 by
	/// 12, and roadDirections holds 192 = 16 × 12 entries.
	/// </summary>
	static LevelDef Def()
	{
		var def = new LevelDef { name = "Test", levelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL, startingCoins = 500, numWaves = 2, mapWidth = 12, mapHeight = 8,
			waveTypes = new[] { WAVETYPE.WAVETYPE_NORMAL }, enableBlaster = true, enableGlue = true, doorHP = 1000, doorX = 0, doorY = 3,
			creepHealthMult = 1f, doodadArray = new DOODAD[16, 12], preplacedTowerArray = new TOWER_TYPE[16, 12], roadDirections = new GameTile.Direction[192] };
		for (int i = 0; i < 11; i++) def.roadDirections[i] = GameTile.Direction.eRight;
		def.numRoadTiles = 12;
		// Only the 12 by 8 map area of the tower array is set to no tower. The doodad and the
		// blaster are placed after this loop, so the loop cannot overwrite them.
		for (int x = 0; x < 12; x++) for (int y = 0; y < 8; y++) def.preplacedTowerArray[x, y] = TOWER_TYPE.TOWER_TYPE_NONE;
		def.doodadArray[3, 5] = DOODAD.DOODAD_SMALL1;
		def.preplacedTowerArray[2, 2] = TOWER_TYPE.TOWER_TYPE_DOODLEBLASTER;
		return def;
	}

	// From the main menu's Play: pack 0, its first level (levelDefs[0], set up by setup), on easy.
	void Play(System.Action setup = null)
	{
		// The fixed random seed makes spawns and shots repeat the same way on every run, so the
		// frame counts and timings below hold.
		Boot();
		Random.InitState(1);
		setup?.Invoke();
		// after levelDefs' first use, which inits GlobalData and so clears the tutorial flags
		GlobalData._alreadySeenNewbieTutorial = GlobalData.levelDefs != null;
		GameHost.Tap("_MotherBrain_MainMenu/PlayButton");
		GameHost.Step();
		GameHost.Tap("_MotherBrain_LevelSelect/LevelPackCovers/LevelPackSelectPreviewAnchor/LevelPackCover0");
		// Taps the first level preview in the opened pack, which is levelDefs[0].
		GameHost.Tap(GlobalData._motherBrainLevelSelect.levelSelectPreviewAnchor.transform.GetChild(0).gameObject);
		GameHost.Tap("_MotherBrain_LevelSelect/ChooseDifficultyDialog/EasyButton");
		// The steps after Easy carry the game through the loading screen into the level's scenes.
		// The GameManager is looked up only after they have run.
		GameHost.Step();
		GameHost.Step();
		gm = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
	}

	/// <summary>
	/// The whole level is replaced inside setup, so the replacement happens after GlobalData has
	/// been initialised by its first use.
	/// </summary>
	void Start(LevelDef def) { Play(() => GlobalData.levelDefs[0] = def); }

	/// <summary>
	/// The result of FindObjectsOfType has to be cast to T. Only active objects are returned, so
	/// this finds the menu buttons that are currently shown.
	/// </summary>
	static T[] All<T>() { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	/// <summary>
	/// Taps the tile's button child, then lets 0.2 seconds of game time pass so the next tap meets
	/// the menu that this tap opened.
	/// </summary>
	void TapTile(int i, int j) { GameHost.Tap(Tile(i, j).transform.Find("0_TileButton").gameObject); GameHost.Wait(0.2f); }

	GameTile Tile(int i, int j) { return gm.GetGameTile(i, j); }

	/// <summary>
	/// Any error the engine logged fails the test, and every logged error is listed in the failure
	/// message.
	/// </summary>
	void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }

	[Fact]
	public void StartALevel()
	{
		// The shipped first level, plus one blaster at (2,3) that the test can check for.
		Play(() => GlobalData.levelDefs[0].preplacedTowerArray[2, 3] = TOWER_TYPE.TOWER_TYPE_DOODLEBLASTER);
		Assert.Equal("GameScene_1_Graveyard", Application.loadedLevelName);
		Assert.Equal("Wave 1/10", gm.waveText.text);
		Assert.Equal("400", gm.coinText.text);
		// In this level the door is at (0,2) and the road runs along row 2 up to the bed at (8,2).
		Assert.True(Tile(0, 2).myObstacle.GetComponent<Obstacle>().isTheDoor);
		Assert.NotNull(Tile(6, 2).myRoadTile);
		Assert.Null(Tile(9, 2).myRoadTile);
		// The bed sits on the last road tile, column 8.
		Assert.Equal(Tile(8, 2).transform.position.x, gm.myFancyBed.transform.position.x);
		Assert.NotNull(Tile(3, 5).myObstacle);
		// The same obstacle object is stored on both tiles, so one large obstacle covers more than
		// one tile.
		Assert.Equal(Tile(9, 0).myObstacle, Tile(10, 1).myObstacle);
		Assert.Equal(TowerType.Blaster, Tile(2, 3).myTower.towerType);
		// From the door (0,2) the bed at (8,2) is 8 tiles away. A tile with no way to the bed,
		// such as (0,4), has distFromDest -1.
		Assert.Equal(8, Tile(0, 2).distFromDest);
		Assert.Equal(-1, Tile(0, 4).distFromDest);
		NoErrors();
	}

	[Fact]
	public void CreepsWalkToTheBedUntilTheGameIsOver()
	{
		Play();
		// At 6.1 seconds exactly one creep is out, on the door's row. By 7.0 seconds a second
		// creep has spawned.
		GameHost.Wait(6.1f);
		Assert.Single(gm.activeCreeps);
		Assert.Equal(Tile(0, 2).transform.position.y, gm.activeCreeps[0].transform.position.y);
		GameHost.Wait(0.9f);
		Assert.Equal(2, gm.activeCreeps.Count);
		// With no towers, the creeps reach the bed until its HP is 0 and the game ends.
		GameHost.Wait(30f);
		Assert.True(gm.gameOver);
		Assert.Equal(0, gm.bedHP);
		Assert.Equal("0", gm.myFancyBed.myHPText.text);
		Assert.Equal("Game Over!", GameObject.Find("_GameCommonManager/GameOverSummary/WinOrLose").GetComponent<tk2dTextMesh>().text);
		NoErrors();
	}

	[Fact]
	public void SurvivingTheLastWaveWinsSavesAndUnlocksTheNextLevel()
	{
		Play(() =>
		{
			GlobalData.levelDefs[0].numWaves = 1;
			// The blasters line row 3, next to the row-2 road, so the single wave dies before it
			// reaches the bed.
			for (int i = 1; i < 8; i++) GlobalData.levelDefs[0].preplacedTowerArray[i, 3] = TOWER_TYPE.TOWER_TYPE_DOODLEBLASTER;
		});
		GameHost.Wait(30f);
		string Text(string name) { return GameObject.Find("_GameCommonManager/GameOverSummary/" + name).GetComponent<tk2dTextMesh>().text; }
		Assert.Equal("Congratulations, You Win!", Text("WinOrLose"));
		Assert.Equal("New Level Unlocked!", Text("UnlockedNewLevel"));
		Assert.True(Find("_GameCommonManager/GameOverSummary/BadgeWin").activeSelf && Find("_GameCommonManager/GameOverSummary/BadgeEasy").activeSelf);
		// The total is the score, plus ten per coin left, plus two fixed amounts. The same total
		// is saved as the level's high score.
		Assert.Equal(gm.currentScore + gm.numCoins * 10 + 660 + 26400, int.Parse(Text("Total")));
		Assert.Equal(int.Parse(Text("Total")), Creeps1FileIO.GetHighScoreForLevel(0));
		Assert.Equal(1u | 8 | 128, Creeps1FileIO.GetBadgeFlagsForLevel(0));
		// A win unlocks the survival level that comes after this one in _survivalLevelIDs.
		Assert.True(Creeps1FileIO.IsLevelUnlocked(GlobalData._survivalLevelIDs[1]));
		NoErrors();
	}

	[Fact]
	public void AWinWithNoDoodadLeftAndTheBedUntouchedEarnsTheGoldStar()
	{
		Play(() =>
		{
			GlobalData.levelDefs[0].numWaves = 1;
			// Clearing the doodad array leaves no doodad on the map, which is one condition of
			// this badge.
			GlobalData.levelDefs[0].doodadArray = new DOODAD[16, 12];
			for (int i = 1; i < 8; i++) GlobalData.levelDefs[0].preplacedTowerArray[i, 3] = TOWER_TYPE.TOWER_TYPE_DOODLEBLASTER;
		});
		GameHost.Wait(30f);
		// 10 is the bed's HP at the start, so no creep reached it.
		Assert.Equal(10, gm.bedHP);
		Assert.True(Find("_GameCommonManager/GameOverSummary/BadgePerfect").activeSelf);
		Assert.Equal(1, Creeps1FileIO.GetGrandTotalGoldStars(false));
		NoErrors();
	}

	/// <summary>
	/// The tap is made on the button's sprite object, not on the button component's own object.
	/// </summary>
	GameObject BuildButton(TowerType type) { return All<BuildMenuButton>().First(b => b.towerType == type).mySprite.gameObject; }

	GameObject MenuButton(TowerData.SellUpgradeButtonType type) { return All<SellUpgradeMenuButton>().First(b => b.buttonType == type).mySprite.gameObject; }

	[Fact]
	public void BuildMenuBuildsOnlyWhatCanBePaid()
	{
		LevelDef def = Def();
		// 150 coins buy a Glue (100) but not a Blaster, which costs more than 150.
		def.startingCoins = 150;
		Start(def);
		TapTile(4, 2);
		Assert.NotNull(Tile(4, 2).myBuildMenu);
		GameHost.Tap(BuildButton(TowerType.Blaster));
		// The refused Blaster leaves the tile empty and the coins unchanged. The tile is tapped
		// again so the build menu opens once more.
		Assert.Null(Tile(4, 2).myTowerObj);
		Assert.Equal(150, gm.numCoins);
		GameHost.Wait(0.5f);
		TapTile(4, 2);
		GameHost.Tap(BuildButton(TowerType.Glue));
		Assert.Equal(TowerType.Glue, Tile(4, 2).myTower.towerType);
		// The Glue costs 100, so 150 − 100 = 50.
		Assert.Equal("50", gm.coinText.text);
		NoErrors();
	}

	[Fact]
	public void TowersShootTheFirstCreepAndAKillPays()
	{
		Start(Def());
		TowerTurret turret = Tile(2, 2).myTower.myTurret;
		int coins = gm.numCoins;
		// The blaster at (2,2) stands beside the row-3 road. The loop steps frames until the
		// blaster has a target, for at most 600 frames.
		for (int f = 0; f < 600 && !turret.targetObj; f++) GameHost.Step();
		Creep target = turret.targetObj.GetComponent<Creep>();
		// The target is the active creep with the lowest ID, which is the first one spawned.
		Assert.Equal(gm.activeCreeps.Min(c => c.ID), target.ID);
		float hp = target.HP;
		for (int f = 0; f < 300 && target.HP == hp; f++) GameHost.Step();
		Assert.True(target.HP < hp);
		for (int f = 0; f < 600 && gm.numCreepsKilled == 0; f++) GameHost.Step();
		// One kill pays 5 coins and adds 50 to the score.
		Assert.Equal(coins + 5, gm.numCoins);
		Assert.Equal(50, gm.currentScore);
		NoErrors();
	}

	[Fact]
	public void UpgradeReplacesTheTowerAndSellPaysItsValue()
	{
		Start(Def());
		// Pausing keeps creeps and shots from changing the coins while the tower menu is used.
		GameHost.Tap("HUD/PauseButton");
		TapTile(2, 2);
		GameHost.Tap(MenuButton(TowerData.SellUpgradeButtonType.Upgrade));
		Assert.Equal(2, Tile(2, 2).myTower.towerLevel);
		// The upgrade costs 180 (500 → 320) and raises the tower to level 2.
		Assert.Equal(320, gm.numCoins);
		GameHost.Wait(0.3f);
		TapTile(2, 2);
		GameHost.Tap(MenuButton(TowerData.SellUpgradeButtonType.Sell));
		Assert.Null(Tile(2, 2).myTowerObj);
		// Selling the upgraded tower pays back 90 (320 → 410) and sets soldSomething.
		Assert.Equal(410, gm.numCoins);
		Assert.True(gm.soldSomething);
		NoErrors();
	}

	[Fact]
	public void TargetedObstacleIsShotAndPays()
	{
		Start(Def());
		// Tapping the tile of the doodad at (3,5) makes that doodad the towers' target and shows
		// the target arrow.
		TapTile(3, 5);
		GameObject doodad = Tile(3, 5).myObstacle;
		Assert.Equal(doodad, gm.currentDoodadTarget);
		Assert.True(gm.currentDoodadTargetArrow.gameObject.activeSelf);
		GameHost.Wait(4f);
		// Unity's bool conversion makes a destroyed object false, so this checks that the doodad
		// was destroyed.
		Assert.False(doodad);
		Assert.Null(Tile(3, 5).myObstacle);
		// Destroying the doodad pays 10 coins (500 → 510) and adds 100 to the score.
		Assert.Equal(510, gm.numCoins);
		Assert.Equal(100, gm.currentScore);
		Assert.Equal(1, gm.numTerrainDestroyed);
		NoErrors();
	}

	[Fact]
	public void OpenPathGoesAroundTowersAndRefusesToBeClosed()
	{
		// The pack's second level: a road stub out of the door (0,3), one into the bed (10,3) and an open field
		// between them, narrowed at column 6 to rows 2-4 by a large doodad below and a large plate above.
		Boot();
		// Door (0,3) to bed (10,3) is 10 tiles, and the tiles between them are open field, so
		// towers there change the path.
		gm = PlayShipped(LEVEL_TYPE.LEVEL_TYPE_NORMAL, 1);
		Assert.True(gm.def.isOpenPathLevel);
		Assert.Equal(10, Tile(0, 3).distFromDest);
		TapTile(4, 3);
		GameHost.Tap(BuildButton(TowerType.Glue));
		Assert.Equal(TowerType.Glue, Tile(4, 3).myTower.towerType);
		// The Glue at (4,3) blocks the straight line, so the path bends round it and grows by two
		// steps, from 10 to 12.
		Assert.Equal(12, Tile(0, 3).distFromDest);

		// the creeps walk round the Glue, through the open field, and the first reach the bed
		var walked = new System.Collections.Generic.HashSet<(int, int)>();
		// The loop records every tile a creep stands on until the first creep hurts the bed, for
		// at most 900 frames.
		for (int f = 0; f < 900 && gm.bedHP == 10; f++)
		{
			GameHost.Step();
			foreach (Creep c in gm.activeCreeps) walked.Add((c.parentTile_i, c.parentTile_j));
		}
		Assert.True(gm.bedHP < 10);
		Assert.DoesNotContain((4, 3), walked);
		Assert.True(walked.Contains((4, 2)) || walked.Contains((4, 4)));

		// two of the neck's three tiles take a tower; the third would close the last way and is refused
		GameHost.Tap("HUD/PauseButton");
		int coins = gm.numCoins;
		// (6,3) and (6,2) are built first, so (6,4) is the neck's last open tile when its build is
		// tried.
		foreach (int j in new[] { 3, 2, 4 })
		{
			TapTile(6, j);
			GameHost.Tap(BuildButton(TowerType.Glue));
			GameHost.Wait(0.2f);
		}
		Assert.NotNull(Tile(6, 3).myTowerObj);
		Assert.NotNull(Tile(6, 2).myTowerObj);
		Assert.Null(Tile(6, 4).myTowerObj);
		// Only two Glues were paid for, at 100 each.
		Assert.Equal(coins - 200, gm.numCoins);
		Assert.Equal(12, Tile(0, 3).distFromDest);	// round (4,3) below, through (6,4)
		NoErrors();
	}

	[Fact]
	public void SpeedButtons()
	{
		Start(Def());
		GameHost.Tap("HUD/X1Button");
		// X1Button is the button shown at normal speed. Tapping it doubles the time scale and
		// swaps it for X2Button, which sets the speed back to 1.
		Assert.Equal(2f, Time2.timeScale);
		Assert.True(gm.x2Button.activeSelf && !gm.x1Button.activeSelf);
		GameHost.Tap("HUD/X2Button");
		Assert.Equal(1f, Time2.timeScale);
		NoErrors();
	}

	[Fact]
	public void DroppedSparkIsCollectedByATap()
	{
		Start(Def());
		GameCommonManager gcm = gm.gcm;
		// Takes a spark from the pool, puts it on tile (6,6) and sends it PoolPostInit. A single
		// tap then deactivates it and adds one to the spark count.
		GameObject spark = gcm.poolManager.PoolGet(gcm.sparkPrefab);
		spark.transform.position = Tile(6, 6).transform.position;
		spark.SendMessage("PoolPostInit");
		GameHost.Tap(spark);
		Assert.False(spark.activeSelf);
		Assert.Equal("1", gm.sparkText.text);
		Assert.Equal(1, gm.numSparksCollected);
		NoErrors();
	}
}
