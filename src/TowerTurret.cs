/*
 * Aims and fires one tower turret each frame. Update keeps or replaces the current target: the
 * game manager's marked obstacle wins when it is in range, and otherwise GetNewTarget picks the
 * in-range creep with the smallest ID. The turret then turns toward the target and, once locked on
 * and cooled down, fires whichever of the projectile, pulse and blast prefabs are set. Beam
 * turrets skip that path and instead apply ramping damage on every locked-on frame. Every damage
 * amount is scaled by Battery_GetDamageMultiplier for the tile found as the turret's grandparent.
 */
using UnityEngine;

public class TowerTurret : MonoBehaviour {
	public GameObject targetObj;
	public bool doesNotTargetObstacles;
	public float turnSpeedPerSecond;
	public float range;
	public bool rotatesToFaceTarget;
	public bool createProjectileFacingTarget;
	public float facingTargetRandomAngleRange;
	public string fireAnimation;
	public string idleAnimation;
	public AudioClip fireSound;
	public float secondsToCoolDown;
	public float magicCooldownFactor;
	public GameObject projectilePrefab;
	public float projectileSpawnForwardAmount;
	public tk2dSprite myRangeSprite;
	public GameObject myBeam;
	public GameObject myBeam2;
	public float beamDamageAmount;
	public float beamDamageGrowthPerSecond;
	/// <summary>
	/// Ramps from 0 toward beamDamageAmount while locked on, and is reset to 0 whenever a new
	/// target is chosen or the beam loses its lock.
	/// </summary>
	public float currentBeamDamageAmount;
	private tk2dUIProgressBar myBeamStrengthBar;
	public GameObject pulsePrefab;
	public GameObject pulseSplatPrefab;
	public GameObject pulseSplatPrefab2;
	public float pulseDamage;
	public bool stealsCoins;
	public float pulseSlowAmount;
	public GameObject blastPrefab;
	/// <summary>
	/// True once the turret has finished turning toward targetObj; firing and beam damage only
	/// happen while it is set, and GetNewTarget clears it.
	/// </summary>
	public bool targetLockedOn;
	private float degreesBetween;
	private float sign;
	public float currentCooldownTimeInSeconds;
	/// <summary>
	/// One container shared by every turret, created by the first turret to wake and used as the
	/// parent of all pooled projectiles.
	/// </summary>
	public static GameObject projectileGroup;
	/// <summary>
	/// Set in Awake when the projectile prefab carries a slow; such turrets prefer targets that are
	/// not already slowed.
	/// </summary>
	private bool thisTowerSlowsTargets;
	private static GameManager gameManager;
	
	
	/// <summary>
	/// Every range test compares against range minus 0.001, so a target whose adjusted distance
	/// equals range exactly counts as out of range.
	/// </summary>
	private float AdjustedRange()
	{
		return range - 0.001f;
	}
	
	/// <summary>
	/// The cooldown actually used after each shot: 2 seconds becomes 2 × 0.955 = 1.91 seconds with
	/// the factor Awake assigns.
	/// </summary>
	private float AdjustedSecondsToCoolDown()
	{
		return (secondsToCoolDown * magicCooldownFactor);
	}
	
	void Awake()
	{
		// Assigned here, so any value set on the component beforehand is replaced.
		magicCooldownFactor = 0.955f;
		// Looked up once by scene path and kept in a static field shared by all turrets;
		// GetComponent on a null result throws if nothing exists at that path when the first
		// turret wakes.
		if(!gameManager)
		{
			GameObject gameManagerObj = GameObject.Find("_Managers/GameManager");
			gameManager = gameManagerObj.GetComponent<GameManager>();
		}
		
		thisTowerSlowsTargets = false;
		if(projectilePrefab)
		{
			Projectile projComp = projectilePrefab.GetComponent<Projectile>();
			if(projComp && (projComp.slowAmount > 0))
			{
				thisTowerSlowsTargets = true;
			}
		}
		
		targetLockedOn = false;
		currentBeamDamageAmount = 0;
		// Beam turrets start with both beam visuals hidden and get their own strength bar,
		// parented beside the turret under the tower and placed just below it; myBeam2 must be set
		// whenever myBeam is.
		if(myBeam)
		{
			myBeam.gameObject.SetActiveRecursively(false);
			myBeam2.gameObject.SetActiveRecursively(false);
			GameObject myBar = (GameObject)Instantiate(gameManager.beamStrengthBarPrefab);
			myBeamStrengthBar = myBar.GetComponent<tk2dUIProgressBar>();
			myBeamStrengthBar.transform.parent = transform.parent;
			myBeamStrengthBar.transform.localPosition = new Vector3(0, -0.12f, -0.029f);
			myBar.SetActiveRecursively(false);
		}
		
		currentCooldownTimeInSeconds = 0;
		if(!projectileGroup)
		{
			projectileGroup = new GameObject("_ProjectileGroup");
		}
			
		// The range indicator is scaled uniformly by range and starts hidden.
		myRangeSprite.transform.localScale = new Vector3(range, range, range);
		myRangeSprite.gameObject.SetActiveRecursively(false);
		
	}
	
	/// <summary>
	/// Always clears the lock and the beam ramp first. The marked obstacle wins if this turret may
	/// target obstacles and the obstacle is in range; otherwise the in-range creep with the
	/// smallest ID is chosen, skipping slowed creeps when ignoreIfSlowed is true. If nothing
	/// qualifies, targetObj is left as it was, so callers null it beforehand.
	/// </summary>
	void GetNewTarget(bool ignoreIfSlowed)
	{
		targetLockedOn = false;
		currentBeamDamageAmount = 0;
		if(gameManager.currentDoodadTarget && !doesNotTargetObstacles)
		{
			// Distance is shortened by |scale.x| × 0.125, so larger targets are reached sooner; a
			// target scaled 2 counts as 0.25 closer.
			float doodadRadiusAdj = Mathf.Abs(gameManager.currentDoodadTarget.transform.localScale.x * 0.125f);
			Vector3 newTargetVector = gameManager.currentDoodadTarget.transform.position - transform.position;
			// Only the x-y plane counts, so depth differences never affect range.
			newTargetVector.z = 0;
			float dist = newTargetVector.magnitude - doodadRadiusAdj;
			if(dist <= AdjustedRange())
			{
				targetObj = gameManager.currentDoodadTarget;
				return;
			}
		}
		
		Creep ofAllFound = null;
		// Every tagged creep in the scene is scanned, so the cost of each call grows with the
		// creep count.
		GameObject[] foundCreeps = GameObject.FindGameObjectsWithTag("Creep");
		foreach(GameObject creepObj in foundCreeps)
		{
			Creep creepComp = creepObj.GetComponent<Creep>();
			if(!creepComp)
				continue;
			
			if(ignoreIfSlowed && (creepComp.slowAmount > 0))
				continue;
			
			float creepRadiusAdj = Mathf.Abs(creepComp.transform.localScale.x * 0.125f);
			Vector3 newTargetVector = creepComp.GetSpriteCenter() - transform.position;
			newTargetVector.z = 0;
			float dist = newTargetVector.magnitude - creepRadiusAdj;
			
			if(dist > AdjustedRange())
				continue;
			
			if(!ofAllFound)
			{
				ofAllFound = creepComp;
				continue;
			}
			
			// On a tie, the creep found first is kept.
			if(creepComp.ID < ofAllFound.ID)
			{
				ofAllFound = creepComp;
			}
			
		} // end foreach(GameObject creepObj in foundCreeps)
		
		if(ofAllFound)
		{
			targetObj = ofAllFound.gameObject;
		}
		
	} // end GetNewTarget function
	
	/// <summary>
	/// Returns the signed angle in degrees from +x to the direction, ignoring z: positive when the
	/// direction points up, negative otherwise. (0, -1) gives 90 × -1 = -90, and a purely
	/// horizontal direction gives 0 or -180.
	/// </summary>
	private float GetVectorFacingInDegrees(Vector3 targetDir)
	{
		targetDir.z = 0;
		
		Vector3 rootVector = new Vector3(1, 0, 0);
		Vector3 rootVectorUp = new Vector3(0, 1, 0);
		
		float dirAngle = Vector3.Angle(targetDir, rootVector);
		float sign = Vector3.Dot(rootVectorUp, targetDir);
		sign = sign > 0 ? 1 : -1;
		return dirAngle * sign;
	}
	
	void Update() 
	{
		if(gameManager.gameOver)
			return;
		
		if(targetObj)
		{
			// A deactivated target, such as one returned to a pool, is dropped before the pause
			// check, so it is never kept across a pause.
			if(!targetObj.activeSelf)
				targetObj = null;
		}
		
		// Nothing below runs while time is effectively stopped, so cooldowns, turning and beam
		// damage all freeze.
		if(Time2.timeScale < 0.0001f)
			return;
		
		// Count down the projectile cooldown to 0.
		currentCooldownTimeInSeconds -= Time2.deltaTime;
		if(currentCooldownTimeInSeconds < 0.0f)
			currentCooldownTimeInSeconds = 0.0f;
		
		// Defaults for when no target is held; newTargetVector stays zero unless a branch below
		// measures a target.
		float startRadiusAdj = 0;
		float startDist = float.MaxValue;
		Vector3 newTargetVector = Vector3.zero;
		
		// A locked target is rechecked against range each frame and released once it leaves.
		if(targetObj && targetLockedOn)
		{
			Creep creepComp = targetObj.GetComponent<Creep>();
			// Creeps are measured from their sprite center, and anything else from its transform
			// position.
			Vector3 targetVec = creepComp ? creepComp.GetSpriteCenter() : targetObj.transform.position;
			newTargetVector = targetVec - transform.position;
			newTargetVector.z = 0;
			startRadiusAdj = Mathf.Abs(targetObj.transform.localScale.x * 0.125f);
			startDist = newTargetVector.magnitude - startRadiusAdj;
			if(startDist > AdjustedRange())
			{
				targetObj = null;
				targetLockedOn = false;
			}
		}
		
		// The marked obstacle takes over from any current target as soon as it is in range, and
		// the turret must turn toward it again before firing.
		if(gameManager.currentDoodadTarget != null && targetObj != gameManager.currentDoodadTarget)
		{
			Creep creepComp = gameManager.currentDoodadTarget.GetComponent<Creep>();
			Vector3 targetVec = creepComp ? creepComp.GetSpriteCenter() : gameManager.currentDoodadTarget.transform.position;
			newTargetVector = targetVec - transform.position;
			newTargetVector.z = 0;
			startRadiusAdj = Mathf.Abs(gameManager.currentDoodadTarget.transform.localScale.x * 0.125f);
			startDist = newTargetVector.magnitude - startRadiusAdj;
			if(startDist <= AdjustedRange())
			{
				targetObj = gameManager.currentDoodadTarget;
				targetLockedOn = false;
			}
		}
		
		if(!targetObj)
		{
			GetNewTarget(false);
		}
		
		// Add check here to make sure the target isn't slowed, if so, throw it out
		if(targetObj && targetObj != gameManager.currentDoodadTarget && thisTowerSlowsTargets)
		{
			Creep creepComp = targetObj.GetComponent<Creep>();
			if(creepComp && (creepComp.slowAmount > 0))
			{
				// A slowing turret drops an already slowed creep and looks for an unslowed one. If
				// none exists, GetNewTarget(true) leaves targetObj null, and the call below falls
				// back to any creep, slowed or not.
				targetObj = null;
				
				GetNewTarget(true);
			}
		}
		
		if(!targetObj)
		{
			GetNewTarget(false);
		}
			
		if(targetObj)
		{
			Creep creepComp = targetObj.GetComponent<Creep>();
			Vector3 targetVec = creepComp ? creepComp.GetSpriteCenter() : targetObj.transform.position;
			newTargetVector = targetVec - transform.position;
			newTargetVector.z = 0;
			float targetRadiusAdj = Mathf.Abs(targetObj.transform.localScale.x * 0.125f);
			// Measured before the turn; the firing step below uses this value for its final range
			// check.
			float dist = newTargetVector.magnitude - targetRadiusAdj;

			if(rotatesToFaceTarget)
			{
				// Before Turn
				degreesBetween = Vector3.Angle(newTargetVector, transform.right);
				sign = Vector3.Dot(transform.up, newTargetVector);
				sign = sign > 0 ? 1 : -1;
				
				// Do the Turn
				float deltaAngle = turnSpeedPerSecond * Time2.deltaTime;
				// An already locked turret snaps straight onto the target; otherwise it turns at
				// most turnSpeedPerSecond × deltaTime toward it. At 360 degrees per second and
				// 0.02 s frames the step is 7.2 degrees, so a target 30 degrees off is locked on
				// the fifth frame.
				float angleToTurn = targetLockedOn ? degreesBetween * sign : Mathf.Min(deltaAngle, degreesBetween) * sign;

				transform.Rotate(transform.forward, angleToTurn, Space.World);
				
				// The lock is granted on the frame whose step covers the remaining angle, so that
				// frame's turn already ends on the target.
				if(degreesBetween <= deltaAngle)
				{
					targetLockedOn = true;
				}
			}
			else
			{
				targetLockedOn = true;
			}
		
			// Beam turrets never take this path; they are handled after this block. The
			// projectile, pulse and blast branches are not exclusive, so a turret with several
			// prefabs set fires each of them, and each branch resets the cooldown.
			if(	targetLockedOn &&
				(currentCooldownTimeInSeconds <= 0) &&
				!myBeam)
			{
				
				// A target that left range between locking and firing is released, and no shot is
				// made this frame.
				if(dist > AdjustedRange())
				{
					targetLockedOn = false;
					currentBeamDamageAmount = 0;
					targetObj = null;
				}
				
				if(targetLockedOn && (projectilePrefab != null))
				{
					tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
					if(anim != null)
					{
						// Playing idle and then fire from frame 0 restarts the fire animation even
						// if it is still running; turrets without a tk2dAnimatedSprite fall back
						// to a tk2dSpriteAnimator.
						anim.Play(idleAnimation, 0);
						anim.Play(fireAnimation, 0);
					}
					else
					{
						tk2dSpriteAnimator spriteAnim = gameObject.GetComponent<tk2dSpriteAnimator>();
						spriteAnim.PlayFrom(idleAnimation, 0);
						spriteAnim.PlayFrom(fireAnimation, 0);
					}
						
					SoundManager.PlayOneShot(fireSound, 1, 1, null, null, 0.12f);
					// Bullets come from the shared pool and are placed at the tower, which is the
					// turret's parent.
					GameObject bullet = gameManager.projectilePoolManager.PoolGet(projectilePrefab);
					bullet.transform.parent = projectileGroup.transform;
					bullet.transform.position = transform.parent.transform.position;
					GameObject gtObj = transform.parent.parent.gameObject;
					GameTile gtComp = gtObj.GetComponent<GameTile>();
					// The tile ID is row-major: with mapW 10, ID 23 gives column 3 and row 2.
					int dest_i = gtComp.ID % gameManager.mapW;
					int dest_j = gtComp.ID / gameManager.mapW;
					Projectile projectileComp = bullet.GetComponent<Projectile>();
					// The multiplier is queried with the shot's total potential damage, counting
					// each remaining bonus hit; above 1, the bullet switches to its alternate
					// sprite when it has one.
					projectileComp.damageMult = gameManager.Battery_GetDamageMultiplier(dest_i, dest_j, projectileComp.damage * (projectileComp.numBonusHitsLeft + 1));
					if((projectileComp.damageMult > 1) && projectileComp.mySpriteAnim2)
					{
						projectileComp.mySpriteAnim.SetActiveRecursively(false);
						projectileComp.mySpriteAnim2.SetActiveRecursively(true);
					}
					TowerBrain towerBrainComp = transform.parent.gameObject.GetComponent<TowerBrain>();
					projectileComp.towerType = towerBrainComp.towerType;
					projectileComp.towerLevel = towerBrainComp.towerLevel;
					
					if(createProjectileFacingTarget)
					{
						float vectorAngle = GetVectorFacingInDegrees(newTargetVector);
						Projectile projComp = bullet.GetComponent<Projectile>();
						if(projComp.doesNotTrackTarget)
						{
							Creep creepComp2 = targetObj.GetComponent<Creep>();
							if(creepComp2)
							{
								GameObject gtObj2 = transform.parent.parent.gameObject;
								GameTile gtComp2 = gtObj2.GetComponent<GameTile>();
								
								// ID / mapW is the tower's row, the same value as dest_j above.
								int my_j2 = gtComp2.ID / gameManager.mapW;
								
								// The y of the creep's row center: parentTile_j × 0.25 - mapHeight
								// × 0.125 + 0.125. With mapHeight 8 and row 3 that is 0.75 - 1.0 +
								// 0.125 = -0.125.
								float creepTargetPos = creepComp2.parentTile_j * 0.25f - gameManager.def.mapHeight * 0.5f * 0.25f + 0.125f;
								if(creepComp2.parentTile_j == my_j2)
								{
									// if we're right on the same horizontal, then offset the projectile by np.abs the creep's vertical position and tile center
									if(Mathf.Abs(creepComp2.transform.position.y - creepTargetPos) < 0.05f)
									{
										// When the creep shares the tower's row and sits within
										// 0.05 of its center, the aim is made purely horizontal,
										// so a non-tracking shot travels straight along the row
										// rather than by the small vertical offset.
										Vector3 newTargetVectorAdj = newTargetVector;
										newTargetVectorAdj.y = 0;
										newTargetVectorAdj.z = 0;
										vectorAngle = GetVectorFacingInDegrees(newTargetVectorAdj);
									}
								}
							}
						}
						if(facingTargetRandomAngleRange != 0)
						{
							// The spread is uniform within plus or minus
							// facingTargetRandomAngleRange degrees of the aim.
							vectorAngle += Random.Range(-facingTargetRandomAngleRange, facingTargetRandomAngleRange);
						}
						bullet.transform.Rotate(0, 0, vectorAngle);
					}
					else
					{
						// Without facing, the bullet copies the turret's current rotation.
						bullet.transform.rotation = transform.rotation;
					}
					// Moves the spawn point forward along the bullet's own x axis, so this step
					// must come after the rotation.
					bullet.transform.Translate(projectileSpawnForwardAmount, 0, 0, Space.Self);
					Projectile bulletComp = bullet.GetComponent<Projectile>();
					bulletComp.targetObj = targetObj;
					// The bullet gets the turret's plain range, not the adjusted range.
					bulletComp.acquireRange = range;
						
					// Reset the cooldown
					currentCooldownTimeInSeconds = AdjustedSecondsToCoolDown();
				}
				
				if(targetLockedOn && (pulsePrefab != null))
				{
					// The pulse visual is sized by range, and the pulse hits every creep within
					// range, not only the target.
					GameObject newPulse = (GameObject)Instantiate(pulsePrefab);
					newPulse.transform.position = transform.position;
					newPulse.transform.localScale = new Vector3(range, range, range);
					
					tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
					anim.Play(idleAnimation, 0);
					anim.Play(fireAnimation, 0);

					SoundManager.PlayOneShot(fireSound, 1, 1, null, null, 0.12f);
					
					GameObject[] foundCreeps = GameObject.FindGameObjectsWithTag("Creep");
					foreach(GameObject creepObj in foundCreeps)
					{
						Creep pulseCreepComp = creepObj.GetComponent<Creep>();
						if(!pulseCreepComp)
							continue;
						
						Vector3 newTargetVector2 = pulseCreepComp.GetSpriteCenter() - transform.position;
						newTargetVector2.z = 0;
						float pulseRadiusAdj = Mathf.Abs(creepObj.transform.localScale.x * 0.125f);
						float dist2 = newTargetVector2.magnitude - pulseRadiusAdj;
						
						if(dist2 > AdjustedRange())
							continue;
						
						// Call steal coins if applicable
						if(stealsCoins)
						{
							// One coin per creep hit, with a floater raised above the creep by its
							// health bar height times its scale, or by 0.15 when it has no health
							// bar.
							gameManager.AddToCoins(1);
							GameObject coinFloaterObj = gameManager.coinfloaterPool.Get();
							coinFloaterObj.transform.position = pulseCreepComp.mySprite.transform.position;
							coinFloaterObj.transform.Translate(0, pulseCreepComp.healthBarHeight > 0 ?
							                                   			pulseCreepComp.healthBarHeight * pulseCreepComp.myScale : 0.15f, 0);
							Floater floaterComp = coinFloaterObj.GetComponent<Floater>();
							floaterComp.myText.text = "+" + 1;
							floaterComp.myText.Commit();
							coinFloaterObj.SendMessage("PoolPostInit");
						}
						
						// Apply pulse slow
						if(pulseSlowAmount > 0)
						{
							// Slow accumulates: each pulse adds to a creep's existing slowAmount.
							pulseCreepComp.slowAmount += pulseSlowAmount;
						}
						
						// Apply it
						float myDamageMult = 1.0f;
						GameObject gtObj = transform.parent.parent.gameObject;
						GameTile gtComp = gtObj.GetComponent<GameTile>();
						int dest_i = gtComp.ID % gameManager.mapW;
						int dest_j = gtComp.ID / gameManager.mapW;
						// Queried once per creep hit with the pulse's base damage; a multiplier
						// above 1 also selects the alternate splat.
						myDamageMult = gameManager.Battery_GetDamageMultiplier(dest_i, dest_j, pulseDamage);
						
						pulseCreepComp.ApplyPulseDamage(pulseDamage * myDamageMult, (myDamageMult > 1) ? pulseSplatPrefab2 : pulseSplatPrefab);
						
					}
						
					// Reset the cooldown
					currentCooldownTimeInSeconds = AdjustedSecondsToCoolDown();
				}
				
				if(targetLockedOn && blastPrefab != null)
				{
					tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
					anim.Play(idleAnimation, 0);
					anim.Play(fireAnimation, 0);
						
					SoundManager.PlayOneShot(fireSound, 1, 1, null, null, 0.12f);
					
					// For blast, we have to update the vector again to make sure it hits parallel perfectly
					GameObject tempDummy = new GameObject("TempFacingDummy");
					tempDummy.transform.position = transform.position;
					tempDummy.transform.right = newTargetVector;
					
					Creep blastCreepComp = targetObj.GetComponent<Creep>();
					if(blastCreepComp)
					{
						GameObject gtObj2 = transform.parent.parent.gameObject;
						GameTile gtComp2 = gtObj2.GetComponent<GameTile>();
						
						int my_j2 = gtComp2.ID / gameManager.mapW;

						float creepTargetPos = blastCreepComp.parentTile_j * 0.25f - gameManager.def.mapHeight * 0.5f * 0.25f + 0.125f;
						// The same row rule as for non-tracking projectiles: a creep within 0.05
						// of its row center is blasted along a purely horizontal direction.
						if(blastCreepComp.parentTile_j == my_j2)
						{
							// if we're right on the same horizontal, then offset the projectile by np.abs the creep's vertical position and tile center
							if(Mathf.Abs(blastCreepComp.transform.position.y - creepTargetPos) < 0.05f)
							{
								Vector3 newTargetVector2 = newTargetVector;
								newTargetVector2.y = 0;
								newTargetVector2.z = 0;
								tempDummy.transform.right = newTargetVector2;
								Debug.Log("BLAST H CORRECTION: newTargetVector = " + newTargetVector2);
							}
						}
					}
					
					GameObject newBlast = (GameObject)Instantiate(blastPrefab);
					newBlast.transform.position = transform.position;
					newBlast.transform.rotation = tempDummy.transform.rotation;
					GameObject gtObj = transform.parent.parent.gameObject;
					GameTile gtComp = gtObj.GetComponent<GameTile>();
					int dest_i = gtComp.ID % gameManager.mapW;
					int dest_j = gtComp.ID / gameManager.mapW;
					Projectile projectileComp = newBlast.GetComponent<Projectile>();
					// The blast's multiplier is queried with pulseDamage.
					projectileComp.damageMult = gameManager.Battery_GetDamageMultiplier(dest_i, dest_j, pulseDamage);
					
					BoxCollider coll = newBlast.GetComponent<BoxCollider>();
					// The collider is enabled explicitly on every new blast.
					coll.enabled = true;
					GameObject.DestroyObject(tempDummy);
						
					// Reset the cooldown
					currentCooldownTimeInSeconds = AdjustedSecondsToCoolDown();
				}
					
			
			}
			
		} // end if(targetObj)...
		
		// Beam specific
		if(myBeam != null)
		{
			// Beam damage is applied on every locked-on frame and ignores the cooldown. It ramps
			// by beamDamageGrowthPerSecond up to beamDamageAmount: at 10 per second with a cap of
			// 30, it reaches full strength after 3 seconds.
			if(targetLockedOn)
			{
				
				currentBeamDamageAmount += beamDamageGrowthPerSecond * Time2.deltaTime;
				if(currentBeamDamageAmount > beamDamageAmount)
					currentBeamDamageAmount = beamDamageAmount;
				
				float myDamageMult = 1.0f;
				GameObject gtObj = transform.parent.parent.gameObject;
				GameTile gtComp = gtObj.GetComponent<GameTile>();
				int dest_i = gtComp.ID % gameManager.mapW;
				int dest_j = gtComp.ID / gameManager.mapW;
				// The multiplier is queried with this frame's damage and chooses between the
				// normal and boosted beam visual.
				myDamageMult = gameManager.Battery_GetDamageMultiplier(dest_i, dest_j, currentBeamDamageAmount * Time2.deltaTime);
				
				if(myDamageMult <= 1)
				{
					myBeam.gameObject.SetActiveRecursively(true);
					myBeam2.gameObject.SetActiveRecursively(false);
				}
				else
				{
					myBeam.gameObject.SetActiveRecursively(false);
					myBeam2.gameObject.SetActiveRecursively(true);
				}
				
				tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
				if(!anim.IsPlaying(fireAnimation))
				{
					anim.Play(fireAnimation, 0);
				}
				
				// Beam length is the target distance measured this frame, minus the beam's own
				// local x offset, times 4: a distance of 1.0 with an offset of 0.1 gives a scale
				// of 3.6.
				float xScale = (newTargetVector.magnitude - myBeam.transform.localPosition.x) * 4;
				myBeam.transform.localScale = new Vector3(xScale, 1, 1);
				myBeam2.transform.localScale = new Vector3(xScale, 1, 1);
				// The bar shows the ramp as a fraction of the cap, from 0 to 1.
				myBeamStrengthBar.Value = currentBeamDamageAmount/beamDamageAmount;
				myBeamStrengthBar.gameObject.SetActiveRecursively(true);
				
				
				Creep creepComp = targetObj.GetComponent<Creep>();
				if(creepComp)
				{
					// Damage per frame is the ramped amount × deltaTime × multiplier; a target
					// carrying both a Creep and an Obstacle is damaged through each.
					creepComp.ApplyBeamDamage(currentBeamDamageAmount * Time2.deltaTime * myDamageMult, (myDamageMult > 1));
				}
				
				Obstacle obsComp = targetObj.GetComponent<Obstacle>();
				if(obsComp)
				{
					obsComp.ApplyBeamDamage(currentBeamDamageAmount * Time2.deltaTime * myDamageMult, (myDamageMult > 1));
				}
				
			}
			else
			{
				// Without a lock, the beam, its bar and its ramp all reset, so a regained lock
				// starts damage from 0 again.
				myBeam.gameObject.SetActiveRecursively(false);
				myBeam2.gameObject.SetActiveRecursively(false);
				
				tk2dAnimatedSprite anim = gameObject.GetComponent<tk2dAnimatedSprite>();
				if(!anim.IsPlaying(idleAnimation))
				{
					anim.Play(idleAnimation, 0);
				}
				
				currentBeamDamageAmount = 0;
				myBeamStrengthBar.gameObject.SetActiveRecursively(false);
			}
			
		} // end if(myBeam != null)...
		
	} // end update


} // end script
