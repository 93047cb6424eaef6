/*
 * Drives one button of the sell/upgrade menu. Every frame, UpdateAppearance refreshes the icon,
 * price text, coin or spark sprite and the blocked sign from the tower and the player's coins.
 * SetAppearanceProgress, broadcast by the parent menu, scales the sprites and fades the range
 * sprite. UpgradeTower and SellTower share their names with the release messages the menu assigns;
 * each acts on the tower and then sends "Hide" to the parent menu.
 */
using UnityEngine;

public class SellUpgradeMenuButton : MonoBehaviour 
{
	public TowerData.SellUpgradeButtonType buttonType;
	
	public tk2dTextMesh myPriceText;
	public tk2dSprite myNoSmokingSign;
	public tk2dSprite mySprite;
	public tk2dSprite myCoinSprite;
	public tk2dSprite mySparkSprite;
	public tk2dSprite myTextBackingSprite;
	
	/// <summary>
	/// These static lookups are shared by all buttons. Unity's null test also treats destroyed
	/// objects as missing, so after a scene reload they are looked up again.
	/// </summary>
	static TowerData towerData;
	static GameManager gameManager;
	
	PiggyBank piggyBank;
	
	public TowerBrain myTower;
	public GameTile myGameTile;
	
	static Color redColor;
	
	void Awake ()
	{
		if (!towerData) {
			GameObject tempGO = GameObject.Find ("_TowerData");		
			towerData = tempGO.GetComponent<TowerData> ();
		}
		
		if (!gameManager) {
			GameObject tempGO2 = GameObject.Find ("_Managers/GameManager");		
			gameManager = tempGO2.GetComponent<GameManager> ();
		}
		
		redColor = new Color (1.0f, 0.3f, 0.3f, 1.0f);
	}
	
	// Use this for initialization
	void Start () 
	{
		UpdateAppearance ();
	}
	
	void UpgradeTower ()
	{
		
		// Activation and upgrade are checked separately, so one call can do both. Activation is
		// refused while a power tower is already active.
		if (myTower.activateInsteadOfUpgrade && myTower.activateIsReady && !gameManager.powerTowerIsActive) {
			myTower.gameObject.SendMessage ("OnActivate");
			transform.parent.gameObject.SendMessage ("Hide");
		}

		// When there is no upgrade prefab or coins fall short of upgradeCost, nothing happens and
		// the menu stays open.
		if (myTower.upgradeToThisTowerPrefab != null && gameManager.numCoins >= myTower.upgradeCost) {
		    myGameTile.UpgradeTower (false);
			transform.parent.gameObject.SendMessage ("Hide");
		}
	}
	
	void SellTower ()
	{	
		// SellTower is sent two levels up, to the object that holds the menu, and the menu is then
		// told to hide.
		transform.parent.parent.gameObject.SendMessage ("SellTower");
		transform.parent.gameObject.SendMessage ("Hide");
	}
	
	public void UpdateAppearance ()
	{
		if (!myTower) {
			return;
		}
		
		if (buttonType == TowerData.SellUpgradeButtonType.Sell) {
			//sell value
			Battery battery = myTower.gameObject.GetComponent<Battery>();
			if(battery) 
			{
				
				// For a battery tower, sellValue is overwritten with the battery's current value,
				// and the spark sprite replaces the coin sprite.
				myTower.sellValue = battery.GetCurrentSellValue();
				this.mySparkSprite.gameObject.SetActiveRecursively(true);
				this.myCoinSprite.gameObject.SetActiveRecursively(false);
					
			}
			else
			{
				this.mySparkSprite.gameObject.SetActiveRecursively(false);
				this.myCoinSprite.gameObject.SetActiveRecursively(true);
					
			}
			this.myNoSmokingSign.gameObject.SetActiveRecursively (false);
			
			
			//if it is a piggy bank, use the value for the progress of its container:
			piggyBank = myTower.gameObject.GetComponent<PiggyBank>();
			// A piggy bank's own value takes priority in the price text, and the icon switches to
			// the smash-pig sprite.
			if (piggyBank) {
				myPriceText.text = "" + piggyBank.GetCurrentSellValue();
				myPriceText.Commit();
				
				mySprite.SetSprite("biSmashPig");
			} else {
			
				myPriceText.text = "" + myTower.sellValue;
				myPriceText.Commit ();
			}
			
		} else if (buttonType == TowerData.SellUpgradeButtonType.Upgrade) {
			
			if (myTower.activateInsteadOfUpgrade) {
				mySprite.SetSprite ("biActivate");

				// The blocked sign shows when activation is not ready or a power tower is already
				// active.
				if (!myTower.activateIsReady || gameManager.powerTowerIsActive) {
					myNoSmokingSign.gameObject.SetActiveRecursively (true);
				} else {
					myNoSmokingSign.gameObject.SetActiveRecursively (false);
				}
			}
			
			Battery battery = myTower.gameObject.GetComponent<Battery>();
			if(battery) 
			{
				
				// The Upgrade branch also refreshes sellValue for battery towers and picks the
				// spark or coin sprite.
				myTower.sellValue = battery.GetCurrentSellValue();
				this.mySparkSprite.gameObject.SetActiveRecursively(true);
				this.myCoinSprite.gameObject.SetActiveRecursively(false);
		
			}
			else
			{
				this.mySparkSprite.gameObject.SetActiveRecursively(false);
				this.myCoinSprite.gameObject.SetActiveRecursively(true);
		
			}
			
			// With no upgrade target, the price, backing, coin and spark sprites are hidden. The
			// blocked sign is left alone for activation towers, whose state was set just above.
			if (!myTower.upgradeToThisTowerPrefab) {
				myPriceText.gameObject.SetActiveRecursively (false);
				if (! myTower.activateInsteadOfUpgrade) {
					myNoSmokingSign.gameObject.SetActiveRecursively (false);
				}
				myCoinSprite.gameObject.SetActiveRecursively (false);
				myTextBackingSprite.gameObject.SetActiveRecursively (false);
				mySparkSprite.gameObject.SetActiveRecursively (false);
								
			} else {
				myPriceText.text = "" + myTower.upgradeCost;
				// For example, 90 coins against a cost of 100 turns the price red and shows the
				// blocked sign.
				if (gameManager.numCoins >= myTower.upgradeCost) {
					myPriceText.color = Color.white;
					myNoSmokingSign.gameObject.SetActiveRecursively (false);
				} else {
					myPriceText.color = redColor;					
					myNoSmokingSign.gameObject.SetActiveRecursively (true);
				}
				myPriceText.Commit ();
			}
		}
	}
	
	void Update () 
	{
		// Running this every frame keeps the price color and blocked sign in step with the coin
		// count.
		UpdateAppearance ();
	}
	
	public void SetAppearanceProgress (float percent)
	{
		mySprite.transform.localScale = new Vector3 (percent, percent, percent);
		myNoSmokingSign.transform.localScale = new Vector3 (percent, percent, percent);
		
		// The range sprite is faded only while it is active, with its alpha set straight to the
		// progress value.
		if (myTower && myTower.myTurret && myTower.myTurret.myRangeSprite && myTower.myTurret.myRangeSprite.gameObject.active) {
			Color tmpColor = myTower.myTurret.myRangeSprite.color;
			tmpColor.a = percent;
			myTower.myTurret.myRangeSprite.color = tmpColor;
		}
	}
}
