/*
 * Drives a placed tower: it counts the tower on the game manager and plays a poof over it when it
 * appears. Towers flagged as power buttons recharge while inactive. On activation they hand their
 * timing to the game manager and show the super timer bar, and they stay active until
 * DeactivateAllPowerTowers clears isActive.
 */
using UnityEngine;

public class TowerBrain : MonoBehaviour {
	
	public TowerType towerType;
	public int towerLevel;
	
	public int upgradeCost;
	public GameObject upgradeToThisTowerPrefab;
	public int sellValue;
	
	public TowerTurret myTurret;
	
	public GameObject poofPrefab;
	
	//--- stuff for super powers ---
	public bool activateInsteadOfUpgrade;		// if this is true, we are a power button, not a upgrade button
	public float rechargeSpeedPerSecond;
	public bool activateIsReady;
	public float currentChargePercentage;
	public bool isActive;
	public float maxActiveTime;
	public tk2dUIProgressBar frontSprite;
	public GameObject readySprite;
	//------------------------------
	
	static GameManager gameManager;
	
	// Use this for initialization
	void Awake () {
		// The manager reference is static and looked up once, so every tower shares it.
		if( ! gameManager ) {
			var gameManagerObj = GameObject.Find( "GameManager" );
			gameManager = gameManagerObj.GetComponent< GameManager >();
		}
		gameManager.numTowersBuilt[ (int) towerType ] ++;
	
		// Power towers start fully charged and ready.
		if( activateInsteadOfUpgrade ) {
			isActive = false;
			activateIsReady = true;
			currentChargePercentage = 1;
			readySprite.SetActiveRecursively( true );
		}
		
		var poof = (GameObject) Instantiate( poofPrefab );
		poof.transform.position = transform.position;
		poof.transform.localScale = transform.localScale;
		poof.transform.Rotate( 0, 0, Random.Range( 0f, 360f ), Space.World );
		poof.transform.Translate( 0, 0, -0.1f, Space.World );
		poof.transform.parent = transform;	
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if( activateInsteadOfUpgrade && ! isActive ) {
			// Charge rises by rechargeSpeedPerSecond each second, so at 0.05 a full charge from
			// zero takes 20 seconds.
			currentChargePercentage += rechargeSpeedPerSecond * Time2.deltaTime;
			if( currentChargePercentage >= 1 ) {
				activateIsReady = true;
				readySprite.SetActiveRecursively( true );
			}
		}
		
		if( activateInsteadOfUpgrade ) {
			frontSprite.Value = currentChargePercentage;
		}
	}
	
	


	void OnActivate() {
		
		readySprite.SetActiveRecursively( false );
		currentChargePercentage = 0;
		frontSprite.Value = currentChargePercentage;
		activateIsReady = false;
		isActive = true;

		// The timing is copied onto the manager, and the timer bar is sent this tower as its
		// argument.
		gameManager.rechargeSpeedPerSecond = rechargeSpeedPerSecond;		
		gameManager.maxActiveTime = maxActiveTime;
		gameManager.activeTimeRemaining = maxActiveTime;
		gameManager.powerTowerIsActive = true;
		
		gameManager.backdropsGroup.BroadcastMessage( "ShowSuperTimerBar", this );
	}
	
	void DeactivateAllPowerTowers() {
		// Clearing isActive lets Update resume recharging.
		isActive = false;
	}
}
