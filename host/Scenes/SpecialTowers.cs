// What the special towers and modes bind, on top of the game builder's plain prefabs: the flashlight's
// beam, the pot o' gold's pulse, the jack-o'-blaster's blast, the crossbow's and punching glove's shots,
// the door's button, the piggy bank's first deposit, the powers' reach, the timer bar's slide and what presents hold.
using UnityEngine;

public static partial class Scenes
{
	static void SpecialTowers(GameManager gm, TowerData td)
	{
		for (GameObject t = td.towerPrefab_Flashlight1; t; t = t.GetComponent<TowerBrain>().upgradeToThisTowerPrefab)
		{
			TowerTurret turret = AnimatedTurret(t);
			turret.myBeam = Sprite("Beam", turret.gameObject).gameObject;
			turret.myBeam2 = Sprite("Beam2", turret.gameObject).gameObject;
			turret.beamDamageAmount = 30f * t.GetComponent<TowerBrain>().towerLevel;
			turret.beamDamageGrowthPerSecond = turret.beamDamageAmount;
		}
		for (GameObject t = td.towerPrefab_PotOGold1; t; t = t.GetComponent<TowerBrain>().upgradeToThisTowerPrefab)
		{
			TowerTurret turret = AnimatedTurret(t);
			turret.projectilePrefab = null;
			turret.pulsePrefab = OneShot("Pulse");
			turret.pulseDamage = 5f * t.GetComponent<TowerBrain>().towerLevel;
			turret.stealsCoins = true;
			turret.pulseSlowAmount = 0.05f;
		}
		for (GameObject t = td.towerPrefab_JackOBlaster1; t; t = t.GetComponent<TowerBrain>().upgradeToThisTowerPrefab)
		{
			TowerTurret turret = AnimatedTurret(t);
			Projectile shot = turret.projectilePrefab.GetComponent<Projectile>();
			GameObject blast = OneShot("Blast");
			Add<BoxCollider>(blast, c => { c.center = new Vector3(turret.range * 0.5f, 0f, 0f); c.size = new Vector3(turret.range, 0.2f, 10f); });
			Add<Projectile>(blast, p =>
			{
				p.isBlast = p.doesNotTrackTarget = true; p.damage = shot.damage;
				p.mySpriteAnim = Sprite("Anim", blast).gameObject; p.mySpriteAnim2 = Sprite("Anim2", blast).gameObject;
				p.splatPrefab = shot.splatPrefab; p.splatbPrefab = shot.splatbPrefab;
			});
			turret.projectilePrefab = null;
			turret.blastPrefab = blast;
			turret.pulseDamage = shot.damage;
		}
		for (GameObject t = td.towerPrefab_Crossbow1; t; t = t.GetComponent<TowerBrain>().upgradeToThisTowerPrefab)
		{
			t.GetComponent<TowerBrain>().myTurret.projectilePrefab.GetComponent<Projectile>().doesNotTrackTarget = true;
		}
		for (GameObject t = td.towerPrefab_PunchingGlove1; t; t = t.GetComponent<TowerBrain>().upgradeToThisTowerPrefab)
		{
			Projectile glove = t.GetComponent<TowerBrain>().myTurret.projectilePrefab.GetComponent<Projectile>();
			glove.poofOnDestroy = true;
			glove.stunTime = 1f;
		}
		td.towerPrefab_PiggyBank1.GetComponent<PiggyBank>().currentCoins = 550;

		gm.TornadoPrefab.GetComponent<Tornado>().speedScale = 1f;
		foreach (GameObject power in new[] { td.towerPrefab_UFO, td.towerPrefab_Spider, td.towerPrefab_Whirlwind, td.towerPrefab_Oil })
		{
			TowerBrain brain = power.GetComponent<TowerBrain>();
			brain.maxActiveTime = 3f;
			brain.rechargeSpeedPerSecond = 0.2f;
		}
		SuperTowerTimerBar bar = GameObject.Find("backdrops/SuperTowerTimerBar").GetComponent<SuperTowerTimerBar>();
		bar.hiddenHeight = 1f;
		bar.speedPerSecond = 4f;
		bar.movingAnchor.transform.localPosition = new Vector3(0f, 1f, 0f);

		GameObject doorButton = Obj("DoorButton", gm.theDoorPrefab);
		doorButton.layer = ButtonLayer;
		doorButton.transform.localPosition = new Vector3(0f, 0f, -0.3f);
		Add<BoxCollider>(doorButton, c => c.size = new Vector3(0.125f, 0.125f, 0.4f));	// the door, half its tile: the rest of the tile takes taps
		Add<rui_instantbutton3>(doorButton, b => { b.targetObject = gm.theDoorPrefab; b.releaseMessageName = "OnTap"; });

		gm.secondsBetweenPresentSelfDestruct = 10f;
		gm.doodadPrefab_Sweater.GetComponent<Sweater>().secondsBetweenRubs = 5f;
		gm.doodadPrefab_Present.GetComponent<Obstacle>().spawnThisOnDeath = gm.doodadPrefab_Sweater;
	}

	/// <summary>The turret plays its fire and idle clips on a tk2dAnimatedSprite, as beam, pulse and blast turrets do.</summary>
	static TowerTurret AnimatedTurret(GameObject tower)
	{
		TowerTurret turret = tower.GetComponent<TowerBrain>().myTurret;
		if (!turret.GetComponent<tk2dAnimatedSprite>()) Add<tk2dAnimatedSprite>(turret.gameObject);
		return turret;
	}

	/// <summary>An effect that plays its clip once (a quarter second) and is gone.</summary>
	static GameObject OneShot(string name)
	{
		GameObject go = Engine.Prefab(name);
		Add<tk2dAnimatedSprite>(go, a => a.clips = new[] { new tk2dSpriteAnimationClip { name = "default", frameCount = 8 } });
		Add<OneShotAnim>(go);
		return go;
	}
}
