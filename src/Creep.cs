/*
 * A monster walking tile by tile from the door to the bed, each step toward the neighbour nearer
 * the bed (GameManager.GetDirectionTowardDest). It walks at its prefab's speed less slowAmount (at
 * least maxSlowAmount on oiled road while the oil lasts) and stands still while stunned or riding a
 * tornado. Projectile hits arrive as triggers and are handled as obstacles handle them; at HP 0 it pays
 * its coins and score and explodes. On the bed's tile it damages the bed and leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class Creep : MonoBehaviour
{
	/// <summary>
	/// Init hands out this value and then increments it, so each initialised creep gets its own ID,
	/// which pass-through projectiles record in creepsAlreadyHit.
	/// </summary>
	public static int nextCreepID;

	public CreepType creepType;
	public int ID;
	public float HP;
	/// <summary>
	/// Set by Init; the health bar shows HP / maxHP.
	/// </summary>
	public float maxHP;
	public float startingHP;			// HP of the first wave on the easiest settings
	public float speed;					// world units a second
	public float maxSlowAmount;
	/// <summary>
	/// Subtracted from speed; Hit raises it but never past maxSlowAmount.
	/// </summary>
	public float slowAmount;
	/// <summary>
	/// While either stun timer is above zero the creep stands still; Update counts both down
	/// together.
	/// </summary>
	public float stunTimeRemaining;
	public float stun2TimeRemaining;
	public float secondsOld;
	public bool isRidingTornado;
	public bool isBoss;
	public int coinValue;
	public int pointValue;
	public int bedDamage = 1;
	public float ufoDamagePerSecond;
	public bool dropsGoldSpark;
	public float myScale = 1.0f;
	public GameObject mySprite;
	public float healthBarHeight;
	public HealthBar myHealthBar;
	/// <summary>
	/// The tile last reached; while walking this is still the tile being left.
	/// </summary>
	public int parentTile_i;
	public int parentTile_j;
	public bool isDead;

	/// <summary>
	/// True from choosing the next tile until reaching it; SetParentTile clears it so the next
	/// Update picks a new direction.
	/// </summary>
	private bool walking;
	private int nextTile_i;
	private int nextTile_j;
	/// <summary>
	/// Splats parented to this creep; MakeSplat keeps at most four.
	/// </summary>
	private List<GameObject> mySplats = new List<GameObject>();
	/// <summary>
	/// Shared by every creep and found once by the first Init.
	/// </summary>
	private static GameManager gameManager;

	public static bool IsValidDestination(GameTile tile)
	{
		return !tile.IsImpassable() && tile.distFromDest >= 0;
	}

	public void SetParentTile(int i, int j)
	{
		parentTile_i = i;
		parentTile_j = j;
		// Clearing walking makes the next Update choose a direction from the new tile, which is
		// how CreepHook sets a dropped creep walking again.
		walking = false;
	}

	// HP grows by 15% of the prefab's for every wave after the first. The level's
	// creepDiffStartLevel and the difficulty (five waves a step) add waves, creepHealthMult scales
	// the lot, and slowCreeps levels walk at three quarters of the speed.
	public void Init()
	{
		if(!gameManager)
		{
			gameManager = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
		}
		ID = nextCreepID++;
		LevelDef def = gameManager.def;
		// Example: wave 3, creepDiffStartLevel 2 and difficulty 1 give 3 - 1 + 2 + 5 = 9 waves, so
		// maxHP is 2.35 times startingHP (100 becomes 235).
		int waves = gameManager.currentWave - 1 + def.creepDiffStartLevel + 5 * (int)gameManager.currentGameDifficulty;
		// A creepHealthMult of zero or less counts as 1.
		maxHP = startingHP * (1.0f + 0.15f * waves) * (def.creepHealthMult > 0 ? def.creepHealthMult : 1.0f);
		HP = maxHP;
		if(def.slowCreeps)
		{
			speed *= 0.75f;
		}
		GameObject bar = (GameObject)Instantiate(gameManager.healthBarPrefab);
		bar.transform.parent = transform;
		bar.transform.localPosition = new Vector3(0.0f, healthBarHeight, -0.04f);
		myHealthBar = bar.GetComponent<HealthBar>();
		myHealthBar.SetPercent(1.0f);
		// The bar stays hidden until Damage calls Show.
		bar.SetActiveRecursively(false);
		gameManager.activeCreeps.Add(this);
	}

	public Vector3 GetSpriteCenter()
	{
		return mySprite ? mySprite.transform.position : transform.position;
	}

	void Update()
	{
		// A dead creep is waiting for Destroy, and nothing moves after game over.
		if(isDead || gameManager.gameOver)
		{
			return;
		}
		// Age keeps counting while the creep rides a tornado or is stunned.
		secondsOld += Time2.deltaTime;
		if(isRidingTornado)
		{
			return;
		}
		if(stunTimeRemaining > 0 || stun2TimeRemaining > 0)
		{
			stunTimeRemaining -= Time2.deltaTime;
			stun2TimeRemaining -= Time2.deltaTime;
			return;
		}
		if(!walking)
		{
			GameTile.Direction dir = gameManager.GetDirectionTowardDest(parentTile_i, parentTile_j);
			if(dir == GameTile.Direction.eInvalid)
			{
				// With no way toward the bed the creep stays put and asks again next frame.
				return;
			}
			// Example: eUp from (3, 4) gives (3, 5); eLeft/eRight change i, eDown/eUp change j.
			nextTile_i = parentTile_i + (dir == GameTile.Direction.eLeft ? -1 : dir == GameTile.Direction.eRight ? 1 : 0);
			nextTile_j = parentTile_j + (dir == GameTile.Direction.eDown ? -1 : dir == GameTile.Direction.eUp ? 1 : 0);
			walking = true;
		}
		Vector3 target = gameManager.GetGameTilePos(nextTile_i, nextTile_j);
		// Keeping the creep's own z lets the equality test below succeed.
		target.z = transform.position.z;
		Vector3 toTarget = target - transform.position;
		// While the oil power is on, a creep on an oiled road tile walks at its most slowed speed
		bool onOil = gameManager.powerTowerIsActive && gameManager.activePowerTowerType == TowerType.Oil && gameManager.GetGameTile(parentTile_i, parentTile_j).myRoadTile;
		// Example: speed 1, slowAmount 0.2, maxSlowAmount 0.5 moves 0.5 a second on oil and 0.8
		// off it; the clamp at zero stops the creep rather than reversing it.
		float step = Mathf.Max(0.0f, speed - (onOil ? Mathf.Max(slowAmount, maxSlowAmount) : slowAmount)) * Time2.deltaTime;
		// Snapping onto the target when within one step makes the exact comparison below hold.
		transform.position = toTarget.magnitude <= step ? target : transform.position + toTarget * (step / toTarget.magnitude);
		if(transform.position == target)
		{
			SetParentTile(nextTile_i, nextTile_j);
			// Reaching the bed costs bedDamage and removes the creep with no reward.
			if(parentTile_i == gameManager.Dest_i && parentTile_j == gameManager.Dest_j)
			{
				gameManager.SendMessage("DamageBed", bedDamage);
				gameManager.myFancyBed.Jump();
				Leave();
			}
		}
	}

	void Leave()
	{
		// Set first so Update, triggers and damage calls ignore the creep until Destroy takes
		// effect.
		isDead = true;
		gameManager.activeCreeps.Remove(this);
		// The target arrow is unparented and hidden so it is not destroyed along with the creep.
		if(gameManager.currentDoodadTargetArrow.transform.parent == transform)
		{
			gameManager.currentDoodadTargetArrow.transform.parent = null;
			gameManager.currentDoodadTargetArrow.gameObject.SetActiveRecursively(false);
		}
		if(gameManager.currentDoodadTarget == gameObject)
		{
			gameManager.currentDoodadTarget = null;
		}
		Destroy(gameObject);
	}

	void Die()
	{
		// Several hits in one frame can each reach Die; this guard pays the reward once.
		if(isDead)
		{
			return;
		}
		gameManager.AddToCoins(coinValue);
		gameManager.AddToScore(pointValue);
		if(isBoss)
		{
			gameManager.AddToBossesKilled();
		}
		else
		{
			gameManager.AddToCreepsKilled();
		}
		GameObject floaterObj = gameManager.coinfloaterPool.Get();
		floaterObj.transform.position = GetSpriteCenter();
		// The floater starts above the health bar, scaled by myScale, or 0.15 up when the bar
		// height is zero.
		floaterObj.transform.Translate(0.0f, healthBarHeight > 0 ? healthBarHeight * myScale : 0.15f, 0.0f);
		Floater floater = floaterObj.GetComponent<Floater>();
		floater.myText.text = "+" + coinValue;
		floater.myText.Commit();
		floaterObj.SendMessage("PoolPostInit");

		GameObject explosion = gameManager.explosionPool.Get();
		explosion.transform.position = transform.position;
		explosion.transform.localScale = new Vector3(myScale, myScale, myScale);

		if(dropsGoldSpark)
		{
			GameObject spark = gameManager.gcm.poolManager.PoolGet(gameManager.gcm.goldSparkPrefab);
			spark.transform.position = transform.position;
			spark.SendMessage("PoolPostInit");
		}
		Leave();
	}

	void Damage(float amount)
	{
		HP -= amount;
		// HP may go below zero; only the bar's fraction is clamped.
		myHealthBar.SetPercent(HP > 0 ? HP / maxHP : 0);
		myHealthBar.Show(false);
	}

	void MakeSplat(GameObject splatPrefab)
	{
		// Walking backwards lets RemoveAt drop splats that were destroyed, returned to their pool
		// or reparented without skipping any.
		for(int i = mySplats.Count - 1; i >= 0; i--)
		{
			GameObject s = mySplats[i];
			if(!s || !s.activeSelf || s.transform.parent != transform)
			{
				mySplats.RemoveAt(i);
			}
		}
		if(!splatPrefab || mySplats.Count >= 4)
		{
			return;
		}
		GameObject splat = gameManager.splatPoolManager.PoolGet(splatPrefab);
		splat.transform.position = GetSpriteCenter();
		splat.transform.Translate(0.0f, 0.0f, -0.1f, Space.Self);
		splat.transform.parent = transform;
		mySplats.Add(splat);
	}

	void Hit(Projectile proj, float damage, float stunTime)
	{
		Damage(damage * proj.damageMult);
		// Stuns do not add up; the longer remaining time wins.
		stunTimeRemaining = Mathf.Max(stunTimeRemaining, stunTime);
		// Example: slowAmount 0.2, projectile 0.4, maxSlowAmount 0.3 gives 0.3.
		slowAmount = Mathf.Min(maxSlowAmount, Mathf.Max(slowAmount, proj.slowAmount));
	}

	// Sent to everything in a splash sphere; the direct target dies in its own OnTriggerEnter.
	void SplashDamage(Projectile proj)
	{
		if(isDead)
		{
			return;
		}
		Hit(proj, proj.splashDamage, proj.splashStunTime);
		if(HP <= 0 && gameObject != proj.targetObj)
		{
			Die();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		Projectile proj = other.GetComponent<Projectile>();
		// A projectile still arming passes through untouched.
		if(isDead || !proj || proj.timeToArm > 0)
		{
			return;
		}
		// Non-tracking and blast projectiles hit any creep they touch; others only their own
		// target.
		bool passesThrough = proj.doesNotTrackTarget || proj.isBlast;
		if(!passesThrough && proj.targetObj != gameObject)
		{
			return;
		}
		// The list of hit IDs keeps a pass-through projectile from hitting one creep twice.
		if(passesThrough && proj.creepsAlreadyHit != null && proj.creepsAlreadyHit.Contains(ID))
		{
			return;
		}
		if(proj.explodesOnImpact)
		{
			GameObject explosion = gameManager.explosionPool.Get();
			explosion.transform.position = transform.position;
			explosion.transform.rotation = proj.transform.rotation;
			explosion.transform.localScale = new Vector3(proj.splashRange, proj.splashRange, proj.splashRange);
		}
		if(proj.poofOnDestroy)
		{
			GameObject poof = gameManager.punchPoofPool.Get();
			poof.transform.position = proj.mySpriteAnim.transform.position;
			poof.transform.Translate(0.0f, 0.0f, -0.06f);
		}
		if(proj.splashDamage > 0)
		{
			// Mask 512 selects layer 9 only; this creep also gets the splash if it is in range.
			foreach(Collider hit in Physics.OverlapSphere(proj.transform.position, proj.splashRange, 512))
			{
				hit.SendMessage("SplashDamage", proj, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			// With no splash, a projectile whose damage multiplier is above 1 leaves its second
			// splat.
			MakeSplat(proj.damageMult > 1.0f ? proj.splatbPrefab : proj.splatPrefab);
		}
		if(proj.spawnOnImpact && proj.spawnPrefab)
		{
			GameObject spawned = (GameObject)Instantiate(proj.spawnPrefab);
			spawned.transform.position = transform.position;
			spawned.transform.rotation = proj.transform.rotation;
			Projectile spawnedProj = spawned.GetComponent<Projectile>();
			spawnedProj.damageMult = proj.damageMult;
			// The spawned projectile is ignored by the arming check above for its first second.
			spawnedProj.timeToArm = 1.0f;
		}
		// Direct damage comes after any splash, so the target may take both.
		Hit(proj, proj.damage, proj.stunTime);

		if(passesThrough)
		{
			if(proj.creepsAlreadyHit == null)
			{
				proj.creepsAlreadyHit = new List<int>();
			}
			proj.creepsAlreadyHit.Add(ID);
		}
		else if(proj.numBonusHitsLeft > 0 && proj.canAcquireNewTargets)
		{
			// A bonus hit sends the projectile on to another creep after it re-arms.
			proj.numBonusHitsLeft--;
			proj.targetObj = null;
			proj.timeToArm = proj.postBonusHitReArmTime;
		}
		else if(proj.myPool != null)
		{
			proj.myPool.Put(proj.gameObject);
		}
		else
		{
			Destroy(proj.gameObject);
		}

		// Die runs only after the projectile has been recycled or retargeted.
		if(HP <= 0)
		{
			Die();
		}
	}

	void OnTriggerStay(Collider other)
	{
		// Re-running entry on every physics step lets a projectile that arrived while arming hit
		// once it is armed.
		OnTriggerEnter(other);
	}

	public void ApplyBeamDamage(float damageAmount, bool isPoweredUp)
	{
		if(isDead)
		{
			return;
		}
		Damage(damageAmount);
		if(HP <= 0)
		{
			Die();
		}
	}

	public void ApplyPulseDamage(float damageAmount, GameObject splatPrefab)
	{
		if(isDead)
		{
			return;
		}
		Damage(damageAmount);
		MakeSplat(splatPrefab);
		if(HP <= 0)
		{
			Die();
		}
	}

	public void ApplyUFODamage()
	{
		// Example: 10 damage a second over a 0.02 s frame takes 0.2 HP per call.
		ApplyBeamDamage(ufoDamagePerSecond * Time2.deltaTime, false);
	}

	public void SetMaxSlow()
	{
		slowAmount = maxSlowAmount;
	}
}
