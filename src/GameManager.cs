/*
 * Runs one level of a grid-based tower defense game and also its built-in level editor. Awake
 * builds the mapW × mapH grid of tile objects. Start either builds the level from a level
 * definition or restores a saved game. Update then drives the camera, the wave loop in
 * RunCreeps1Game and the path glow. Tiles, creeps, towers and menus call back into this class to
 * change score, coins and sparks, to choose targets, and to ask for the step toward the bed, which
 * CalculatePathing derives by flood-filling distances out from the destination tile. The game is
 * saved to and restored from one binary file by SaveGameInProgress and LoadGameInProgress, which
 * must read and write their fields in the same order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using UnionAssets.FLE;

/// <summary>
/// Several private methods here, such as TilePressed, DamageBed and the Editor* handlers, have no
/// caller inside this class. Being private, they can only be reached from outside by method name,
/// so renaming them needs care.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// When true, Start falls back to level definition 30, starts paused on hard difficulty and
	/// lists the .lev files, and OnGUI draws the save and load controls. Pausing and unpausing also
	/// reset the edit mode.
	/// </summary>
	public bool thisIsTheEditorLevel = false;
	
	/// <summary>
	/// Coin, spark and gold-spark balances shown in the HUD. The Add* methods clamp them at zero.
	/// numGoldSparks is not kept here but is read back from persistent storage after each change.
	/// </summary>
	public int numCoins;
	public int numSparks;
	public int numGoldSparks;
	
	/// <summary>
	/// Level definition for the running level, taken from GlobalData.levelDefs. The editor code
	/// writes road, doodads, spawn and bed straight into it, and the editor Save button writes it
	/// to a file.
	/// </summary>
	public LevelDef def;
	/// <summary>
	/// On doorbuster levels this starts at 1,000,000 and counts down. On other levels it starts at
	/// 0 and changes only through AddToScore.
	/// </summary>
	public int currentScore;
	public Difficulty currentGameDifficulty;
	
	public bool soldSomething;
	
	public int defaultLevelID = 0;
	public float youWinGloryTime;
	public float youLoseShameTime;
	/// <summary>
	/// Seconds left before the game-over summary opens. It is set from youLoseShameTime when the
	/// game ends, counted down in RunCreeps1Game, and saved with the game.
	/// </summary>
	public float showGameOverDialogDelay;
	
	/// <summary>
	/// Countdown to the next doorbuster score drop. It is reset to 0.1666666 s, which gives about
	/// six drops per second.
	/// </summary>
	private float timeTillDecrementScore;

	public Camera mainCamera;
	
	public GameObject gameTilePrefab;
	/// <summary>
	/// Tile size before scaling. Awake spaces tiles gameTileWH × tileScale apart and centres the
	/// grid on gameTilesGroup.
	/// </summary>
	public float gameTileWH;
	public int mapW;
	public int mapH;
	public float tileScale;
	/// <summary>
	/// Grid of tile objects indexed [column i, row j], with 0 ≤ i &lt; mapW and 0 ≤ j &lt; mapH. A
	/// tile's ID is i + j × mapW, and the save code and TilePressed decode IDs with % and / by
	/// mapW.
	/// </summary>
	public GameObject[,] theMap;
	
	/// <summary>
	/// Last pressed tile, decoded from its ID by TilePressed.
	/// </summary>
	public int Clicked_i;
	public int Clicked_j;
	/// <summary>
	/// Spawn (door) and destination (bed) tile coordinates. Awake sets all four to -1, meaning not
	/// placed yet, and CalculatePathing does nothing while the destination is negative.
	/// </summary>
	public int Spawn_i;
	public int Spawn_j;
	public int Dest_i;
	public int Dest_j;
	
	public GameObject poofWhitePrefab;
	public GameObject fullFloaterPrefab;
	public GameObject sparkFloaterPrefab;
	public GameObject healthBarPrefab;
	public GameObject noSmokingPrefab;
	public GameObject explosionPrefab;
	public GameObject beamStrengthBarPrefab;

	public AudioClip spawnCreepSound;
	public AudioClip poofOutSound;
	
	/// <summary>
	/// Selects what a tile press does in TilePressed. ePlayGame runs normal play; every other value
	/// edits the level.
	/// </summary>
	public EditorMode editorMode;
		
	// Creeps
	public GameObject creepSlowPrefab;
	public GameObject creepNormal1Prefab;
	public GameObject creepNormal2Prefab;
	public GameObject creepNormal3Prefab;
	public GameObject creepFastPrefab;
	public GameObject creepBossSlowPrefab;
	public GameObject creepBossNormal1Prefab;
	public GameObject creepBossNormal2Prefab;
	public GameObject creepBossNormal3Prefab;
	public GameObject creepBossFastPrefab;
	public GameObject creepMegabossPrefab;

	public bool showPathDebug = false;
	
	// Level stuff
	public GameObject creepsGroup;
	public GameObject gameTilesGroup;
	public GameObject buildMenuPrefab;
	public GameObject sellUpgradeMenuPrefab;
	/// <summary>
	/// At most one sell/upgrade menu is open at a time, because ShowSellUpgradeMenu returns early
	/// while this is non-null.
	/// </summary>
	public GameObject mySellUpgradeMenuObj;

	/// <summary>
	/// currentDoodadTarget holds the target the player picked. Despite its name it can also hold a
	/// creep, since a resumed game restores a saved creep target into it.
	/// </summary>
	public GameObject currentCreepTarget;
	public GameObject currentDoodadTarget;

	/// <summary>
	/// Arrow sprites that mark the chosen targets. The doodad arrow is reparented under its target
	/// so it moves with it.
	/// </summary>
	public tk2dSprite currentCreepTargetArrow;
	public tk2dSprite currentDoodadTargetArrow;

	// UI
	public tk2dTextMesh coinText;
	public tk2dTextMesh sparkText;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh waveText;
	public tk2dTextMesh debugText;
	public GameObject playButton;
	public GameObject pauseButton;
	public GameObject menuButton;
	public GameObject x1Button;
	public GameObject x2Button;

	/// <summary>
	/// Time scale restored on unpause, either 1 or 2 from SetGameSpeed1x/2x. Time2.timeScale is 0
	/// while paused, so the chosen speed has to be kept here separately.
	/// </summary>
	public float runningTimeScale;

	public GameObject theDoorPrefab;
	public GameObject fancyBedPrefab;
	
	// Doodads
	public GameObject doodadPrefab_smashedPiggyBank;
	public GameObject doodadPrefab_S1;
	public GameObject doodadPrefab_S2;
	public GameObject doodadPrefab_S3;
	public GameObject doodadPrefab_L1;
	public GameObject doodadPrefab_L2;
	
	// Special Uind
	public GameObject doodadPrefab_Plate_L_Flat;
	public GameObject doodadPrefab_Plate_S_Flat;
	public GameObject doodadPrefab_Plate_S_Raised;
	
	
	// Presents
	public GameObject doodadPrefab_Present;
	public GameObject doodadPrefab_Present_Boomerang;
	public GameObject doodadPrefab_Present_Crossbow;
	public GameObject doodadPrefab_Present_Flashlight;
	public GameObject doodadPrefab_Present_JackOBlaster;
	public GameObject doodadPrefab_Present_PotOGold;
	public GameObject doodadPrefab_Present_Shuriken;
	public GameObject doodadPrefab_Present_Sparks;
	public GameObject doodadPrefab_Present_UFO;
	public GameObject doodadPrefab_Present_Whirlwind;
	
	public GameObject doodadPrefab_Sweater;

	// Not a doodad, but sitting here anyway
	public GameObject backdropGroup;
	public GameObject backdropPrefab;
	public GameObject pathPrefab;
	public GameObject openPathPrefab;
	public GameObject splatFlashlightPrefab;
	public GameObject splatFlashlightPrefab2;
	
	/// <summary>
	/// Shown only on levels whose definition enables the battery.
	/// </summary>
	public GameObject sparkDisplay;

	// Wave spawning stuff
	public float startGameTimer;
	/// <summary>
	/// Pause between waves; it is reset to 2.5 s each time a wave starts.
	/// </summary>
	public float waveTimer;
	/// <summary>
	/// Seconds until the next creep of the current wave appears; creeps come 0.9 s apart.
	/// </summary>
	public float nextCreepTimer = 0.0f;
	public int currentWave;
	/// <summary>
	/// Bed lives. Awake sets it to 10, DamageBed lowers it, and 0 means the game is lost.
	/// </summary>
	public int bedHP;
	/// <summary>
	/// Index into GlobalData.waveDefs of the creep sequence the current wave spawns from.
	/// </summary>
	public int currentWaveDefID = 0;
	/// <summary>
	/// Creeps still alive. This class only creates the list and reads its count: the next wave
	/// waits for the list to be empty.
	/// </summary>
	public List<Creep> activeCreeps;
	/// <summary>
	/// Number of waves on survival levels, capped at 100 when the level is built.
	/// </summary>
	public int totalNumWaves;

	/// <summary>
	/// Creeps still to spawn this wave. GetNextCreepPrefab also uses this count to pick each
	/// creep's slot in the wave definition.
	/// </summary>
	public int numCreepsLeftToSpawnThisWave;

	/// <summary>
	/// Once true, RunCreeps1Game only counts down to the summary dialog, and PauseGame does
	/// nothing.
	/// </summary>
	public bool gameOver = false;
	/// <summary>
	/// Remembers whether play was already paused when the pause menu opened, so that closing the
	/// menu does not resume a game the player had paused.
	/// </summary>
	public bool wasPausedWhenMenuDialogOpened = false;

	// SUPER TOWER - Part A
	public GameObject myDoor;
	/// <summary>
	/// Bed display; it receives bedHP through SetHealth. The editor switches its collider off while
	/// tiles are being placed and back on when play resumes.
	/// </summary>
	public FancyBed myFancyBed;
	
	/// <summary>
	/// Interval between present self-destructs. Each time the private countdown below expires,
	/// KillAPresent removes one present.
	/// </summary>
	public float secondsBetweenPresentSelfDestruct;
	private float secondsUntilNextPresentDies = 0.0f;
	
	/// <summary>
	/// Phase, in radians, of the sine that pulses the battery-powered tile sprites. It grows by
	/// lightningPulseSpeedPerSecond each second.
	/// </summary>
	private float lightningAlphaNumber = 0;
	public float lightningPulseSpeedPerSecond;

	public float maxActiveTime;
	/// <summary>
	/// Seconds the active power-tower effect has left. When this reaches 0, RunCreeps1Game ends the
	/// effect.
	/// </summary>
	public float activeTimeRemaining;
	public bool powerTowerIsActive = false;
	public GameObject backdropsGroup;
	public float rechargeSpeedPerSecond;
	/// <summary>
	/// Object summoned by the active power tower: the spider, the UFO or the tornado.
	/// OnDeactivatePowerTower destroys it.
	/// </summary>
	public GameObject mySpider;
	public GameObject splatUFOPrefab;
	/// <summary>
	/// Which power tower is active. Oil has no summoned object, so save and load skip a position
	/// for it.
	/// </summary>
	public TowerType activePowerTowerType;
	
	/// <summary>
	/// Static parent for path objects, looked up by name in every Awake; being static, it is shared
	/// by every instance of this class.
	/// </summary>
	private static GameObject pathGroup;
	
	public GameObject creepHookPrefab;
	
	public int[] numTowersBuilt;
	
	public Color[] specialSplosionColors;
	public GameObject largeScorchPrefab;
	public GameObject smallScorchPrefab;
	public GameObject SpiderPrefab;
	public GameObject TornadoPrefab;
	public GameObject UFOPrefab;

	public GameObjectPool explosionPool;
	public GameObjectPool pinkPoofPool;
	public GameObjectPool punchPoofPool;
	public GameObjectPool coinfloaterPool;
	public GameObjectPool sparkfloaterPool;
	public GameObjectPool fullfloaterPool;

	public GameObjectPoolManager splatPoolManager;
	public GameObjectPoolManager projectilePoolManager;
	public GameObjectPoolManager creepPoolManager;
	/// <summary>
	/// Badge bits earned this game. Bit 7 (value 128) marks a win, and QuitGame checks it.
	/// </summary>
	public uint badgeFlags = 0;
	private static uint BADGE_FLAGS_YOU_WON = (1 << 7);

	/// <summary>
	/// Picked once in Start: what QuitGame shows after a won game when the rating prompt does not
	/// fire.
	/// </summary>
	enum WhatToShowAfterWinning
	{
		eNothing = 0,
		eNews,
		eRevMobAd,
	};

	WhatToShowAfterWinning whatToShow = WhatToShowAfterWinning.eNothing;

	/// <summary>
	/// Session statistics. SavePendingGameStats adds the non-zero ones to the persistent totals and
	/// zeroes them, so each count is stored once.
	/// </summary>
	public int numCreepsKilled = 0;
	public int numBossesKilled = 0;
	public int numTowersBuiltx = 0;
	public int numTowerUpgrades = 0;
	public int numTowersSold = 0;
	public int numTerrainDestroyed = 0;
	public int numSparksCollected = 0;
	public int numGoldSparksCollected = 0;

	/// <summary>
	/// Manager from the common scene that holds the dialogs and tutorial panels; Start finds it by
	/// name.
	/// </summary>
	public GameCommonManager gcm;

	// Level editor additions (will only be active in editor mode)
		public GameObject editorDialog;

		//  Path/open path (combined with Goto Start/Goto End)
			private GameObject pathObj;
			/// <summary>
			/// Road for levels that are not open-path, built from def.roadDirections.
			/// </summary>
			private CreepsPath path;
			
			/// <summary>
			/// Level files found in persistentDataPath. Their order matches comboBoxList, so the
			/// selected combo index names the file to load.
			/// </summary>
			private FileInfo[] info;

		//  Open Path
			public CreepsOpenPath[] openPath;

		// Goto Goal Stuff
			public bool enablePathGlow = false;
			/// <summary>
			/// Path-glow animation state. pathGlowDist counts down from the furthest reachable
			/// distance, one step every pathGlowStepInterval seconds; -1 means the animation is
			/// waiting for the next sweep.
			/// </summary>
			public int pathGlowDist;
			public float pathGlowStepInterval;
			public float pathGlowPulseInterval;
			private float pathGlowStepTimeLeft = 0.0f;
			private float pathGlowPulseTimeLeft = 0.0f;

		// Building Would Block Path Stuff
			public bool buildingWouldBlockPath;

	// Dropdown
		public string filenameToSave;
		/// <summary>
		/// Combo-box entries for the editor's file list. Start builds them only when at least one
		/// file exists; otherwise comboBoxControl stays null.
		/// </summary>
		private GUIContent[]  comboBoxList;
		private ComboBox comboBoxControl = null;
		private GUIStyle listStyle = new GUIStyle();



	/// <summary>
	/// Flips the editor dialog's visibility. Each Editor* mode handler calls it, so picking a mode
	/// from the open dialog also toggles the dialog.
	/// </summary>
	void ToggleEditorDialog()
	{
		editorDialog.SetActive(!editorDialog.activeSelf);
	}

	/// <summary>
	/// Session counters bumped from outside; they reach persistent storage only through
	/// SavePendingGameStats.
	/// </summary>
	public void AddToCreepsKilled()
	{
		numCreepsKilled++;
	}

	public void AddToBossesKilled()
	{
		numBossesKilled++;
	}

	public void AddToTowersBuilt()
	{
		numTowersBuiltx++;
	}

	public void AddToTowerUpgrades()
	{
		numTowerUpgrades++;
	}

	public void AddToTowersSold()
	{
		numTowersSold++;
	}

	public void AddToTerrainDestroyed()
	{
		numTerrainDestroyed++;
	}

	public void AddToSparksCollected(int count)
	{
		numSparksCollected += count;
	}

	/// <summary>
	/// AddToCookies records collected gold sparks in persistent storage itself, separately from
	/// this session counter.
	/// </summary>
	public void AddToCookiesCollected(int count)
	{
		numGoldSparksCollected += count;
	}

	/// <summary>
	/// Writes the whole live game in binary to gip_u.txt in persistentDataPath. The write order is
	/// the file format: LoadGameInProgress reads the same fields, types and conditions in the same
	/// order, so a field added, removed or reordered here must change there too, or every later
	/// read is shifted. The sections are the header values, doodads, large and small scorch marks,
	/// creeps, the next creep ID, towers, projectiles and the power-tower state.
	/// </summary>
	private void SaveGameInProgress()
	{
		// FileMode.Create truncates any earlier save.
		FileStream fileStream = new FileStream(Application.persistentDataPath + "/gip_u.txt", FileMode.Create);
		BinaryWriter bw = new BinaryWriter(fileStream);

		// Save our GM-specific stuff
		bw.Write(this.def.levelID);
		bw.Write((int)this.currentGameDifficulty);

		bw.Write(this.currentScore);
		bw.Write(this.numCoins);
		bw.Write(this.numSparks);

		bw.Write(this.currentWave);
		bw.Write(this.startGameTimer);
		bw.Write(this.waveTimer);
		bw.Write(this.nextCreepTimer);
		bw.Write(this.numCreepsLeftToSpawnThisWave);
		bw.Write(this.currentWaveDefID);

		// Level-selection state is saved so it can be restored together with the game.
		bw.Write(GlobalData._currentLevelPack);
		bw.Write(GlobalData._currentLevelIndex);
		bw.Write((int)GlobalData._currentLevelType);

		bw.Write(this.bedHP);
		
		Debug.Log("myDoor = " + this.myDoor);
		// Door health is written as a float, and loading reads it back with ReadSingle.
		Obstacle doorObstacle = this.myDoor.GetComponent<Obstacle>();
		bw.Write(doorObstacle.health);

		bw.Write(this.gameOver);
		bw.Write(this.showGameOverDialogDelay);
		
		bw.Write(GlobalData._levelSelectPreviewAnchorOffset);

		// Save the doodads
		GameObject[] doodadArray = GameObject.FindGameObjectsWithTag("Obstacle");
		// Each list is written as a count followed by that many records. An empty search gives a
		// count of 0, and loading reads that count first to know how many records follow.
		int numDoodadsToSave = doodadArray != null ? doodadArray.Length : 0;
		bw.Write(numDoodadsToSave);
		for(int k = 0; k < numDoodadsToSave; k++)
		{
			GameObject aDoodad = doodadArray[k];
			Obstacle theObstacle = aDoodad.GetComponent<Obstacle>();
			int doodadTileID = theObstacle.myGameTileID;
			// Position is stored as grid x/y decoded from the tile ID. With mapW 12, ID 27 gives x
			// = 27 % 12 = 3 and y = 27 / 12 = 2.
			int x = doodadTileID % this.mapW;
			int y = doodadTileID / this.mapW;

			bw.Write(x);
			bw.Write(y);
			bw.Write((int)theObstacle.doodadType);
			bw.Write(theObstacle.health);
			// One flag per doodad marks the player's chosen target, so it can be marked again
			// after loading.
			bw.Write(this.currentDoodadTarget == aDoodad);
			
			// Sweaters carry one extra float, and the reader also reads it only for eSweater.
			if(theObstacle.doodadType == DoodadType.eSweater)
			{
				Sweater aSweater = aDoodad.GetComponent<Sweater>();
				bw.Write(aSweater.secondsUntilNextRub);
			}
		}

		// Save the large scorch marks
		GameObject[] largeScorchArray = GameObject.FindGameObjectsWithTag("Scorch L");
		// Scorch marks are saved as world positions only.
		int numLargeScorchToSave = largeScorchArray != null ? largeScorchArray.Length : 0;
		bw.Write(numLargeScorchToSave);
		for(int k = 0; k < numLargeScorchToSave; k++)
		{
			GameObject aLarge = largeScorchArray[k];
			bw.Write(aLarge.transform.position.x);
			bw.Write(aLarge.transform.position.y);
			bw.Write(aLarge.transform.position.z);
		}
		
		// Save the small scorch marks
		GameObject[] smallScorchArray = GameObject.FindGameObjectsWithTag("Scorch S");
		int numSmallScorchToSave = smallScorchArray != null ? smallScorchArray.Length : 0;
		bw.Write(numSmallScorchToSave);
		for(int k = 0; k < numSmallScorchToSave; k++)
		{
			GameObject aSmall = smallScorchArray[k];
			bw.Write(aSmall.transform.position.x);
			bw.Write(aSmall.transform.position.y);
			bw.Write(aSmall.transform.position.z);
		}

		// Save the creeps
		GameObject[] creepsArray = GameObject.FindGameObjectsWithTag("Creep");
		// Each creep record is type, world position, parent tile, ID, HP, age, slow amount and two
		// stun timers, followed by the target flag.
		int numCreepsToSave = creepsArray != null ? creepsArray.Length : 0;
		bw.Write(numCreepsToSave);
		for(int j = 0; j < numCreepsToSave; j++)
		{
			GameObject aCreep = creepsArray[j];
			Creep creepBrain = aCreep.GetComponent<Creep>();
			
			bw.Write((int)creepBrain.creepType);
			bw.Write(aCreep.transform.position.x);
			bw.Write(aCreep.transform.position.y);
			bw.Write(aCreep.transform.position.z);
			bw.Write(creepBrain.parentTile_i);
			bw.Write(creepBrain.parentTile_j);
			bw.Write(creepBrain.ID);
			bw.Write(creepBrain.HP);
			bw.Write(creepBrain.secondsOld);
			bw.Write(creepBrain.slowAmount);
			bw.Write(creepBrain.stunTimeRemaining);
			bw.Write(creepBrain.stun2TimeRemaining);
			// Creeps share the target flag with doodads, since currentDoodadTarget can hold a
			// creep.
			bw.Write(this.currentDoodadTarget == aCreep);
		}

		// Save the next creep ID
		bw.Write(Creep.nextCreepID);

		// Save the towers
		GameObject[] towersArray = GameObject.FindGameObjectsWithTag("Tower");
		int numTowersToSave = towersArray != null ? towersArray.Length : 0;
		bw.Write(numTowersToSave);
		for(int i = 0; i < numTowersToSave; i++)
		{
			GameObject aTower = towersArray[i];
			TowerBrain towerBrain = aTower.GetComponent<TowerBrain>();
			// The tower's tile is taken from its parent transform, so towers must be children of
			// their GameTile.
			GameTile tile = aTower.transform.parent.gameObject.GetComponent<GameTile>();
			
			int tileID = tile.ID;
			int x = tileID % this.mapW;
			int y = tileID / this.mapW;
			
			// Each tower record is x, y, type and level, followed by fields that depend on the
			// type. The reader applies the same type tests, so the conditions here and in
			// LoadGameInProgress must stay identical.
			bw.Write(x);
			bw.Write(y);
			bw.Write((int)towerBrain.towerType);
			bw.Write(towerBrain.towerLevel);
			
			// Level-specific stuff
			if(towerBrain.towerType == TowerType.Battery)
			{
				Battery battery = aTower.GetComponent<Battery>();
				bw.Write(battery.power);
			}
			
			if(towerBrain.towerType == TowerType.PiggyBank)
			{
				PiggyBank piggyBank = aTower.GetComponent<PiggyBank>();
				bw.Write(piggyBank.currentCoins);
			}
			
			if(towerBrain.towerType == TowerType.Flashlight)
			{
				bw.Write(towerBrain.myTurret.targetLockedOn);
				bw.Write(towerBrain.myTurret.currentBeamDamageAmount);
			}
			
			// Power towers also store their charge, ready flag and active flag.
			if(towerBrain.towerType == TowerType.UFO
				|| towerBrain.towerType == TowerType.Whirlwind
				|| towerBrain.towerType == TowerType.Oil
				|| towerBrain.towerType == TowerType.Spider)
			{
				bw.Write(towerBrain.currentChargePercentage);
				bw.Write(towerBrain.activateIsReady);
				bw.Write(towerBrain.isActive);
			}
			
			// Turret angle
			if(towerBrain.myTurret != null)
			{
				// Turret angle and cooldown are written only when a turret exists. The tower
				// rebuilt from the same type and level must have one too, so that both sides agree
				// on whether these two floats are present.
				Vector3 theAngle = towerBrain.myTurret.transform.eulerAngles;
				bw.Write(theAngle.z);
				
				bw.Write(towerBrain.myTurret.currentCooldownTimeInSeconds);
			}
		}

		// Save the projectiles
		GameObject[] projectilesArray = GameObject.FindGameObjectsWithTag("Projectile");
		int numProjectilesToSave = projectilesArray != null ? projectilesArray.Length : 0;
		bw.Write(numProjectilesToSave);
		for(int i = 0; i < numProjectilesToSave; i++)
		{
			GameObject aProj = projectilesArray[i];
			
			Projectile brain = aProj.GetComponent<Projectile>();
			
			bw.Write((int)brain.towerType);
			bw.Write(brain.towerLevel);
			
			bw.Write(aProj.transform.position.x);
			bw.Write(aProj.transform.position.y);
			bw.Write(aProj.transform.position.z);
			bw.Write(aProj.transform.eulerAngles.z);
			bw.Write(brain.damageMult);
			bw.Write(brain.acquireRange);
			
			// Hit lists are written as a count followed by the IDs; a null list is saved as empty.
			int numAlreadyHit = brain.creepsAlreadyHit != null ? brain.creepsAlreadyHit.Count : 0;
			bw.Write(numAlreadyHit);
			for(int k = 0; k < numAlreadyHit; k++)
			{
				bw.Write(brain.creepsAlreadyHit[k]);
			}
			
			
			int numDoodadAlreadyHit = brain.doodadsAlreadyHit != null ? brain.doodadsAlreadyHit.Count : 0;
			bw.Write(numDoodadAlreadyHit);
			for(int k = 0; k < numDoodadAlreadyHit; k++)
			{
				bw.Write(brain.doodadsAlreadyHit[k]);
			}
			
			// The target is saved as its creep's ID, or -1 when there is no target or it is not a
			// creep. Loading looks the ID up among the restored creeps.
			Creep creep = brain.targetObj ? brain.targetObj.GetComponent<Creep>() : null;
			if(creep)
			{
				bw.Write(creep.ID);
			}
			else
			{
				bw.Write(-1);
			}
		}
		
		// Save the super tower info
		bw.Write(this.maxActiveTime);
		// The summoned object's position follows only when an effect is active and it is not Oil.
		// Whirlwind also stores the tornado's two tiles.
		bw.Write(this.activeTimeRemaining);
		bw.Write(this.powerTowerIsActive);
		bw.Write(this.rechargeSpeedPerSecond);
		bw.Write((int)this.activePowerTowerType);
		if(this.powerTowerIsActive)
		{
			if(this.activePowerTowerType != TowerType.Oil)
			{
				// Takes the object tagged SuperTowerSummonedThing, one of which is expected while
				// a non-oil effect is active.
				GameObject superTowerSummoned = GameObject.FindGameObjectWithTag("SuperTowerSummonedThing");
				bw.Write(superTowerSummoned.transform.position.x);
				bw.Write(superTowerSummoned.transform.position.y);
				bw.Write(superTowerSummoned.transform.position.z);
				
				if(this.activePowerTowerType == TowerType.Whirlwind)
				{
					Tornado tornadoBrain = superTowerSummoned.GetComponent<Tornado>();
					print("Saving Tornado! (" + tornadoBrain.tile1_X + ", " + tornadoBrain.tile1_Y + ") (" + tornadoBrain.tile2_X + ", " + tornadoBrain.tile2_Y + ")");
					bw.Write(tornadoBrain.tile1_X);
					bw.Write(tornadoBrain.tile1_Y);
					bw.Write(tornadoBrain.tile2_X);
					bw.Write(tornadoBrain.tile2_Y);
				}
			}
		}
		
		// Closing the writer flushes it before the stream closes.
		bw.Close();
		fileStream.Close();
	}

	/// <summary>
	/// Adds each non-zero session counter to the persistent totals and resets it to 0, so calling
	/// this twice stores each event only once. For example, 7 kills this session gives
	/// AddToCreepsKilled(7) and then numCreepsKilled = 0.
	/// </summary>
	private void SavePendingGameStats()
	{
		if(this.numCreepsKilled > 0)
		{
			Creeps1FileIO.AddToCreepsKilled(this.numCreepsKilled);
		}
		this.numCreepsKilled = 0;

		if(this.numBossesKilled > 0)
		{
			Creeps1FileIO.AddToBossesKilled(this.numBossesKilled);
		}
		this.numBossesKilled = 0;
		
		if(this.numTowersBuiltx > 0)
		{
			Creeps1FileIO.AddToTowersBuilt(this.numTowersBuiltx);
		}
		this.numTowersBuiltx = 0;
		
		if(this.numTowerUpgrades > 0)
		{
			Creeps1FileIO.AddToTowerUpgrades(this.numTowerUpgrades);
		}
		this.numTowerUpgrades = 0;
		
		if(this.numTowersSold > 0)
		{
			Creeps1FileIO.AddToTowersSold(numTowersSold);
		}
		this.numTowersSold = 0;
		
		if(this.numTerrainDestroyed > 0)
		{
			Creeps1FileIO.AddToTerrainDestroyed(this.numTerrainDestroyed);
		}
		this.numTerrainDestroyed = 0;
		
		if(this.numSparksCollected > 0)
		{
			Creeps1FileIO.AddToSparksCollected(this.numSparksCollected);
		}
		this.numSparksCollected = 0;
	}
	
	/// <summary>
	/// Marks the creep with ID 5 to drop a gold spark on waves that are multiples of 5, up to a
	/// cutoff set by difficulty: 40 on hard, 35 on normal and 30 otherwise. On normal, wave 35
	/// qualifies and wave 40 does not; the &gt;= 4 test keeps wave 0 out. It runs at spawn and
	/// again when a creep is restored, because dropsGoldSpark itself is not saved.
	/// </summary>
	private void MaybeMakeThisCreepDropGoldSparks(Creep creep)
	{
		int endingWaveForGoldSparks = 30;
		if(this.currentGameDifficulty == Difficulty.normal)
		{
			endingWaveForGoldSparks = 35;
		}
		if(this.currentGameDifficulty == Difficulty.hard)
		{
			endingWaveForGoldSparks = 40;
		}
		
		// Gold spark if this is wave 5, 10, 15, ... unless we're done for the day
		if(this.currentWave % 5 == 0 && this.currentWave >= 4 &&
			this.currentWave <= endingWaveForGoldSparks && creep.ID == 5)
		{
			creep.dropsGoldSpark = true;
		}
	}

	/// <summary>
	/// Rebuilds a saved game from gip_u.txt, reading the fields in exactly the order
	/// SaveGameInProgress wrote them. It first rebuilds the level's road, door, bed and backdrop
	/// from the saved level ID. It then restores counters, doodads, scorch marks, creeps, towers,
	/// pathing, projectiles and the power-tower effect. A missing or short file makes the stream or
	/// reader throw, and nothing here catches it.
	/// </summary>
	private void LoadGameInProgress()
	{
		FileStream fileStream = new FileStream(Application.persistentDataPath + "/gip_u.txt", FileMode.Open);
		BinaryReader br = new BinaryReader(fileStream);
		
		// Load the level ID
		int currentLevelID = br.ReadInt32();

		// The map and door must exist before doodads and towers are placed on them, so the level
		// is rebuilt before anything else is read.
		this.ConstructLevelFromDef_ForResumeGIP(currentLevelID);

		// Load our GM-specific stuff
		
		this.currentGameDifficulty = (Difficulty)br.ReadInt32();
		// Copied to GlobalData so that the global difficulty matches the resumed game.
		GlobalData._currentGameDifficulty = this.currentGameDifficulty;
		
		this.currentScore = br.ReadInt32();
		this.numCoins = br.ReadInt32();
		this.numSparks = br.ReadInt32();
		
		this.currentWave = br.ReadInt32();
		this.startGameTimer = br.ReadSingle();
		this.waveTimer = br.ReadSingle();
		this.nextCreepTimer = br.ReadSingle();
		this.numCreepsLeftToSpawnThisWave = br.ReadInt32();
		this.currentWaveDefID = br.ReadInt32();

		GlobalData.SetLevelPack(br.ReadInt32());
		GlobalData._currentLevelIndex = br.ReadInt32();
		GlobalData._currentLevelType = (LEVEL_TYPE)br.ReadInt32();

		this.bedHP = br.ReadInt32();
		
		// myDoor was created by the level rebuild above, so its health can be restored here.
		Obstacle doorObstacle = this.myDoor.GetComponent<Obstacle>();
		doorObstacle.health = br.ReadSingle();

		this.gameOver = br.ReadBoolean();
		this.showGameOverDialogDelay = br.ReadSingle();
		
		GlobalData._levelSelectPreviewAnchorOffset = br.ReadSingle();
		
		// Load the doodads
		int numDoodadsToLoad = br.ReadInt32();
		for(int i = 0; i < numDoodadsToLoad; i ++)
		{
			int x = br.ReadInt32();
			int y = br.ReadInt32();
			DoodadType type = (DoodadType)br.ReadInt32();
			float health = br.ReadSingle();
			
			// AddRemoveDoodad toggles: it adds only when the tile holds no obstacle or tower, and
			// it returns null when it removes instead. The saved health becomes the current health
			// only; max HP keeps the prefab value.
			GameObject repopDoodad = this.AddRemoveDoodad(x, y, type, health);
			bool isCurrentTarget = br.ReadBoolean();
			// Marks the saved target again. The arrow becomes a child of the doodad and is offset
			// 0.115 × |x scale| along y (0.23 for a scale of 2) and 0.07 toward -z.
			if(isCurrentTarget)
			{
				this.currentDoodadTarget = repopDoodad;
				
				this.currentDoodadTargetArrow.gameObject.active = true;
				this.currentDoodadTargetArrow.transform.parent = repopDoodad.transform;
				
				this.currentDoodadTargetArrow.transform.position = repopDoodad.transform.position;
				this.currentDoodadTargetArrow.transform.Translate(0.0f, Mathf.Abs(this.currentDoodadTarget.transform.localScale.x * 0.115f), -0.07f, Space.Self);
			}
			
			if(type == DoodadType.eSweater)
			{
				Sweater sweaterRepop = repopDoodad.GetComponent<Sweater>();
				
				sweaterRepop.secondsUntilNextRub = br.ReadSingle();
			}
		}

		// Load the large scorch marks
		int numLargeScorchToLoad = br.ReadInt32();
		for(int i = 0; i < numLargeScorchToLoad; i ++)
		{
			float xx = br.ReadSingle();
			float yy = br.ReadSingle();
			float zz = br.ReadSingle();
			
			// Scorch marks are recreated without a parent at their saved positions.
			GameObject obj = (GameObject)Instantiate(this.largeScorchPrefab);
			obj.transform.position = new Vector3(xx, yy, zz);
		}
		
		// Load the small scorch marks
		int numSmallScorchToLoad = br.ReadInt32();
		for(int i = 0; i < numSmallScorchToLoad; i ++)
		{
			float xx = br.ReadSingle();
			float yy = br.ReadSingle();
			float zz = br.ReadSingle();
			
			GameObject obj = (GameObject)Instantiate(this.smallScorchPrefab);
			obj.transform.position = new Vector3(xx, yy, zz);
		}

		// Load the creeps
		int numCreepsToLoad = br.ReadInt32();
		for(int i = 0; i < numCreepsToLoad; i ++)
		{
			CreepType creepType = (CreepType)br.ReadInt32();
			
			float posX = br.ReadSingle();
			float posY = br.ReadSingle();
			float posZ = br.ReadSingle();
			
			int parentTile_i = br.ReadInt32();
			int parentTile_j = br.ReadInt32();
			
			int repopID = br.ReadInt32();
			float repopHP = br.ReadSingle();
			
			float repopSecondsOld = br.ReadSingle();
			float repopSlowAmount = br.ReadSingle();
			float repopStunTimeRemaining = br.ReadSingle();
			float repopStun2TimeRemaining = br.ReadSingle();
			
			// ReSpawnCreep calls Init, so the saved ID, HP, age and status timers are assigned
			// afterwards to override whatever Init set.
			Creep repop = this.ReSpawnCreep(creepType, posX, posY, posZ, parentTile_i, parentTile_j);
			repop.ID = repopID;
			repop.HP = repopHP;
			
			repop.secondsOld = repopSecondsOld;
			repop.slowAmount = repopSlowAmount;
			repop.stunTimeRemaining = repopStunTimeRemaining;
			repop.stun2TimeRemaining = repopStun2TimeRemaining;
			
			bool isCurrentTarget = br.ReadBoolean();
			if(isCurrentTarget)
			{
				this.currentDoodadTarget = repop.gameObject;
				
				this.currentDoodadTargetArrow.gameObject.active = true;
				this.currentDoodadTargetArrow.transform.parent = repop.gameObject.transform;
				
				this.currentDoodadTargetArrow.transform.position = repop.gameObject.transform.position;
				this.currentDoodadTargetArrow.transform.Translate(0.0f, Mathf.Abs(this.currentDoodadTarget.transform.localScale.x * 0.115f), -0.07f, Space.Self);
			}

			// dropsGoldSpark is not saved, so it is recomputed from the restored wave and ID.
			this.MaybeMakeThisCreepDropGoldSparks(repop);
		}

		// Load the next creep ID			
		Creep.nextCreepID = br.ReadInt32();

		// Load the towers
		int numTowersToLoad = br.ReadInt32();
		for(int i = 0; i < numTowersToLoad; i ++)
		{			
			// Load tower x, y, type, level
			int x = br.ReadInt32();
			int y = br.ReadInt32();
			
			// The tower is rebuilt on the tile at its saved grid position and at its saved level.
			GameTile tile = this.theMap[x, y].GetComponent<GameTile>();
			
			TowerType towerType = (TowerType)br.ReadInt32();
			int towerLevel = br.ReadInt32();

			
			GameObject tower = tile.RebuildTower(towerType, towerLevel);
			TowerBrain towerBrain = tower.GetComponent<TowerBrain>();

			// Load the level-specific tower stuff
			if(towerType == TowerType.Battery)
			{
				// The type-specific fields come in the same order as in the save: battery power,
				// piggy-bank coins, flashlight lock and beam damage, then power-tower charge.
				Battery battery = tower.GetComponent<Battery>();
				battery.power = br.ReadSingle();
				tk2dUIProgressBar progressBar = tower.GetComponent<tk2dUIProgressBar>();
				// The progress bar shows power as a fraction; for example, 30 of 120 gives 0.25.
				progressBar.Value = battery.power / battery.maxPower;
			}
			
			if(towerBrain.towerType == TowerType.PiggyBank)
			{
				PiggyBank piggyBank = tower.GetComponent<PiggyBank>();
				piggyBank.currentCoins = br.ReadInt32();
			}
			
			if(towerBrain.towerType == TowerType.Flashlight)
			{
				towerBrain.myTurret.targetLockedOn = br.ReadBoolean();
				towerBrain.myTurret.currentBeamDamageAmount = br.ReadSingle();
			}
			
			if(towerBrain.towerType == TowerType.UFO
				|| towerBrain.towerType == TowerType.Whirlwind
				|| towerBrain.towerType == TowerType.Oil
				|| towerBrain.towerType == TowerType.Spider)
			{
				towerBrain.currentChargePercentage = br.ReadSingle();
				towerBrain.activateIsReady = br.ReadBoolean();
				towerBrain.isActive = br.ReadBoolean();
				// The ready marker is shown or hidden to match the restored ready flag.
				towerBrain.readySprite.SetActiveRecursively(towerBrain.activateIsReady);
			}
			
			
			
			// Turret angle
			if(towerBrain.myTurret != null)
			{
				// Read only when the rebuilt tower has a turret, mirroring the save.
				float angle = br.ReadSingle();
				towerBrain.myTurret.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);

				towerBrain.myTurret.currentCooldownTimeInSeconds = br.ReadSingle();
			}
		}

		// The distances are those of the restored map: its road, doodads and towers
		this.CalculatePathing();

		// Load the projectiles
		int numProjectilesToLoad = br.ReadInt32();
		for(int i = 0; i < numProjectilesToLoad; i++)
		{
			TowerType towerType = (TowerType)br.ReadInt32();
			int towerLevel = br.ReadInt32();
			
			float xx = br.ReadSingle();
			float yy = br.ReadSingle();
			float zz = br.ReadSingle();
			float theta = br.ReadSingle();
			
			float damageMult = br.ReadSingle();
			float acquireRange = br.ReadSingle();
			
			// RespawnProjectile picks the prefab by tower type and level and sets the position and
			// angle; the saved multiplier and range are applied next.
			Projectile aProjectile = this.RespawnProjectile(towerType, towerLevel, xx, yy, zz, theta);
			aProjectile.damageMult = damageMult;
			// A multiplier above 1 switches the projectile to its second sprite animation when it
			// has one.
			if(damageMult > 1.0f)
			{
				if(aProjectile.mySpriteAnim2)
				{
					aProjectile.mySpriteAnim.SetActiveRecursively(false);
					aProjectile.mySpriteAnim2.SetActiveRecursively(true);
				}
			}
			aProjectile.acquireRange = acquireRange;
			
			// The saved IDs are appended to whatever lists the new projectile already holds.
			int numAlreadyHit = br.ReadInt32();
			for(int k = 0; k < numAlreadyHit; k++)
			{
				aProjectile.creepsAlreadyHit.Add(br.ReadInt32());
			}
			
			int numDoodadAlreadyHit = br.ReadInt32();
			for(int k = 0; k < numDoodadAlreadyHit; k++)
			{
				aProjectile.doodadsAlreadyHit.Add(br.ReadInt32());
			}
			
			// Creeps were restored earlier, so their IDs can be matched here. A saved ID with no
			// match leaves the projectile without a target.
			int repopTargetID = br.ReadInt32();
			if(repopTargetID >= 0)
			{
				GameObject[] creepsArray = GameObject.FindGameObjectsWithTag("Creep");
				foreach(GameObject creep in creepsArray)
				{
					Creep creepBrain = creep.GetComponent<Creep>();
					if(creepBrain.ID == repopTargetID)
					{
						aProjectile.targetObj = creep;
						break;
					}
				}
			}
		}

		// Load the super tower stuff
		this.maxActiveTime = br.ReadSingle();
		this.activeTimeRemaining = br.ReadSingle();
		this.powerTowerIsActive = br.ReadBoolean();
		this.rechargeSpeedPerSecond = br.ReadSingle();
		this.activePowerTowerType = (TowerType)br.ReadInt32();
		
		// Oil has no saved position; its effect is restored by telling every tile to show its oil
		// sprite. Other types read a position and recreate their object into mySpider.
		if(this.powerTowerIsActive == true)
		{
			if(this.activePowerTowerType == TowerType.Oil)
			{
				GameObject tilesGroup = GameObject.Find("_Managers/GameManager/GameTilesGroup");
				tilesGroup.BroadcastMessage("ShowOilSprite", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				float xf = br.ReadSingle();
				float yf = br.ReadSingle();
				float zf = br.ReadSingle();

				switch(this.activePowerTowerType)
				{
					case TowerType.Spider:
						this.mySpider = (GameObject)Instantiate(this.SpiderPrefab);
						this.mySpider.transform.position = new Vector3(xf, yf, zf);
						this.mySpider.transform.localScale = Vector3.one;
						break;
					case TowerType.UFO:
						this.mySpider = (GameObject)Instantiate(this.UFOPrefab);
						this.mySpider.transform.position = new Vector3(xf, yf, zf);
						this.mySpider.transform.localScale = Vector3.one;
						break;
					case TowerType.Whirlwind:
						this.mySpider = (GameObject)Instantiate(this.TornadoPrefab);
						this.mySpider.transform.localScale = Vector3.one;
						// The tornado's two tiles follow the position in the file, so they are
						// read only in this case.
						int tile1x = br.ReadInt32();
						int tile1y = br.ReadInt32();
						int tile2x = br.ReadInt32();
						int tile2y = br.ReadInt32();
						Tornado mySmoke = this.mySpider.GetComponent<Tornado>();
						mySmoke.RespawnAt(tile1x, tile1y, tile2x, tile2y, xf, yf, zf);
						print("Loaded Tornado! (" + mySmoke.tile1_X + ", " + mySmoke.tile1_Y + ") (" + mySmoke.tile2_X + ", " + mySmoke.tile2_Y + ")");
						break;
					default:
						break;
				}
			}
			
			
		}
		
		br.Close();
		fileStream.Close();
	}

	/// <summary>
	/// Handles the rating prompt's close event: it removes itself as a listener and, if the player
	/// chose REMIND, sets the won-games counter back to 2. QuitGame shows the prompt when it reads
	/// exactly 5, so after a reminder the prompt returns on the fourth later win (it reads 2, 3, 4,
	/// then 5). Every button ends on level select.
	/// </summary>
	private void   OnRatePopUpClose(UnionAssets.FLE.CEvent e)
	{
		(e.dispatcher as AndroidRateUsPopUp).removeEventListener("complete", OnRatePopUpClose);
		
		string buttonID = e.data.ToString();
		
		if(buttonID == "REMIND")
		{
			Creeps1FileIO.SetGamesWon(2);
		}
		
		Application.LoadLevel("LevelSelectScene");
	}
	
	/// <summary>
	/// Leaves the level. A finished game clears the in-progress flag and flushes stats; a win is
	/// counted and picks what comes next, while a loss goes straight to level select. A game still
	/// running is saved, flagged as in progress, and left for the main menu so that it can be
	/// resumed.
	/// </summary>
	public void QuitGame()
	{
		if(this.gameOver)
		{	
			Creeps1FileIO.SetIsGameInProgress(false);
			GlobalData._resumeLevelSelect = true;
			this.SavePendingGameStats();
			
			Debug.Log("XXXXX Quit Game, Game Over");
			
			// Review dialog
			if((this.badgeFlags & BADGE_FLAGS_YOU_WON) != 0)
			{
				// The count is read before the increment. The prompt therefore fires on the sixth
				// win overall, when the count read is 5, and the stored count becomes 6.
				uint gamesWonCount = Creeps1FileIO.GetGamesWon();
				Creeps1FileIO.SetGamesWon(gamesWonCount + 1);			
				if(gamesWonCount == 5)
				{
					Debug.Log("XXXXX Rating reminder");
					
					AndroidRateUsPopUp _popup = AndroidRateUsPopUp.Create("Having fun?", "Please help us by rating this game!", "market://details?id=com.example.thecreeps");
					_popup.addEventListener("complete", OnRatePopUpClose);
				}
				else
				{
					if(this.whatToShow == WhatToShowAfterWinning.eRevMobAd)
					{					
						Debug.Log("XXXXXX RevMob Ad, Load level select");
						
						// This flag asks level select to show the ad after it loads.
						GlobalData._showAdAfterLoadingLevelSelectScene = true;
						Application.LoadLevel("LevelSelectScene");
					}
					else if(this.whatToShow == WhatToShowAfterWinning.eNews)
					{
						Debug.Log("XXXXXX News");
						
						// The news panel replaces the summary dialog; QuitFromNews moves on from
						// there.
						this.gcm.gameOverSummaryDialog.SetActive(false);
						this.gcm.newsPanelObj.SetActive(true);
					}
					else // whatToShow == eNothing
					{
						Application.LoadLevel("LevelSelectScene");
					}
				}
			}
			else
			{
				Application.LoadLevel("LevelSelectScene");
			}
		}
		else
		{
			this.SaveGameInProgress();
			Creeps1FileIO.SetIsGameInProgress(true);
			this.SavePendingGameStats();
			Application.LoadLevel("MainMenuScene");
		}
	}
	
	public void QuitFromNews()
	{
		Application.LoadLevel("LevelSelectScene");
	}
	
	/// <summary>
	/// Reloads the level from scratch. The time scale goes back to 1 so that a restart from the
	/// pause menu is not frozen, the common scene is loaded on its own, and the scene named in
	/// GlobalData._sceneToLoad is added on top.
	/// </summary>
	public void RestartLevel()
	{
		Time2.timeScale = 1;
		
		Application.LoadLevel("GameCommonScene");
		Application.LoadLevelAdditive(GlobalData._sceneToLoad);
		
	}
	
	/// <summary>
	/// Swaps the pause menu for the restart confirmation; BackToPauseMenu swaps them back.
	/// </summary>
	public void OpenRestartConfirmationDialog()
	{
		this.gcm.pauseMenuDialog.SetActiveRecursively(false);
		this.gcm.restartConfirmationDialog.SetActiveRecursively(true);
	}
	
	public void BackToPauseMenu()
	{
		this.gcm.pauseMenuDialog.SetActiveRecursively(true);
		this.gcm.restartConfirmationDialog.SetActiveRecursively(false);
	}
	
	public void OpenPauseMenu()
	{
		// Recorded before PauseGame sets the scale to 0; read afterwards, it would always say
		// paused.
		this.wasPausedWhenMenuDialogOpened = Time2.timeScale <= 0 ? true : false;
		this.PauseGame();
		this.gcm.pauseMenuDialog.SetActiveRecursively(true);
	}
	
	public void ClosePauseMenu()
	{
		if(this.wasPausedWhenMenuDialogOpened == false)
		{
			this.UnpauseGame();
		}
		this.gcm.pauseMenuDialog.SetActiveRecursively(false);
	}

	/// <summary>
	/// Mutes or unmutes every looping AudioSource in the scene; non-looping sources are left alone.
	/// A loop stays muted when SFX are disabled, when pausing, or while time is stopped.
	/// </summary>
	private void PauseAllLoopingSounds(bool pause)
	{
		AudioSource[] allAudioSources = GameObject.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		
		foreach(AudioSource anAudioSource in allAudioSources) {
		    if (anAudioSource.loop) {
				
				Debug.Log("Mute loop! " + pause);
				anAudioSource.mute = SoundManager.IsSFXEnabled() == false || pause == true || Time2.timeScale == 0.0f;
			}
		}
	}

	/// <summary>
	/// Shows the tile buttons as a checkerboard: a tile lights when i and j are both even or both
	/// odd, so (0,0), (1,1) and (2,0) light but (1,0) does not. Showing never turns a tile off;
	/// hiding turns every tile off.
	/// </summary>
	private void ShowMapGrid(bool bShow)
	{
		GameObject obj = null;
		for(int i = 0; i < this.mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				obj = this.theMap[i, j].transform.FindChild("0_TileButton").gameObject;
				MeshRenderer renderer = obj.GetComponent<MeshRenderer>();

				if(bShow == true) {
					if((i % 2 == 0 && j % 2 == 0) || (i % 2 == 1 && j % 2 == 1)) {
						renderer.enabled = true;
					}
				}
				else {
					renderer.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Freezes play by setting Time2.timeScale to 0, shows the play button and puts "Paused" in the
	/// score text. It does nothing after game over. In the editor level it also returns to
	/// ePlayGame, re-enables the bed's collider and hides the grid, which ends any edit mode.
	/// </summary>
	public void PauseGame()
	{
		if(gameOver == true)
		{
			return;
		}
		this.scoreText.text = "Paused";
		this.scoreText.Commit();
		this.playButton.SetActiveRecursively(true);
		this.pauseButton.SetActiveRecursively(false);
		Time2.timeScale = 0.0f;
		this.PauseAllLoopingSounds(true);
		if(this.thisIsTheEditorLevel == true)
		{
			this.editorMode = EditorMode.ePlayGame;
			// Code for placing the bed
				if(this.myFancyBed)
				{
					Collider fancyBedCollider = this.myFancyBed.mySprite.GetComponent<Collider>();
					fancyBedCollider.enabled = true;
					this.ShowMapGrid(false);
				}
		}
	}
	
	/// <summary>
	/// Resumes at runningTimeScale, which is 1 or 2. AddToScore(0) redraws the score text that
	/// PauseGame replaced with "Paused".
	/// </summary>
	public void UnpauseGame()
	{
		this.AddToScore(0);
		this.playButton.SetActiveRecursively(false);
		this.pauseButton.SetActiveRecursively(true);
		// Set before PauseAllLoopingSounds, which reads the scale and would keep loops muted while
		// it is 0.
		Time2.timeScale = this.runningTimeScale;
		this.PauseAllLoopingSounds(false);
		if(this.thisIsTheEditorLevel == true)
		{
			this.editorMode = EditorMode.ePlayGame;
			// Code for placing the bed
				if(this.myFancyBed)
				{
					Collider fancyBedCollider = this.myFancyBed.mySprite.GetComponent<Collider>();
					fancyBedCollider.enabled = true;
					this.ShowMapGrid(false);
				}
		}
	}
	
	/// <summary>
	/// Stores the chosen speed. The live scale changes only when the game is not paused, so a speed
	/// chosen while paused takes effect on unpause.
	/// </summary>
	private void SetGameSpeed1x()
	{
		this.runningTimeScale = 1.0f;
		this.x1Button.SetActiveRecursively(true);
		this.x2Button.SetActiveRecursively(false);
		
		if(Time2.timeScale > 0)
		{
			Time2.timeScale = this.runningTimeScale;
		}
	}
	
	private void SetGameSpeed2x()
	{
		this.runningTimeScale = 2.0f;
		this.x1Button.SetActiveRecursively(false);
		this.x2Button.SetActiveRecursively(true);
				
		if(Time2.timeScale > 0)
		{
			Time2.timeScale = this.runningTimeScale;
		}
	}


	/// <summary>
	/// Saves the current definition to a fixed file name.
	/// </summary>
	void SaveLevelFile()
	{
		GlobalData.SaveLevelFile("testfile.lev", this.def);
	}
	
	/// <summary>
	/// Removes the first present found while scanning row by row (j outer, i inner), at most one
	/// per call. With no present on the map it does nothing.
	/// </summary>
	private void KillAPresent()
	{
		for(int j = 0; j < this.mapH; j++)
		{
			for(int i = 0; i < this.mapW; i++)
			{
				GameTile tile = theMap[i, j].GetComponent<GameTile>();
			
				if(tile.myObstacle != null)
				{
					Obstacle obst = tile.myObstacle.GetComponent<Obstacle>();
					if(obst.isSweaterPresent == true)
					{
						obst.KillMeNow();
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ends the visible part of a power-tower effect. The summoned object is told to drop its
	/// passengers and is then destroyed. A white poof is left in its place, randomly rotated,
	/// scaled from this manager's scale × 1.5 and moved 0.65 toward -z. For Oil, every tile is told
	/// to hide its oil sprite. The caller is the one that clears powerTowerIsActive.
	/// </summary>
	private void OnDeactivatePowerTower()
	{
	
		if(this.mySpider)
		{
				this.mySpider.gameObject.BroadcastMessage("OnDropPassengers", SendMessageOptions.DontRequireReceiver);
				GameObject spawn = (GameObject)Instantiate(this.poofWhitePrefab);
				spawn.transform.position = this.mySpider.transform.position;
				spawn.transform.localScale = transform.localScale * 1.5f;
				spawn.transform.Rotate(0.0f, 0.0f, UnityEngine.Random.Range(0.0f, 360.0f), Space.Self);
				spawn.transform.Translate(0.0f, 0.0f, -0.65f, Space.Self);
			
			Destroy(this.mySpider);
			this.mySpider = null;
		}
		
		if(this.activePowerTowerType == TowerType.Oil)
		{
			GameObject tilesGroup = GameObject.Find("_Managers/GameManager/GameTilesGroup");
			tilesGroup.BroadcastMessage("HideOilSprite", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// One frame of game logic in a fixed order: power-tower timer, game-over handling, battery
	/// sprite pulse, present self-destruct, doorbuster score drain, pre-game countdown, gap between
	/// waves, then creep spawning. An early return skips all later steps for that frame; for
	/// example, nothing spawns while the start timer is running.
	/// </summary>
	private void RunCreeps1Game()
	{
		if(this.powerTowerIsActive == true)
		{
			// Landscape autorotation is locked while a power-tower effect runs and unlocked
			// otherwise.
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			this.activeTimeRemaining -= Time2.deltaTime;
			if(this.activeTimeRemaining <= 0)
			{
				this.OnDeactivatePowerTower();
				this.powerTowerIsActive = false;
				// Every tile is told to deactivate its power towers, and the backdrop hides its
				// timer bar.
				gameTilesGroup.BroadcastMessage("DeactivateAllPowerTowers", SendMessageOptions.DontRequireReceiver);
				this.backdropsGroup.BroadcastMessage("HideSuperTimerBar");
			}
		}
		else
		{
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
		}

		// After game over only the dialog delay runs. The summary opens once, in the frame the
		// delay crosses 0.
		if(this.gameOver == true)
		{
			if(this.showGameOverDialogDelay > 0.0f)
			{
				this.showGameOverDialogDelay -= Time2.deltaTime;
				if(this.showGameOverDialogDelay <= 0.0f)
				{
					this.gcm.gameOverSummaryDialog.SetActiveRecursively(true);
					this.gcm.gameOverSummaryDialog.SendMessage("UpdateDisplay");
				}
			}
			return;
		}
		
		this.MakeLightningBoltsPulsate();
		
		// Make presents go poof on their own
		this.secondsUntilNextPresentDies -= Time2.deltaTime;
		if(this.secondsUntilNextPresentDies <= 0)
		{
			this.secondsUntilNextPresentDies = this.secondsBetweenPresentSelfDestruct;
			this.KillAPresent();
		}
		
		// Doorbuster levels lose 200 points every 0.1666666 s, about 1,200 per second, so the
		// starting 1,000,000 lasts roughly 833 seconds. Reaching 0 ends the game as a loss.
		if(this.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)
		{
			this.timeTillDecrementScore -= Time2.deltaTime;
			if(this.timeTillDecrementScore <= 0.0f)
			{
				this.timeTillDecrementScore = 0.1666666f;
				this.currentScore -= 200;
				if(this.currentScore <= 0)
				{
					this.currentScore = 0;
				}
				this.AddToScore(0);
				if(this.currentScore == 0)
				{
					this.bedHP = 0;	// time is up: the summary tells a loss by the bed
					this.showGameOverDialogDelay = this.youLoseShameTime;
					this.gameOver = true;
					return;
				}
			}
		}

		// Wave start timer
		if(this.startGameTimer > 0.0f)
		{
			this.startGameTimer -= Time2.deltaTime;
			if(this.startGameTimer > 0.0f)
			{
				return;
			}

			// Prepare for the first wave
			this.GetWaveDefInfo();
			// Wave 1 is set up in the frame the countdown ends. GetWaveDefInfo has already filled
			// the spawn count, so the between-waves block below is skipped in this frame.
			this.currentWave = 1;

			// Creep IDs count from 0 again at the start of each wave.
			Creep.nextCreepID = 0;

			this.UpdateWaveText();
		}

		// Waits between waves
		if(this.activeCreeps.Count == 0 && this.numCreepsLeftToSpawnThisWave == 0)
		{
			// Waits between waves
			this.waveTimer -= Time2.deltaTime;
			// The gap timer runs only while no creeps are alive and none are left to spawn; the
			// next wave starts in the frame it drops to 0 or below.
			if(this.waveTimer > 0.0f)
			{
				return;
			}

			// AddInterest goes to every component on this object and its children, once per gap
			// between waves.
			this.gameObject.BroadcastMessage("AddInterest", SendMessageOptions.DontRequireReceiver);

			// Prepare for the next wave
			this.currentWave += 1;
			this.GetWaveDefInfo();
			
			Creep.nextCreepID = 0;

			this.UpdateWaveText();

			this.waveTimer = 2.5f;

			// Survival ends once the wave number passes totalNumWaves; with 20 waves, reaching
			// wave 21 ends the game.
			if(this.def.levelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL && this.currentWave > this.totalNumWaves)
			{
				this.currentWave = this.totalNumWaves; // don't show 21/20
				this.UpdateWaveText();
				this.showGameOverDialogDelay = this.youLoseShameTime;
				this.gameOver = true;
				return;
			}
			
			// Autosaves every fourth wave (4, 8, 12, ...), the same way QuitGame saves a running
			// game.
			if(this.currentWave % 4 == 0)
			{
				this.SaveGameInProgress();
				Creeps1FileIO.SetIsGameInProgress(true);
				this.SavePendingGameStats();
			}
		}

		// A creep appears every 0.9 s, and the remaining count drops after every SpawnCreep call.
		if(this.numCreepsLeftToSpawnThisWave > 0)
		{
			this.nextCreepTimer -= Time2.deltaTime;
			if(this.nextCreepTimer <= 0.0f)
			{
				this.SpawnCreep();

				this.nextCreepTimer = 0.9f;
				this.numCreepsLeftToSpawnThisWave -= 1;
			}
		}
	}

	/// <summary>
	/// Sets up the board before Start. It makes sure the common scene is present, resets the wave,
	/// timer and score state, and creates the mapW × mapH tiles centred on gameTilesGroup, giving
	/// each one its ID. Spawn and destination start at -1, so pathing stays off until a level sets
	/// them.
	/// </summary>
	private void Awake()
	{
		GameObject gcmGO = GameObject.Find("_GameCommonManager");
		if(!gcmGO)
		{
			// The common scene is added when its manager object is not found.
			Application.LoadLevelAdditive("GameCommonScene");
		}

		if(!this.backdropsGroup)
		{
			this.backdropsGroup = GameObject.Find("backdrops");
		}

		pathGroup = GameObject.Find("_Managers/GameManager/PathGroup");

		this.currentScore = 0;
		this.runningTimeScale = 1.0f;
		
		this.gameOver = false;
	
		this.activeCreeps = new List<Creep>();

		this.currentWave = 1;
		this.UpdateWaveText();
		this.totalNumWaves = 30;

		this.startGameTimer = 6.0f;
		this.nextCreepTimer = 0.0f;
		this.waveTimer = 2.5f;
		
		this.currentCreepTarget = null;
		this.currentDoodadTarget = null;
		this.currentDoodadTargetArrow.gameObject.active = false;
		this.currentCreepTargetArrow.gameObject.active = false;
		
		this.bedHP = 10;
		
		this.secondsUntilNextPresentDies = this.secondsBetweenPresentSelfDestruct;

		// Distance between tile centres in world units: gameTileWH × tileScale.
		float cellWH = this.gameTileWH * this.tileScale;

		this.theMap = new GameObject[this.mapW, this.mapH];
		for(int i = 0; i < this.mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				this.theMap[i, j] = (GameObject)Instantiate(this.gameTilePrefab);
				this.theMap[i, j].transform.parent = this.gameTilesGroup.transform;
	
				Vector3 offset;
				// Centres the grid. With mapW 12 and a cell of 0.25, column 0 sits at -1.5 + 0.125
				// = -1.375 and column 11 at +1.375.
				offset.x = -(this.mapW / 2.0f * cellWH) + (cellWH * 0.5f) + (i * cellWH);
				offset.y = -(this.mapH / 2.0f * cellWH) + (cellWH * 0.5f) + (j * cellWH);
				offset.z = 0;
				
				this.theMap[i, j].transform.localPosition = offset;
				
                this.theMap[i, j].transform.localScale = new Vector3(tileScale, tileScale, tileScale);
				
				GameTile tile = this.theMap[i, j].GetComponent<GameTile>();
				// ID = i + j × mapW, the same encoding TilePressed and the save code decode.
				tile.ID = i + j * this.mapW;
			}
		}
		
		this.editorMode = EditorMode.ePlayGame;
		
		this.Spawn_i = -1;
		this.Spawn_j = -1;
		this.Dest_i = -1;
		this.Dest_j = -1;

	}

	/// <summary>
	/// Builds a fresh level from GlobalData.levelDefs[levelID]. For a normal level it lays the
	/// fixed road from the door; for an open-path level it places the spawn, the bed and ten road
	/// segments. It then adds doodads, starting coins, the wave count, the backdrop and preplaced
	/// towers, and finally computes the distance field. The 12 × 8 loops assume the definition's
	/// arrays have that size.
	/// </summary>
	private void ConstructLevelFromDef(int levelID)
	{
		this.def = GlobalData.levelDefs[levelID];

		if(this.def.isOpenPathLevel == false)
		{
			this.pathObj = (GameObject)Instantiate(this.pathPrefab);
			this.path = this.pathObj.GetComponent<CreepsPath>();
			if(this.def.numRoadTiles > 0)
			{
				this.pathObj.transform.parent = pathGroup.transform;

				this.path.pathDirections.Clear();
				this.path.x = this.def.doorX;
				this.path.y = this.def.doorY;

				// A road of n tiles has n - 1 steps from the door, so only the first numRoadTiles
				// - 1 directions are copied; 5 tiles give 4 directions.
				for(int i = 0; i < this.def.numRoadTiles - 1; i++)
				{
					this.path.pathDirections.Add(this.def.roadDirections[i]);
				}
				
				int gotoStartX = 0;
				int gotoStartY = 0;
				GameTile.Direction newGotoStartDirection = GameTile.Direction.eInvalid;
				// The three ref values are outputs that are not used here.
				this.path.Init(ref gotoStartX, ref gotoStartY, ref newGotoStartDirection);
			}
		}
		else
		{
			// Open-path levels place the door and bed directly. eInvalid leaves all four sides of
			// each of those tiles unblocked.
			this.SetSpawnTile(this.def.doorX, this.def.doorY, GameTile.Direction.eInvalid);
			this.SetDestTile(this.def.openBedX, this.def.openBedY, GameTile.Direction.eInvalid);
			
			if(this.openPath == null || this.openPath.GetLength(0) == 0)
			{
				this.openPath = new CreepsOpenPath[10];
			}

			// All ten segment slots are built whether or not the definition uses them; a slot with
			// numRoadTiles 0 adds no directions.
			for(int i = 0; i < 10; i++)
			{
				this.pathObj = (GameObject)Instantiate(this.openPathPrefab);
				this.openPath[i] = this.pathObj.GetComponent<CreepsOpenPath>();
				this.pathObj.transform.parent = pathGroup.transform;
				this.openPath[i].pathDirections.Clear();
				this.openPath[i].x = this.def.pathSegments[i].x;
				this.openPath[i].y = this.def.pathSegments[i].y;
				this.openPath[i].fakeFirstDir = this.def.pathSegments[i].fakeFirstDir;
				this.openPath[i].fakeLastDir = this.def.pathSegments[i].fakeLastDir;
				
				if(this.openPath[i].pathDirections == null)
				{
					this.openPath[i].pathDirections = new List<GameTile.Direction>();
				}
				
				for(int j = 0; j < this.def.pathSegments[i].numRoadTiles; j++)
				{
					this.openPath[i].pathDirections.Add(this.def.pathSegments[i].roadDirections[j]);
				}
				
				this.openPath[i].Init();
			}
			
			// The door's sides are blocked toward non-road tiles before distances are computed.
			this.UpdateDoorBlocking();
			this.CalculatePathing();
		}

			for(int j = 0; j < 8; j++)
			{
				for(int i = 0; i < 12; i++)
				{
					// Without a health array, -1 is passed, which AddRemoveDoodad ignores, so the
					// prefab's health is kept. Otherwise the value is used for both current and
					// max HP.
					float hp = this.def.doodadHealthArray != null ? this.def.doodadHealthArray[i, j] : -1.0f;
					switch(this.def.doodadArray[i, j])
					{
						case DOODAD.DOODAD_SMALL1:
							this.AddRemoveDoodad(i, j, DoodadType.eS1, hp, hp);
							break;
						case DOODAD.DOODAD_SMALL2:
							this.AddRemoveDoodad(i, j, DoodadType.eS2, hp, hp);
							break;
						case DOODAD.DOODAD_SMALL3:
							this.AddRemoveDoodad(i, j, DoodadType.eS3, hp, hp);
							break;
						case DOODAD.DOODAD_BIG1:
							this.AddRemoveDoodad(i, j, DoodadType.eL1, hp, hp);
							break;
						case DOODAD.DOODAD_BIG2:
							this.AddRemoveDoodad(i, j, DoodadType.eL2, hp, hp);
							break;
						case DOODAD.DOODAD_BIG_INDESTRUCTIBLE1:
							this.AddRemoveDoodad(i, j, DoodadType.ePlate_L_Flat);
							break;
						case DOODAD.DOODAD_SMALL_INDESTRUCTIBLE1_RAISED:
							this.AddRemoveDoodad(i, j, DoodadType.ePlate_S_Raised);
							break;
						case DOODAD.DOODAD_SMALL_INDESTRUCTIBLE2:
							this.AddRemoveDoodad(i, j, DoodadType.ePlate_S_Flat);
							break;
						case DOODAD.DOODAD_PRESENT:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent);
							break;
						case DOODAD.DOODAD_XMASPRESENT_BOOMERANG:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_Boomerang);
							break;
						case DOODAD.DOODAD_XMASPRESENT_FLASHLIGHT:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_Flashlight);
							break;
						case DOODAD.DOODAD_XMASPRESENT_JACKOBLASTER:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_JackOBlaster);
							break;
						case DOODAD.DOODAD_XMASPRESENT_POTOGOLD:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_PotOGold);
							break;
						case DOODAD.DOODAD_XMASPRESENT_SHURIKEN:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_Shuriken);
							break;
						case DOODAD.DOODAD_XMASPRESENT_SPARKS:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_Sparks);
							break;
						case DOODAD.DOODAD_XMASPRESENT_UFO:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_UFO);
							break;
						case DOODAD.DOODAD_XMASPRESENT_WHIRLWIND:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_Whirlwind);
							break;
						case DOODAD.DOODAD_XMASPRESENT_XBOW:
							this.AddRemoveDoodad(i, j, DoodadType.ePresent_Crossbow);
						break;
					}
				}
			}

			this.numCoins = this.def.startingCoins;
			// At most 100 waves, whatever the definition says.
			this.totalNumWaves = Mathf.Min(100, this.def.numWaves);
		
			GameObject backdrop = (GameObject)Instantiate(this.backdropPrefab);
			backdrop.transform.parent = this.backdropGroup.transform;
		// Build preplaced towers
			for(int i = 0; i < 12; i++)
			{
				for(int j = 0; j < 8; j++)
				{
					if(this.def.preplacedTowerArray[i, j] != TOWER_TYPE.TOWER_TYPE_NONE)
					{
						// Definitions store the older tower enum, so it is converted before the
						// tile is asked to build.
						TowerType newTowerType = this.ConvertOldTowerTypeToNewTowerType(this.def.preplacedTowerArray[i, j]);
						this.theMap[i, j].SendMessage("BuildPrePlacedTower", newTowerType);
					}
				}
			}

		// Distances are recomputed after the doodads and towers are placed, because both can block
		// tiles.
		this.CalculatePathing();
	}

	/// <summary>
	/// Rebuilds only what a save does not hold: the road or open-path segments with door and bed,
	/// the wave count and the backdrop. Doodads, towers and coins are placed by LoadGameInProgress
	/// from the file, and it then calls CalculatePathing.
	/// </summary>
	private void ConstructLevelFromDef_ForResumeGIP(int levelID)
	{
		this.def = GlobalData.levelDefs[levelID];

		if(this.def.isOpenPathLevel == false)
		{
			this.pathObj = (GameObject)Instantiate(this.pathPrefab);
			this.path = this.pathObj.GetComponent<CreepsPath>();
			if(this.def.numRoadTiles > 0)
			{
				this.pathObj.transform.parent = pathGroup.transform;
				
				this.path.pathDirections.Clear();
				this.path.x = this.def.doorX;
				this.path.y = this.def.doorY;
				
				for(int i = 0; i < this.def.numRoadTiles - 1; i++)
				{
					this.path.pathDirections.Add(this.def.roadDirections[i]);
				}
				
				int gotoStartX = 0;
				int gotoStartY = 0;
				GameTile.Direction newGotoStartDirection = GameTile.Direction.eInvalid;
				this.path.Init(ref gotoStartX, ref gotoStartY, ref newGotoStartDirection);
			}
		}
		else
		{
			this.SetSpawnTile(this.def.doorX, this.def.doorY, GameTile.Direction.eInvalid);
			this.SetDestTile(this.def.openBedX, this.def.openBedY, GameTile.Direction.eInvalid);
			
			if(this.openPath == null || this.openPath.GetLength(0) == 0)
			{
				this.openPath = new CreepsOpenPath[10];
			}

			for(int i = 0; i < 10; i++)
			{
				this.pathObj = (GameObject)Instantiate(this.openPathPrefab);
				this.openPath[i] = this.pathObj.GetComponent<CreepsOpenPath>();
				this.pathObj.transform.parent = pathGroup.transform;
				this.openPath[i].pathDirections.Clear();
				this.openPath[i].x = this.def.pathSegments[i].x;
				this.openPath[i].y = this.def.pathSegments[i].y;
				this.openPath[i].fakeFirstDir = this.def.pathSegments[i].fakeFirstDir;
				this.openPath[i].fakeLastDir = this.def.pathSegments[i].fakeLastDir;
				
				if(this.openPath[i].pathDirections == null)
				{
					this.openPath[i].pathDirections = new List<GameTile.Direction>();
				}
				
				for(int j = 0; j < this.def.pathSegments[i].numRoadTiles; j++)
				{
					this.openPath[i].pathDirections.Add(this.def.pathSegments[i].roadDirections[j]);
				}
				
				this.openPath[i].Init();
			}
			
			this.UpdateDoorBlocking();
		}

			this.totalNumWaves = Mathf.Min(100, this.def.numWaves);
		
			GameObject backdrop = (GameObject)Instantiate(this.backdropPrefab);
			backdrop.transform.parent = this.backdropGroup.transform;
	}

	/// <summary>
	/// Converts the level-definition tower enum to TowerType. DOODLEBLASTER and PEWPEW both become
	/// Blaster, and any unlisted value also falls back to Blaster.
	/// </summary>
	private TowerType ConvertOldTowerTypeToNewTowerType(TOWER_TYPE typeToConvert)
	{
		Debug.Log("CONVERT " + typeToConvert);
		TowerType typeToReturn;
		
		switch(typeToConvert)
		{
			case TOWER_TYPE.TOWER_TYPE_BOOMERANG:
				typeToReturn = TowerType.Boomerang;
				break;
			case TOWER_TYPE.TOWER_TYPE_CUPIDSXBOW:
				typeToReturn = TowerType.Crossbow;
				break;
			case TOWER_TYPE.TOWER_TYPE_DOODLEBLASTER:
				typeToReturn = TowerType.Blaster;
				break;
			case TOWER_TYPE.TOWER_TYPE_FLASHLIGHT:
				typeToReturn = TowerType.Flashlight;
				break;
			case TOWER_TYPE.TOWER_TYPE_GLUE:
				typeToReturn = TowerType.Glue;
				break;
			case TOWER_TYPE.TOWER_TYPE_JACK_O_BLASTER:
				typeToReturn = TowerType.JackOBlaster;
				break;
			case TOWER_TYPE.TOWER_TYPE_PEWPEW:
				typeToReturn = TowerType.Blaster;
				break;
			case TOWER_TYPE.TOWER_TYPE_PIGGYBANK:
				typeToReturn = TowerType.PiggyBank;
				break;
			case TOWER_TYPE.TOWER_TYPE_POTOGOLD:
				typeToReturn = TowerType.PotOGold;
				break;
			case TOWER_TYPE.TOWER_TYPE_POWERTOWER_OIL:
				typeToReturn = TowerType.Oil;
				break;
			case TOWER_TYPE.TOWER_TYPE_POWERTOWER_SPIDER:
				typeToReturn = TowerType.Spider;
				break;
			case TOWER_TYPE.TOWER_TYPE_POWERTOWER_TORNADO:
				typeToReturn = TowerType.Whirlwind;
				break;
			case TOWER_TYPE.TOWER_TYPE_POWERTOWER_UFO:
				typeToReturn = TowerType.UFO;
				break;
			case TOWER_TYPE.TOWER_TYPE_SHURIKEN:
				typeToReturn = TowerType.Shuriken;
				break;
			case TOWER_TYPE.TOWER_TYPE_PUNCHINGGLOVE:
				typeToReturn = TowerType.PunchingGlove;
				break;
			case TOWER_TYPE.TOWER_TYPE_BATTERY_SAVELOADONLY:
				typeToReturn = TowerType.Battery;
				break;
			default:
				typeToReturn = TowerType.Blaster;
				break;
		}
		
		return typeToReturn;
	}

	/// <summary>
	/// True when the definition enables pot of gold, a preplaced tower is one, or a present on the
	/// map holds one. The helpers below follow the same pattern without the present check, and the
	/// battery one reads only the flag.
	/// </summary>
	private bool LevelHasPotOGold()
	{
		if(this.def.enablePotOGold)
		{
			return true;
		}
		
		// Maps
		for(int j = 0; j < 8; j++)
		{
			for(int i = 0; i < 12; i++)
			{
				if(this.def.preplacedTowerArray[i, j] == TOWER_TYPE.TOWER_TYPE_POTOGOLD)
				{
					return true;
				}
			}
		}
		
		// Presents
		for(int j = 0; j < 8; j++)
		{
			for(int i = 0; i < 12; i++)
			{
				if(this.def.doodadArray[i, j] == DOODAD.DOODAD_XMASPRESENT_POTOGOLD)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	private bool LevelHasPiggyBank()
	{
		if(this.def.enablePiggyBank)
		{
			return true;
		}
		
		// Maps
		for(int j = 0; j < 8; j++)
		{
			for(int i = 0; i < 12; i++)
			{
				if(this.def.preplacedTowerArray[i, j] == TOWER_TYPE.TOWER_TYPE_PIGGYBANK)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	private bool LevelHasBattery()
	{
		return this.def.enableBattery;
	}
	
	private bool LevelHasUFO()
	{
		if(this.def.enableUFO)
		{
			return true;
		}
		
		// Maps
		for(int j = 0; j < 8; j++)
		{
			for(int i = 0; i < 12; i++)
			{
				if(this.def.preplacedTowerArray[i, j] == TOWER_TYPE.TOWER_TYPE_POWERTOWER_UFO)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	private bool LevelHasWhirlwind()
	{
		if(this.def.enableWhirlwind)
		{
			return true;
		}
		
		// Maps
		for(int j = 0; j < 8; j++)
		{
			for(int i = 0; i < 12; i++)
			{
				if(this.def.preplacedTowerArray[i, j] == TOWER_TYPE.TOWER_TYPE_POWERTOWER_TORNADO)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	private bool LevelHasOil()
	{
		if(this.def.enableOil)
		{
			return true;
		}
		
		// Maps
		for(int j = 0; j < 8; j++)
		{
			for(int i = 0; i < 12; i++)
			{
				if(this.def.preplacedTowerArray[i, j] == TOWER_TYPE.TOWER_TYPE_POWERTOWER_OIL)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	private bool LevelHasSpider()
	{
		if(this.def.enableSpider)
		{
			return true;
		}
		
		// Maps
		for(int j = 0; j < 8; j++)
		{
			for(int i = 0; i < 12; i++)
			{
				if(this.def.preplacedTowerArray[i, j] == TOWER_TYPE.TOWER_TYPE_POWERTOWER_SPIDER)
				{
					return true;
				}
			}
		}
		
		return false;
	}


	/// <summary>
	/// Finishes setup once the common scene's manager exists. It chooses what to show after a win
	/// and picks the level ID array, with fallbacks for the editor and the default level. It then
	/// restores the saved game or builds the level, refreshes the HUD and shows at most one
	/// tutorial. Resumed and editor games are paused, and in the editor the level files are listed.
	/// </summary>
	private void Start()
	{
		GameObject gcmGO = GameObject.Find("_GameCommonManager");
		this.gcm = gcmGO.GetComponent<GameCommonManager>();

		this.badgeFlags = 0;

		// Range(0, 10) on ints gives 0 to 9, so 0 or 1 (2 chances in 10) picks news and the rest
		// pick the ad. Both choices are then overridden to nothing before 5 wins or after any
		// purchase.
		int newsOrRevMobShow = UnityEngine.Random.Range(0, 10);
		if(newsOrRevMobShow <= 1)
		{
			this.whatToShow = WhatToShowAfterWinning.eNews;
		}
		else
		{
			this.whatToShow = WhatToShowAfterWinning.eRevMobAd;
		}
		
		if(Creeps1FileIO.GetGamesWon() < 5)
		{
			this.whatToShow = WhatToShowAfterWinning.eNothing;
		}
		if(Creeps1FileIO.HasPurchasedAnything())
		{
			this.whatToShow = WhatToShowAfterWinning.eNothing;
		}
		switch(this.whatToShow)
		{
			case WhatToShowAfterWinning.eNothing:
				break;
			case WhatToShowAfterWinning.eNews:
				break;
			case WhatToShowAfterWinning.eRevMobAd:
				break;
		}

		this.numTowersBuilt = new int[16];

		Time2.timeScale = 1.0f;
		this.soldSomething = false;

		this.timeTillDecrementScore = 0.1666666f;

		int[] levelIDArray = GlobalData.GetCurrentLevelIDArray();
		// With no current level list, the editor runs definition 30 as a single level and other
		// scenes run defaultLevelID.
		if(levelIDArray == null)
		{
			if(this.thisIsTheEditorLevel == true)
			{
				levelIDArray = new int[]{30};	// doodle editor as single level
				GlobalData._currentLevelIndex = 0;
				GlobalData._sceneToLoad = "GameScene_XX_LevelEditor";
			}
			else
			{
				levelIDArray = new int[]{this.defaultLevelID};
				GlobalData._currentLevelIndex = 0;
			}
		}
		
		// Wave setup
		if(GlobalData._resumeGIP == true)
		{
			this.LoadGameInProgress();
			
			// The bed display is set from the restored bedHP.
			this.myFancyBed.SetHealth(this.bedHP);
		}
		else
		{
			this.ConstructLevelFromDef(levelIDArray[GlobalData._currentLevelIndex]);
	
			if(this.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)
			{
				// The doorbuster score is a countdown from 1,000,000, drained in RunCreeps1Game.
				this.currentScore = 1000000;
			}
			else
			{
				this.currentScore = 0;
			}
			
			this.currentGameDifficulty = GlobalData._currentGameDifficulty;
		}
		
		this.editorMode = EditorMode.ePlayGame;

		// Zero-amount calls just redraw the HUD texts from the current values.
		this.AddToScore(0);
		this.AddToCoins(0);
		this.AddToSparks(0);
		this.AddToCookies(0);
		
		this.UpdateWaveText();
		if(this.def.enableBattery)
		{
			this.sparkDisplay.SetActiveRecursively(true);
		}
		else
		{
			this.sparkDisplay.SetActiveRecursively(false);
		}
		
		if(GlobalData._resumeGIP == false)
		{
			// At most one tutorial per start. Level 0 shows the newbie one if unseen. Otherwise,
			// except on hard or on level 30, the first unseen one applies, in the order
			// doorbuster, pot of gold, piggy bank, battery, UFO, whirlwind, oil, spider. Each
			// tutorial is marked as seen when it is shown.
			if(this.def.levelID == 0 && GlobalData._alreadySeenNewbieTutorial == false)
			{
				GlobalData._alreadySeenNewbieTutorial = true;
				gcm.newbieTutorial.SetActive(true);
			}
			else if(this.currentGameDifficulty != Difficulty.hard && this.def.levelID != 30)
			{
				if(this.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER && GlobalData._alreadySeenDoorbusterTutorial == false)
				{
					GlobalData._alreadySeenDoorbusterTutorial = true;
					gcm.doorbusterTutorial.SetActive(true);
				}
				else if(LevelHasPotOGold() == true && GlobalData._alreadySeenPotOGoldTutorial == false)
				{
					GlobalData._alreadySeenPotOGoldTutorial = true;
					gcm.potOGoldTutorial.SetActive(true);
				}
				else if(LevelHasPiggyBank() == true && GlobalData._alreadySeenPiggyBankTutorial == false)
				{
					GlobalData._alreadySeenPiggyBankTutorial = true;
					gcm.piggyBankTutorial.SetActive(true);
				}
				else if(LevelHasBattery() == true && GlobalData._alreadySeenBatteryTutorial == false)
				{
					GlobalData._alreadySeenBatteryTutorial = true;
					gcm.batteryTutorial.SetActive(true);
				}
				else if(LevelHasUFO() == true && GlobalData._alreadySeenUFOTutorial == false)
				{
					GlobalData._alreadySeenUFOTutorial = true;
					gcm.ufoTutorial.SetActive(true);
				}
				else if(LevelHasWhirlwind() == true && GlobalData._alreadySeenWhirlwindTutorial == false)
				{
					GlobalData._alreadySeenWhirlwindTutorial = true;
					gcm.whirlwindTutorial.SetActive(true);
				}
				else if(LevelHasOil() == true && GlobalData._alreadySeenOilTutorial == false)
				{
					GlobalData._alreadySeenOilTutorial = true;
					gcm.oilTutorial.SetActive(true);
				}
				else if(LevelHasSpider() == true && GlobalData._alreadySeenSpiderTutorial == false)
				{
					GlobalData._alreadySeenSpiderTutorial = true;
					gcm.spiderTutorial.SetActive(true);
				}
			}
		}

		if(GlobalData._resumeGIP == true)
		{
			// A resumed game starts paused.
			this.PauseGame();
		}
		// Cleared so that a later restart builds the level fresh instead of loading the save
		// again.
		GlobalData._resumeGIP = false;

		// Editor setup
		if(this.thisIsTheEditorLevel == true)
		{
			this.PauseGame();
	
			this.currentGameDifficulty = Difficulty.hard;

			DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
			// Lists the files in persistentDataPath whose extension starts with .lev.
			this.info = dir.GetFiles("*.lev*");
			if(info.Length > 0)
			{
				this.comboBoxList = new GUIContent[info.Length];
				for(int i = 0; i < info.Length; i++)
				{
					this.comboBoxList[i] = new GUIContent(info[i].Name);
				}

				listStyle.normal.textColor = Color.white;
				listStyle.onHover.background =
				listStyle.hover.background = new Texture2D(2, 2);
				listStyle.padding.left =
				listStyle.padding.right =
				listStyle.padding.top =
				listStyle.padding.bottom = 4;
				
				// The combo box starts on the first file; its list is in the same order as info.
				this.comboBoxControl = new ComboBox(new Rect(10, 50, 200, 20), this.comboBoxList[0], this.comboBoxList, "button", "box", listStyle);
			}
		}

		// -1 puts the glow in its waiting phase with the pulse timer at 0, so the first frame with
		// the glow enabled computes the starting distance straight away.
		this.pathGlowDist = -1;
		this.pathGlowStepTimeLeft = 0.0f;
		this.pathGlowPulseTimeLeft = 0.0f;
		this.buildingWouldBlockPath = false;
	}

	/// <summary>
	/// Survival levels show "Wave n/total"; other levels show only "Wave n".
	/// </summary>
	private void UpdateWaveText()
	{
		if(this.def.levelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL)
		{
			this.waveText.text = "Wave " + currentWave + "/" + totalNumWaves;
		}
		else
		{
			this.waveText.text = "Wave " + currentWave;
		}
		this.waveText.Commit();
	}


	/// <summary>
	/// Each frame fits the orthographic size to the screen shape, runs the game step and animates
	/// the path glow. The size is max(1.5 / aspect, 1), which keeps at least 3 world units of width
	/// visible, since width = 2 × size × aspect. A 16:9 screen gives 0.84, raised to 1; a 4:3
	/// screen gives 1.125.
	/// </summary>
	private void Update()
	{
		float ortho = Mathf.Max(1.5f / mainCamera.aspect, 1.0f);
		mainCamera.orthographicSize = ortho;
		
		this.RunCreeps1Game();
		if(this.enablePathGlow == true)
		{
			// Sweep phase: one distance per step, from the furthest down to 0, each sent to the
			// tiles as StartGlow.
			if(this.pathGlowDist >= 0)
			{
				this.pathGlowStepTimeLeft -= Time.deltaTime;
				if(this.pathGlowStepTimeLeft < 0.0f)
				{
					this.gameTilesGroup.BroadcastMessage("StartGlow", this.pathGlowDist, SendMessageOptions.DontRequireReceiver);
					this.pathGlowDist--;
					this.pathGlowStepTimeLeft = this.pathGlowStepInterval;
				}
			}
			else
			{
				// Waiting phase: after the pulse interval, the largest finite distance is found
				// (walls hold 999, unreachable tiles -1) and the next sweep starts there. A
				// maximum of 14 gives 15 steps, 14 down to 0. If no tile is reachable, the maximum
				// stays -1 and the wait repeats.
				this.pathGlowPulseTimeLeft -= Time.deltaTime;
				if(this.pathGlowPulseTimeLeft < 0.0f)
				{
					int maxDist = -1;
					for(int i = 0; i < this.mapW; i++)
					{
						for(int j = 0; j < this.mapH; j++)
						{
							GameTile tile = this.theMap[i, j].GetComponent<GameTile>();
							if(tile.distFromDest > maxDist && tile.distFromDest < 999)
							{
								maxDist = tile.distFromDest;
							}
						}
					}
				
					this.pathGlowDist = maxDist;
					this.pathGlowPulseTimeLeft = this.pathGlowPulseInterval;
				}
			}
		}
	}

	// Callback from tile
	public void AddToScore(int pointsToAdd)
	{
		// Adds the points, clamps at 0 and redraws the text; 150 - 200 gives 0. A call with 0 only
		// redraws.
		this.currentScore += pointsToAdd;
		if(this.currentScore < 0)
		{
			this.currentScore = 0;
		}
		this.scoreText.text = "Score " + this.currentScore;
		scoreText.Commit();
	}

	// Callback from tile
	public void AddToCoins(int numCoinsToAdd)
	{
		// Same add, clamp and redraw pattern, applied to coins.
		this.numCoins += numCoinsToAdd;
		if(this.numCoins < 0)
		{
			this.numCoins = 0;
		}
		this.coinText.text =  "" + numCoins;
		this.coinText.Commit();
	}
	
	// Callback from tile
	public void AddToSparks(int numSparksToAdd)
	{
		this.numSparks += numSparksToAdd;
		if(this.numSparks < 0)
		{
			this.numSparks = 0;
		}
		this.sparkText.text = "" + numSparks;
		this.sparkText.Commit();
	}

	// Callback from tile
	public void AddToCookies(int numGoldSparksToAdd)
	{
		// Gold sparks live in persistent storage. The change is written there first, positive
		// amounts also count as collected, and the displayed total is read back. "n0" adds digit
		// grouping in the current culture, such as 12,345.
		Creeps1FileIO.AddToCookies(numGoldSparksToAdd);
		if(numGoldSparksToAdd > 0)
		{
			Creeps1FileIO.AddToCookiesCollected(numGoldSparksToAdd);
		}
		this.numGoldSparks = Creeps1FileIO.GetGoldSparks();
		if(this.numGoldSparks < 0)
		{
			this.numGoldSparks = 0;
		}
		this.gcm.goldSparkText.text = "" + this.numGoldSparks.ToString("n0");
		this.gcm.goldSparkText.Commit();
	}

	// Callback from tile
	public void SetSpawnTile(int i, int j, GameTile.Direction openDirection)
	{
		// Clears the spawn flag on every tile except (i, j), then sets the spawn tile's blocked
		// sides. With eInvalid no side is blocked; otherwise every side except openDirection is,
		// so eUp leaves only up open.
		for(int i1 = 0; i1 < this.mapW; i1++)
		{
			for(int j1 = 0; j1 < this.mapH; j1++)
			{
				GameTile tile = theMap[i1, j1].GetComponent<GameTile>();
				if(i == i1 && j == j1)
				{
					tile.SetIsSpawn(true);
				}
				else
				{
					tile.SetIsSpawn(false);
				}
			}
		}

		this.Spawn_i = i;
		this.Spawn_j = j;

		GameTile spawnTile = this.theMap[this.Spawn_i, this.Spawn_j].GetComponent<GameTile>();
		spawnTile.blockUp = openDirection == GameTile.Direction.eInvalid ? false : !(openDirection == GameTile.Direction.eUp);
		spawnTile.blockDown = openDirection == GameTile.Direction.eInvalid ? false : !(openDirection == GameTile.Direction.eDown);
		spawnTile.blockLeft = openDirection == GameTile.Direction.eInvalid ? false : !(openDirection == GameTile.Direction.eLeft);
		spawnTile.blockRight = openDirection == GameTile.Direction.eInvalid ? false : !(openDirection == GameTile.Direction.eRight);
		
		// re-create the door
			if(this.myDoor != null)
			{
				DestroyImmediate(this.myDoor.gameObject);
			}
	
		// After DestroyImmediate, Unity's overloaded == reports the destroyed door as null. A new
		// door is therefore created on every call, placed on the spawn tile with the definition's
		// door HP.
		if(this.myDoor == null)
		{
			this.myDoor = (GameObject)Instantiate(this.theDoorPrefab);
		
			this.myDoor.transform.parent = theMap[this.Spawn_i, this.Spawn_j].transform;
			this.myDoor.transform.localPosition = Vector3.zero;
		
					Obstacle myObstacle = myDoor.GetComponent<Obstacle>();
					myObstacle.SetHealth(this.def.doorHP);
				spawnTile.myObstacle = myDoor;
		}
	}

	// Callback from tile
	public void SetDestTile(int i, int j, GameTile.Direction incomingDirection)
	{
		// Clears the destination flag everywhere, then marks (i, j). The bed stays open only on
		// the side opposite incomingDirection; for example, eUp leaves only down open. With
		// eInvalid no side is blocked.
		GameTile tile = null;

		for(int i1 = 0; i1 < this.mapW; i1++)
		{
			for(int j1 = 0; j1 < this.mapH; j1++)
			{
				tile = this.theMap[i1, j1].GetComponent<GameTile>();
				
				tile.SetIsDest(false, GameTile.Direction.eInvalid);
			}
		}
		
		tile = this.theMap[i, j].GetComponent<GameTile>();
		tile.SetIsDest(true, incomingDirection);
		this.Dest_i = i;
		this.Dest_j = j;

		GameTile.Direction backToTheDoor = incomingDirection;
		if(incomingDirection == GameTile.Direction.eUp)
		{
			backToTheDoor = GameTile.Direction.eDown;
		}
		else if(incomingDirection == GameTile.Direction.eDown)
		{
			backToTheDoor = GameTile.Direction.eUp;
		}
		else if(incomingDirection == GameTile.Direction.eLeft)
		{
			backToTheDoor = GameTile.Direction.eRight;
		}
		else if(incomingDirection == GameTile.Direction.eRight)
		{
			backToTheDoor = GameTile.Direction.eLeft;
		}

		tile.blockUp = incomingDirection == GameTile.Direction.eInvalid ? false : !(backToTheDoor == GameTile.Direction.eUp);
		tile.blockDown = incomingDirection == GameTile.Direction.eInvalid ? false : !(backToTheDoor == GameTile.Direction.eDown);
		tile.blockLeft = incomingDirection == GameTile.Direction.eInvalid ? false : !(backToTheDoor == GameTile.Direction.eLeft);
		tile.blockRight = incomingDirection == GameTile.Direction.eInvalid ? false : !(backToTheDoor == GameTile.Direction.eRight);
	}

	// Callback from tile
	private void ToggleWallTile(int i, int j)
	{
		// Don't allow wall on dest
		if(i == this.Dest_i && j == this.Dest_j)
		{
			this.Dest_i = -1;
			this.Dest_j = -1;

			this.CalculatePathing();
		}
	
		GameTile tile = this.theMap[i, j].GetComponent<GameTile>();
	
		// Wall is not a spawn or dest
		tile.SetIsSpawn(false);
		tile.SetIsDest(false, GameTile.Direction.eInvalid);
	}

	/// <summary>
	/// Flood step for one tile. A neighbour gets distance next only if neither tile blocks the
	/// shared side, the neighbour is passable and it is still unvisited (-1). Distances already set
	/// are never lowered, which keeps the flood breadth-first. On open-path levels the up check
	/// stops below row mapH - 2, so the last row never gets a distance.
	/// </summary>
	private void SetAdjacentDist(int i, int j, int next)
	{
		GameTile tile = this.theMap[i, j].GetComponent<GameTile>();

		// Check left
		if(i > 0 && !tile.blockLeft &&
			!this.theMap[i - 1, j].GetComponent<GameTile>().blockRight)
		{
			GameTile otherTile = this.theMap[i - 1, j].GetComponent<GameTile>();
			if(otherTile.IsImpassable() == false && otherTile.distFromDest == -1)
			{
				otherTile.distFromDest = next;
			}
		}
		// Check right
		if(i < mapW - 1 && !tile.blockRight &&
			!this.theMap[i + 1, j].GetComponent<GameTile>().blockLeft)
		{
				GameTile otherTile = this.theMap[i + 1, j].GetComponent<GameTile>();
				if(otherTile.IsImpassable() == false && otherTile.distFromDest == -1)
				{
					otherTile.distFromDest = next;
				}
		}
		// Check down
		if(j > 0 && !tile.blockDown &&
			!this.theMap[i, j - 1].GetComponent<GameTile>().blockUp)
		{
				GameTile otherTile = this.theMap[i, j - 1].GetComponent<GameTile>();
				if(otherTile.IsImpassable() == false && otherTile.distFromDest == -1)
				{
					otherTile.distFromDest = next;
				}
		}
		// Check up
		if(j < (this.def.isOpenPathLevel == true ? mapH - 2 : mapH - 1) && !tile.blockUp &&
			!this.theMap[i, j + 1].GetComponent<GameTile>().blockDown)
		{
				GameTile otherTile = this.theMap[i, j + 1].GetComponent<GameTile>();
				if(otherTile.IsImpassable() == false && otherTile.distFromDest == -1)
				{
					otherTile.distFromDest = next;
				}
		}
	}

	/// <summary>
	/// Expands the distance field by one ring: every tile at distance curr passes curr + 1 to its
	/// open neighbours. Returns curr + 1 if any tile had distance curr, otherwise -1, which stops
	/// CalculatePathing's loop. Example: the destination has 0, Flood(0) gives its open neighbours
	/// 1 and returns 1, and Flood(1) gives their neighbours 2.
	/// </summary>
	private int Flood(int curr)
	{
		int next = -1;
		for(int i = 0; i < this.mapW; i++)
		{
			// Don't use the bottom tile for open paths
			for(int j = 0; j < (this.def.isOpenPathLevel == true ? mapH - 1 : mapH); j++)
			{
				GameTile tile = theMap[i, j].GetComponent<GameTile>();
				if(tile.distFromDest == curr)
				{
					next = curr + 1;
					this.SetAdjacentDist(i, j, next);
				}
			}
		}

		return next;
	}

	/// <summary>
	/// Returns the first neighbour, checked in the order left, right, down, up, that can be entered
	/// from here, is a valid creep destination and has a smaller distance than this tile, or
	/// eInvalid if there is none. Ties go to the earliest direction in that order.
	/// </summary>
	public GameTile.Direction GetDirectionTowardDest(int i, int j)
	{
		GameTile tile = this.theMap[i, j].GetComponent<GameTile>();
		int currDist = tile.distFromDest;

		// Check left
		if(i > 0 && !tile.blockLeft)
		{
			GameTile otherTile = this.theMap[i - 1, j].GetComponent<GameTile>();
			if(otherTile.blockRight == false && Creep.IsValidDestination(otherTile) == true && otherTile.distFromDest < currDist)
			{
				return GameTile.Direction.eLeft;
			}
		}
		// Check right
		if(i < this.mapW - 1 && !tile.blockRight)
		{
			GameTile otherTile = this.theMap[i + 1, j].GetComponent<GameTile>();
			if(otherTile.blockLeft == false && Creep.IsValidDestination(otherTile) == true && otherTile.distFromDest < currDist)
			{
				return GameTile.Direction.eRight;
			}
		}
		// Check down
		if(j > 0 && !tile.blockDown)
		{
			GameTile otherTile = this.theMap[i, j - 1].GetComponent<GameTile>();
			if(otherTile.blockUp == false && Creep.IsValidDestination(otherTile) == true && otherTile.distFromDest < currDist)
			{
				return GameTile.Direction.eDown;
			}
		}
		// Check up
		if(j < (this.def.isOpenPathLevel == true ? this.mapH - 2 : this.mapH - 1) && !tile.blockUp)
		{
			GameTile otherTile = this.theMap[i, j + 1].GetComponent<GameTile>();
			if(otherTile.blockDown == false && Creep.IsValidDestination(otherTile) == true && otherTile.distFromDest < currDist)
			{
				return GameTile.Direction.eUp;
			}
		}

		return GameTile.Direction.eInvalid;
	}

	/// <summary>
	/// One step of the drawn path. It moves (i, j) to the first passable neighbour, in the order
	/// left, right, down, up, with a smaller distance, and draws an arrow on the tile it leaves
	/// unless that tile is the spawn. Unlike GetDirectionTowardDest it checks only this tile's
	/// blocked sides. Returns false when no step exists.
	/// </summary>
	private bool ShowPath_Explore(ref int i, ref int j)
	{
		GameTile tile = this.theMap[i, j].GetComponent<GameTile>();
		int currDist = tile.distFromDest;

		// Check left
		if(i > 0 && !tile.blockLeft)
		{
			GameTile otherTile = this.theMap[i - 1, j].GetComponent<GameTile>();
			if(otherTile.IsImpassable() == false && otherTile.distFromDest < currDist)
			{
				if(i != this.Spawn_i || j != this.Spawn_j)
				{
					tile.ShowPathSprite(true, GameTile.Direction.eLeft);
				}
				i = i - 1;
				return true;
			}
		}
		// Check right
		if(i < this.mapW - 1 && !tile.blockRight)
		{
			GameTile otherTile = this.theMap[i + 1, j].GetComponent<GameTile>();
			if(otherTile.IsImpassable() == false && otherTile.distFromDest < currDist)
			{
				if(i != this.Spawn_i || j != this.Spawn_j)
				{
					tile.ShowPathSprite(true, GameTile.Direction.eRight);
				}
				i = i + 1;
				return true;
			}
		}
		// Check down
		if(j > 0 && !tile.blockDown)
		{
			GameTile otherTile = this.theMap[i, j - 1].GetComponent<GameTile>();
			if(otherTile.IsImpassable() == false && otherTile.distFromDest < currDist)
			{
				if(i != this.Spawn_i || j != this.Spawn_j)
				{
					tile.ShowPathSprite(true, GameTile.Direction.eDown);
				}
				j = j - 1;
				return true;
			}
		}
		// Check up
		if(j < (this.def.isOpenPathLevel == true ? mapH - 2 : mapH - 1) && !tile.blockUp)
		{
			GameTile otherTile = this.theMap[i, j + 1].GetComponent<GameTile>();
			if(otherTile.IsImpassable() == false && otherTile.distFromDest < currDist)
			{
				if(i != this.Spawn_i || j != this.Spawn_j)
				{
					tile.ShowPathSprite(true, GameTile.Direction.eUp);
				}
				j = j + 1;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Walks from the spawn toward the destination, drawing each step, until it arrives or gets
	/// stuck. Every step moves to a strictly smaller distance, and distances never go below -1, so
	/// the walk ends.
	/// </summary>
	private void ShowPath()
	{
		bool cont = true;
		int i = this.Spawn_i;
		int j = this.Spawn_j;
		while(cont == true && (i != this.Dest_i || j != this.Dest_j))
		{
			cont = ShowPath_Explore(ref i, ref j);
		}
	}

	/// <summary>
	/// Rebuilds the distance field. Every tile is reset to -1 (unvisited) or 999 (impassable) and
	/// its path sprite is hidden; the destination gets 0; Flood runs ring by ring; then each tile
	/// shows its distance. If the spawn is reachable, the path is drawn. Nothing happens until a
	/// destination is set. The mapW × mapH limit bounds the loop, since no shortest distance can
	/// reach the tile count.
	/// </summary>
	public void CalculatePathing()
	{
		if(this.Dest_i < 0 || this.Dest_j < 0)
		{
			return;
		}
		
		GameTile aGameTile;

		// Reset distances and path sprites
		for(int i = 0; i < this.mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				aGameTile = theMap[i, j].GetComponent<GameTile>();
				aGameTile.distFromDest = -1;
				aGameTile.ShowPathSprite(false, GameTile.Direction.eUp);

				// Set distances to negative -1 and set walls to 999
				if(aGameTile.IsImpassable() == true)
				{
					aGameTile.distFromDest = 999;
				}
			}
		}

		// Set the starting target and flood-fill
		aGameTile = this.theMap[this.Dest_i, this.Dest_j].GetComponent<GameTile>();
		aGameTile.distFromDest = 0;
		for(int curr = this.Flood(0); curr >= 0 && curr < this.mapW * this.mapH; curr = this.Flood(curr))
		{
		}
		
		// Show the distances
		for(int i = 0; i < this.mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				aGameTile = theMap[i, j].GetComponent<GameTile>();
				aGameTile.ShowDistance();
			}
		}
		
		// Show the actual path
		if(this.Spawn_i >= 0 && this.Spawn_j >= 0)
		{
			aGameTile = this.theMap[this.Spawn_i, this.Spawn_j].GetComponent<GameTile>();
			if(aGameTile.distFromDest >= 0)
			{
				this.ShowPath();
			}
		}
	}
	
	// Callback from tile
	// Only used for upgrades
	private void ShowSellUpgradeMenu(int i, int j)
	{
		// At most one sell/upgrade menu exists. A new one is placed at the tile, moved 0.9 toward
		// -z and parented to the tile, and the menu and the tile are linked to each other.
		if(this.mySellUpgradeMenuObj != null)
		{
			return;
		}
		
		this.mySellUpgradeMenuObj = (GameObject)Instantiate(this.sellUpgradeMenuPrefab);
		this.mySellUpgradeMenuObj.transform.position = this.theMap[i, j].transform.position;
		this.mySellUpgradeMenuObj.transform.Translate(0.0f, 0.0f, -0.9f);
		this.mySellUpgradeMenuObj.transform.parent = this.theMap[i, j].transform;

		GameTile targetTile = this.theMap[i, j].GetComponent<GameTile>();
		SellUpgradeMenu sellUpgradeMenu = this.mySellUpgradeMenuObj.GetComponent<SellUpgradeMenu>();
		sellUpgradeMenu.myTower = targetTile.myTower;
		sellUpgradeMenu.myGameTile = targetTile;
		this.mySellUpgradeMenuObj.SendMessage("Show");
		targetTile.mySellUpgradeMenu = mySellUpgradeMenuObj;
	}
	
	/// <summary>
	/// Opens a build menu at the tile, 0.9 toward -z and parented to it, and records it on the
	/// tile.
	/// </summary>
	private void ShowBuildMenu(int i, int j)
	{	
	// Make build menu at i, j
		GameObject buildGO = (GameObject)Instantiate(this.buildMenuPrefab);
		buildGO.transform.position = this.theMap[i, j].transform.position;
		buildGO.transform.Translate(0, 0, -0.9f);
		buildGO.transform.parent = this.theMap[i, j].transform;
		buildGO.SendMessage("Show");

		// Set to the tile
		GameTile targetTile = this.theMap[i, j].GetComponent<GameTile>();
		targetTile.myBuildMenu = buildGO;
	}

	/// <summary>
	/// Converts the new doodad type back to the definition's enum, so editor changes can be stored
	/// in def.doodadArray. Types with no old counterpart, such as eSweater and eSmashedPiggyBank,
	/// become DOODAD_NONE.
	/// </summary>
	private DOODAD ConvertNewDoodadTypeToOldDoodadType(DoodadType eDoodadType)
	{
		DOODAD doodadToReturn = DOODAD.DOODAD_NONE;
		switch(eDoodadType)
		{
		case DoodadType.eL1:
			doodadToReturn = DOODAD.DOODAD_BIG1;
			break;
		case DoodadType.eL2:
			doodadToReturn = DOODAD.DOODAD_BIG2;
			break;
		case DoodadType.ePlate_L_Flat:
            doodadToReturn = DOODAD.DOODAD_BIG_INDESTRUCTIBLE1;
            break;
		case DoodadType.ePlate_S_Flat:
            doodadToReturn = DOODAD.DOODAD_SMALL_INDESTRUCTIBLE2;
            break;
		case DoodadType.ePlate_S_Raised:
            doodadToReturn = DOODAD.DOODAD_SMALL_INDESTRUCTIBLE1_RAISED;
            break;
		case DoodadType.ePresent:
            doodadToReturn = DOODAD.DOODAD_PRESENT;
            break;
		case DoodadType.ePresent_Boomerang:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_BOOMERANG;
            break;
		case DoodadType.ePresent_Crossbow:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_XBOW;
            break;
		case DoodadType.ePresent_Flashlight:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_FLASHLIGHT;
            break;
		case DoodadType.ePresent_JackOBlaster:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_JACKOBLASTER;
            break;
		case DoodadType.ePresent_PotOGold:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_POTOGOLD;
            break;
		case DoodadType.ePresent_Shuriken:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_SHURIKEN;
            break;
		case DoodadType.ePresent_Sparks:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_SPARKS;
            break;
		case DoodadType.ePresent_UFO:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_UFO;
            break;
		case DoodadType.ePresent_Whirlwind:
            doodadToReturn = DOODAD.DOODAD_XMASPRESENT_WHIRLWIND;
            break;
		case DoodadType.eS1:
            doodadToReturn = DOODAD.DOODAD_SMALL1;
            break;
		case DoodadType.eS2:
            doodadToReturn = DOODAD.DOODAD_SMALL2;
            break;
		case DoodadType.eS3:
            doodadToReturn = DOODAD.DOODAD_SMALL3;
            break;
		default:
			break;
		}
		return doodadToReturn;
	}

	/// <summary>
	/// Toggles a tile. If it holds an obstacle, the obstacle is destroyed, every tile pointing at
	/// it (up to four for a large one) is cleared in def.doodadArray, pathing is recomputed and
	/// null is returned; a tower is removed the same way. Otherwise a doodad of the given type is
	/// created and returned, or null if the type has no prefab. Creating does not recompute
	/// pathing; the callers do that.
	/// </summary>
	public GameObject AddRemoveDoodad(int i, int j, DoodadType eDoodadType, float healthOverride = -1.0f, float maxHeathOverride = -1.0f)
	{
		GameTile tile = theMap[i, j].GetComponent<GameTile>();
		if(tile.myObstacle)
		{
			// Delete
			for(int i1 = 0; i1 < this.mapW; i1++)
			{
				for(int j1 = 0; j1 < this.mapH; j1++)
				{
					GameTile otherTile = this.theMap[i1, j1].GetComponent<GameTile>();
					if(otherTile.myObstacle == tile.myObstacle)
					{
						this.def.doodadArray[i1, j1] = DOODAD.DOODAD_NONE;
					}
				}
			}
		
			DestroyImmediate(tile.myObstacle);
			this.CalculatePathing();
			return null;
		}
		else if(tile.myTowerObj)
		{
			DestroyImmediate(tile.myTowerObj);
			this.CalculatePathing();
			return null;
		}
		
		
		DOODAD oldDoodadType = this.ConvertNewDoodadTypeToOldDoodadType(eDoodadType);
		
		// Only the editor level, ID 30, records new doodads in the definition.
		if(this.def.levelID == 30)
		{
			this.def.doodadArray[i, j] = oldDoodadType;
		}
	
		GameObject prefab = null;
		switch(eDoodadType)
		{
		case DoodadType.eSmashedPiggyBank:
			prefab = this.doodadPrefab_smashedPiggyBank;
			break;
		case DoodadType.eS1:
			prefab = this.doodadPrefab_S1;
			break;
		case DoodadType.eS2:
			prefab = this.doodadPrefab_S2;
			break;
		case DoodadType.eS3:
			prefab = this.doodadPrefab_S3;
			break;
		case DoodadType.eL1:
			prefab = this.doodadPrefab_L1;
			break;
		case DoodadType.eL2:
			prefab = this.doodadPrefab_L2;
			break;
		case DoodadType.ePlate_L_Flat:
			prefab = this.doodadPrefab_Plate_L_Flat;
			break;
		case DoodadType.ePlate_S_Flat:
			prefab = this.doodadPrefab_Plate_S_Flat;
			break;
		case DoodadType.ePlate_S_Raised:
			prefab = this.doodadPrefab_Plate_S_Raised;
			break;
		case DoodadType.ePresent:
			prefab = this.doodadPrefab_Present;
			break;
		case DoodadType.ePresent_Boomerang:
			prefab = this.doodadPrefab_Present_Boomerang;
			break;
		case DoodadType.ePresent_Crossbow:
			prefab = this.doodadPrefab_Present_Crossbow;
			break;
		case DoodadType.ePresent_Flashlight:
			prefab = this.doodadPrefab_Present_Flashlight;
			break;
		case DoodadType.ePresent_JackOBlaster:
			prefab = this.doodadPrefab_Present_JackOBlaster;
			break;
		case DoodadType.ePresent_PotOGold:
			prefab = this.doodadPrefab_Present_PotOGold;
			break;
		case DoodadType.ePresent_Shuriken:
			prefab = this.doodadPrefab_Present_Shuriken;
			break;
		case DoodadType.ePresent_Sparks:
			prefab = this.doodadPrefab_Present_Sparks;
			break;
		case DoodadType.ePresent_UFO:
			prefab = this.doodadPrefab_Present_UFO;
			break;
		case DoodadType.ePresent_Whirlwind:
			prefab = this.doodadPrefab_Present_Whirlwind;
			break;
		case DoodadType.eSweater:
			prefab = this.doodadPrefab_Sweater;
			break;
		default:
			break;
		}

		if(prefab == null)
		{
			return null;
		}

		tile.myObstacle = (GameObject)Instantiate(prefab);
		tile.myObstacle.transform.position = tile.transform.position;
		tile.myObstacle.transform.parent = tile.transform;

		Obstacle thisObstacle = tile.myObstacle.GetComponent<Obstacle>();
		thisObstacle.myGameTileID = tile.ID;
		// The overrides apply only when positive; the default of -1 keeps the prefab's values.
		if(healthOverride > 0.0f)
		{
			thisObstacle.health = healthOverride;
		}
		if(maxHeathOverride > 0.0f)
		{
			thisObstacle.maxHP = maxHeathOverride;
		}
		// Large doodads cover the 2 × 2 block from (i, j) to (i + 1, j + 1). The sprite is moved
		// 0.125 along x and y, and all four tiles point at the same object. This requires i < mapW
		// - 1 and j < mapH - 1.
		if(thisObstacle.isLarge == true)
		{
			thisObstacle.transform.Translate(0.125f, 0.125f, 0.0f);
			GameTile aroundTile = theMap[i + 1, j].GetComponent<GameTile>();
			aroundTile.myObstacle = thisObstacle.gameObject;
			GameTile aroundTile2 = theMap[i, j + 1].GetComponent<GameTile>();
			aroundTile2.myObstacle = thisObstacle.gameObject;
			GameTile aroundTile3 = theMap[i + 1, j + 1].GetComponent<GameTile>();
			aroundTile3.myObstacle = thisObstacle.gameObject;
		}

		return tile.myObstacle;
	}
	
	/// <summary>
	/// On open-path levels, opens the door tile only toward road. It finds the tile holding myDoor.
	/// If any neighbour is a road tile not blocked toward the door, it blocks each side whose
	/// neighbour is not road or is blocked back. If no neighbour qualifies, all four sides stay
	/// open. The up check stops at row mapH - 2, and only the first door tile found is handled.
	/// </summary>
	private void UpdateDoorBlocking()
	{
		for(int i = 0; i < mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				GameTile tile = this.theMap[i, j].GetComponent<GameTile>();
				if(tile.myObstacle == this.myDoor)
				{
					// Find out which way we can go
					bool anyOpenTile = false;
					if(i > 0)
					{
						GameTile t = this.theMap[i - 1, j].GetComponent<GameTile>();
						if(t.myRoadTile != null && t.blockRight == false)
						{
							anyOpenTile = true;
						}
					}
					if(i < this.mapW - 1)
					{
						GameTile t = this.theMap[i + 1, j].GetComponent<GameTile>();
						if(t.myRoadTile != null && t.blockLeft == false)
						{
							anyOpenTile = true;
						}
					}
					if(j > 0)
					{
						GameTile t = this.theMap[i, j - 1].GetComponent<GameTile>();
						if(t.myRoadTile != null && t.blockUp == false)
						{
							anyOpenTile = true;
						}
					}
					if(j < this.mapH - 2)
					{
						GameTile t = this.theMap[i, j + 1].GetComponent<GameTile>();
						if(t.myRoadTile != null && t.blockDown == false)
						{
							anyOpenTile = true;
						}
					}
					
						tile.blockUp = false;
						tile.blockDown = false;
						tile.blockLeft = false;
						tile.blockRight = false;
					if(anyOpenTile == true)
					{
						if(i > 0)
						{
							GameTile t = this.theMap[i - 1, j].GetComponent<GameTile>();
							tile.blockLeft = t.myRoadTile == null || t.blockRight == true;
						}
						if(i < this.mapW - 1)
						{
							GameTile t = this.theMap[i + 1, j].GetComponent<GameTile>();
							tile.blockRight = t.myRoadTile == null || t.blockLeft == true;
						}
						if(j > 0)
						{
							GameTile t = this.theMap[i, j - 1].GetComponent<GameTile>();
							tile.blockDown = t.myRoadTile == null || t.blockUp == true;
						}
						if(j < this.mapH - 2)
						{
							GameTile t = this.theMap[i, j + 1].GetComponent<GameTile>();
							tile.blockUp = t.myRoadTile == null || t.blockDown == true;
						}
					}	
		
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Editor rebuild of the road from def after each path edit. It removes road tiles and unblocks
	/// them; on normal levels it also removes the door, the bed end tile and the bed. It then
	/// rebuilds the normal road or the ten open-path segments, fixes the door's open sides, and
	/// shows the placement grid with the bed's collider off.
	/// </summary>
	private void RecreatePath()
	{
		GameTile tile = null;
		
		// Clear out all road over roads
		for(int i = 0; i < mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				tile = this.theMap[i, j].GetComponent<GameTile>();
				if(tile.myRoadTile)
				{
					DestroyImmediate(tile.myRoadTile);
					
					tile.blockUp = false;
					tile.blockDown = false;
					tile.blockLeft = false;
					tile.blockRight = false;
				}

				if(tile.myObstacle)
				{
					Obstacle oldObst = tile.myObstacle.GetComponent<Obstacle>();
					if(oldObst.isTheDoor && !this.def.isOpenPathLevel)
					{
						DestroyImmediate(tile.myObstacle);
						tile.blockUp = false;
						tile.blockDown = false;
						tile.blockLeft = false;
						tile.blockRight = false;
					}
				}
			}
		}
		
		// Build initial path
		if(this.path == null)
		{
			this.pathObj = (GameObject)Instantiate(this.pathPrefab);
			this.path = pathObj.GetComponent<CreepsPath>();
			this.pathObj.transform.parent = pathGroup.transform;
			this.path.pathDirections.Clear();
			this.path.x = this.def.doorX;
			this.path.y = this.def.doorY;
		}
		
		// Destroy old bed
		if(this.path.myEndTile)
		{
			DestroyImmediate(this.path.myEndTile);
		}
		
		if(this.myFancyBed != null && !this.def.isOpenPathLevel)
		{
			DestroyImmediate(this.myFancyBed.myHPText.transform.parent.gameObject);
			DestroyImmediate(this.myFancyBed.gameObject);
		}

		// Same step count as at construction: numRoadTiles - 1 directions.
		if(!this.def.isOpenPathLevel && this.def.numRoadTiles != 0)
		{	
			this.path.pathDirections.Clear();
			this.path.x = this.def.doorX;
			this.path.y = this.def.doorY;

			for(int i = 0; i < this.def.numRoadTiles - 1; i++)
			{
				this.path.pathDirections.Add(this.def.roadDirections[i]);
			}
			
			int gotoStartX = 0;
			int gotoStartY = 0;
			GameTile.Direction newGotoStartDirection = GameTile.Direction.eInvalid;
			this.path.Init(ref gotoStartX, ref gotoStartY, ref newGotoStartDirection);
		}
		
		if(this.def.isOpenPathLevel == true)
		{	
			if(this.openPath.GetLength(0) == 0)
			{
				this.openPath = new CreepsOpenPath[10];
				for(int i = 0; i < 10; i++)
				{
					this.pathObj = (GameObject)Instantiate(this.openPathPrefab);
					this.openPath[i] = this.pathObj.GetComponent<CreepsOpenPath>();
					this.pathObj.transform.parent = pathGroup.transform;
					this.openPath[i].pathDirections = new List<GameTile.Direction>();
				}
			}
			
			for(int i = 0; i < 10; i++)
			{
					this.openPath[i].pathDirections.Clear();
					this.openPath[i].x = this.def.pathSegments[i].x;
					this.openPath[i].y = this.def.pathSegments[i].y;
					this.openPath[i].fakeFirstDir = this.def.pathSegments[i].fakeFirstDir;
					this.openPath[i].fakeLastDir = this.def.pathSegments[i].fakeLastDir;
				
					for(int j = 0; j < this.def.pathSegments[i].numRoadTiles; j++)
					{
						this.openPath[i].pathDirections.Add(this.def.pathSegments[i].roadDirections[j]);
					}
				
					this.openPath[i].Init();
			}
			
			this.UpdateDoorBlocking();
		}

		if(this.myFancyBed)
		{
			Collider fancyBedCollider = this.myFancyBed.mySprite.GetComponent<Collider>();
			fancyBedCollider.enabled = false;

			this.ShowMapGrid(true);
		}
	}

	/// <summary>
	/// Edits the single road from the door. Pressing the road's end (the destination) shortens it
	/// by one, and pressing the spawn of a one-tile road removes the road. With no road, the
	/// pressed tile becomes the door and a one-tile road. Otherwise an empty tile next to the end,
	/// or next to the spawn of a one-tile road, extends the road: the step goes into
	/// roadDirections[numRoadTiles - 1], so a 3-tile road writes index 2 and grows to 4.
	/// </summary>
	private void HandlePathModeClick_Normal(int i, int j)
	{
		// Let us remove from under the destination
		if(this.def.numRoadTiles > 1 && i == this.Dest_i && j == this.Dest_j)
		{
			this.def.numRoadTiles -= 1;
			
			this.RecreatePath();

			return;
		}
		else if(this.def.numRoadTiles == 1 && i == this.Spawn_i && j == this.Spawn_j)
		{
			this.def.numRoadTiles -= 1;
			
			this.RecreatePath();

			return;
		}
		
		// Check in first spot
		else if(this.def.numRoadTiles == 0)
		{
			this.def.doorX = i;
			this.def.doorY = j;
			this.Spawn_i = i;
			this.Spawn_j = j;
			this.def.numRoadTiles = 1;
			this.RecreatePath();
			
			return;
		}
		
		// So, figure out where we are on the path and figure out how the selected point fits in
		bool ok = false;
		
		// Check left
		if((i + 1 == this.Dest_i && j == this.Dest_j) || (i + 1 == this.Spawn_i && j == this.Spawn_j && this.def.numRoadTiles == 1))
		{
			GameTile tile = theMap[i, j].GetComponent<GameTile>();
			if(tile.myRoadTile == null && tile.myObstacle == null && tile.myTower == null)
			{
				this.def.roadDirections[this.def.numRoadTiles - 1] = GameTile.Direction.eLeft;
				this.def.numRoadTiles += 1;
				ok = true;
			}
		}
		// Check right
		if((i - 1 == this.Dest_i && j == this.Dest_j) || (i - 1 == this.Spawn_i && j == this.Spawn_j && this.def.numRoadTiles == 1))
		{
			GameTile tile = theMap[i, j].GetComponent<GameTile>();
			if(tile.myRoadTile == null && tile.myObstacle == null && tile.myTower == null)
			{
				this.def.roadDirections[this.def.numRoadTiles - 1] = GameTile.Direction.eRight;
				this.def.numRoadTiles += 1;
				ok = true;
			}
		}
		// Check down
		if((i == this.Dest_i && j == this.Dest_j - 1) || (i == this.Spawn_i && j == this.Spawn_j - 1 && this.def.numRoadTiles == 1))
		{
			GameTile tile = theMap[i, j].GetComponent<GameTile>();
			if(tile.myRoadTile == null && tile.myObstacle == null && tile.myTower == null)
			{
				this.def.roadDirections[this.def.numRoadTiles - 1] = GameTile.Direction.eDown;
				this.def.numRoadTiles += 1;
				ok = true;
			}
		}
		// Check up
		if((i == this.Dest_i && j == this.Dest_j + 1) || (i == this.Spawn_i && j == this.Spawn_j + 1 && this.def.numRoadTiles == 1))
		{
			GameTile tile = theMap[i, j].GetComponent<GameTile>();
			if(tile.myRoadTile == null && tile.myObstacle == null && tile.myTower == null)
			{
				this.def.roadDirections[this.def.numRoadTiles - 1] = GameTile.Direction.eUp;
				this.def.numRoadTiles += 1;
				ok = true;
			}
		}
		if(ok == false)
		{
			return;
		}
		
		this.RecreatePath();
	}
	
	/// <summary>
	/// Edits open-path segments. roadDirections[0] is a placeholder (eInvalid), and [1..n-1] are
	/// the steps of an n-tile segment. Segments are tried in turn: pressing the end shortens the
	/// segment, or at one tile deletes the slot; pressing the origin moves it forward one step;
	/// pressing an empty tile next to the end or the origin adds a step there. A press that no
	/// segment takes starts a new one-tile segment.
	/// </summary>
	private void HandlePathModeClick_Open(int i, int j)
	{
		// Remove path if destination
		for(int k = 0; k < this.def.numPathSegments; k++)
		{
			if(i == this.openPath[k].end_x && j == this.openPath[k].end_y)
			{
				// Zero roads because we're removing
				if(this.openPath[k].roadTiles.Count == 1)
				{
					this.def.numPathSegments--;
					
					this.def.pathSegments[k].numRoadTiles = 0;
					this.def.pathSegments[k].x = -10;
					this.def.pathSegments[k].y = -10;
					
					// Shuffle down
					for(int m = k; m < 9; m++)
					{
						// The shuffle assumes ten slots: slot m takes m + 1 for m up to 8, and
						// slot 9 keeps its old value.
						this.def.pathSegments[m] = this.def.pathSegments[m + 1];
					}
					
					this.RecreatePath();
					
					return;
				}

				this.def.pathSegments[k].numRoadTiles = this.def.pathSegments[k].numRoadTiles - 1;
				this.RecreatePath();
				
				return;
			}
			// Remove path if origin
			else if(i == this.openPath[k].x && j == this.openPath[k].y)
			{
				// Shift x, y to move back
				// Shift 1 tile down (we insert a fake road as a null
				
				// Right
				if(this.def.pathSegments[k].roadDirections[1] == GameTile.Direction.eRight)
				{
					// The new origin is the next tile along the first real step, [1]; origin (4,
					// 2) with [1] = eRight becomes (5, 2). The steps then shift left by one.
					this.def.pathSegments[k].x = this.def.pathSegments[k].x + 1;
				}
				// Left
				if(this.def.pathSegments[k].roadDirections[1] == GameTile.Direction.eLeft)
				{
					this.def.pathSegments[k].x = this.def.pathSegments[k].x - 1;
				}
				// Up
				if(this.def.pathSegments[k].roadDirections[1] == GameTile.Direction.eUp)
				{
					this.def.pathSegments[k].y = this.def.pathSegments[k].y + 1;
				}
				// Down
				if(this.def.pathSegments[k].roadDirections[1] == GameTile.Direction.eDown)
				{
					this.def.pathSegments[k].y = this.def.pathSegments[k].y - 1;
				}

				for(int m = 0; m < this.def.pathSegments[k].numRoadTiles - 1; m++)
				{
					this.def.pathSegments[k].roadDirections[m] = this.def.pathSegments[k].roadDirections[m + 1];
				}
				this.def.pathSegments[k].roadDirections[0] = GameTile.Direction.eInvalid;

				this.def.pathSegments[k].numRoadTiles = this.def.pathSegments[k].numRoadTiles - 1;
				this.RecreatePath();
				
				return;
			}
			else
			{
				GameTile tile = theMap[i, j].GetComponent<GameTile>();
				if(tile.myRoadTile == null && tile.myObstacle == null && tile.myTower == null)
				{
					bool ok = false;
					// Left
					if(i + 1 == this.openPath[k].end_x && j == this.openPath[k].end_y)
					{
						// Step from the end to the pressed tile, stored at index numRoadTiles;
						// pressing (3, 2) with the end at (4, 2) appends eLeft.
						this.def.pathSegments[k].roadDirections[this.def.pathSegments[k].numRoadTiles] = GameTile.Direction.eLeft;
						ok = true;
					}
					// Right
					if(i - 1 == this.openPath[k].end_x && j == this.openPath[k].end_y)
					{
						this.def.pathSegments[k].roadDirections[this.def.pathSegments[k].numRoadTiles] = GameTile.Direction.eRight;
						ok = true;
					}
					// Up
					if(i == this.openPath[k].end_x && j + 1 == this.openPath[k].end_y)
					{
						this.def.pathSegments[k].roadDirections[this.def.pathSegments[k].numRoadTiles] = GameTile.Direction.eDown;
						ok = true;
					}
					// Down
					if(i == this.openPath[k].end_x && j - 1 == this.openPath[k].end_y)
					{
						this.def.pathSegments[k].roadDirections[this.def.pathSegments[k].numRoadTiles] = GameTile.Direction.eUp;
						ok = true;
					}
	
					if(ok == false)
					{
						// Insert to start
						// Left
						if(i + 1 == this.openPath[k].x && j == this.openPath[k].y)
						{
							// Prepending: the pressed tile becomes the origin, and the steps shift
							// right by one while [0] stays the placeholder. [1] then holds the
							// step from the new origin to the old one, so a press left of the
							// origin stores eRight.
							this.def.pathSegments[k].x--;
							
							// Shuffle
							for(int m = this.def.pathSegments[k].numRoadTiles; m > 0; m--)
							{
								this.def.pathSegments[k].roadDirections[m] = this.def.pathSegments[k].roadDirections[m - 1];
							}
							// Insert fake road
							this.def.pathSegments[k].roadDirections[1] = GameTile.Direction.eRight;
	
							ok = true;
						}
						// Right
						if(i - 1 == this.openPath[k].x && j == this.openPath[k].y)
						{
							this.def.pathSegments[k].x++;
							
							// Shuffle
							for(int m = this.def.pathSegments[k].numRoadTiles; m > 0; m--)
							{
								this.def.pathSegments[k].roadDirections[m] = this.def.pathSegments[k].roadDirections[m - 1];
							}
							// Insert fake road
							this.def.pathSegments[k].roadDirections[1] = GameTile.Direction.eLeft;
	
							ok = true;
						}
						// Up
						if(i == this.openPath[k].x && j + 1 == this.openPath[k].y)
						{
							this.def.pathSegments[k].y--;
							
							// Shuffle
							for(int m = this.def.pathSegments[k].numRoadTiles; m > 0; m--)
							{
								this.def.pathSegments[k].roadDirections[m] = this.def.pathSegments[k].roadDirections[m - 1];
							}
							// Insert fake road
							this.def.pathSegments[k].roadDirections[1] = GameTile.Direction.eUp;
	
							ok = true;
						}
						// Down
						if(i == this.openPath[k].x && j - 1 == this.openPath[k].y)
						{
							this.def.pathSegments[k].y++;
							
							// Shuffle
							for(int m = this.def.pathSegments[k].numRoadTiles; m > 0; m--)
							{
								this.def.pathSegments[k].roadDirections[m] = this.def.pathSegments[k].roadDirections[m - 1];
							}
							// Insert fake road
							this.def.pathSegments[k].roadDirections[1] = GameTile.Direction.eDown;
	
							ok = true;
						}
					}
					
					if(ok == true)
					{
						this.def.pathSegments[k].numRoadTiles++;
						this.RecreatePath();
						return;
					}
				}
			}
		}
		
		// No segment took the press, so a new segment starts at the pressed tile in the next free
		// slot, with 192 step slots and only the placeholder set.
		this.def.pathSegments[this.def.numPathSegments].x = i;
		this.def.pathSegments[this.def.numPathSegments].y = j;
		this.def.pathSegments[this.def.numPathSegments].numRoadTiles = 1;
		this.def.pathSegments[this.def.numPathSegments].roadDirections = new GameTile.Direction[192];
		this.def.pathSegments[this.def.numPathSegments].roadDirections[0] = GameTile.Direction.eInvalid;
		this.def.numPathSegments++;
		
		this.RecreatePath();
	}
	
	/// <summary>
	/// Chooses the road editor that matches the level kind.
	/// </summary>
	private void HandlePathModeClick(int i, int j)
	{
		if(this.def.isOpenPathLevel == false)
		{
			this.HandlePathModeClick_Normal(i, j);
			return;
		}
		
		this.HandlePathModeClick_Open(i, j);


	}

	/// <summary>
	/// Entry point for tile presses. The tile ID is decoded as in Awake: with mapW 12, ID 31 gives
	/// (7, 2). In play mode the press goes to GameModeTilePressed and returns early; every edit
	/// mode ends with CalculatePathing.
	/// </summary>
	private void TilePressed(int tileID)
	{
		this.Clicked_i = tileID % this.mapW;
		this.Clicked_j = tileID / this.mapW;

		GameTile aGameTile = this.theMap[this.Clicked_i, this.Clicked_j].GetComponent<GameTile>();

		// Editor mode. Handled remotely
		switch(this.editorMode)
		{
			case EditorMode.ePath:
				HandlePathModeClick(this.Clicked_i, this.Clicked_j);
				break;
			// Spawn editing: road tiles are ignored, and a tile with a doodad or tower has it
			// removed first. Only an empty tile becomes the spawn and the definition's door
			// position.
			case EditorMode.eSpawn:
				// can't be spawn on road
				if(aGameTile.myRoadTile != null)
				{
					break;
				}
				
				// for everything else except towers, it's about removing doodads
				if(aGameTile.myObstacle)
				{
					for(int i = 0; i < this.mapW; i++)
					{
						for(int j = 0; j < this.mapH; j++)
						{
							GameTile tile = this.theMap[i, j].GetComponent<GameTile>();
							if(tile.myObstacle == aGameTile.myObstacle)
							{
								this.def.doodadArray[i, j] = DOODAD.DOODAD_NONE;
							}
						}
					}
					DestroyImmediate(aGameTile.myObstacle);
					this.CalculatePathing();
				}
				else if(aGameTile.myTowerObj)
				{
					DestroyImmediate(aGameTile.myTowerObj);
					this.CalculatePathing();
				}
				else
				{
					this.SetSpawnTile(this.Clicked_i, this.Clicked_j, GameTile.Direction.eInvalid);
					this.def.doorX = this.Clicked_i;
					this.def.doorY = this.Clicked_j;
				}
				break;
			// Destination editing follows the spawn rules. It also records the open-path bed
			// position and shows the grid with the bed's collider off.
			case EditorMode.eDest:
				// can't be dest on road
				if(aGameTile.myRoadTile != null)
				{
					break;
				}
				
				// for everything else except towers, it's about removing doodads
				if(aGameTile.myObstacle)
				{
					for(int i = 0; i < this.mapW; i++)
					{
						for(int j = 0; j < this.mapH; j++)
						{
							GameTile tile = this.theMap[i, j].GetComponent<GameTile>();
							if(tile.myObstacle == aGameTile.myObstacle)
							{
								this.def.doodadArray[i, j] = DOODAD.DOODAD_NONE;
							}
						}
					}
					DestroyImmediate(aGameTile.myObstacle);
					this.CalculatePathing();
				}
				else if(aGameTile.myTowerObj)
				{
					DestroyImmediate(aGameTile.myTowerObj);
					this.CalculatePathing();
				}
				else
				{
					this.SetDestTile(this.Clicked_i, this.Clicked_j, GameTile.Direction.eInvalid);
		
					if(this.myFancyBed)
					{
						Collider fancyBedCollider = this.myFancyBed.mySprite.GetComponent<Collider>();
						fancyBedCollider.enabled = false;
						
						this.ShowMapGrid(true);
					}
		
					this.def.openBedX = this.Clicked_i;
					this.def.openBedY = this.Clicked_j;
				}
				break;
			case EditorMode.eDoodadSmall1:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.eS1);
				break;
			case EditorMode.eDoodadSmall2:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.eS2);
				break;
			case EditorMode.eDoodadSmall3:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.eS3);
				break;
			case EditorMode.eDoodadLarge1:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.eL1);
				break;
			case EditorMode.eDoodadLarge2:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.eL2);
				break;
			case EditorMode.eDoodadSmallPlate:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePlate_S_Flat);
				break;
			case EditorMode.eDoodadSmallBlock:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePlate_S_Raised);
				break;
			case EditorMode.eDoodadLargePlate:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePlate_L_Flat);
				break;
			case EditorMode.eDoodadPresent:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent);
				break;
			case EditorMode.eDoodadPresentBoomerang:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_Boomerang);
				break;
			case EditorMode.eDoodadPresentCrossbow:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_Crossbow);
				break;
			case EditorMode.eDoodadPresentFlashlight:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_Flashlight);
				break;
			case EditorMode.eDoodadPresentJackOBlaster:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_JackOBlaster);
				break;
			case EditorMode.eDoodadPresentPotOGold:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_PotOGold);
				break;
			case EditorMode.eDoodadPresentShuriken:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_Shuriken);
				break;
			case EditorMode.eDoodadPresentSparks:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_Sparks);
				break;
			case EditorMode.eDoodadPresentUFO:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_UFO);
				break;
			case EditorMode.eDoodadPresentWhirlwind:
				this.AddRemoveDoodad(this.Clicked_i, this.Clicked_j, DoodadType.ePresent_Whirlwind);
				break;
			// Tower modes ask the tile, through SendMessage, to build a preplaced tower of that
			// type.
			case EditorMode.eTowerBattery:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Battery);
				break;
			case EditorMode.eTowerBlaster:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Blaster);
				break;
			case EditorMode.eTowerBoomerang:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Boomerang);
				break;
			case EditorMode.eTowerCrossbow:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Crossbow);
				break;
			case EditorMode.eTowerFlashlight:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Flashlight);
				break;
			case EditorMode.eTowerGlue:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Glue);
				break;
			case EditorMode.eTowerJackOBlaster:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.JackOBlaster);
				break;
			case EditorMode.eTowerOil:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Oil);
				break;
			case EditorMode.eTowerPiggyBank:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.PiggyBank);
				break;
			case EditorMode.eTowerPotOGold:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.PotOGold);
				break;
			case EditorMode.eTowerPunchingGlove:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.PunchingGlove);
				break;
			case EditorMode.eTowerShuriken:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Shuriken);
				break;
			case EditorMode.eTowerSpider:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Spider);
				break;
			case EditorMode.eTowerUFO:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.UFO);
				break;
			case EditorMode.eTowerWhirlwind:
				this.theMap[this.Clicked_i, this.Clicked_j].SendMessage("BuildPrePlacedTower", TowerType.Whirlwind);
				break;
			case EditorMode.ePlayGame:
				this.GameModeTilePressed(this.Clicked_i, this.Clicked_j);
				return;
		}

		this.CalculatePathing();
	}
	
	/// <summary>
	/// Drops targets so that a newly chosen doodad target takes effect at once. Projectiles that
	/// can acquire new targets lose theirs, and so does every tower turret; fixed-target
	/// projectiles keep theirs.
	/// </summary>
	public void ClearTargets()
	{
		// Clear projectiles who weren't supposed to have targets (chasing missiles)
		GameObject[] projArray = GameObject.FindGameObjectsWithTag("Projectile");
		foreach(GameObject aProj in projArray)
		{
			Projectile brain = aProj.GetComponent<Projectile>();
			if(brain.canAcquireNewTargets)
			{
				brain.targetObj = null;
			}
		}

		// Clear targets for flashlight towers
		GameObject[] towerArray = GameObject.FindGameObjectsWithTag("Tower");
		foreach(GameObject towerGO in towerArray)
		{
			TowerBrain tower = towerGO.GetComponent<TowerBrain>();
			if(tower.myTurret)
			{
				tower.myTurret.targetObj = null;
			}
		}
	}

	/// <summary>
	/// Play-mode tile press. A road tile shows a no-smoking sign, and so does an untargetable
	/// obstacle or the door outside doorbuster levels. Any other obstacle becomes, or stops being,
	/// the chosen target. A tower opens the sell/upgrade menu, and an empty tile opens the build
	/// menu.
	/// </summary>
	private void GameModeTilePressed(int i, int j)
	{
		GameTile aTile = theMap[i, j].GetComponent<GameTile>();
		
		// Don't allow to target bed tile in open levels
		if(this.mapH == 8)
		{
			// The test is by map height, not level kind: on any 8-row map, presses on row 7 are
			// ignored.
			if(j == 7)
			{
				return;
			}
		}

		if(aTile.myRoadTile != null)
		{
			// Any earlier sign on this tile is removed first, so presses replace the sign instead
			// of stacking it.
			if(aTile.myNoSmokingSign)
			{
				DestroyObject(aTile.myNoSmokingSign);
			}
			aTile.myNoSmokingSign = (GameObject)Instantiate(this.noSmokingPrefab);
			aTile.myNoSmokingSign.transform.parent = aTile.transform;
			aTile.myNoSmokingSign.transform.localPosition = Vector3.zero;
			aTile.myNoSmokingSign.transform.Translate(0, 0, -0.1f);
		}
		else if(aTile.myObstacle)
		{
			Obstacle obstacleBrain = aTile.myObstacle.GetComponent<Obstacle>();
			if(obstacleBrain.notTargetable || (obstacleBrain.isTheDoor && this.def.levelType != LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER))
			{
				if(aTile.myNoSmokingSign)
				{
					DestroyObject(aTile.myNoSmokingSign);
				}
				aTile.myNoSmokingSign = (GameObject)Instantiate(this.noSmokingPrefab);
				aTile.myNoSmokingSign.transform.parent = obstacleBrain.transform;
				aTile.myNoSmokingSign.transform.localPosition = Vector3.zero;
				aTile.myNoSmokingSign.transform.Translate(0, 0, -0.1f);
				return;
			}
			
			this.ClearTargets();
			
			// Pressing the current target again clears it; pressing another obstacle moves the
			// arrow to it.
			if(aTile.myObstacle == this.currentDoodadTarget)
			{
				this.currentDoodadTarget = null;
				this.currentDoodadTargetArrow.gameObject.active = false;
			}
			else
			{
				this.currentDoodadTarget = aTile.myObstacle;
				
				this.currentDoodadTargetArrow.gameObject.active = true;
				this.currentDoodadTargetArrow.transform.parent = aTile.myObstacle.transform;
				
				this.currentDoodadTargetArrow.transform.position = aTile.myObstacle.transform.position;
				this.currentDoodadTargetArrow.transform.Translate(0.0f, Mathf.Abs(this.currentDoodadTarget.transform.localScale.x * 0.115f), -0.07f, Space.Self);
			}
		}
		else if(aTile.myTowerObj != null)
		{
			this.ShowSellUpgradeMenu(i, j);
		}
		else if(aTile.myTowerObj == null && aTile.myObstacle == null)
		{
			// Trial block: all four sides are blocked, distances are recomputed and the door tile
			// is checked. A distFromDest below 0 means the door cannot reach the bed, so building
			// here would seal the path. The sides are then reopened and distances recomputed to
			// undo the trial.
			if(this.def.isOpenPathLevel == true)
			{
				aTile.blockUp = true;
				aTile.blockDown = true;
				aTile.blockLeft = true;
				aTile.blockRight = true;
			
				this.CalculatePathing();
				GameTile doorTile = this.theMap[this.def.doorX, this.def.doorY].GetComponent<GameTile>();
				if(doorTile.distFromDest < 0)
				{
					this.buildingWouldBlockPath = true;
				}
				else
				{
					this.buildingWouldBlockPath = false;
				}
			
				aTile.blockUp = false;
				aTile.blockDown = false;
				aTile.blockLeft = false;
				aTile.blockRight = false;
				this.CalculatePathing();
			}
			
			this.ShowBuildMenu(i, j);
		}
	}

	/// <summary>
	/// Each Editor* mode handler sets editorMode, which TilePressed reads, then toggles the editor
	/// dialog.
	/// </summary>
	private void EditorDoodadSmall1()
	{
		this.editorMode = EditorMode.eDoodadSmall1;
		ToggleEditorDialog();
	}

	private void EditorDoodadSmall2()
	{
		this.editorMode = EditorMode.eDoodadSmall2;
		ToggleEditorDialog();
	}
	private void EditorDoodadSmall3()
	{
		this.editorMode = EditorMode.eDoodadSmall3;
		ToggleEditorDialog();
	}
	private void EditorDoodadLarge1()
	{
		this.editorMode = EditorMode.eDoodadLarge1;
		ToggleEditorDialog();
	}
	private void EditorDoodadLarge2()
	{
		this.editorMode = EditorMode.eDoodadLarge2;
		ToggleEditorDialog();
	}
	private void EditorDoodadSmallPlate()
	{
		this.editorMode = EditorMode.eDoodadSmallPlate;
		ToggleEditorDialog();
	}
	private void EditorDoodadSmallBlock()
	{
		this.editorMode = EditorMode.eDoodadSmallBlock;
		ToggleEditorDialog();
	}
	private void EditorDoodadLargePlate()
	{
		this.editorMode = EditorMode.eDoodadLargePlate;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresent()
	{
		this.editorMode = EditorMode.eDoodadPresent;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentBoomerang()
	{
		this.editorMode = EditorMode.eDoodadPresentBoomerang;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentCrossbow()
	{
		this.editorMode = EditorMode.eDoodadPresentCrossbow;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentFlashlight()
	{
		this.editorMode = EditorMode.eDoodadPresentFlashlight;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentJackOBlaster()
	{
		this.editorMode = EditorMode.eDoodadPresentJackOBlaster;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentPotOGold()
	{
		this.editorMode = EditorMode.eDoodadPresentPotOGold;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentShuriken()
	{
		this.editorMode = EditorMode.eDoodadPresentShuriken;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentSparks()
	{
		this.editorMode = EditorMode.eDoodadPresentSparks;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentUFO()
	{
		this.editorMode = EditorMode.eDoodadPresentUFO;
		ToggleEditorDialog();
	}
	private void EditorDoodadPresentWhirlwind()
	{
		this.editorMode = EditorMode.eDoodadPresentWhirlwind;
		ToggleEditorDialog();
	}
	
	private void EditorTowerBattery()
	{
		this.editorMode = EditorMode.eTowerBattery;
		ToggleEditorDialog();
	}
	private void EditorTowerBlaster()
	{
		this.editorMode = EditorMode.eTowerBlaster;
		ToggleEditorDialog();
	}
	private void EditorTowerBoomerang()
	{
		this.editorMode = EditorMode.eTowerBoomerang;
		ToggleEditorDialog();
	}
	private void EditorTowerCrossbow()
	{
		this.editorMode = EditorMode.eTowerCrossbow;
		ToggleEditorDialog();
	}
	private void EditorTowerFlashlight()
	{
		this.editorMode = EditorMode.eTowerFlashlight;
		ToggleEditorDialog();
	}
	private void EditorTowerGlue()
	{
		this.editorMode = EditorMode.eTowerGlue;
		ToggleEditorDialog();
	}
	private void EditorTowerJackOBlaster()
	{
		this.editorMode = EditorMode.eTowerJackOBlaster;
		ToggleEditorDialog();
	}
	private void EditorTowerOil()
	{
		this.editorMode = EditorMode.eTowerOil;
		ToggleEditorDialog();
	}
	private void EditorTowerPiggyBank()
	{
		this.editorMode = EditorMode.eTowerPiggyBank;
		ToggleEditorDialog();
	}
	private void EditorTowerPotOGold()
	{
		this.editorMode = EditorMode.eTowerPotOGold;
		ToggleEditorDialog();
	}
	private void EditorTowerPunchingGlove()
	{
		this.editorMode = EditorMode.eTowerPunchingGlove;
		ToggleEditorDialog();
	}
	private void EditorTowerShuriken()
	{
		this.editorMode = EditorMode.eTowerShuriken;
		ToggleEditorDialog();
	}
	private void EditorTowerSpider()
	{
		this.editorMode = EditorMode.eTowerSpider;
		ToggleEditorDialog();
	}
	private void EditorTowerUFO()
	{
		this.editorMode = EditorMode.eTowerUFO;
		ToggleEditorDialog();
	}
	private void EditorTowerWhirlwind()
	{
		this.editorMode = EditorMode.eTowerWhirlwind;
		ToggleEditorDialog();
	}
	
	/// <summary>
	/// Road mode for the current level kind; it also turns off the bed's collider and shows the
	/// grid.
	/// </summary>
	private void EditorPathMode()
	{
		this.editorMode = EditorMode.ePath;

		if(this.myFancyBed)
		{
			Collider fancyBedCollider = this.myFancyBed.mySprite.GetComponent<Collider>();
			fancyBedCollider.enabled = false;
			
			this.ShowMapGrid(true);
		}

		ToggleEditorDialog();
	}
	
	/// <summary>
	/// Switches the definition to an open-path level before entering road mode, so that
	/// HandlePathModeClick sends presses to the open-path editor.
	/// </summary>
	private void EditorOpenPathRoadMode()
	{
		this.def.isOpenPathLevel = true;
		
		this.editorMode = EditorMode.ePath;
		
		this.ShowMapGrid(true);

		if(this.myFancyBed)
		{
			Collider fancyBedCollider = this.myFancyBed.mySprite.GetComponent<Collider>();
			fancyBedCollider.enabled = false;
		}

		ToggleEditorDialog();
	}

	private void EditorOpenPathDoorMode()
	{
		this.def.isOpenPathLevel = true;
		
		this.editorMode = EditorMode.eSpawn;

		this.ShowMapGrid(true);

		ToggleEditorDialog();
	}

	/// <summary>
	/// Bed placement for open-path levels, with openBedIsFlipped cleared.
	/// </summary>
	private void EditorOpenPathBedMode()
	{
		this.def.openBedIsFlipped = false;
		this.def.isOpenPathLevel = true;
		
		this.editorMode = EditorMode.eDest;
		
		this.ShowMapGrid(true);

		if(this.myFancyBed)
		{
			Collider fancyBedCollider = this.myFancyBed.mySprite.GetComponent<Collider>();
			fancyBedCollider.enabled = false;
		}

		ToggleEditorDialog();
	}

	/// <summary>
	/// Order matters: EditorOpenPathBedMode clears openBedIsFlipped, so the flag is set after it.
	/// </summary>
	private void EditorOpenPathBedModeReversed()
	{
		this.EditorOpenPathBedMode();
		this.def.openBedIsFlipped = true;
	}

	// Used by destinations
	public Vector3 GetGameTilePos(int i, int j)
	{
		// Out-of-range coordinates, such as the -1 spawn before one is set, give the world origin
		// instead of throwing.
		Vector3 defaultPos = new Vector3(0,0,0);
		
		if(i < 0 || i >= this.mapW || j < 0 || j >= this.mapH)
		{
			return defaultPos;
		}
		return theMap[i, j].transform.position;
	}

	public GameTile GetGameTile(int i, int j)
	{
		// Out-of-range coordinates return tile (0, 0) rather than null, so callers always get a
		// tile back.
		if(i < 0 || i >= this.mapW || j < 0 || j >= this.mapH)
		{
			return theMap[0, 0].GetComponent<GameTile>();
		}
		return theMap[i, j].GetComponent<GameTile>();
	}

	// Instantiate based on type
	private GameObject GetNextCreepPrefab()
	{
		// Steps through the wave definition using the remaining count: index = length - (left mod
		// length, with 0 read as length). For a 10-creep definition, 20 left gives 20 % 10 = 0,
		// read as 10, so index 0; 13 left gives 3, so index 7. A 20-creep wave therefore plays the
		// definition twice in order.
		int numInWave = GlobalData.waveDefs[this.currentWaveDefID].Length;
		int numLeft = this.numCreepsLeftToSpawnThisWave % numInWave;
		if(numLeft == 0)
		{
			numLeft += numInWave;
		}
		
		int creepTypeAddress = numInWave - numLeft;
		CreepType typeToSpawn = GlobalData.waveDefs[this.currentWaveDefID][creepTypeAddress];
		
		switch(typeToSpawn)
		{
			case CreepType.eSlow:
				return this.creepSlowPrefab;
			case CreepType.eFast:
				return this.creepFastPrefab;
			case CreepType.eNormal1:
				return this.creepNormal1Prefab;
			case CreepType.eNormal2:
				return this.creepNormal2Prefab;
			case CreepType.eNormal3:
				return this.creepNormal3Prefab;
			case CreepType.eBossSlow:
				return this.creepBossSlowPrefab;
			case CreepType.eBossFast:
				return this.creepBossFastPrefab;
			case CreepType.eBossNormal1:
				return this.creepBossNormal1Prefab;
			case CreepType.eBossNormal2:
				return this.creepBossNormal2Prefab;
			case CreepType.eBossNormal3:
				return this.creepBossNormal3Prefab;
			case CreepType.eMegaboss:
				return this.creepMegabossPrefab;
			default:
				break;
		}
		
		return null;
	}

	/// <summary>
	/// Places the wave's next creep on the spawn tile, scaled by its myScale, then initialises it
	/// and decides its gold spark. Nothing spawns when the prefab lookup returns null.
	/// </summary>
	private void SpawnCreep()
	{
		GameObject newCreep = this.GetNextCreepPrefab();
		if(newCreep == null)
		{
			return;
		}
		
		GameObject spawnObj = (GameObject)Instantiate(newCreep);
		spawnObj.transform.parent = creepsGroup.transform;
		
		spawnObj.transform.position = this.GetGameTilePos(this.Spawn_i, this.Spawn_j);
		
		Creep crp = spawnObj.GetComponent<Creep>();
		crp.SetParentTile(this.Spawn_i, this.Spawn_j);
		
		spawnObj.transform.localScale = new Vector3(crp.myScale, crp.myScale, crp.myScale);
		crp.Init();
		
		this.MaybeMakeThisCreepDropGoldSparks(crp);

		SoundManager.PlayOneShot(this.spawnCreepSound, 1.0f, 1.0f, null, null, 0.12f);
	}
	
	/// <summary>
	/// Recreates a saved creep of the given type at its saved position and parent tile. It works
	/// like SpawnCreep but without the sound or the gold-spark check; LoadGameInProgress fills in
	/// the rest.
	/// </summary>
	private Creep ReSpawnCreep(CreepType creepType, float x, float y, float z, int parentTileX, int parentTileY)
	{
		GameObject newCreep = null;
		
		switch(creepType)
		{
			case CreepType.eSlow:
				newCreep = this.creepSlowPrefab;
				break;
			case CreepType.eFast:
				newCreep = this.creepFastPrefab;
				break;
			case CreepType.eNormal1:
				newCreep = this.creepNormal1Prefab;
				break;
			case CreepType.eNormal2:
				newCreep = this.creepNormal2Prefab;
				break;
			case CreepType.eNormal3:
				newCreep = this.creepNormal3Prefab;
				break;
			case CreepType.eBossSlow:
				newCreep = this.creepBossSlowPrefab;
				break;
			case CreepType.eBossFast:
				newCreep = this.creepBossFastPrefab;
				break;
			case CreepType.eBossNormal1:
				newCreep = this.creepBossNormal1Prefab;
				break;
			case CreepType.eBossNormal2:
				newCreep = this.creepBossNormal2Prefab;
				break;
			case CreepType.eBossNormal3:
				newCreep = this.creepBossNormal3Prefab;
				break;
			case CreepType.eMegaboss:
				newCreep = this.creepMegabossPrefab;
				break;
			default:
				break;
		}
		
		GameObject spawnObj = (GameObject)Instantiate(newCreep);
		spawnObj.transform.parent = this.creepsGroup.transform;
		
		spawnObj.transform.position = new Vector3(x, y, z);
		
		Creep crp = spawnObj.GetComponent<Creep>();
		crp.SetParentTile(parentTileX, parentTileY);
		
		spawnObj.transform.localScale = new Vector3(crp.myScale, crp.myScale, crp.myScale);
		
		crp.Init();
		
		return crp;
	}

	/// <summary>
	/// Finds the projectile a tower fires at a given level. It starts from the type's level-1
	/// prefab and follows upgradeToThisTowerPrefab towerLevel - 1 times, so level 3 takes two hops.
	/// It then returns that tower's turret projectile, which requires the tower at that level to
	/// have a turret.
	/// </summary>
	private GameObject GetProjectilePrefab(TowerType towerType, int towerLevel)
	{
		TowerData td = GameTile.towerData;
		
		GameObject thePrefab = null;
		
		switch(towerType)
		{
			case TowerType.Blaster:
				thePrefab = td.towerPrefab_Blaster1;
				break;
			case TowerType.Glue:
				thePrefab = td.towerPrefab_Glue1;
				break;
			case TowerType.Boomerang:
				thePrefab = td.towerPrefab_Boomerang1;
				break;
			case TowerType.Shuriken:
				thePrefab = td.towerPrefab_Shuriken1;
				break;
			case TowerType.Flashlight:
				thePrefab = td.towerPrefab_Flashlight1;
				break;
			case TowerType.PiggyBank:
				thePrefab = td.towerPrefab_PiggyBank1;
				break;
			case TowerType.Crossbow:
				thePrefab = td.towerPrefab_Crossbow1;
				break;
			case TowerType.PotOGold:
				thePrefab = td.towerPrefab_PotOGold1;
				break;
			case TowerType.JackOBlaster:
				thePrefab = td.towerPrefab_JackOBlaster1;
				break;
			case TowerType.Battery:
				thePrefab = td.towerPrefab_Battery1;
				break;
			case TowerType.Spider:
				thePrefab = td.towerPrefab_Spider;
				break;
			case TowerType.UFO:
				thePrefab = td.towerPrefab_UFO;
				break;
			case TowerType.Oil:
				thePrefab = td.towerPrefab_Oil;
				break;
			case TowerType.Whirlwind:
				thePrefab = td.towerPrefab_Whirlwind;
				break;
			case TowerType.PunchingGlove:
				thePrefab = td.towerPrefab_PunchingGlove1;
				break;
			default:
				break;
		}
		
		for(int i = 1; i < towerLevel; i++)
		{
			TowerBrain towerBrain = thePrefab.GetComponent<TowerBrain>();
			thePrefab = towerBrain.upgradeToThisTowerPrefab;
		}
		
		TowerBrain towerBrain2 = thePrefab.GetComponent<TowerBrain>();
		TowerTurret turret = towerBrain2.myTurret;
		return turret.projectilePrefab;
	}

	private Projectile RespawnProjectile(TowerType towerType,
		int towerLevel,
		float x,
		float y,
		float z,
		float theta)
	{
		GameObject newProjectilePrefab = this.GetProjectilePrefab(towerType, towerLevel);
		GameObject spawnObj = (GameObject)Instantiate(newProjectilePrefab);
		
		// The shared projectile parent is created here if no turret has made it yet.
		if(!TowerTurret.projectileGroup)
		{
			TowerTurret.projectileGroup = new GameObject("_ProjectileGroup");
		}
		spawnObj.transform.parent = TowerTurret.projectileGroup.transform;
		spawnObj.transform.position = new Vector3(x, y, z);
		spawnObj.transform.rotation = Quaternion.identity;
		spawnObj.transform.eulerAngles = new Vector3(0.0f, 0.0f, theta);
		
		Projectile projBrain = spawnObj.GetComponent<Projectile>();
		projBrain.towerType = towerType;
		projBrain.towerLevel = towerLevel;
		
		return projBrain;
	}

	/// <summary>
	/// Places ten creeps of the next type on random tiles, re-rolling whenever the tile is the
	/// spawn, the destination or impassable.
	/// </summary>
	private void SpawnCreepRandomLocation()
	{
		for(int x = 0; x < 10; x++)
		{
			int i = -1;
			int j = -1;

			while(i < 0 && j < 0)
			{
				i = UnityEngine.Random.Range(0, this.mapW);
				j = UnityEngine.Random.Range(0, this.mapH);
				
				GameTile tileBrain = theMap[i, j].GetComponent<GameTile>();

				if(tileBrain.isDest == true || tileBrain.isSpawn == true || tileBrain.IsImpassable() == true)
				{
					i = -1;
					j = -1;
				}
			}

			GameObject itsACreep = (GameObject)Instantiate(this.GetNextCreepPrefab());
			itsACreep.transform.parent = this.creepsGroup.transform;
			Vector3 baseScale = new Vector3(1.0f, 1.0f, 1.0f);
			itsACreep.transform.localScale = baseScale;
			
			// Place it
			Vector3 gtPos = this.GetGameTilePos(i, j);
			itsACreep.transform.position = gtPos;
			
			
			Creep crp = itsACreep.GetComponent<Creep>();
			crp.SetParentTile(i, j);
		}
	}

	/// <summary>
	/// Flips the debug flag and recomputes pathing, which redraws the distances and the path.
	/// </summary>
	private void ToggleShowPathDebug()
	{
		this.showPathDebug = !this.showPathDebug;
		this.CalculatePathing();

		ToggleEditorDialog();
	}


	private void TogglePause()
	{
	}
	
	private void StartRecording()
	{
	}
	
	private void StopRecording()
	{
	}
	
	private void WatchLastVideo()
	{
	}

	/// <summary>
	/// Sets the creep count and picks a random wave definition for the current wave, cycling
	/// through the level's wave types: index = (currentWave - 1) % min(list length, numWaves). With
	/// 5 types, wave 7 uses index 1. Each type fixes the count (10, 20, 30 or 40) and the pool it
	/// draws from; an unknown type gives 999 normal creeps.
	/// </summary>
	private void GetWaveDefInfo()
	{
		int waveCounter = Mathf.Min(this.def.waveTypes.Length, this.def.numWaves);
		switch(this.def.waveTypes[(this.currentWave - 1) % waveCounter])
		{
			case WAVETYPE.WAVETYPE_NORMAL:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
				break;
			case WAVETYPE.WAVETYPE_NORMAL20:
				this.numCreepsLeftToSpawnThisWave = 20;
				this.currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
				break;
			case WAVETYPE.WAVETYPE_NORMAL30:
				this.numCreepsLeftToSpawnThisWave = 30;
				this.currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
				break;
			case WAVETYPE.WAVETYPE_NORMAL40:
				this.numCreepsLeftToSpawnThisWave = 40;
				this.currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
				break;
			case WAVETYPE.WAVETYPE_FAST:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_Fast_10();
				break;
			case WAVETYPE.WAVETYPE_FAST20:
				this.numCreepsLeftToSpawnThisWave = 20;
				this.currentWaveDefID = GlobalData.GetRandomWave_Fast_10();
				break;
			case WAVETYPE.WAVETYPE_FAST30:
				this.numCreepsLeftToSpawnThisWave = 30;
				this.currentWaveDefID = GlobalData.GetRandomWave_Fast_10();
				break;
			case WAVETYPE.WAVETYPE_FAST40:
				this.numCreepsLeftToSpawnThisWave = 40;
				this.currentWaveDefID = GlobalData.GetRandomWave_Fast_10();
				break;
			case WAVETYPE.WAVETYPE_SLOW:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_Slow_10();
				break;
			case WAVETYPE.WAVETYPE_SLOW20:
				this.numCreepsLeftToSpawnThisWave = 20;
				this.currentWaveDefID = GlobalData.GetRandomWave_Slow_10();
				break;
			case WAVETYPE.WAVETYPE_SLOW30:
				this.numCreepsLeftToSpawnThisWave = 30;
				this.currentWaveDefID = GlobalData.GetRandomWave_Slow_10();
				break;
			case WAVETYPE.WAVETYPE_SLOW40:
				this.numCreepsLeftToSpawnThisWave = 40;
				this.currentWaveDefID = GlobalData.GetRandomWave_Slow_10();
				break;
			case WAVETYPE.WAVETYPE_MIXED_SPEED:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_Mixed_10();
				break;
			case WAVETYPE.WAVETYPE_MIXED20:
				this.numCreepsLeftToSpawnThisWave = 20;
				this.currentWaveDefID = GlobalData.GetRandomWave_Mixed_10();
				break;
			case WAVETYPE.WAVETYPE_MIXED30:
				this.numCreepsLeftToSpawnThisWave = 30;
				this.currentWaveDefID = GlobalData.GetRandomWave_Mixed_10();
				break;
			case WAVETYPE.WAVETYPE_MIXED40:
				this.numCreepsLeftToSpawnThisWave = 40;
				this.currentWaveDefID = GlobalData.GetRandomWave_Mixed_10();
				break;
			case WAVETYPE.WAVETYPE_BOSS:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_Boss_10();
				break;
			case WAVETYPE.WAVETYPE_BOSS_X2:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_BossX2_10();
				break;
			case WAVETYPE.WAVETYPE_MEGABOSS:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_Megaboss_10();
				break;
			case WAVETYPE.WAVETYPE_MEGABOSS_X2_BOSS_X2:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_MegabossX2BossX2_10();
				break;
			case WAVETYPE.WAVETYPE_MEGABOSS_X2:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_MegabossX2_10();
				break;
			case WAVETYPE.WAVETYPE_MEGABOSS_X3:
				this.numCreepsLeftToSpawnThisWave = 10;
				this.currentWaveDefID = GlobalData.GetRandomWave_MegabossX3_10();
				break;
			case WAVETYPE.WAVETYPE_BOSS_X4:
				this.numCreepsLeftToSpawnThisWave = 20;
				this.currentWaveDefID = GlobalData.GetRandomWave_BossX2_10();
				break;
			case WAVETYPE.WAVETYPE_BOSS_X6:
				this.numCreepsLeftToSpawnThisWave = 30;
				this.currentWaveDefID = GlobalData.GetRandomWave_BossX2_10();
				break;
			case WAVETYPE.WAVETYPE_BOSS_X8:
				this.numCreepsLeftToSpawnThisWave = 40;
				this.currentWaveDefID = GlobalData.GetRandomWave_BossX2_10();
				break;
			case WAVETYPE.WAVETYPE_MEGABOSS_X4_BOSS_X2:
				this.numCreepsLeftToSpawnThisWave = 20;
				this.currentWaveDefID = GlobalData.GetRandomWave_MegabossX4BossX2_20();
				break;
			case WAVETYPE.WAVETYPE_MEGABOSS_X6_BOSS_X3:
				this.numCreepsLeftToSpawnThisWave = 20;
				this.currentWaveDefID = GlobalData.GetRandomWave_MegabossX6BossX3_20();
				break;
			case WAVETYPE.WAVETYPE_MEGABOSS_X8:
				this.numCreepsLeftToSpawnThisWave = 20;
				this.currentWaveDefID = GlobalData.GetRandomWave_MegabossX8_20();
				break;
			default :
				numCreepsLeftToSpawnThisWave = 999;
				currentWaveDefID = GlobalData.GetRandomWave_Normal_10();
				break;
		}
	}
	
	/// <summary>
	/// Subtracts bed lives and clamps at 0. Reaching 0 ends the game as a loss and, on doorbuster
	/// levels, also zeroes the score. The bed display is updated in every case.
	/// </summary>
	private void DamageBed(int bedPoints)
	{
		this.bedHP -= bedPoints;
		
		if(this.bedHP <= 0)
		{
			this.bedHP = 0;
			this.showGameOverDialogDelay = this.youLoseShameTime;
			this.gameOver = true;
			
			if(this.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)
			{
				this.currentScore = 0;
				this.AddToScore(0);
			}
		}
		
		this.myFancyBed.SetHealth(this.bedHP);
	}
	
	/// <summary>
	/// True when no tile holds an obstacle that counts as a doodad; obstacles flagged
	/// doesntCountAsDoodad are skipped. A map with no obstacles returns true.
	/// </summary>
	public bool AllDoodadsAreDestroyed()
	{
		// Don't count bed doodad..
		
		for(int i = 0; i < this.mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				GameTile tile = theMap[i, j].GetComponent<GameTile>();
				if(tile.myObstacle != null)
				{
					Obstacle obst = tile.myObstacle.GetComponent<Obstacle>();
					if(obst.doesntCountAsDoodad == false)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Damage multiplier for a tower at a tile. It starts at 1 and adds 2 for each side neighbour
	/// holding a battery, draining baseDamage from that battery. One battery gives 3, two give 5
	/// and four give 9.
	/// </summary>
	public float Battery_GetDamageMultiplier(int gameTileX, int gameTileY, float baseDamage)
	{
		float mult = 1.0f;
		float eachMult = 2.0f;
		if(gameTileX > 0)
		{
			GameTile aTile = theMap[gameTileX - 1, gameTileY].GetComponent<GameTile>();
			Battery pTower = aTile.myTowerObj ? aTile.myTowerObj.GetComponent<Battery>() : null;
			if(pTower)
			{
				pTower.DrainPower(baseDamage);
				mult += eachMult;
			}
		}

		if(gameTileX < this.mapW - 1)
		{
			GameTile aTile = theMap[gameTileX + 1, gameTileY].GetComponent<GameTile>();
			Battery pTower = aTile.myTowerObj ? aTile.myTowerObj.GetComponent<Battery>() : null;
			if(pTower)
			{
				pTower.DrainPower(baseDamage);
				mult += eachMult;
			}
		}
		
		if(gameTileY > 0)
		{
			GameTile aTile = theMap[gameTileX, gameTileY - 1].GetComponent<GameTile>();
			Battery pTower = aTile.myTowerObj ? aTile.myTowerObj.GetComponent<Battery>() : null;
			if(pTower)
			{
				pTower.DrainPower(baseDamage);
				mult += eachMult;
			}
		}

		if(gameTileY < this.mapH - 1)
		{
			GameTile aTile = theMap[gameTileX, gameTileY + 1].GetComponent<GameTile>();
			Battery pTower = aTile.myTowerObj ? aTile.myTowerObj.GetComponent<Battery>() : null;
			if(pTower)
			{
				pTower.DrainPower(baseDamage);
				mult += eachMult;
			}
		}
		return mult;
	}

	/// <summary>
	/// Shows the battery-powered sprite on every tile next to a battery. It reuses
	/// Battery_GetDamageMultiplier with zero base damage just to count neighbours; any result above
	/// 1 means at least one battery.
	/// </summary>
	public void RecalcWhichTilesAreBatteryPowered()
	{
		for(int i = 0; i < this.mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				GameTile aTile = theMap[i, j].GetComponent<GameTile>();
				float mult = this.Battery_GetDamageMultiplier(i, j, 0.0f);
				
				if(mult > 1.0f)
				{
					aTile.myBatteryPoweredSprite.gameObject.SetActiveRecursively(true);
				}
				else
				{
					aTile.myBatteryPoweredSprite.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}

	/// <summary>
	/// Pulses the alpha of the visible battery-powered sprites with a sine: alpha = (0.5 + 0.25 ×
	/// (sin + 1)) × 0.65, from 0.325 at sin -1 to 0.65 at sin 1. Road tiles, the door, sweaters and
	/// battery tiles have the sprite forced off, overriding RecalcWhichTilesAreBatteryPowered.
	/// </summary>
	private void MakeLightningBoltsPulsate()
	{
		this.lightningAlphaNumber += this.lightningPulseSpeedPerSecond * Time.deltaTime;
		float nowSin = Mathf.Sin(this.lightningAlphaNumber);
		
		for(int i = 0; i < this.mapW; i++)
		{
			for(int j = 0; j < this.mapH; j++)
			{
				GameTile aTile = theMap[i, j].GetComponent<GameTile>();
				Obstacle obstacle = aTile.myObstacle ? aTile.myObstacle.GetComponent<Obstacle>() : null;
				Battery pTower = aTile.myTower ? aTile.myTower.GetComponent<Battery>() : null;
				Sweater pSweater = obstacle ? obstacle.GetComponent<Sweater>() : null;
				
				if(aTile.myRoadTile != null ||
					(obstacle && (obstacle.isTheDoor == true))
					|| pSweater != null || pTower != null)
				{
					aTile.myBatteryPoweredSprite.gameObject.SetActiveRecursively(false);
					continue;
				}
				
				if(!aTile.myBatteryPoweredSprite.gameObject.active)
				{
					continue;
				}
				
				Color col = aTile.myBatteryPoweredSprite.color;
				col.a = (0.5f + 0.5f * (0.5f * (nowSin + 1.0f))) * 0.65f;
				aTile.myBatteryPoweredSprite.color = col;
			}
		}
	}


	/// <summary>
	/// Keeps a level's best score and the union of its badges, writing only when something changes.
	/// Old badges 0b0011 with new 0b0100 give 0b0111, which is written; new 0b0001 leaves 0b0011
	/// and nothing is written.
	/// </summary>
	public void ReportScoreForLevel(int levelID, int score, uint badgeFlags)
	{
		if(Creeps1FileIO.GetHighScoreForLevel(levelID) < score)
		{
			Creeps1FileIO.SetHighScoreForLevel(levelID, score);
		}
		
		uint oldBadgeFlags = Creeps1FileIO.GetBadgeFlagsForLevel(levelID);
		uint newBadgeFlags = oldBadgeFlags | badgeFlags;
		if(newBadgeFlags != oldBadgeFlags)
		{
			Creeps1FileIO.SetBadgeFlagsForLevel(levelID, newBadgeFlags);
		}
	}

	/// <summary>
	/// When the app goes to the background outside the editor, the game is saved and stats are
	/// flushed. The restart confirmation is closed, and the pause menu opens unless the summary
	/// dialog is showing.
	/// </summary>
	private void OnApplicationPause(bool isPaused)
	{
		if(isPaused == true)
		{
			if(this.thisIsTheEditorLevel == false)
			{
				this.SaveGameInProgress();
				Creeps1FileIO.SetIsGameInProgress(!this.gameOver);	// a finished game is not resumed
				this.SavePendingGameStats();
				
				this.gcm.restartConfirmationDialog.SetActive(false);
				
				if(!this.gcm.gameOverSummaryDialog.activeSelf)
				{
					this.OpenPauseMenu();
				}
			}
		}
	}
	
	/// <summary>
	/// Opens the leaderboard only when the device is online and the play services connection has
	/// not failed. Otherwise it shows an internet-required message or asks the user to update.
	/// </summary>
	public void ShowGameCenterLeaderboard()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			AndroidMessage.Create("Internet Required", "This feature requires an internet connection. Please check your connection and try again.");
		}
		else if(GlobalData._googlePlayServicesConnectionFailed == true)
		{
			GlobalData.NotifyUserToUpdateGooglePlayServices();
		}
		else
		{
			GooglePlayManager.instance.showLeaderBoardsUI();
		}
		
		return;
	}
	
	/// <summary>
	/// If the news panel is visible when the news fails to load, its text is replaced with a
	/// thank-you message.
	/// </summary>
	public void NewsFailedToLoad()
	{
		if(this.gcm.newsPanelObj && this.gcm.newsPanelObj.activeSelf)
		{
			AfterGameNewsPanel panel = this.gcm.newsPanelObj.GetComponent<AfterGameNewsPanel>();
			
			panel.myMessageText.text = "Thanks for playing!";
			panel.myMessageText.Commit();
		}
	}

	/// <summary>
	/// Editor save and load controls, drawn only while the editor dialog is open. They are a
	/// 25-character file name box with Save, a Load button that reads the file selected in the
	/// combo box and restarts the level, and the combo box itself.
	/// </summary>
	void OnGUI()
	{
	// Level editor
		if(this.thisIsTheEditorLevel == true && this.editorDialog != null && this.editorDialog.activeSelf)
		{
			this.filenameToSave = GUI.TextField(new Rect(10, 10, 200, 20), this.filenameToSave, 25);
			if(GUI.Button(new Rect(220, 10, 50, 30), "Save"))
			{
				GlobalData.SaveLevelFile(filenameToSave, this.def);
				Debug.Log("Saved level as " + filenameToSave);
			}
			// The button is drawn first, and its press is ignored when there is no file list.
			if(GUI.Button(new Rect(220, 50, 50, 30), "Load") && this.comboBoxControl != null)
			{
				Debug.Log("LOADING " + this.info[this.comboBoxControl.SelectedItemIndex].Name);
				GlobalData.LoadLevelFile(this.info[this.comboBoxControl.SelectedItemIndex].Name, 30, 6);
				
				this.RestartLevel();
			}
		
			if(this.comboBoxControl != null)
			{
				// Render the list!
				this.comboBoxControl.Show();
			}
		}
	}

	/// <summary>
	/// Immediate-mode drop-down: a button that, once pressed, draws a selection grid of entries
	/// below itself until the next mouse-up. Show must be called from OnGUI every frame. The static
	/// fields are shared by all instances, so only one list is treated as open at a time.
	/// </summary>
	public class ComboBox
	{
	    private static bool forceToUnShow = false;
	    private bool isClickedComboButton = false;
	    private int selectedItemIndex = 0;
	    private Rect rect;
	    private GUIContent buttonContent;
	    private GUIContent[] listContent;
	    private string buttonStyle;
	    private string boxStyle;
	    private GUIStyle listStyle;

	    public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	    {
	        this.rect = rect;
	        this.buttonContent = buttonContent;
	        this.listContent = listContent;
	        this.buttonStyle = "button";
	        this.boxStyle = "box";
	        this.listStyle = listStyle;
	    }

	    public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, string buttonStyle, string boxStyle, GUIStyle listStyle)
	    {
	        this.rect = rect;
	        this.buttonContent = buttonContent;
	        this.listContent = listContent;
	        this.buttonStyle = buttonStyle;
	        this.boxStyle = boxStyle;
	        this.listStyle = listStyle;
	    }

	    /// <summary>
	    /// Control ID of the combo box whose button was pressed last, shared by all instances.
	    /// </summary>
	    static int useControlID = -1;
	    /// <summary>
	    /// Draws the button and, if the list is open, the list, then returns the selected index. A
	    /// mouse-up seen while the list is open closes it after this frame's selection is taken.
	    /// Pressing a different combo box's button sets forceToUnShow, which closes the list of
	    /// whichever instance calls Show next.
	    /// </summary>
	    public int Show()
	    {
	        if (forceToUnShow) {
	            forceToUnShow = false;
	            isClickedComboButton = false;
	        }
	        bool done = false;
	        int controlID = GUIUtility.GetControlID(FocusType.Passive);
	        if (Event.current.GetTypeForControl (controlID) == EventType.MouseUp) {
	            if (isClickedComboButton) {
	                done = true;
	            }
	        }

	        if (GUI.Button(rect, buttonContent, buttonStyle))
	        {
	            if (useControlID == -1) {
	                useControlID = controlID;
	                isClickedComboButton = false;
	            }

	            if (useControlID != controlID) {
	                forceToUnShow = true;
	                useControlID = controlID;
	            }
	            isClickedComboButton = true;
	        }
	         
	        if (isClickedComboButton)
	        {
	            // The list starts one row height below the button's top and is one row tall per
	            // entry. Rows are measured from listContent[0], so the list must not be empty.
	            Rect listRect = new Rect(rect.x, rect.y + listStyle.CalcHeight(listContent[0], 1.0f),
	                          rect.width, listStyle.CalcHeight(listContent[0], 1.0f) * listContent.Length);
	               
	            GUI.Box(listRect, "", boxStyle);
	            int newSelectedItemIndex = GUI.SelectionGrid(listRect, selectedItemIndex, listContent, 1, listStyle);
	            if (newSelectedItemIndex != selectedItemIndex)
	            {
	                selectedItemIndex = newSelectedItemIndex;
	                buttonContent = listContent[selectedItemIndex];
	            }
	        }
	         
	        if (done)
	            isClickedComboButton = false;
	         
	        return selectedItemIndex;
	    }
	     
	    public int SelectedItemIndex
	    {
	        get
	        {
	            return selectedItemIndex;
	        }
	        set
	        {
	            selectedItemIndex = value;
	        }
	    }
	}
}
