// Builder of every GameScene_* name: the game manager with its tile and path groups, the tower data,
// the camera, the backdrops, the HUD and every prefab the game binds (tiles, creeps, towers with their
// turrets and projectiles, doodads, door, bed, menus, floaters and pools), with plain values.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each name begins with GameScene_, the prefix GameHost.Boot tests to load GameCommonScene
	/// first and the named scene on top of it.
	/// </summary>
	public static readonly string[] GameSceneNames = { "GameScene_1_Graveyard", "GameScene_2_Mars", "GameScene_3_Ocean",
		"GameScene_4_JP", "GameScene_5_VDay", "GameScene_6_Patty", "GameScene_7_Easter", "GameScene_8_July", "GameScene_9_Halloween",
		"GameScene_10_Thanksgiving", "GameScene_11_XMas", "GameScene_12_Robots", "GameScene_13_Pirates" };

	/// <summary>
	/// Doodads and creeps are put on this layer, apart from the button layer that tiles, sparks and
	/// menu icons use.
	/// </summary>
	const int ObstacleLayer = 9;

	/// <summary>
	/// Builds the game scene in dependency order: the HUD before the editor dialog, the plain
	/// prefabs before the pools that reuse them, and the towers before the presents that spawn
	/// them. Editor runs this first and then looks up _Managers/GameManager, so those object names
	/// must stay.
	/// </summary>
	static void GameScene()
	{
		// The camera is built before anything else and later handed to the game manager as
		// mainCamera.
		Camera camera = CameraWithInput();
		nextSlot = 60;	// clear of the game common scene's buttons
		GameObject managers = Obj("_Managers");
		GameObject gmObj = Obj("GameManager", managers);
		var gm = Add<GameManager>(gmObj);
		gm.gameTilesGroup = Obj("GameTilesGroup", gmObj);
		Obj("PathGroup", gmObj);
		gm.creepsGroup = Obj("CreepsGroup", gmObj);
		GameObject backdrops = Obj("backdrops");
		gm.backdropsGroup = gm.backdropGroup = backdrops;
		GameObject timerBar = Obj("SuperTowerTimerBar", backdrops);
		Add<SuperTowerTimerBar>(timerBar, t => { t.progressBar = Add<tk2dUIProgressBar>(timerBar); t.movingAnchor = Obj("Anchor", timerBar); });
		var td = Add<TowerData>(Obj("_TowerData"));

		gm.mainCamera = camera;
		gm.def = new LevelDef();	// the engine serializes the field, so the scene holds a blank def until Start
		// A 12 by 8 grid of one-unit cells; the tile prefab's 1 by 1 button collider below matches
		// gameTileWH.
		gm.mapW = 12; gm.mapH = 8; gm.gameTileWH = 1f; gm.tileScale = 0.25f;
		gm.youWinGloryTime = 2f; gm.youLoseShameTime = 2f;
		gm.lightningPulseSpeedPerSecond = 3f;
		gm.pathGlowStepInterval = 0.1f; gm.pathGlowPulseInterval = 2f;
		gm.specialSplosionColors = new[] { Color.white };

		GameObject hud = Obj("HUD");
		gm.coinText = Text("CoinText", hud); gm.sparkText = Text("SparkText", hud); gm.scoreText = Text("ScoreText", hud);
		gm.waveText = Text("WaveText", hud); gm.debugText = Text("DebugText", hud);
		gm.sparkDisplay = Obj("SparkDisplay", hud);
		// Of the Play and Pause pair only one shows at a time, and PlayButton (UnpauseGame) starts
		// hidden. Editor places its own button under PlayButton's parent, so PlayButton must stay
		// in the HUD.
		gm.playButton = Button("PlayButton", hud, gmObj, "UnpauseGame");
		gm.playButton.SetActive(false);
		gm.pauseButton = Button("PauseButton", hud, gmObj, "PauseGame");
		gm.menuButton = Button("MenuButton", hud, gmObj, "OpenPauseMenu");
		// Each speed button names the speed it switches to: X1Button, visible at the start, sends
		// SetGameSpeed2x, and the hidden X2Button sends SetGameSpeed1x.
		gm.x1Button = Button("X1Button", hud, gmObj, "SetGameSpeed2x");
		gm.x2Button = Button("X2Button", hud, gmObj, "SetGameSpeed1x");
		gm.x2Button.SetActive(false);
		gm.currentCreepTargetArrow = Sprite("CreepTargetArrow", gmObj);
		gm.currentDoodadTargetArrow = Sprite("DoodadTargetArrow", gmObj);
		// Every game scene gets this empty dialog; only the editor scene fills it with buttons.
		gm.editorDialog = Dialog("EditorDialog", gmObj, "Editor");
		// GameDialogs puts the news panel's quit button at the last slot and then restores
		// nextSlot, so the buttons made after this line keep counting on from the HUD's; without
		// GameCommonScene it does nothing.
		GameDialogs(gmObj);

		gm.poofWhitePrefab = Plain("PoofWhite");
		gm.explosionPrefab = Plain("Explosion");
		gm.noSmokingPrefab = Plain("NoSmoking");
		gm.fullFloaterPrefab = FloaterPrefab("FullFloater");
		gm.sparkFloaterPrefab = FloaterPrefab("SparkFloater");
		GameObject bar = Engine.Prefab("HealthBar");
		Add<HealthBar>(bar, h => h.myBar = Add<tk2dUIProgressBar>(bar));
		gm.healthBarPrefab = bar;
		gm.beamStrengthBarPrefab = Engine.Prefab("BeamStrengthBar");
		Add<tk2dUIProgressBar>(gm.beamStrengthBarPrefab);
		gm.splatFlashlightPrefab = Plain("SplatFlashlight");
		gm.splatFlashlightPrefab2 = Plain("SplatFlashlight2");
		gm.splatUFOPrefab = Plain("SplatUFO");
		// The scorch prefabs carry tags, Scorch L for the large one and Scorch S for the small;
		// Doodad gives each doodad's own scorch the Scorch S tag too.
		gm.largeScorchPrefab = Plain("ScorchL", "Scorch L");
		gm.smallScorchPrefab = Plain("ScorchS", "Scorch S");
		gm.backdropPrefab = Plain("Backdrop");
		gm.creepHookPrefab = Engine.Prefab("CreepHook");
		Add<CreepHook>(gm.creepHookPrefab);

		GameObject pools = Obj("Pools", gmObj);
		// The explosion, spark floater and full floater pools reuse the prefabs assigned above, so
		// those assignments must come first; the other three pools get prefabs of their own.
		gm.explosionPool = Pool("ExplosionPool", pools, gm.explosionPrefab);
		gm.pinkPoofPool = Pool("PinkPoofPool", pools, Plain("PinkPoof"));
		gm.punchPoofPool = Pool("PunchPoofPool", pools, Plain("PunchPoof"));
		gm.coinfloaterPool = Pool("CoinFloaterPool", pools, FloaterPrefab("CoinFloater"));
		gm.sparkfloaterPool = Pool("SparkFloaterPool", pools, gm.sparkFloaterPrefab);
		gm.fullfloaterPool = Pool("FullFloaterPool", pools, gm.fullFloaterPrefab);
		gm.splatPoolManager = Add<GameObjectPoolManager>(Obj("SplatPoolManager", pools));
		gm.projectilePoolManager = Add<GameObjectPoolManager>(Obj("ProjectilePoolManager", pools));
		gm.creepPoolManager = Add<GameObjectPoolManager>(Obj("CreepPoolManager", pools));

		gm.gameTilePrefab = TilePrefab();
		// One road piece prefab serves both the closed and the open path prefabs.
		GameObject piece = Engine.Prefab("RoadPiece");
		Add<tk2dSprite>(piece);
		Add<RoadTile>(piece, r => r.oilSprite = Sprite("OilSprite", piece).gameObject);
		gm.pathPrefab = Engine.Prefab("Path");
		Add<CreepsPath>(gm.pathPrefab, p => p.roadPiecePrefab = piece);
		gm.openPathPrefab = Engine.Prefab("OpenPath");
		Add<CreepsOpenPath>(gm.openPathPrefab, p => p.roadPiecePrefab = piece);

		GameObject bed = Engine.Prefab("FancyBed");
		Add<FancyBed>(bed, f =>
		{
			f.mySprite = Sprite("BedSprite", bed);
			Add<BoxCollider>(f.mySprite.gameObject);
			f.myHPText = Text("HPText", Obj("HPGroup", bed));
			f.petGroup = Obj("PetGroup", bed);
			f.petSprites = new tk2dSprite[Enum.GetValues(typeof(PetType)).Length - 1];	// one per pet but None, in the enum's order
			// The loop casts i + 1, so i = 0 names the first sprite after (PetType)1; this lines
			// up only while None is 0 and the other pets follow from 1 without gaps.
			for (int i = 0; i < f.petSprites.Length; i++) f.petSprites[i] = Sprite(((PetType)(i + 1)).ToString(), f.petGroup);
		});
		gm.fancyBedPrefab = bed;
		// The door goes through Doodad for its collider, layer and Obstacle, with the default type
		// and no health, cash or points, and is kept out of the doodad count.
		gm.theDoorPrefab = Doodad("Door", default, 0, 0, 0, o => { o.isTheDoor = true; o.doesntCountAsDoodad = true; });
		Add<TheDoor>(gm.theDoorPrefab);
		// Doodad has already tagged the door Obstacle, so this reset has to follow it.
		gm.theDoorPrefab.tag = "Untagged";	// the saved game keeps the door apart from the doodads

		gm.SpiderPrefab = Engine.Prefab("GiantSpider");
		Add<GiantSpider>(gm.SpiderPrefab);
		gm.UFOPrefab = Engine.Prefab("GiantUFO");
		Add<GiantUFO>(gm.UFOPrefab, u => u.mySoundLoop = Add<AudioSource>(gm.UFOPrefab));
		gm.TornadoPrefab = Engine.Prefab("Tornado");
		Add<Tornado>(gm.TornadoPrefab, t => t.mySoundLoop = Add<AudioSource>(gm.TornadoPrefab));
		// The summoned things share one tag; the tornado's box is 0.25 across, the spider's and
		// UFO's 0.75, all 10 deep.
		foreach (GameObject special in new[] { gm.SpiderPrefab, gm.UFOPrefab, gm.TornadoPrefab })
		{
			special.tag = "SuperTowerSummonedThing";
			Add<BoxCollider>(special, c => c.size = special == gm.TornadoPrefab ? new Vector3(0.25f, 0.25f, 10f) : new Vector3(0.75f, 0.75f, 10f));
		}

		// Towers are built here, before the presents below read td.towerPrefab_* to choose what
		// they spawn.
		TowerPrefabs(td, gm);

		// For the plain doodads cash is a fifth of health and points twice it: S1 has 50 health,
		// 10 cash and 100 points, L2 has 400, 80 and 800.
		gm.doodadPrefab_S1 = Doodad("S1", DoodadType.eS1, 50, 10, 100);
		gm.doodadPrefab_S2 = Doodad("S2", DoodadType.eS2, 100, 20, 200);
		gm.doodadPrefab_S3 = Doodad("S3", DoodadType.eS3, 150, 30, 300);
		gm.doodadPrefab_L1 = Doodad("L1", DoodadType.eL1, 300, 60, 600, o => o.isLarge = true);
		gm.doodadPrefab_L2 = Doodad("L2", DoodadType.eL2, 400, 80, 800, o => o.isLarge = true);
		// The plates cannot be targeted and do not count as doodads; only the raised plate blocks
		// projectiles, and only the large flat one is large.
		gm.doodadPrefab_Plate_L_Flat = Doodad("PlateLFlat", DoodadType.ePlate_L_Flat, 100, 0, 0, o => { o.notTargetable = true; o.isLarge = true; o.isFlatPlate = true; o.doesntCountAsDoodad = true; });
		gm.doodadPrefab_Plate_S_Flat = Doodad("PlateSFlat", DoodadType.ePlate_S_Flat, 100, 0, 0, o => { o.notTargetable = true; o.isFlatPlate = true; o.doesntCountAsDoodad = true; });
		gm.doodadPrefab_Plate_S_Raised = Doodad("PlateSRaised", DoodadType.ePlate_S_Raised, 100, 0, 0, o => { o.notTargetable = true; o.blocksProjectiles = true; o.doesntCountAsDoodad = true; });
		gm.doodadPrefab_Present = Doodad("Present", DoodadType.ePresent, 50, 10, 100, o => o.isSweaterPresent = true);
		// Each tower present spawns the level-one prefab of its turret tower, or the single power
		// tower, when it is destroyed.
		gm.doodadPrefab_Present_Boomerang = Present("Boomerang", DoodadType.ePresent_Boomerang, td.towerPrefab_Boomerang1);
		gm.doodadPrefab_Present_Crossbow = Present("Crossbow", DoodadType.ePresent_Crossbow, td.towerPrefab_Crossbow1);
		gm.doodadPrefab_Present_Flashlight = Present("Flashlight", DoodadType.ePresent_Flashlight, td.towerPrefab_Flashlight1);
		gm.doodadPrefab_Present_JackOBlaster = Present("JackOBlaster", DoodadType.ePresent_JackOBlaster, td.towerPrefab_JackOBlaster1);
		gm.doodadPrefab_Present_PotOGold = Present("PotOGold", DoodadType.ePresent_PotOGold, td.towerPrefab_PotOGold1);
		gm.doodadPrefab_Present_Shuriken = Present("Shuriken", DoodadType.ePresent_Shuriken, td.towerPrefab_Shuriken1);
		gm.doodadPrefab_Present_UFO = Present("UFO", DoodadType.ePresent_UFO, td.towerPrefab_UFO);
		gm.doodadPrefab_Present_Whirlwind = Present("Whirlwind", DoodadType.ePresent_Whirlwind, td.towerPrefab_Whirlwind);
		// The sparks present spawns a stand-alone, pooled spark worth 5 instead of a tower.
		gm.doodadPrefab_Present_Sparks = Doodad("Present_Sparks", DoodadType.ePresent_Sparks, 50, 10, 100, o =>
		{
			o.isSweaterPresent = true; o.spawnThisOnDeath = SparkPrefab("PresentSpark", false, 5);
			o.spawnIsStandAlone = true; o.spawnIsPooled = true;
		});
		gm.doodadPrefab_smashedPiggyBank = Doodad("SmashedPiggyBank", DoodadType.eSmashedPiggyBank, 100, 0, 0, o => o.notTargetable = true);
		Add<SmashedPig>(gm.doodadPrefab_smashedPiggyBank);
		gm.doodadPrefab_Sweater = Doodad("Sweater", DoodadType.eSweater, 100, 20, 200, o => o.notTargetable = true);
		Add<Sweater>(gm.doodadPrefab_Sweater, s =>
		{
			s.mySpriteAnim = Add<tk2dSpriteAnimator>(gm.doodadPrefab_Sweater);
			s.idleAnim = "idle"; s.rubAnim = "rub";
		});

		// Indexed by enum value, so the array must hold the largest CreepType value; eNone is
		// skipped and its slot stays null.
		var creeps = new GameObject[12];
		foreach (CreepType type in Enum.GetValues(typeof(CreepType)))
		{
			if (type == CreepType.eNone) continue;
			// The class picks the numbers: a megaboss gets 400 HP, 5 bed damage and 100 coins,
			// another boss 150, 2 and 25, any other creep 30, 1 and 5. eBossSlow, for one, gets
			// speed 0.25 and, through CreepPrefab, 250 points.
			bool boss = type >= CreepType.eBossSlow, mega = type == CreepType.eMegaboss;
			float speed = type == CreepType.eSlow || type == CreepType.eBossSlow ? 0.25f : type == CreepType.eFast || type == CreepType.eBossFast ? 0.75f : 0.5f;
			creeps[(int)type] = CreepPrefab(type, mega ? 400f : boss ? 150f : 30f, speed, mega ? 5 : boss ? 2 : 1, mega ? 100 : boss ? 25 : 5, boss);
		}
		gm.creepSlowPrefab = creeps[(int)CreepType.eSlow]; gm.creepFastPrefab = creeps[(int)CreepType.eFast];
		gm.creepNormal1Prefab = creeps[(int)CreepType.eNormal1]; gm.creepNormal2Prefab = creeps[(int)CreepType.eNormal2];
		gm.creepNormal3Prefab = creeps[(int)CreepType.eNormal3]; gm.creepBossSlowPrefab = creeps[(int)CreepType.eBossSlow];
		gm.creepBossFastPrefab = creeps[(int)CreepType.eBossFast]; gm.creepBossNormal1Prefab = creeps[(int)CreepType.eBossNormal1];
		gm.creepBossNormal2Prefab = creeps[(int)CreepType.eBossNormal2]; gm.creepBossNormal3Prefab = creeps[(int)CreepType.eBossNormal3];
		gm.creepMegabossPrefab = creeps[(int)CreepType.eMegaboss];

		gm.buildMenuPrefab = Engine.Prefab("BuildMenu");
		Add<BuildMenu>(gm.buildMenuPrefab);
		gm.sellUpgradeMenuPrefab = Engine.Prefab("SellUpgradeMenu");
		Add<SellUpgradeMenu>(gm.sellUpgradeMenuPrefab, m => { m.appearSeconds = 0.15f; m.disappearSeconds = 0.15f; });
		// The sell and upgrade button prefab sends an empty message name from its icon, while the
		// build button sends BuildTower.
		td.genericSellUpgradeButtonPrefab = MenuButtonPrefab("SellUpgradeButton", typeof(SellUpgradeMenuButton), "");
		td.buildButtonPrefab_GenericTower = MenuButtonPrefab("BuildButton", typeof(BuildMenuButton), "BuildTower");
		SpecialTowers(gm, td);
	}

	/// <summary>
	/// A prefab with nothing but a name and a tag, Untagged unless one is given.
	/// </summary>
	static GameObject Plain(string name, string tag = "Untagged")
	{
		GameObject go = Engine.Prefab(name);
		go.tag = tag;
		return go;
	}

	static GameObjectPool Pool(string name, GameObject parent, GameObject prefab)
	{
		return Add<GameObjectPool>(Obj(name, parent), p => p.prefab = prefab);
	}

	/// <summary>A map cell: its button (tapped through the InputManager), battery, path, glow and distance marks.</summary>
	static GameObject TilePrefab()
	{
		GameObject tile = Engine.Prefab("GameTile");
		// The tapped part is a child button on the button layer with a 1 by 1 collider; it sends
		// OnRelease to the tile, where GameTile sits, not to itself.
		GameObject button = Obj("0_TileButton", tile);
		button.layer = ButtonLayer;
		Add<MeshRenderer>(button);
		Add<BoxCollider>(button, c => c.size = new Vector3(1f, 1f, 0.4f));
		Add<rui_instantbutton3>(button, b => { b.targetObject = tile; b.releaseMessageName = "OnRelease"; });
		Add<GameTile>(tile, t =>
		{
			t.myBatteryPoweredSprite = Sprite("BatteryPowered", tile, false);
			t.myPathSprite = Sprite("PathArrow", tile, false);
			t.myGlowSprite = Sprite("Glow", tile, false);
			t.myDistanceText = Text("Distance", tile);
			t.myDistanceText.gameObject.SetActive(false);
		});
		return tile;
	}

	/// <summary>
	/// Every doodad gets the Obstacle tag, the obstacle layer, a 0.25 box and its own explosion and
	/// scorch prefabs named after it, as S1Explosion and S1Scorch for S1.
	/// </summary>
	static GameObject Doodad(string name, DoodadType type, float health, int cash, int points, Action<Obstacle> bind = null)
	{
		GameObject doodad = Engine.Prefab(name);
		doodad.tag = "Obstacle";
		doodad.layer = ObstacleLayer;
		Add<BoxCollider>(doodad, c => c.size = new Vector3(0.25f, 0.25f, 10f));
		Add<Obstacle>(doodad, o =>
		{
			o.doodadType = type; o.health = health; o.cashValue = cash; o.pointValue = points;
			o.mySprite = Sprite("Sprite", doodad).gameObject;
			o.myExplosionPrefab = Plain(name + "Explosion");
			o.myScorchPrefab = Plain(name + "Scorch", "Scorch S");
			// bind runs before the size check, so a doodad that bind marks large, such as L1, has
			// its box grown from 0.25 to 0.5.
			bind?.Invoke(o);
			if (o.isLarge) doodad.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 10f);
		});
		return doodad;
	}

	static GameObject Present(string name, DoodadType type, GameObject tower)
	{
		// The prefab is named Present_ plus the name, as Present_Boomerang, with the same 50
		// health, 10 cash and 100 points as the plain present.
		return Doodad("Present_" + name, type, 50, 10, 100, o => { o.isSweaterPresent = true; o.spawnThisOnDeath = tower; o.spawnIsATower = true; });
	}

	static GameObject CreepPrefab(CreepType type, float hp, float speed, int bedDamage, int coins, bool boss)
	{
		GameObject creep = Engine.Prefab("Creep_" + type);
		creep.tag = "Creep";
		creep.layer = ObstacleLayer;
		Add<BoxCollider>(creep, c => c.size = new Vector3(0.3f, 0.3f, 10f));
		Add<Creep>(creep, c =>
		{
			// The derived values: maxSlowAmount is half the speed, pointValue ten times the coins
			// and ufoDamagePerSecond equal to startingHP, so an ordinary creep at speed 0.5 with 5
			// coins gets 0.25, 50 and 30.
			c.creepType = type; c.startingHP = hp; c.speed = speed; c.maxSlowAmount = speed * 0.5f;
			c.bedDamage = bedDamage; c.coinValue = coins; c.pointValue = coins * 10; c.isBoss = boss;
			c.ufoDamagePerSecond = hp; c.healthBarHeight = 0.15f; c.mySprite = Sprite("Sprite", creep).gameObject;
		});
		return creep;
	}

	/// <summary>Every tower: three levels of each turret tower, one of each power tower, battery and piggy bank.</summary>
	static void TowerPrefabs(TowerData td, GameManager gm)
	{
		GameObject poof = Plain("TowerPoof");
		// Names each tower by type and level, as Blaster1. upgradeCost is the given cost only when
		// there is a next tower, else 0, and sellValue halves the cost in integers: 180 sells for
		// 90, 1000 for 500.
		GameObject Tower(TowerType type, int level, int cost, GameObject next, Action<GameObject, TowerBrain> bind)
		{
			GameObject tower = Engine.Prefab(type + "" + level);
			tower.tag = "Tower";
			Add<TowerBrain>(tower, b =>
			{
				b.towerType = type; b.towerLevel = level; b.upgradeToThisTowerPrefab = next;
				b.upgradeCost = next ? cost : 0; b.sellValue = cost / 2; b.poofPrefab = poof;
				bind(tower, b);
			});
			return tower;
		}
		GameObject Turret(TowerType type, int cost)
		{
			GameObject next = null;
			// Built from level 3 down, so each level can point its upgrade at the one already
			// made; the level-one prefab comes back, and every level shares the same cost.
			for (int level = 3; level >= 1; level--)
			{
				// A copy per pass, so the lambda keeps this pass's level even if it runs later;
				// damage then comes out 10, 20 and 30 for levels 1 to 3.
				int lv = level;
				next = Tower(type, level, cost, next, (tower, b) =>
				{
					GameObject bullet = Engine.Prefab(type + "Projectile" + lv);
					bullet.tag = "Projectile";
					Add<BoxCollider>(bullet, c => c.size = new Vector3(0.05f, 0.05f, 10f));
					Add<Projectile>(bullet, p =>
					{
						p.mySpriteAnim = Sprite("Anim", bullet).gameObject; p.mySpriteAnim2 = Sprite("Anim2", bullet).gameObject;
						p.speedPerSecond = 3f; p.damage = 10f * lv; p.splatPrefab = Plain("Splat"); p.splatbPrefab = Plain("SplatB");
					});
					GameObject turretObj = Obj("Turret", tower);
					Add<tk2dSpriteAnimator>(turretObj);
					b.myTurret = Add<TowerTurret>(turretObj, t =>
					{
						t.range = 0.8f; t.secondsToCoolDown = 0.5f; t.turnSpeedPerSecond = 720f; t.projectilePrefab = bullet;
						t.fireAnimation = "fire"; t.idleAnimation = "idle"; t.createProjectileFacingTarget = true;
						t.myRangeSprite = Sprite("Range", turretObj);
					});
				});
			}
			return next;
		}
		GameObject Power(TowerType type, Type special)
		{
			// A power tower is one level with no cost or upgrade; it activates in place of
			// upgrading and has a charge bar and a ready sprite.
			return Tower(type, 1, 0, null, (tower, b) =>
			{
				b.activateInsteadOfUpgrade = true;
				b.frontSprite = Add<tk2dUIProgressBar>(Obj("Charge", tower));
				b.readySprite = Sprite("Ready", tower).gameObject;
				Component c = tower.AddComponent(special);
				if (c is SpiderTower s) s.SpiderPrefab = gm.SpiderPrefab;
				if (c is UFOTower u) u.SpiderPrefab = gm.UFOPrefab;
				if (c is WhirlwindTower w) w.TornadoPrefab = gm.TornadoPrefab;
			});
		}
		td.towerPrefab_Blaster1 = Turret(TowerType.Blaster, 180);
		td.towerPrefab_Glue1 = Turret(TowerType.Glue, 100);
		td.towerPrefab_Boomerang1 = Turret(TowerType.Boomerang, 300);
		td.towerPrefab_Shuriken1 = Turret(TowerType.Shuriken, 300);
		td.towerPrefab_Flashlight1 = Turret(TowerType.Flashlight, 600);
		td.towerPrefab_Crossbow1 = Turret(TowerType.Crossbow, 1000);
		td.towerPrefab_PotOGold1 = Turret(TowerType.PotOGold, 750);
		td.towerPrefab_JackOBlaster1 = Turret(TowerType.JackOBlaster, 320);
		td.towerPrefab_PunchingGlove1 = Turret(TowerType.PunchingGlove, 750);
		td.towerSkinPrefab = new GameObject[Enum.GetValues(typeof(CustomTowerSkin)).Length];	// a Blaster for each skin but None
		// Index 0 stays null; each other skin gets a fresh three-level Blaster chain, and only its
		// level-one prefab is renamed after the skin.
		for (int skin = 1; skin < td.towerSkinPrefab.Length; skin++)
			(td.towerSkinPrefab[skin] = Turret(TowerType.Blaster, 180)).name = (CustomTowerSkin)skin + "1";
		// Battery and piggy bank are single-level towers, so their upgrade cost is 0; the battery
		// starts full at 100 power.
		td.towerPrefab_Battery1 = Tower(TowerType.Battery, 1, 300, null, (tower, b) =>
			Add<Battery>(tower, bat => { bat.power = bat.maxPower = 100f; Add<tk2dUIProgressBar>(tower); }));
		td.towerPrefab_PiggyBank1 = Tower(TowerType.PiggyBank, 1, 550, null, (tower, b) =>
			Add<PiggyBank>(tower, p => { p.maxCoins = 1000; p.interestPercentage = 0.1f; }));
		td.towerPrefab_Oil = Power(TowerType.Oil, typeof(OilTower));
		td.towerPrefab_Spider = Power(TowerType.Spider, typeof(SpiderTower));
		td.towerPrefab_UFO = Power(TowerType.UFO, typeof(UFOTower));
		td.towerPrefab_Whirlwind = Power(TowerType.Whirlwind, typeof(WhirlwindTower));
	}

	/// <summary>A menu button: icon (the tapped part), price, no-smoking sign, coin and spark marks.</summary>
	static GameObject MenuButtonPrefab(string name, Type script, string message)
	{
		// Only the Icon child is on the button layer with a collider, so taps land on it and its
		// release message goes to the button root, where the script sits.
		GameObject button = Engine.Prefab(name);
		tk2dSprite icon = Sprite("Icon", button);
		icon.gameObject.layer = ButtonLayer;
		Add<BoxCollider>(icon.gameObject, c => c.size = new Vector3(0.2f, 0.2f, 0.4f));
		Add<rui_instantbutton3>(icon.gameObject, b => { b.targetObject = button; b.releaseMessageName = message; });
		Component c = button.AddComponent(script);
		if (c is SellUpgradeMenuButton s)
		{
			s.mySprite = icon; s.myPriceText = Text("Price", button); s.myNoSmokingSign = Sprite("NoSmoking", button);
			s.myCoinSprite = Sprite("Coin", button); s.mySparkSprite = Sprite("Spark", button); s.myTextBackingSprite = Sprite("Backing", button);
		}
		if (c is BuildMenuButton m)
		{
			m.mySprite = icon; m.myPriceText = Text("Price", button); m.myNoSmokingSign = Sprite("NoSmoking", button);
			m.myCoinSprite = Sprite("Coin", button); m.mySparkSprite = Sprite("Spark", button);
		}
		return button;
	}
}
