/*
 * Destructible map obstacle. Awake builds a hidden health bar and two flashlight splat children.
 * Projectile triggers, splash messages and beam calls then subtract health, and KillMeNow pays
 * score and coins, clears the obstacle from every map tile, recalculates pathing and may spawn a
 * tower, a free object or a replacement obstacle. GameManager and its gcm are shared through
 * static fields found once by scene path, so the first Awake needs that object in the scene. Beam
 * hits light a flashlight splat that Update counts down, and blaster splats are capped at four
 * live ones, one per prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class Obstacle : MonoBehaviour
{
	public DoodadType doodadType;
	public bool notTargetable;
	public bool blocksProjectiles;
	public bool isLarge;
	public bool doesntCountAsDoodad;
	public bool isSweaterPresent;
	public bool isFlatPlate;
	public float health;
	public float maxHP;
	public int cashValue;
	public int pointValue;
	public GameObject mySprite;
	public GameObject myExplosionPrefab;
	public GameObject myScorchPrefab;
	public GameObject spawnThisOnDeath;
	public bool spawnIsATower;
	public bool spawnIsStandAlone;
	public bool spawnIsPooled;
	public bool isTheDoor;
	public int myGameTileID;
	public float healthBarHeight;
	public HealthBar myHealthBar;
	public GameObject myFlashlightSplat;
	public GameObject myFlashlightSplat2;
	private float flashlightSplatRemainingTime;
	private float flashlightSplatRemainingTime2;
	public bool isDead;
	public List<GameObject> myBlasterSplats;
	
	/// <summary>
	/// Static, so the scene lookup in Awake runs once for all obstacles; if the cached manager has
	/// been destroyed, Unity's null check in Awake is true again and the lookup reruns.
	/// </summary>
	private static GameManager gameManager;
	private static GameCommonManager gcm;
	
	
	void Awake()
	{
		isDead = false;
		
		if(!gameManager) 
		{
			GameObject gameManagerObject = GameObject.Find("_Managers/GameManager");
			gameManager = gameManagerObject.GetComponent<GameManager>();
			gcm = gameManager.gcm;
		}
		
		// maxHP is taken from the inspector health before any damage, so the bar starts full;
		// SetHealth later resets both together.
		maxHP = health;
		
		GameObject myHB = (GameObject)Instantiate(gameManager.healthBarPrefab);
		myHB.transform.parent = transform;
		myHB.transform.localPosition = Vector3.zero;
		
		// For example, with healthBarHeight 0 and x scale 2 the bar sits 0.125*2 = 0.25 above the
		// centre and 0.04 along local -z.
		myHB.transform.Translate(0.0f, healthBarHeight > 0 ? healthBarHeight : 0.125f*transform.localScale.x, -0.04f);  // default height scales with the obstacle
			
		myHealthBar = myHB.GetComponent<HealthBar>();
		// The guard keeps the percent from going negative, and it also avoids 0/0 when health
		// starts at zero, since maxHP is then zero too.
		myHealthBar.SetPercent(health > 0 ? health / maxHP : 0);
		// Kept hidden until the first hit calls Show.
		myHB.SetActiveRecursively(false);
		
		myBlasterSplats = new List<GameObject>();
		myFlashlightSplat = (GameObject)Instantiate(gameManager.splatFlashlightPrefab);
		myFlashlightSplat.transform.parent = mySprite.transform;
		myFlashlightSplat.transform.localPosition = new Vector3(0.0f, 0.0f, -0.9f);
		// Both splats start off; Update switches each one on only while its remaining time is
		// positive.
		myFlashlightSplat.active = false;
		myFlashlightSplat2 = (GameObject)Instantiate(gameManager.splatFlashlightPrefab2);
		myFlashlightSplat2.transform.parent = mySprite.transform;
		myFlashlightSplat2.transform.localPosition = new Vector3(0.0f, 0.0f, -0.95f);
		myFlashlightSplat2.active = false;
		flashlightSplatRemainingTime = 0.0f;
		flashlightSplatRemainingTime2 = 0.0f;
	}

	void Start ()
	{
	}

	void Update ()
	{
		if(flashlightSplatRemainingTime > 0)
		{
			myFlashlightSplat.active = true;
			// This counts down with Time2.deltaTime, while ApplyBeamDamage sets the time from
			// Time.deltaTime.
			flashlightSplatRemainingTime -= Time2.deltaTime;
			if(flashlightSplatRemainingTime <= 0)
			{
				myFlashlightSplat.active = false;
			}
		}
		if(flashlightSplatRemainingTime2 > 0)
		{
			myFlashlightSplat2.active = true;
			flashlightSplatRemainingTime2 -= Time2.deltaTime;
			if(flashlightSplatRemainingTime2 <= 0)
			{
				myFlashlightSplat2.active = false;
			}
		}
	}
	
	/// <summary>
	/// Current and maximum health are set together, so the bar reads full; this path only gives
	/// whole-number health.
	/// </summary>
	public void SetHealth(int newHealth)
	{
		health = newHealth;
		maxHP = health;
	}
	
	/// <summary>
	/// Callers check isDead or health before calling; this method has no guard of its own, and it
	/// sets isDead only near its end.
	/// </summary>
	public void KillMeNow()
	{
		gameManager.AddToTerrainDestroyed();
		
		// Detaches the shared target arrow first, since a child is destroyed along with its
		// parent.
		if(gameManager.currentDoodadTargetArrow.transform.parent == gameObject.transform)
		{
			gameManager.currentDoodadTargetArrow.transform.parent = null;
			gameManager.currentDoodadTargetArrow.gameObject.SetActiveRecursively(false);
		}
		
		GameObject myExplosionInstance = (GameObject)Instantiate(myExplosionPrefab);
		myExplosionInstance.transform.position = transform.position;
		myExplosionInstance.transform.Rotate(0, 0, Random.Range(0, 360));
		// For example, x scale 2 gives 2*3*0.125 = 0.75; Abs keeps a negative, mirrored scale from
		// flipping the explosion.
		float scalemult = Mathf.Abs(transform.localScale.x*3.0f*0.125f);
		myExplosionInstance.transform.localScale = new Vector3(scalemult, scalemult, scalemult);
		// Parented to this obstacle's parent rather than to the obstacle, so it outlives the
		// Destroy below.
		myExplosionInstance.transform.parent = transform.parent;
		if(gameManager.currentDoodadTarget == gameObject)
		{
			gameManager.currentDoodadTarget = null;
			gameManager.currentDoodadTargetArrow.gameObject.active = false;
		}
		
		gameManager.AddToScore(pointValue);
		gameManager.AddToCoins(cashValue);
		
		// The floater shows "+" and the cash value above the sprite, e.g. "+25" for cashValue 25;
		// PoolPostInit is sent only after the text is committed.
		GameObject floaterInstance = gameManager.coinfloaterPool.Get();
		floaterInstance.transform.position = mySprite.transform.position;
		floaterInstance.transform.Translate(0.0f, healthBarHeight > 0 ? healthBarHeight : 0.15f, 0.0f);
		Floater floater = floaterInstance.GetComponent<Floater>();
		floater.myText.text = "+" + cashValue;
		floater.myText.Commit();
		floaterInstance.SendMessage("PoolPostInit");
		
		// No scorch is left on the e4thOfJuly tileset or when something spawns in place.
		if(gameManager.def.tileset != Tileset.e4thOfJuly && !spawnThisOnDeath)
		{
			GameObject myScorchInstance = (GameObject)Instantiate(myScorchPrefab);
			myScorchInstance.transform.position = mySprite.transform.position;
			myScorchInstance.transform.parent = transform.parent;
		}
		
		// Scans the whole mapW by mapH grid instead of using myGameTileID, so every tile that
		// holds this obstacle is cleared before pathing is recalculated.
		for (int x = 0; x < gameManager.mapW; x++)
		{
			for (int y = 0; y < gameManager.mapH; y++)
			{
				GameTile myGameTile = gameManager.theMap[x, y].GetComponent<GameTile>();
				if(myGameTile.myObstacle == gameObject)
				{
					myGameTile.myObstacle = null;
				}
			}
		}
		
		// re-calc pathing on tile death
		gameManager.CalculatePathing();

		// Assumes the parent is a GameTile. There are three modes: a tower registered on the tile,
		// a standalone object (pooled or not) at this position, or a replacement obstacle
		// registered on the tile.
		if(spawnThisOnDeath)
		{
			GameObject myGameTileObject = transform.parent.gameObject;
			GameTile myGameTile = myGameTileObject.GetComponent<GameTile>();
			
			
			if(spawnIsATower)
			{
				myGameTile.myTowerObj = (GameObject)Instantiate(spawnThisOnDeath);
				myGameTile.myTowerObj.transform.position = myGameTile.transform.position;
				myGameTile.myTowerObj.transform.parent = myGameTile.transform;
				
				myGameTile.myTower = myGameTile.myTowerObj.GetComponent<TowerBrain>();
			}
			else if(spawnIsStandAlone)
			{
				if(spawnIsPooled)
				{
					GameObject myInstance = gcm.poolManager.PoolGet(spawnThisOnDeath);
					myInstance.transform.position = transform.position;
					myInstance.transform.rotation = Quaternion.identity;
					myInstance.SendMessage("PoolPostInit");
				}
				else
				{
					GameObject myObstacleInstance = (GameObject)Instantiate(spawnThisOnDeath);
					myObstacleInstance.transform.position = myGameTile.transform.position;
				}
				// Only the standalone case recalculates pathing a second time, after the new
				// object exists.
				gameManager.CalculatePathing();
			}
			else
			{
				myGameTile.myObstacle = (GameObject)Instantiate(spawnThisOnDeath);
				myGameTile.myObstacle.transform.position = myGameTile.transform.position;
				myGameTile.myObstacle.transform.parent = myGameTile.transform;
				
				Obstacle myObst = myGameTile.myObstacle.GetComponent<Obstacle>();
				// The replacement takes this tile's ID, which blast projectiles use in
				// doodadsAlreadyHit.
				myObst.myGameTileID = myGameTile.ID;
			}
		}
		
		
		
		if(gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER && isTheDoor)
		{
			// GAME OVER
			gameManager.showGameOverDialogDelay = gameManager.youWinGloryTime;
			gameManager.gameOver = true;
		}
		
		isDead = true;
		
		// Reaches this object and all its children, so pooled OneShotAnim children go back to
		// their pool instead of being destroyed with it.
		gameObject.BroadcastMessage("PutOneShotAnims", SendMessageOptions.DontRequireReceiver);
		
		Object.DestroyObject (gameObject);
	}
	
	
	/// <summary>
	/// First drops null or inactive entries, walking backwards so RemoveAt doesn't skip any. A
	/// pooled splat is then added only if fewer than four remain and none was cloned from the same
	/// prefab (matched by the "(Clone)" name).
	/// </summary>
	void MakeSplat(Projectile proj, bool forceSplatOnSelf = false)
	{
		for(int i = myBlasterSplats.Count-1; i >= 0; i--)
		{
			if(myBlasterSplats[i] == null || !myBlasterSplats[i].activeSelf)
			{
				myBlasterSplats.RemoveAt(i);
			}
		}
			
		if(myBlasterSplats.Count < 4)
		{
			// A damageMult above 1 picks splatbPrefab: 1.5 uses it, while 1.0 uses splatPrefab.
			var splatPrefab = proj.damageMult > 1.0f ? proj.splatbPrefab : proj.splatPrefab;
			var found = false;
				
			for(int i = 0; i < myBlasterSplats.Count; i++)
			{
				if(myBlasterSplats[i].name == splatPrefab.name + "(Clone)")
				{
					found = true;
					break;
				}
			}
			
			if(!found)
			{
				GameObject newSplat = gameManager.splatPoolManager.PoolGet(splatPrefab);
				// Blasts, the door and splash hits splat at this obstacle's centre; direct hits
				// splat where the projectile is.
				newSplat.transform.position = proj.isBlast || isTheDoor || forceSplatOnSelf ? transform.position : proj.transform.position;
				newSplat.transform.Translate(0.0f, 0.0f, -0.1f, Space.Self);
				newSplat.transform.localScale = Vector3.one;
				newSplat.transform.parent = transform.parent;
				myBlasterSplats.Add(newSplat);
			}
			
		}
	}

	/// <summary>
	/// Sent by OnTriggerEnter to every collider in the splash sphere, including the directly hit
	/// obstacle. The direct target is not killed here even at zero health; its own OnTriggerEnter
	/// finishes the kill after applying direct damage.
	/// </summary>
	void SplashDamage(Projectile proj)
	{
		if(isDead || isTheDoor || notTargetable)
		{
			return;
		}
		
		// For example, splashDamage 10 with damageMult 1.5 removes 15 health.
		health -= proj.splashDamage * proj.damageMult;
		
		myHealthBar.SetPercent(health > 0 ? health/maxHP : 0);
		myHealthBar.Show(isTheDoor);

		if(health <= 0 && gameObject != proj.targetObj)
		{
			KillMeNow();
		}
		else
		{
			MakeSplat(proj, true);
		}
	}

	
	/// <summary>
	/// Order of the hit: filter the projectile, reposition it, spawn effects, apply splash or
	/// splat, apply direct damage, remove the projectile, then die if health is gone.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{	
		if(isDead)
		{
			return;
		}
		
		if( isTheDoor && gameManager.def.levelType != LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER )
		{
			return;
		}
		
		Projectile myProjectile = other.gameObject.GetComponent<Projectile>();
		
		// if not a projectile, exit
		if(!myProjectile)
		{
			return;
		}
		
		// if it's not targeting me
		if(!myProjectile.doesNotTrackTarget && myProjectile.targetObj != gameObject)
		{
			// and i don't block it, exit
			if( !blocksProjectiles || (blocksProjectiles && myProjectile.canNotBeBlocked) )
			{
				return;
			}
		}
		
		// passed all the targeting tests, let's handle it...
		
		// special case for (homing) flame burst vs. (flat) light plates
		if(myProjectile.doesNotTrackTarget && (isFlatPlate))
		{
			return;
		}
		
		// special case for homing spray vs. door busters (visuals only)
		if(isTheDoor && myProjectile.doesNotTrackTarget && myProjectile.alreadyHitTheDoor)
		{
			return;
		}
		
		// special case for explosions (don't double hit me)
		if(myProjectile.isBlast && myProjectile.doodadsAlreadyHit.Contains(myGameTileID))
		{
			return;
		}
		
		// move to just in front of center for non-door-buster visuals and where movement of pooled bullet is an issue
		if(!isTheDoor && !myProjectile.isBlast)
		{
			// Large obstacles leave non-tracking projectiles where they are; everything else snaps
			// the projectile to this centre, keeps its z, then moves it 0.0625 along its own -x.
			if(!myProjectile.doesNotTrackTarget || !isLarge)
			{
				myProjectile.transform.position = new Vector3(transform.position.x, transform.position.y, myProjectile.transform.position.z);
				myProjectile.transform.Translate(-0.0625f, 0, 0, Space.Self);
			}
		}
		
		
		if(myProjectile.explodesOnImpact)
		{
			GameObject myExplosion = gameManager.explosionPool.Get();
			myExplosion.transform.position = transform.position;
			myExplosion.transform.rotation = myProjectile.transform.rotation;
			myExplosion.transform.localScale = new Vector3(myProjectile.splashRange, myProjectile.splashRange, myProjectile.splashRange);
		}
		
		if(myProjectile.poofOnDestroy)
		{
			GameObject myPoof = gameManager.punchPoofPool.Get();
			myPoof.transform.position = myProjectile.mySpriteAnim.transform.position;
			myPoof.transform.Rotate(0, 0, Random.Range(0, 360), Space.Self);
			myPoof.transform.Translate(0.0f, 0.0f, -0.06f);
		}
			
		// hit and splash area effects
		if(!isTheDoor && myProjectile.splashDamage > 0)  //SPLASH!!!
		{
			// Layer mask 512 limits the sphere to a single physics layer. Default SendMessage
			// options need a SplashDamage receiver on every collider found.
			Collider[] hitColliders = Physics.OverlapSphere(myProjectile.transform.position, myProjectile.splashRange, 512);
			
			
			
			for(int i = 0; i < hitColliders.Length; i++)
			{
				hitColliders[i].SendMessage("SplashDamage", myProjectile);		
			}
		}
		else
		{
			MakeSplat(myProjectile);
		}
		
		
		// special spawning effects
		if(myProjectile.spawnOnImpact && myProjectile.spawnPrefab)
		{
			GameObject myDamageAreaInstance = (GameObject)Instantiate(myProjectile.spawnPrefab);
			myDamageAreaInstance.transform.position = transform.position;
			myDamageAreaInstance.transform.rotation = myProjectile.transform.rotation;		
			Projectile myProj = myDamageAreaInstance.GetComponent<Projectile>();
			myProj.damageMult = myProjectile.damageMult;
			myProj.timeToArm = 1.0f;
		}
		
		// for exploding projectiles, we want them to be targetting doors for visual effects
		if(isTheDoor)
		{
			myProjectile.alreadyHitTheDoor = true;	
		}
		
		
		// actual damage
		if(!notTargetable)
		{
			// For example, damage 10, damageMult 2 and numBonusHitsLeft 2 give 10*2*3 = 60.
			float totalDamage = myProjectile.damage*myProjectile.damageMult;
			
			if(myProjectile.numBonusHitsLeft > 0)
			{
				totalDamage *= (myProjectile.numBonusHitsLeft+1);
			}
			
			
			health -= totalDamage;
			
			myHealthBar.SetPercent(health > 0 ? health/maxHP : 0);
			myHealthBar.Show(isTheDoor);
		}
		
		// vid hit sound - hard objects only
		if (myProjectile.towerType == TowerType.Shuriken||myProjectile.towerType==TowerType.PunchingGlove) {
			// The first sound is always played for these two tower types; one extra clip is picked
			// at random when hardImpactSounds has entries.
			SoundManager.PlayOneShot (myProjectile.hardImpactSound, 1.0f, 1.0f, null, null, 0.12f);
			if (myProjectile.hardImpactSounds != null && myProjectile.hardImpactSounds.Length > 0) {
				int index = Random.Range (0, myProjectile.hardImpactSounds.Length);
				SoundManager.PlayOneShot (myProjectile.hardImpactSounds [index], 0.6f, 1.0f, null, null, 0.12f);
			}

		}
	
		
		// remove projectile
		if(!myProjectile.isBlast)
		{
			// Non-tracking projectiles pass through the door and blasts are never removed here;
			// every other projectile goes back to its pool, or is destroyed if it has none.
			if(!isTheDoor || !myProjectile.doesNotTrackTarget)
			{
				if(myProjectile.myPool != null)
				{
					myProjectile.myPool.Put(myProjectile.gameObject);
				}
				else
				{
					Object.DestroyObject(myProjectile.gameObject);
				}
			}
		}
		
		// mark as "we hit this one"
		if(myProjectile.isBlast)
		{
			// Recorded after damage, so the doodadsAlreadyHit check above skips this tile on later
			// frames of the same blast.
			myProjectile.doodadsAlreadyHit.Add(myGameTileID);
		}
	
		// time to die? (the splash may already have killed it)
		if(health <= 0 && !isDead)
		{
			KillMeNow();
		}
	}
	
	/// <summary>
	/// Overlap on every physics step reruns the full hit logic. Repeat hits are stopped only by
	/// projectile removal, the blast ID list and alreadyHitTheDoor.
	/// </summary>
	void OnTriggerStay(Collider other)
	{	
		OnTriggerEnter(other);
	}
	
	/// <summary>
	/// Damage is applied as given, with no multiplier. The splat time is four frames' worth, e.g.
	/// about 0.067 s at 0.0167 s per frame, so the splat stays lit while the beam keeps calling and
	/// goes out shortly after it stops.
	/// </summary>
	public void ApplyBeamDamage(float damageAmount, bool isPoweredUp)
	{
		if(isDead)
		{
			return;
		}
		
		health -= damageAmount;
			
		// health bar stuff
		myHealthBar.SetPercent(health > 0 ? health/maxHP : 0);
		myHealthBar.Show(isTheDoor);
		
		// hit visual
		if(isPoweredUp)
		{
			flashlightSplatRemainingTime2 = Time.deltaTime*4.0f;
		}
		else
		{
			flashlightSplatRemainingTime = Time.deltaTime*4.0f;
		}
		
		// time to die?
		if(health <= 0)
		{
			KillMeNow();
		}
	}
}
