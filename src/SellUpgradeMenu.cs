/*
 * Pops up a menu at a tower, with an upgrade button above it and a sell button below it. Show
 * builds both buttons through CreateButton, clamps them inside vertical limits, reveals the
 * turret's range sprite and broadcasts progress 0. Update then raises currentProgress toward
 * appearSeconds and broadcasts the ratio to children as SetAppearanceProgress. Hide switches to
 * disappearing, so progress counts down, and at zero the menu hides the range sprite and destroys
 * itself. Show and Hide are private and reached by message, as the buttons do with "Hide".
 */
using UnityEngine;

public class SellUpgradeMenu : MonoBehaviour 
{
	public float buttonWH;
	public float rowVertOffset;

	public Camera orthoCamera;
	
	public GameObject topButton;
	public GameObject bottomButton;
	
	public TowerBrain myTower;
	public GameTile myGameTile;
	
	/// <summary>
	/// Static, so the lookup in Awake runs once and every menu instance shares the result.
	/// </summary>
	static TowerData towerData;
	
	public string[] buttonIconSpriteNames;
	
	public bool appearing;
	public bool disappearing;

	public float currentProgress;
	public float appearSeconds;
	public float disappearSeconds;
	// Use this for initialization
	void Awake () 
	{
		appearing = true;
		
		// CreateButton indexes this with (int)buttonType, so the order must match the integer
		// values of SellUpgradeButtonType.
		buttonIconSpriteNames = new string[3];
		buttonIconSpriteNames[0] = "biSell";
		buttonIconSpriteNames[1] = "biUpgrade";
		buttonIconSpriteNames[2] = "biActivate";
		
		if (!towerData) {
			GameObject tempGO = GameObject.Find ("_TowerData");		
			towerData = tempGO.GetComponent<TowerData> ();
		}
		
		GameObject tempGO2 = GameObject.Find ("Main Camera");
		orthoCamera = tempGO2.GetComponent<Camera> ();
		
	}
	
	void Start () {
	}
	
	
	void Update () {
		if (appearing) {
			currentProgress += Time.deltaTime;
			
			if (currentProgress >= appearSeconds) {
				currentProgress = appearSeconds;
				appearing = false;
			}
			
			// The clamp above keeps this at or below 1. For example, with appearSeconds 0.5, a
			// progress of 0.25 s broadcasts 0.5.
			float interpVar = currentProgress / appearSeconds;
			
			gameObject.BroadcastMessage ("SetAppearanceProgress", interpVar);
		}
		
		if (disappearing) {
			// Counting down starts from the current progress, so a Hide during the appear
			// animation shrinks from the size reached so far.
			currentProgress -= Time.deltaTime;
			
			if (currentProgress <= 0.0f) {
				if (myTower && myTower.myTurret) {
					myTower.myTurret.myRangeSprite.gameObject.SetActiveRecursively (false);
				}
				DestroyObject (gameObject);
				// Returning here skips the broadcast to an object that is already scheduled for
				// destruction.
				return;
			}
			
			float interpVar = currentProgress / disappearSeconds;
			
			gameObject.BroadcastMessage ("SetAppearanceProgress", interpVar);
		}
	}
	
	GameObject CreateButton (TowerData.SellUpgradeButtonType buttonType) 
	{
		GameObject buttonInstance = (GameObject)Instantiate (towerData.genericSellUpgradeButtonPrefab);
		buttonInstance.transform.parent = transform;
		SellUpgradeMenuButton tempSUMBScript = buttonInstance.GetComponent<SellUpgradeMenuButton> ();
		tempSUMBScript.buttonType = buttonType;
		tempSUMBScript.myTower = myTower;
		tempSUMBScript.myGameTile = myGameTile;
		
		// An Upgrade button on a tower with no upgrade prefab shows the "biMax" icon instead of
		// the usual upgrade icon.
		if ( buttonType == TowerData.SellUpgradeButtonType.Upgrade && !myTower.upgradeToThisTowerPrefab ) {
			tempSUMBScript.mySprite.spriteId = tempSUMBScript.mySprite.GetSpriteIdByName ("biMax");
		} else {
			tempSUMBScript.mySprite.spriteId = tempSUMBScript.mySprite.GetSpriteIdByName (buttonIconSpriteNames [(int)buttonType]);
		}
		
		return buttonInstance;
	}
	
	void Show () 
	{
		appearing = true;
		
		GameObject newUpgradeButton = CreateButton (TowerData.SellUpgradeButtonType.Upgrade);
		SellUpgradeMenuButton newUpgradeButtonScript = newUpgradeButton.GetComponent<SellUpgradeMenuButton> ();
		newUpgradeButtonScript.transform.position = transform.position;
		newUpgradeButtonScript.transform.Translate (0.0f, 0.3f, 0.0f);	
		
		rui_instantbutton3 newUpgradeButtonRui = newUpgradeButtonScript.mySprite.gameObject.GetComponent<rui_instantbutton3> ();
		newUpgradeButtonRui.releaseMessageName = "UpgradeTower";
		
		// If the button would sit above world y 0.6, it is pinned to 0.6 and shifted 0.28 toward x
		// 0. For example, a button at (-1.0, 0.8) moves to (-0.72, 0.6).
		if (newUpgradeButton.transform.position.y > 0.6f) {
			Vector3 tmpPos = newUpgradeButton.transform.position;
			tmpPos.y = 0.6f;
			if (tmpPos.x < 0.0f) {
				tmpPos.x = tmpPos.x + 0.28f;
			} else {
				tmpPos.x = tmpPos.x - 0.28f;
			}
			newUpgradeButton.transform.position = tmpPos;
		}		
		
		GameObject newSellButton = CreateButton (TowerData.SellUpgradeButtonType.Sell);
		SellUpgradeMenuButton newSellButtonScript = newSellButton.GetComponent<SellUpgradeMenuButton> ();
		newSellButtonScript.transform.position = transform.position;
		newSellButtonScript.transform.Translate (0.0f, -0.3f, 0.0f);	
		
		// The variable is reused here for the sell button's component.
		newUpgradeButtonRui = newSellButtonScript.mySprite.gameObject.GetComponent<rui_instantbutton3> ();
		newUpgradeButtonRui.releaseMessageName = "SellTower";
		
		// Same clamp for the sell button, with a floor at y -0.85 and the same 0.28 shift toward x
		// 0.
		if (newSellButton.transform.position.y < -0.85f) {
			Vector3 tmpPos = newSellButton.transform.position;
			tmpPos.y = -0.85f;
			if (tmpPos.x < 0.0f) {
				tmpPos.x = tmpPos.x + 0.28f;
			} else {
				tmpPos.x = tmpPos.x - 0.28f;
			}
			newSellButton.transform.position = tmpPos;
		}			

		if (myTower.myTurret != null) {	
			myTower.myTurret.myRangeSprite.gameObject.SetActiveRecursively (true);
		
			Vector3 tmpVec = myTower.myTurret.myRangeSprite.gameObject.transform.localPosition;
			// Local z is set to -0.03 each time the range sprite is shown.
			tmpVec.z = -0.03f;
			myTower.myTurret.myRangeSprite.gameObject.transform.localPosition = tmpVec;
		}
		
		// Broadcasting 0 starts every child at zero scale, so the grow-in animation begins from
		// nothing.
		gameObject.BroadcastMessage ("SetAppearanceProgress", 0.0f);
		
	}
	
	void Hide () 
	{
		disappearing = true;
		appearing = false;
	}
}
