// Battery, piggy bank, power towers, beam/pulse/blast, presents and sweaters, doorbuster
// level, crossbow / pot o' gold / jack-o'-blaster / punching glove.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Button = TowerData.SellUpgradeButtonType;

public class SpecialTowerTests : TestGame
{
	GameManager gm;

	/// <summary>A road along row 3 from the door (0,3) to the bed (11,3), every tower enabled.</summary>
	static LevelDef Def(LEVEL_TYPE type = LEVEL_TYPE.LEVEL_TYPE_NORMAL)
	{
		var def = new LevelDef { name = "Test", levelType = type, startingCoins = 5000, numWaves = 20, mapWidth = 12, mapHeight = 8,
			waveTypes = new[] { WAVETYPE.WAVETYPE_NORMAL }, doorHP = 1000, doorX = 0, doorY = 3, creepHealthMult = 10f, numRoadTiles = 12,
			doodadArray = new DOODAD[16, 12], preplacedTowerArray = new TOWER_TYPE[16, 12], roadDirections = new GameTile.Direction[192] };
		for (int i = 0; i < 11; i++) def.roadDirections[i] = GameTile.Direction.eRight;
		foreach (var f in typeof(LevelDef).GetFields().Where(f => f.Name.StartsWith("enable"))) f.SetValue(def, true);
		return def;
	}

	/// <summary>
	/// Puts def in slot 0 as the only survival level and loads it directly. Two steps pass before
	/// the GameManager is looked up.
	/// </summary>
	void Start(LevelDef def)
	{
		Boot();
		GlobalData.levelDefs[0] = def;
		GlobalData._survivalLevelIDs = new[] { 0 };
		GlobalData._currentLevelIndex = 0;
		GlobalData._alreadySeenNewbieTutorial = true;
		GlobalData._currentGameDifficulty = Difficulty.hard;	// no tutorials
		GlobalData._sceneToLoad = "GameScene_1_Graveyard";
		Application.LoadLevel("GameCommonScene");
		Application.LoadLevelAdditive(GlobalData._sceneToLoad);
		GameHost.Step();
		GameHost.Step();
		gm = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
	}

	// Survival levels of the free pack, as shipped: presents; preplaced battery, piggy bank, pot o' gold and more;
	// power towers. The first doorbuster has the preplaced towers' map.
	const int PresentsLevel = 2, TowersLevel = 3, PowerLevel = 4;

	/// <summary>A fresh start, then a level of the free pack as shipped, on hard (no tutorials); creepHealth
	/// scales its creeps' health.</summary>
	void Play(int index, LEVEL_TYPE type = LEVEL_TYPE.LEVEL_TYPE_NORMAL, float creepHealth = 1f)
	{
		Boot();
		GlobalData.SetLevelPack(0);
		GlobalData._currentLevelType = type;
		// Multiplies the shipped def's own multiplier after the fresh start, so creepHealth 10
		// makes its creeps ten times as strong.
		GlobalData.levelDefs[GlobalData.GetCurrentLevelIDArray()[index]].creepHealthMult *= creepHealth;
		gm = PlayShipped(type, index);
	}

	GameTile Tile(int i, int j) { return gm.GetGameTile(i, j); }

	void TapTile(int i, int j)
	{
		// Taps the tile's button child, then waits 0.2 s for the menu it opens.
		GameHost.Tap(Tile(i, j).transform.Find("0_TileButton").gameObject);
		GameHost.Wait(0.2f);
	}

	void Build(int i, int j, TowerType type)
	{
		TapTile(i, j);
		// Picks the first build button for the type; a missing type makes First throw.
		GameHost.Tap(Tile(i, j).myBuildMenu.GetComponentsInChildren<BuildMenuButton>().First(b => b.towerType == type).mySprite.gameObject);
		GameHost.Wait(0.2f);
	}

	SellUpgradeMenuButton Menu(int i, int j, Button type)
	{
		TapTile(i, j);
		// Opens the tile's menu and returns the button without pressing it, so a test can read its
		// price or sign first.
		return Tile(i, j).mySellUpgradeMenu.GetComponentsInChildren<SellUpgradeMenuButton>().First(b => b.buttonType == type);
	}

	static void Press(SellUpgradeMenuButton button)
	{
		GameHost.Tap(button.mySprite.gameObject);
		GameHost.Wait(0.2f);
	}

	/// <summary>
	/// Steps frame by frame until done holds, checking before each step, so an already-true
	/// condition takes no step. Fails once seconds of game time have passed.
	/// </summary>
	static void Until(Func<bool> done, float seconds = 30f)
	{
		for (float t = 0f; !done(); t += GameHost.FrameTime)
		{
			Assert.True(t < seconds, "timed out");
			GameHost.Step();
		}
	}

	void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }

	[Fact]
	public void BatteryBoostsItsNeighboursAndSellsForItsPowerLeft()
	{
		Play(TowersLevel);	// a battery at (2,4) between Blasters at (1,4) and (3,4)
		Battery battery = Tile(2, 4).myTowerObj.GetComponent<Battery>();
		Assert.True(Tile(1, 4).myBatteryPoweredSprite.gameObject.activeSelf && Tile(3, 4).myBatteryPoweredSprite.gameObject.activeSelf);
		Assert.False(Tile(5, 4).myBatteryPoweredSprite.gameObject.activeSelf);

		Creep hit = null;
		Until(() => (hit = gm.activeCreeps.FirstOrDefault(c => c.HP < c.maxHP)) != null);
		Assert.Equal(30f, hit.maxHP - hit.HP);	// 10 x (1 + 2 x 1 battery)
		Assert.Equal(80f, battery.power);	// both Blasters have fired: each shot drains 10
		// 80 power of 100 shows as 0.8 on the bar, compared to three decimals.
		Assert.Equal(0.8f, battery.GetComponent<tk2dUIProgressBar>().Value, 3);

		SellUpgradeMenuButton sell = Menu(2, 4, Button.Sell);
		string price = sell.myPriceText.text;
		Assert.True(sell.mySparkSprite.gameObject.activeSelf);
		Press(sell);
		// A battery sells for sparks, priced by its power left, so at most 80 here.
		Assert.Equal(int.Parse(price), gm.numSparks);
		Assert.True(gm.numSparks > 0 && gm.numSparks <= 80);
		Assert.False(Tile(1, 4).myBatteryPoweredSprite.gameObject.activeSelf);
		Assert.False(Tile(3, 4).myBatteryPoweredSprite.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void PiggyBankEarnsInterestEachWaveAndIsSmashedForItsCoins()
	{
		Play(TowersLevel);	// a piggy bank at (5,4)
		PiggyBank bank = Tile(5, 4).myTowerObj.GetComponent<PiggyBank>();
		Assert.Equal(550, bank.currentCoins);
		Until(() => gm.currentWave == 2);
		// One wave adds 10% interest: 550 + 55 = 605, shown as a +55 floater.
		Assert.Equal(605, bank.currentCoins);
		Assert.Contains(All<Floater>(), f => f.myText.text == "+55");

		// Pausing stops further interest before the bank is sold.
		GameHost.Tap(Find("HUD/PauseButton"));
		SellUpgradeMenuButton sell = Menu(5, 4, Button.Sell);
		Assert.Equal("605", sell.myPriceText.text);
		int coins = gm.numCoins;
		Press(sell);
		Assert.Equal(coins + 605, gm.numCoins);
		// Selling pays out the 605 coins and leaves a smashed pig obstacle; the tower still counts
		// as built.
		Assert.NotNull(Tile(5, 4).myObstacle.GetComponent<SmashedPig>());
		Assert.Equal(1, gm.numTowersBuilt[(int)TowerType.PiggyBank]);
		NoErrors();
	}

	[Fact]
	public void PowerTowersActivateOneAtATimeAndRecharge()
	{
		// UFO (5,3), spider (7,3) and tornado (9,3) above the road's row 2, oil (2,4) beside its bend
		Play(PowerLevel);
		SuperTowerTimerBar bar = Find("backdrops/SuperTowerTimerBar").GetComponent<SuperTowerTimerBar>();
		// Waits until some creep has passed road tile 2, so the powers have targets.
		Until(() => gm.activeCreeps.Any(c => c.parentTile_i >= 2));
		Press(Menu(5, 3, Button.Upgrade));
		Assert.NotNull(gm.mySpider.GetComponent<GiantUFO>());
		SellUpgradeMenuButton spider = Menu(7, 3, Button.Upgrade);
		Assert.True(spider.myNoSmokingSign.gameObject.activeSelf);
		// While the UFO is active the spider shows a no-smoking sign, and pressing it starts
		// nothing.
		Press(spider);
		Assert.NotNull(gm.mySpider.GetComponent<GiantUFO>());
		TapTile(7, 3);	// closes the menu left open
		Until(() => gm.activeCreeps.Any(c => c.HP < c.maxHP));
		// While a power runs, the timer bar sits at the bottom, partly filled.
		Assert.Equal(0f, bar.movingAnchor.transform.localPosition.y);
		Assert.InRange(bar.progressBar.Value, 0.01f, 0.8f);
		Until(() => !gm.powerTowerIsActive);
		GameHost.Step();
		Assert.Null(gm.mySpider);
		TowerBrain ufo = Tile(5, 3).myTower;
		// The UFO is not ready again right after its use.
		Assert.False(ufo.activateIsReady);

		// Tilting left steers the tornado; it stays left of (11,2).
		GameHost.Tilt(-1f, 0f);
		Press(Menu(9, 3, Button.Upgrade));
		Creep rider = null;
		Until(() => (rider = gm.activeCreeps.FirstOrDefault(c => c.isRidingTornado)) != null);
		Assert.True(gm.mySpider.transform.position.x < Tile(11, 2).transform.position.x);
		Until(() => !gm.powerTowerIsActive);
		GameHost.Tilt(0f, 0f);
		Vector3 dropped = rider.transform.position;
		GameHost.Wait(0.5f);
		Assert.False(rider.isRidingTornado);
		// Once the tornado ends, its rider is dropped and walks on.
		Assert.NotEqual(dropped, rider.transform.position);

		Press(Menu(7, 3, Button.Upgrade));
		Until(() => gm.activeCreeps.Any(c => c.slowAmount == c.maxSlowAmount));
		Assert.True(bar.movingAnchor.transform.localPosition.y < 1f);
		Until(() => !gm.powerTowerIsActive);

		// The oil's power covers road tile (5,2) only while active.
		Press(Menu(2, 4, Button.Upgrade));
		RoadTile road = Tile(5, 2).myRoadTile.GetComponent<RoadTile>();
		Assert.True(road.oilSprite.activeSelf);
		Until(() => !gm.powerTowerIsActive);
		Assert.False(road.oilSprite.activeSelf);
		Until(() => ufo.activateIsReady);
		NoErrors();
	}

	[Fact]
	public void OilSlowsTheCreepsOnTheRoadWhileItLasts()
	{
		Play(PowerLevel);
		Until(() => gm.activeCreeps.Any(c => c.parentTile_i >= 2));
		Creep creep = gm.activeCreeps[0];
		// Sums the creep's movement over ten frames.
		float Walked()
		{
			float walked = 0f;
			for (int k = 0; k < 10; k++)
			{
				Vector3 from = creep.transform.position;
				GameHost.Step();
				walked += (creep.transform.position - from).magnitude;
			}
			return walked;
		}
		float dry = Walked();
		Press(Menu(2, 4, Button.Upgrade));
		// With oil, the creep covers 40 to 60% of its dry distance; afterwards it is back within
		// 10%.
		Assert.InRange(Walked(), 0.4f * dry, 0.6f * dry);
		Until(() => !gm.powerTowerIsActive);
		Assert.InRange(Walked(), 0.9f * dry, 1.1f * dry);
		NoErrors();
	}

	[Fact]
	public void BeamRampsWhileLockedPulseHitsAllInRangeBlastHitsOnceAndHurtsADoodad()
	{
		// a flashlight at (9,4), a pot o' gold at (7,2), a jack-o'-blaster at (10,2); the creeps ten times as
		// strong, so that the battery-powered Blasters by the door don't kill them first
		Play(TowersLevel, creepHealth: 10f);
		TowerTurret beam = Tile(9, 4).myTower.myTurret, pulse = Tile(7, 2).myTower.myTurret;
		Assert.Equal(TowerType.PotOGold, Tile(7, 2).myTower.towerType);
		Until(() => beam.targetLockedOn);
		GameHost.Wait(0.2f);
		float early = beam.currentBeamDamageAmount;
		GameHost.Wait(0.2f);
		// The beam's damage grows while it stays locked on.
		Assert.True(beam.currentBeamDamageAmount > early && beam.myBeam.activeSelf);
		Creep lit = beam.targetObj.GetComponent<Creep>();
		Assert.True(lit.HP < lit.maxHP);

		// Creeps whose sprite center lies within range (plus 0.1) of the pulse, measured in x and
		// y only.
		Func<List<Creep>> inRange = () => gm.activeCreeps.Where(c => Vector3.Scale(c.GetSpriteCenter() - pulse.transform.position, new Vector3(1, 1, 0)).magnitude < pulse.range + 0.1f).ToList();
		// Waits for a frame when the pulse has just fired, with its cooldown back at full, and at
		// least two creeps are in range.
		Until(() => pulse.currentCooldownTimeInSeconds == pulse.secondsToCoolDown * pulse.magicCooldownFactor && inRange().Count > 1);
		Assert.All(inRange(), c => Assert.True(c.slowAmount > 0f && c.HP < c.maxHP));

		Projectile blast = null;
		Until(() => (blast = All<Projectile>().FirstOrDefault(p => p.isBlast)) != null);
		var hits = blast.creepsAlreadyHit;
		GameHost.Wait(0.5f);
		// The blast is destroyed within 0.5 s, so the object tests false.
		Assert.False(blast);
		Assert.NotEmpty(hits);
		// No creep appears twice among those one blast has hit.
		Assert.Equal(hits.Distinct().Count(), hits.Count);
		Obstacle doodad = Tile(10, 5).myObstacle.GetComponent<Obstacle>();	// targeted, in the jack-o'-blaster's reach
		// Tapping the doodad targets it, and a later blast hurts it.
		TapTile(10, 5);
		Until(() => All<Projectile>().Any(p => p.isBlast && p.doodadsAlreadyHit.Count > 0));
		GameHost.Wait(0.2f);
		Assert.True(doodad.health < doodad.maxHP);
		NoErrors();
	}

	/// <summary>
	/// Every loaded object of type T.
	/// </summary>
	static T[] All<T>() { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	static SparkPickup[] Sparks() { return UnityEngine.Object.FindObjectsOfType(typeof(SparkPickup)).Cast<SparkPickup>().ToArray(); }

	[Fact]
	public void PresentsGiveWhatTheyHoldOrGoPoofAndSweatersDropSparks()
	{
		// Tower presents on rows 2-3 (the UFO at (7,3)), the sparks present at (6,3) and a plain present at (2,0),
		// with Blasters at (5,3) and (7,4)
		Play(PresentsLevel);
		// Tapping a tower present opens it into its tower, a UFO here.
		TapTile(7, 3);
		Until(() => Tile(7, 3).myTower);
		Assert.Equal(TowerType.UFO, Tile(7, 3).myTower.towerType);
		TapTile(6, 3);
		Until(() => Sparks().Length > 0);
		GameHost.Tap(Sparks()[0].gameObject);
		// Picking up the first spark gives 5 sparks.
		Assert.Equal(5, gm.numSparks);

		// the plain present is the first to go poof by itself, 10 s in, and the sweater it leaves drops sparks
		Until(() => Tile(2, 0).myObstacle.GetComponent<Sweater>());
		// The sweater drops sparks within 6 s, in line with its tile.
		Until(() => Sparks().Length > 0, 6f);
		Assert.Equal(Tile(2, 0).transform.position.x, Sparks()[0].transform.position.x);
		NoErrors();
	}

	[Fact]
	public void DoorbusterScoreDrainsATapTargetsTheDoorBustingItWinsAndZeroLoses()
	{
		// the first doorbuster: the preplaced towers' map, its battery-powered Blasters within reach of the door (0,3)
		Play(0, LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER);
		Assert.Equal(LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER, gm.def.levelType);
		// The score starts at 1,000,000 and drains, and a tap on the door costs some of it.
		Assert.Equal("Score 1000000", gm.scoreText.text);
		GameHost.Tap(Tile(0, 3).myObstacle.transform.Find("DoorButton").gameObject);
		GameHost.Wait(0.2f);
		Assert.StartsWith("Score 999", gm.scoreText.text);
		// The tap makes the door the target, marked by the arrow.
		Assert.Equal(Tile(0, 3).myObstacle, gm.currentDoodadTarget);
		Assert.True(gm.currentDoodadTargetArrow.gameObject.activeSelf);
		// Busting the door ends the game with a win.
		Until(() => gm.gameOver);
		GameHost.Wait(3f);
		Assert.Equal("Congratulations, You Win!", gm.gcm.gameOverSummaryDialog.GetComponent<GameOverSummary>().winOrLoseMessage.text);

		Play(0, LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER);
		gm.currentScore = 1000;	// the drain from 1,000,000 takes 14 minutes
		// At a score of 1000, it drains to zero within a second, and the game is lost.
		Until(() => gm.gameOver, 1f);
		GameHost.Wait(3f);
		Assert.Equal("Game Over!", gm.gcm.gameOverSummaryDialog.GetComponent<GameOverSummary>().winOrLoseMessage.text);
		NoErrors();
	}

	[Fact]
	public void ARaisedPlateStandsWhenBoltsHitIt()
	{
		LevelDef def = Def();
		def.doodadArray[3, 4] = DOODAD.DOODAD_SMALL_INDESTRUCTIBLE1_RAISED;	// between the crossbow and the road
		def.preplacedTowerArray[3, 5] = TOWER_TYPE.TOWER_TYPE_CUPIDSXBOW;
		Start(def);
		GameHost.Wait(20f);
		// The raised plate is still standing after 20 s of bolts.
		Assert.NotNull(Tile(3, 4).myObstacle);
		NoErrors();
	}

	[Fact]
	public void CrossbowPotOGoldJackAndGloveBuildWithinTheirLimitsAndFire()
	{
		Start(Def());
		Build(3, 4, TowerType.Crossbow);
		Build(6, 4, TowerType.PotOGold);
		Build(8, 2, TowerType.PunchingGlove);
		Build(10, 4, TowerType.JackOBlaster);
		int coins = gm.numCoins;
		// The four costs: 1000 crossbow, 750 pot o' gold, 750 glove and 320 jack-o'-blaster, so
		// 2820 coins are left.
		Assert.Equal(5000 - 1000 - 750 - 750 - 320, coins);
		Build(3, 2, TowerType.Crossbow);
		// A second crossbow is refused and costs nothing.
		Assert.Null(Tile(3, 2).myTowerObj);
		Assert.Equal(coins, gm.numCoins);

		// Waits in turn for a crossbow hit, a +1 floater, a stunned creep and a blast.
		Until(() => All<Projectile>().Any(p => p.towerType == TowerType.Crossbow && p.creepsAlreadyHit.Count > 0));
		Until(() => All<Floater>().Any(f => f.myText.text == "+1"));
		Until(() => gm.activeCreeps.Any(c => c.stunTimeRemaining > 0f));
		Until(() => All<Projectile>().Any(p => p.isBlast));
		NoErrors();
	}
}
