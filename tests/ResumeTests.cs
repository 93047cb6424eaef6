// Pause, pause menu, resume, leaving the app, quit after a game, tutorials, stats.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResumeTests : TestGame
{
	/// <summary>
	/// Path prefix for the pause menu, restart confirmation, tutorial panels, game-over summary and
	/// news panel, all found below the common manager object.
	/// </summary>
	const string Common = "_GameCommonManager/";
	/// <summary>
	/// Looked up again after every scene load, because a restart or a resume builds a new
	/// GameManager (the restart test asserts the old and new ones differ).
	/// </summary>
	GameManager gm;

	/// <summary>
	/// Builds a survival level on a 12x8 map with the door at (0,1). The doodad and preplaced-tower
	/// arrays are 16x12, and there are 192 road directions (16 x 12), so they are larger than the
	/// map itself.
	/// </summary>
	static LevelDef Def(int levelID = 1)
	{
		var def = new LevelDef { levelID = levelID, levelType = LEVEL_TYPE.LEVEL_TYPE_SURVIVAL, startingCoins = 500, numWaves = 6, mapWidth = 12, mapHeight = 8,
			waveTypes = new[] { WAVETYPE.WAVETYPE_NORMAL }, enableBlaster = true, doorHP = 1000, doorX = 0, doorY = 1, creepHealthMult = 1f,
			doodadArray = new DOODAD[16, 12], preplacedTowerArray = new TOWER_TYPE[16, 12], roadDirections = new GameTile.Direction[192] };
		// Eleven eRight steps link the 12 road tiles of numRoadTiles, so the road runs along row 1
		// from the door at (0,1) to (11,1).
		for (int i = 0; i < 11; i++) def.roadDirections[i] = GameTile.Direction.eRight;
		def.numRoadTiles = 12;
		// The resume test later expects an obstacle on tile (5,5) from this entry.
		def.doodadArray[5, 5] = DOODAD.DOODAD_SMALL1;
		return def;
	}

	/// <summary>
	/// The level under test. Boot(level) sets it, and Play() with no argument plays it again.
	/// </summary>
	LevelDef def;

	/// <summary>A fresh start with def as a level (level 0's newbie tutorial seen).</summary>
	void Boot(LevelDef level)
	{
		Boot();
		GlobalData.levelDefs[level.levelID] = def = level;
		GlobalData._alreadySeenNewbieTutorial = true;
	}

	/// <summary>Plays def (after a fresh start when level is given).</summary>
	void Play(LevelDef level = null)
	{
		// Without a level there is no fresh start, so saved flags and stats from the previous play
		// carry over. The tutorial test relies on this to show that a tutorial appears only once.
		if (level != null) Boot(level);
		// The level index is 0, so the level played is def, whatever its ID.
		GlobalData._survivalLevelIDs = new[] { def.levelID, 2 };
		GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;	// the level IDs of the survival levels
		GlobalData._currentLevelIndex = 0;
		GlobalData._sceneToLoad = "GameScene_1_Graveyard";
		// LoadLevel replaces the loaded scenes. The level scene is then added on top with
		// LoadLevelAdditive, so the common scene's objects stay.
		Application.LoadLevel("GameCommonScene");
		Application.LoadLevelAdditive(GlobalData._sceneToLoad);
		GameHost.Wait(0.05f);
		gm = Find("_Managers/GameManager").GetComponent<GameManager>();
	}

	/// <summary>
	/// Fails with the path as the message when GameHost.Tap reports the object was not tapped.
	/// </summary>
	void Tap(string path) { Assert.True(GameHost.Tap(path), path); }

	/// <summary>
	/// Fails and lists every logged engine error, one per line.
	/// </summary>
	void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }

	[Fact]
	public void PauseStopsGameTimeAndUnpauseRestoresTheSpeed()
	{
		Play(Def());
		// A looping audio source, so the test can see pause mute it and unpause unmute it.
		var loop = Scenes.Add<AudioSource>(Scenes.Obj("Loop"), a => a.loop = true);
		// Chooses double speed; the asserts below show unpause restores 2, not 1.
		Tap("HUD/X1Button");
		Tap("HUD/PauseButton");
		// Captured so the test can show the start timer does not advance during the paused second.
		float timer = gm.startGameTimer;
		GameHost.Wait(1f);
		Assert.Equal("Paused", gm.scoreText.text);
		// While paused, the pause button is gone and the play button takes its place.
		Assert.Null(Find("HUD/PauseButton"));
		Assert.Equal(0f, Time2.timeScale);
		Assert.Equal(timer, gm.startGameTimer);
		Assert.True(loop.mute);
		Tap("HUD/PlayButton");
		Assert.Equal("Score 0", gm.scoreText.text);
		Assert.Null(Find("HUD/PlayButton"));
		Assert.Equal(2f, Time2.timeScale);
		Assert.False(loop.mute);
		NoErrors();
	}

	[Fact]
	public void PauseMenuQuitsSavingAndRestartsAfterAsking()
	{
		Play(Def());
		Tap("HUD/MenuButton");
		Assert.Equal(0f, Time2.timeScale);
		// Restart hides the pause menu and asks for confirmation first.
		Tap(Common + "PauseMenu/RestartButton");
		Assert.Null(Find(Common + "PauseMenu"));
		// No closes the confirmation without reloading the level.
		Tap(Common + "RestartConfirmation/NoButton");
		Assert.Null(Find(Common + "RestartConfirmation"));
		Tap(Common + "PauseMenu/RestartButton");
		GameManager old = gm;
		Tap(Common + "RestartConfirmation/YesButton");
		// The reload happens on the next frame.
		GameHost.Step();
		gm = Find("_Managers/GameManager").GetComponent<GameManager>();
		Assert.NotSame(old, gm);
		// A restart returns to normal speed, with no menu open.
		Assert.Equal(1f, Time2.timeScale);
		Assert.Null(Find(Common + "PauseMenu"));

		// The only tower built after the restart; the quit below counts exactly this one.
		gm.GetGameTile(3, 3).SendMessage("BuildTowerNormally", TowerType.Blaster);
		Tap("HUD/MenuButton");
		Tap(Common + "PauseMenu/QuitButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		// Quitting from the pause menu writes the saved game, sets the in-progress flag and stores
		// the stats.
		Assert.True(File.Exists(dataPath + "/gip_u.txt"));
		Assert.True(Creeps1FileIO.GetIsGameInProgress());
		Assert.Equal(1, Creeps1FileIO.GetTowersBuilt());
		NoErrors();
	}

	[Fact]
	public void ResumeRestoresTheSavedGameAndWaitsPaused()
	{
		Boot(Def());
		// The flag survives the fresh start below. With no game ever played, Resume then leads
		// only to level select.
		Creeps1FileIO.SetIsGameInProgress(true);
		Boot(def);
		Tap("_MotherBrain_MainMenu/ResumeButton");
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);

		// These doodads are added to def for this play only. The fresh def booted before resuming
		// lacks them, so finding them after the resume shows they come from the saved game.
		def.doodadArray[8, 5] = DOODAD.DOODAD_BIG1;
		def.doodadArray[2, 5] = DOODAD.DOODAD_SMALL3;
		Play(def);
		GameTile tile = gm.GetGameTile(3, 3);
		tile.SendMessage("BuildTowerNormally", TowerType.Blaster);
		// One upgrade makes the Blaster level 2, as checked after the resume.
		tile.UpgradeTower(true);
		gm.AddToSparks(7);
		// Nine seconds lets creeps spawn and the tower fire, which the NotEmpty and shots > 0
		// checks require.
		GameHost.Wait(9f);
		// An arbitrary door health, so matching it after the resume can only come from the save.
		gm.myDoor.GetComponent<Obstacle>().health = 321f;
		tile.myTower.myTurret.transform.eulerAngles = new Vector3(0f, 0f, 40f);	// the host's turrets don't turn
		// Pausing freezes the game, so the snapshot below still holds when Quit saves it.
		Tap("HUD/MenuButton");
		// Sorted by ID, so the comparison after the resume does not depend on list order.
		var creeps = gm.activeCreeps.Select(c => (c.creepType, c.ID, c.HP, c.transform.position, c.parentTile_i, c.slowAmount)).OrderBy(c => c.ID).ToList();
		var turret = (tile.myTower.myTurret.transform.eulerAngles.z, tile.myTower.myTurret.currentCooldownTimeInSeconds);
		int doodads = GameObject.FindGameObjectsWithTag("Obstacle").Length, shots = GameObject.FindGameObjectsWithTag("Projectile").Length;
		var state = (gm.numCoins, gm.numSparks, gm.currentScore, gm.currentWave, gm.bedHP, gm.numCreepsLeftToSpawnThisWave);
		Assert.NotEmpty(creeps);
		Assert.True(shots > 0);
		Tap(Common + "PauseMenu/QuitButton");

		Boot(Def());
		Tap("_MotherBrain_MainMenu/ResumeButton");
		// A resume with a saved game goes through the loading screen.
		Assert.Equal("LoadingScreenScene", Application.loadedLevelName);
		GameHost.Wait(0.2f);
		gm = Find("_Managers/GameManager").GetComponent<GameManager>();
		tile = gm.GetGameTile(3, 3);
		Assert.Equal(state, (gm.numCoins, gm.numSparks, gm.currentScore, gm.currentWave, gm.bedHP, gm.numCreepsLeftToSpawnThisWave));
		Assert.Equal(creeps, gm.activeCreeps.Select(c => (c.creepType, c.ID, c.HP, c.transform.position, c.parentTile_i, c.slowAmount)).OrderBy(c => c.ID).ToList());
		Assert.Equal((TowerType.Blaster, 2), (tile.myTower.towerType, tile.myTower.towerLevel));
		Assert.Equal(turret, (tile.myTower.myTurret.transform.eulerAngles.z, tile.myTower.myTurret.currentCooldownTimeInSeconds));
		// Tile (0,1) is the door, per Def.
		Assert.Equal(321f, gm.GetGameTile(0, 1).myObstacle.GetComponent<Obstacle>().health);
		Assert.NotNull(gm.GetGameTile(5, 5).myObstacle);
		// The big doodad placed at [8,5] also fills (9,5) and (9,6); all three tiles report eL1.
		Assert.Equal(new[] { DoodadType.eS3, DoodadType.eL1, DoodadType.eL1, DoodadType.eL1 },
			new[] { (2, 5), (8, 5), (9, 6), (9, 5) }.Select(t => gm.GetGameTile(t.Item1, t.Item2).myObstacle.GetComponent<Obstacle>().doodadType));
		// Projectiles in flight are restored too, not just creeps and towers.
		Assert.Equal((doodads, shots), (GameObject.FindGameObjectsWithTag("Obstacle").Length, GameObject.FindGameObjectsWithTag("Projectile").Length));
		// A resumed game waits paused until Play is tapped.
		Assert.Equal("Paused", gm.scoreText.text);
		Assert.Equal(0f, Time2.timeScale);
		NoErrors();
	}

	[Fact]
	public void ResumeRestoresSpecialTowersStunAndThePowerInUse()
	{
		// the free pack's preplaced towers: battery (2,4), piggy bank (5,4), UFO (7,4), flashlight (9,4)
		Boot();
		gm = PlayShipped(LEVEL_TYPE.LEVEL_TYPE_NORMAL, 3);
		gm.def.creepHealthMult = 10f;	// creeps that live past the battery-powered Blasters by the door
		// Drains an odd amount so the restored power can be told apart from a full battery.
		gm.GetGameTile(2, 4).myTowerObj.GetComponent<Battery>().DrainPower(37f);
		gm.GetGameTile(5, 4).myTowerObj.GetComponent<PiggyBank>().AddCoins(45, false);
		GameHost.Wait(9f);
		// Starts the UFO's power, so the save holds an active power with its time left.
		gm.GetGameTile(7, 4).myTowerObj.SendMessage("OnActivate");
		GameHost.Wait(1f);
		gm.activeCreeps[0].stunTimeRemaining = 2f;
		// The same getter is used before leaving the app and after resuming, so both values are
		// built the same way. The inner tuple keeps the outer one to eight items.
		System.Func<object> state = () =>
		{
			TowerBrain light = gm.GetGameTile(9, 4).myTower, ufo = gm.GetGameTile(7, 4).myTower;
			GameObject battery = gm.GetGameTile(2, 4).myTowerObj;
			return (battery.GetComponent<Battery>().power, battery.GetComponent<tk2dUIProgressBar>().Value, gm.GetGameTile(5, 4).myTowerObj.GetComponent<PiggyBank>().currentCoins,
				light.myTurret.targetLockedOn, light.myTurret.currentBeamDamageAmount, light.myTurret.currentCooldownTimeInSeconds,
				(ufo.currentChargePercentage, ufo.activateIsReady, ufo.isActive, gm.powerTowerIsActive, gm.activePowerTowerType, gm.activeTimeRemaining, gm.mySpider.transform.position),
				string.Join(",", gm.activeCreeps.OrderBy(c => c.ID).Select(c => c.stunTimeRemaining)));
		};
		object saved = state();
		// Leaving the app saves the game, as the next test also shows.
		Engine.ApplicationPause(true);
		Boot();
		Tap("_MotherBrain_MainMenu/ResumeButton");
		GameHost.Wait(0.2f);
		gm = Find("_Managers/GameManager").GetComponent<GameManager>();
		Assert.Equal(saved, state());
		// After 2.5 s of play the power has ended: no active power, no spider object, and an
		// inactive UFO.
		Tap("HUD/PlayButton");
		GameHost.Wait(2.5f);
		Assert.Equal((false, null, false), (gm.powerTowerIsActive, gm.mySpider, gm.GetGameTile(7, 4).myTower.isActive));
		NoErrors();
	}

	/// <summary>
	/// Reads all 96 tiles of the 12x8 map row by row. For example, k = 13 gives tile (13 % 12, 13 /
	/// 12) = (1,1).
	/// </summary>
	int[] Distances() { return Enumerable.Range(0, 96).Select(k => gm.GetGameTile(k % 12, k / 12).distFromDest).ToArray(); }

	[Fact]
	public void AResumedGameKeepsItsPathsSoCreepsWalkAndRestartsItsLevel()
	{
		// Runs once with a fixed road and once with an open path. The restart at the end uses the
		// second round's resumed game.
		foreach (bool openPath in new[] { false, true })
		{
			System.Func<LevelDef> level = () =>
			{
				LevelDef d = Def(0);	// the first level of pack 0, the pack the resumed game is in
				d.isOpenPathLevel = openPath;
				// The open bed sits at the road's far end, (11,1).
				d.openBedX = 11; d.openBedY = 1;
				// Ten segments, each with an empty direction array.
				d.pathSegments = Enumerable.Range(0, 10).Select(i => new PathSegment { roadDirections = new GameTile.Direction[192] }).ToArray();
				return d;
			};
			Boot(level());
			GlobalData._currentGameDifficulty = Difficulty.normal;
			// No level is passed, so Boot above is the only fresh start in this round.
			Play();
			gm.GetGameTile(5, openPath ? 1 : 3).SendMessage("BuildTowerNormally", TowerType.Glue);	// on the open path: in the creeps' way
			GameHost.Wait(9f);
			// Each tile's distance to the destination, taken before leaving the app.
			int[] distances = Distances();
			Engine.ApplicationPause(true);
			// A new def from the same builder. Equal distances after the resume show the paths
			// come from the save.
			Boot(level());
			Tap("_MotherBrain_MainMenu/ResumeButton");
			GameHost.Wait(0.2f);
			gm = Find("_Managers/GameManager").GetComponent<GameManager>();
			Assert.Equal(distances, Distances());
			// The resumed game waits paused; Play lets the creeps move, and each must leave its
			// spot within a second.
			Tap("HUD/PlayButton");
			var positions = gm.activeCreeps.ToDictionary(c => c, c => c.transform.position);
			GameHost.Wait(1f);
			Assert.All(positions, p => Assert.NotEqual(p.Value, p.Key.transform.position));
			GameHost.Wait(20f);
			// Twenty more seconds lets the creeps reach the bed and bring its HP below 10.
			Assert.True(gm.bedHP < 10, "bed HP " + gm.bedHP);
		}
		Tap("HUD/MenuButton");
		Tap(Common + "PauseMenu/RestartButton");
		Tap(Common + "RestartConfirmation/YesButton");
		GameHost.Step();
		Assert.Equal("GameScene_1_Graveyard", Application.loadedLevelName);
		gm = Find("_Managers/GameManager").GetComponent<GameManager>();
		// The restart reloads the resumed game's level (ID 0, open path) at wave 1 with the bed at
		// 10 HP, keeping normal difficulty.
		Assert.Equal((0, true, 1, 10, Difficulty.normal), (gm.def.levelID, gm.def.isOpenPathLevel, gm.currentWave, gm.bedHP, gm.currentGameDifficulty));
		NoErrors();
	}

	[Fact]
	public void LeavingTheAppSavesAndOpensThePauseMenuUnlessTheSummaryShows()
	{
		Play(Def());
		// Leaving the app both saves and pauses behind the pause menu.
		Engine.ApplicationPause(true);
		Assert.True(File.Exists(dataPath + "/gip_u.txt"));
		Assert.True(Creeps1FileIO.GetIsGameInProgress());
		Assert.NotNull(Find(Common + "PauseMenu"));
		Assert.Equal(0f, Time2.timeScale);
		Tap(Common + "PauseMenu/ResumeButton");
		Win();
		// With the win summary showing, leaving the app opens no pause menu.
		Engine.ApplicationPause(true);
		Assert.Null(Find(Common + "PauseMenu"));
		NoErrors();
	}

	[Fact]
	public void NewbieTutorialChainsItsPanels()
	{
		Boot();
		// Level 0 is used as shipped. Play() without a level skips Boot(level), so the newbie
		// tutorial flag stays unset.
		def = GlobalData.levelDefs[0];
		Play();
		string t = Common + "NewbieTutorial/Newbie";
		GameHost.Step();
		// The first panel pauses the game.
		Assert.Equal(0f, Time2.timeScale);
		// Panel 1 opens the build menu at (3,3), and panel 2 builds a Blaster there.
		Tap(t + "1/TapButton");
		Assert.NotNull(gm.GetGameTile(3, 3).myBuildMenu);
		Tap(t + "2/TapButton");
		Assert.Equal(TowerType.Blaster, gm.GetGameTile(3, 3).myTower.towerType);
		Assert.NotNull(Find(t + "3"));
		// Panel 3 leaves the game running; 4.1 s later the game is paused again, waiting on panel
		// 4.
		GameHost.Wait(4.1f);
		Assert.Equal(0f, Time2.timeScale);
		Tap(t + "4/TapButton");
		GameHost.Wait(4.1f);
		Tap(t + "6/TapButton");
		GameHost.Wait(5.1f);
		Tap(t + "8/TapButton");
		// Panel 8 opens the sell/upgrade menu, and panel 9 upgrades the Blaster to level 2.
		Assert.NotNull(gm.GetGameTile(3, 3).mySellUpgradeMenu);
		Tap(t + "9/TapButton");
		Assert.Equal(2, gm.GetGameTile(3, 3).myTower.towerLevel);
		Assert.NotNull(Find(t + "10"));
		// Panel 10 closes by itself within 6.1 s.
		GameHost.Wait(6.1f);
		Assert.Null(Find(t + "10"));
		NoErrors();
	}

	[Fact]
	public void FeatureTutorialsShowOnceOnTheirFirstLevelAndNotOnHard()
	{
		// Shadows the field, but Play(def) also stores the same object in the field and in
		// levelDefs.
		LevelDef def = Def();
		def.enablePiggyBank = true;
		Play(def);
		Assert.NotNull(Find(Common + "PiggyBankTutorial"));
		// A second play of the same level shows no piggy bank tutorial.
		Play();
		Assert.Null(Find(Common + "PiggyBankTutorial"));
		// Changing the shared def enables the battery for the following plays.
		def.enableBattery = true;
		GlobalData._currentGameDifficulty = Difficulty.hard;
		Play();
		Assert.Null(Find(Common + "BatteryTutorial"));
		GlobalData._currentGameDifficulty = Difficulty.normal;
		// The hard play did not count as seeing the battery tutorial, so it shows on normal.
		Play();
		Assert.NotNull(Find(Common + "BatteryTutorial"));
		Tap(Common + "BatteryTutorial/CloseButton");
		Assert.Null(Find(Common + "BatteryTutorial"));
		NoErrors();
	}

	/// <summary>
	/// Zeroes both timers and jumps to the last wave; 2.5 s later the win summary is up.
	/// </summary>
	void Win()
	{
		gm.startGameTimer = 0f;
		gm.waveTimer = 0f;
		gm.currentWave = gm.totalNumWaves;
		GameHost.Wait(2.5f);
		Assert.Equal("Congratulations, You Win!", Find(Common + "GameOverSummary/WinOrLose").GetComponent<tk2dTextMesh>().text);
	}

	[Fact]
	public void QuitAfterAWinAsksForARatingAfterTheFifthOrShowsNews()
	{
		Boot(Def());
		// Set to 5; the win below brings it to the count at which a rating is asked.
		Creeps1FileIO.SetGamesWon(5);
		Play();
		Win();
		Tap(Common + "GameOverSummary/QuitButton");
		Assert.Equal("Having fun?", AndroidPopUp.current.title);
		AndroidPopUp.current.Answer(AndroidDialogResult.REMIND);
		GameHost.Wait(0.1f);
		// After Remind, the stored win count reads 2.
		Assert.Equal(2u, Creeps1FileIO.GetGamesWon());
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
		// Quitting from the summary clears the in-progress flag.
		Assert.False(Creeps1FileIO.GetIsGameInProgress());

		Creeps1FileIO.SetGamesWon(6);
		// Picks the first seed under 99 whose System.Random gives 0 or 1 from its first Next(0,
		// 10), and seeds the engine's Random with it. With seven wins, this quit shows the news
		// panel and no popup.
		Random.InitState(Enumerable.Range(0, 99).First(seed => new System.Random(seed).Next(0, 10) <= 1));
		Play();
		Win();
		Tap(Common + "GameOverSummary/QuitButton");
		Assert.Null(AndroidPopUp.current);
		Assert.Null(Find(Common + "GameOverSummary"));
		Assert.Equal("Thanks for playing!", Find(Common + "NewsPanel/Message").GetComponent<tk2dTextMesh>().text);
		Tap(Common + "NewsPanel/QuitButton");
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void StatsAreAddedWhenTheGameIsSavedOrEnds()
	{
		LevelDef def = Def();
		def.numWaves = 4;
		Play(def);
		GameTile tile = gm.GetGameTile(3, 2);
		tile.SendMessage("BuildTowerNormally", TowerType.Blaster);
		tile.UpgradeTower(false);
		gm.GetGameTile(6, 2).SendMessage("BuildTowerNormally", TowerType.Glue);
		gm.GetGameTile(6, 2).SendMessage("SellTower");
		gm.startGameTimer = 0f;
		gm.waveTimer = 0f;
		gm.currentWave = 3;
		// One step after the jump to wave 3, the game has been saved with the stats so far: two
		// towers built, one upgrade, one sold.
		GameHost.Step();
		Assert.True(File.Exists(dataPath + "/gip_u.txt"));
		Assert.Equal((2, 1, 1), (Creeps1FileIO.GetTowersBuilt(), Creeps1FileIO.GetTowerUpgrades(), Creeps1FileIO.GetTowersSold()));
		// Forty seconds plays out the last of the 4 waves, so the game-over summary is up for the
		// quit below.
		GameHost.Wait(40f);
		int killed = gm.numCreepsKilled;
		Assert.True(killed > 0);
		Tap(Common + "GameOverSummary/QuitButton");
		// Quitting from the summary adds this game's kills to the stored stats.
		Assert.Equal(killed, Creeps1FileIO.GetCreepsKilled());
		NoErrors();
	}
}
