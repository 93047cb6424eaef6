/*
 * Moves a tower projectile each frame, either homing on a target or flying straight. It returns
 * the projectile to its pool, or destroys it when it has no pool, once it has nothing to chase or
 * leaves the play area. PoolGet resets per-shot state on handout, and Awake calls it for instances
 * that have no pool. FaceTarget turns toward the target, limited to maxTurnRate per second.
 * GetNewTarget takes the game manager's current doodad target when it is in range, and otherwise
 * the in-range creep with the lowest ID. gameManager is static and shared by all projectiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public TowerType towerType;

	public int towerLevel;

	public GameObject mySpriteAnim;

	public GameObject mySpriteAnim2;

	public GameObject targetObj;

	public float speedPerSecond;

	public float stunTime;

	public float splashStunTime;

	public float damage;

	public float splashDamage;

	public float damageMult;

	public float splashRange;

	public float slowAmount;

	public bool canAcquireNewTargets;

	public bool doesNotTrackTarget;

	public bool canNotBeBlocked;

	public float acquireRange;

	public float maxTurnRate;

	public GameObject splatPrefab;

	public GameObject splatbPrefab;

	public bool explodesOnImpact;

	public bool spawnOnImpact;

	public GameObject spawnPrefab;

	public float timeToArm;

	public bool isBlast;

	public List<int> creepsAlreadyHit;

	public List<int> doodadsAlreadyHit;

	public bool alreadyHitTheDoor;

	public int numBonusHits;

	public float postBonusHitReArmTime;

	public bool notAllowedToTurnWhileReArming;

	public int numBonusHitsLeft;

	private static GameManager gameManager;

	public AudioClip softImpactSound;

	public AudioClip hardImpactSound;

	public AudioClip[] softImpactSounds;

	public AudioClip[] hardImpactSounds;

	public bool poofOnDestroy;

	public bool isDead;

	public GameObjectPool myPool;
	
	/// <summary>
	/// A null owningPool leaves myPool empty, so the shot is destroyed rather than returned when it
	/// ends.
	/// </summary>
	private void PoolGet(GameObjectPool owningPool)
	{
		base.transform.rotation = Quaternion.identity;
		this.myPool = owningPool;
		this.isDead = false;
		// The first projectile to initialise finds the manager, and the rest reuse the static
		// reference.
		if (!gameManager)
		{
			Projectile.gameManager = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
		}
		this.damageMult = 1f;
		this.mySpriteAnim2.gameObject.SetActiveRecursively(false);
		// Each new shot gets the full number of bonus hits again.
		this.numBonusHitsLeft = this.numBonusHits;
		if (this.doesNotTrackTarget)
		{
			// Non-tracking shots start with an empty list of creeps already hit.
			this.creepsAlreadyHit = new List<int>();
			this.FaceTarget();
		}
		if (this.isBlast)
		{
			// Blast shots start with an empty list of doodads already hit.
			this.doodadsAlreadyHit = new List<int>();
		}
		this.alreadyHitTheDoor = false;
		if (this.damageMult > 1f && this.mySpriteAnim2)
		{
			this.mySpriteAnim.SetActiveRecursively(false);
			this.mySpriteAnim2.SetActiveRecursively(true);
		}
	}

	private void Awake()
	{
		// Gives an instance made without a pool the same reset that a pooled handout gets.
		if (this.myPool == null)
		{
			this.PoolGet(null);
		}
	}

	private void FaceTarget()
	{
		if (this.doesNotTrackTarget)
		{
			return;
		}
		Creep targetCreep = this.targetObj.GetComponent<Creep>();
		// Creeps are aimed at by sprite centre, and other targets by transform position.
		Vector3 targetPos = (!targetCreep) ? this.targetObj.transform.position : targetCreep.GetSpriteCenter();
		Vector3 toTarget = targetPos - base.transform.position;
		// Flattened to the 2D plane, so only the in-plane angle counts.
		toTarget.z = 0f;
		float angle = Vector3.Angle(toTarget, base.transform.right);
		// Vector3.Angle has no sign. The sign comes from which side of the up axis the target lies
		// on. A target 30 degrees above the heading gives +30, one below gives -30, and an exact
		// zero counts as below.
		float side = Vector3.Dot(base.transform.up, toTarget);
		side = ((side <= 0f) ? -1f : 1f);
		float turn = angle * side;
		// The limit is in degrees per second. At 90 and a 0.02 s frame, each frame turns at most
		// 1.8 degrees. Zero or less turns straight to the target.
		if (this.maxTurnRate > 0f)
		{
			if (turn > this.maxTurnRate * Time2.deltaTime)
			{
				turn = this.maxTurnRate * Time2.deltaTime;
			}
			if (turn < -this.maxTurnRate * Time2.deltaTime)
			{
				turn = -this.maxTurnRate * Time2.deltaTime;
			}
		}
		base.transform.Rotate(base.transform.forward, turn, Space.Self);
	}
	
	private void Update()
	{
		// An inactive target counts as gone.
		if (this.targetObj != null && !this.targetObj.activeSelf)
		{
			this.targetObj = null;
		}
		// Any projectile's Update clears the shared doodad target on the manager once that target
		// becomes inactive.
		if (Projectile.gameManager.currentDoodadTarget != null && !Projectile.gameManager.currentDoodadTarget.activeSelf)
		{
			Projectile.gameManager.currentDoodadTarget = null;
		}
		// Counts down to exactly zero. GetNewTarget acquires nothing while this is still above
		// zero.
		if (this.timeToArm > 0f)
		{
			this.timeToArm -= Time2.deltaTime;
			if (this.timeToArm < 0f)
			{
				this.timeToArm = 0f;
			}
		}
		// A tracking shot without a target either searches again or ends. Shots that may not
		// acquire targets are returned to the pool or destroyed.
		if (!this.doesNotTrackTarget && !this.targetObj)
		{
			if (this.canAcquireNewTargets)
			{
				this.GetNewTarget();
				if (!this.targetObj)
				{
					// While unarmed, the search fails, so the shot keeps flying and curving at
					// maxTurnRate unless it is barred from turning until armed.
					if (!this.notAllowedToTurnWhileReArming || this.timeToArm <= 0f)
					{
						base.transform.Rotate(base.transform.forward, this.maxTurnRate * Time2.deltaTime, Space.Self);
					}
					base.transform.Translate(this.speedPerSecond * Time2.deltaTime, 0f, 0f, Space.Self);
				}
			}
			else if (this.myPool)
			{
				this.myPool.Put(base.gameObject);
			}
			else
			{
				UnityEngine.Object.DestroyObject(base.gameObject);
			}
			// Movement below is skipped for this frame, even when a target was just found.
			return;
		}
		if (!this.doesNotTrackTarget)
		{
			this.FaceTarget();
		}
		if (!this.doesNotTrackTarget)
		{
			Creep targetCreep = this.targetObj.GetComponent<Creep>();
			Vector3 targetPos = (!targetCreep) ? this.targetObj.transform.position : targetCreep.GetSpriteCenter();
			Vector3 toTarget = targetPos - base.transform.position;
			// Stops 0.125 short of the target centre without overshooting. With a distance of 0.3
			// and a step of 0.5, it moves 0.175. Inside that margin the step turns negative.
			float distance = toTarget.magnitude - 0.125f;
			float step = this.speedPerSecond * Time2.deltaTime;
			step = Mathf.Min(distance, step);
			base.transform.Translate(step, 0f, 0f, Space.Self);
		}
		else
		{
			// Straight shots never turn after PoolGet and keep their launch heading.
			base.transform.Translate(this.speedPerSecond * Time2.deltaTime, 0f, 0f, Space.Self);
		}
		// A shot more than 2.2 units from the origin on x or y is returned or destroyed.
		if (base.transform.position.y > 2.2f || base.transform.position.y < -2.2f || base.transform.position.x > 2.2f || base.transform.position.x < -2.2f)
		{
			if (this.myPool)
			{
				this.myPool.Put(base.gameObject);
			}
			else
			{
				UnityEngine.Object.DestroyObject(base.gameObject);
			}
		}
	}
	
	private void GetNewTarget()
	{
		if (this.timeToArm > 0f)
		{
			return;
		}
		if (Projectile.gameManager.currentDoodadTarget)
		{
			// The radius is the absolute value of scale x times 0.125, so a flipped scale still
			// gives a positive radius. Range is measured to the edge: with a radius of 0.25, a
			// doodad 1.25 away is within an acquireRange of 1.0.
			float doodadRadius = Mathf.Abs(Projectile.gameManager.currentDoodadTarget.transform.localScale.x * 0.125f);
			Vector3 toDoodad = Projectile.gameManager.currentDoodadTarget.transform.position - base.transform.position;
			toDoodad.z = 0f;
			if (toDoodad.magnitude - doodadRadius <= this.acquireRange)
			{
				this.targetObj = Projectile.gameManager.currentDoodadTarget;
				return;
			}
		}
		Creep creep = null;
		// Scans every object tagged Creep on each call, so a creep without that tag is never
		// chosen.
		foreach (GameObject creepObj in GameObject.FindGameObjectsWithTag("Creep"))
		{
			Creep creepComp = creepObj.GetComponent<Creep>();
			if (!creepComp)
			{
				continue;
			}
			float creepRadius = Mathf.Abs(creepComp.transform.localScale.x * 0.125f);
			Vector3 toCreep = creepComp.GetSpriteCenter() - base.transform.position;
			toCreep.z = 0f;
			// The same edge-distance rule as for doodads, measured from the creep's sprite centre.
			if (toCreep.magnitude - creepRadius > this.acquireRange)
			{
				continue;
			}
			if (!creep)
			{
				creep = creepComp;
			}
			else if (creepComp.ID < creep.ID)
			{
				creep = creepComp;
			}
		}
		// When nothing qualifies, targetObj is left as it was.
		if (creep)
		{
			this.targetObj = creep.gameObject;
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
	}
}
