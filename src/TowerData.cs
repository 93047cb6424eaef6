/*
 * Holds the tower prefabs and builds three tables indexed by (int)TowerType: price, whether the
 * price is in sparks, and the most copies allowed. The tables are sized from TowerType.numTypes,
 * so a type given no entry keeps the defaults of cost 0, not sparks and limit 0.
 */
using UnityEngine;

public class TowerData : MonoBehaviour {

	public GameObject towerPrefab_Blaster1;
	public GameObject towerPrefab_Glue1;
	public GameObject towerPrefab_Boomerang1;
	public GameObject towerPrefab_Shuriken1;
	public GameObject towerPrefab_Flashlight1;
	public GameObject towerPrefab_PiggyBank1;
	public GameObject towerPrefab_Battery1;
	public GameObject towerPrefab_Crossbow1;
	public GameObject towerPrefab_PotOGold1;
	public GameObject towerPrefab_JackOBlaster1;
	public GameObject towerPrefab_PunchingGlove1;
	
	public GameObject[] towerSkinPrefab;
	
	public GameObject towerPrefab_Oil;
	public GameObject towerPrefab_Spider;
	public GameObject towerPrefab_Whirlwind;
	public GameObject towerPrefab_UFO;
	
	public GameObject buildButtonPrefab_GenericTower;
	
	public GameObject genericSellUpgradeButtonPrefab;
	
	
	/// <summary>
	/// numTypes is not a button kind; it holds the count of the kinds before it.
	/// </summary>
	public enum SellUpgradeButtonType {
		Sell,
		Upgrade,
		Activate,
		
		numTypes
	}
	
	
	/// <summary>
	/// These arrays are rebuilt in Awake, so any values set in the inspector are replaced.
	/// </summary>
	public int[] towerCosts;
	public bool[] towerCostIsSparks;
	public int[] towerMaxAllowed;
	
	// Use this for initialization
	void Awake () {
		// A new TowerType value grows these arrays automatically, but it still needs its own
		// entries below.
		towerCosts = new int[ (int) TowerType.numTypes ];
		towerCostIsSparks = new bool[ (int) TowerType.numTypes ];
		towerMaxAllowed = new int[ (int) TowerType.numTypes ];
		
		towerCosts[ (int) TowerType.Blaster1 ] = 180;
		towerCostIsSparks[ (int) TowerType.Blaster1 ] = false;
		towerCosts[ (int) TowerType.Glue1 ] = 100;
		towerCostIsSparks[ (int) TowerType.Glue1 ] = false;
		towerCosts[ (int) TowerType.Boomerang1 ] = 300;
		towerCostIsSparks[ (int) TowerType.Boomerang1 ] = false;
		towerCosts[ (int) TowerType.Shuriken1 ] = 300;
		towerCostIsSparks[ (int) TowerType.Shuriken1 ] = false;
		towerCosts[ (int) TowerType.Flashlight1 ] = 600;
		towerCostIsSparks[ (int) TowerType.Flashlight1 ] = false;
		towerCosts[ (int) TowerType.Whirlwind ] = 350;
		towerCostIsSparks[ (int) TowerType.Whirlwind ] = false;
		// UFO is the only tower here priced in sparks, at 50.
		towerCosts[ (int) TowerType.UFO ] = 50;
		towerCostIsSparks[ (int) TowerType.UFO ] = true;
		towerCosts[ (int) TowerType.PiggyBank1 ] = 550;
		towerCostIsSparks[ (int) TowerType.PiggyBank1 ] = false;
		towerCosts[ (int) TowerType.Battery1 ] = 300;
		towerCostIsSparks[ (int) TowerType.Battery1 ] = false;
		towerCosts[ (int) TowerType.JackOBlaster1 ] = 320;
		towerCostIsSparks[ (int) TowerType.JackOBlaster1 ] = false;
		towerCosts[ (int) TowerType.Spider ] = 250;
		towerCostIsSparks[ (int) TowerType.JackOBlaster1 ] = false;
		
		// 9999 acts as no practical limit. Whirlwind, Crossbow1, PotOGold1, Oil and PunchingGlove1
		// allow one each, and Battery1 allows four.
		towerMaxAllowed[ (int) TowerType.Blaster1 ] = 9999;
		towerMaxAllowed[ (int) TowerType.Glue1 ] = 9999;
		towerMaxAllowed[ (int) TowerType.Boomerang1 ] = 9999;
		towerMaxAllowed[ (int) TowerType.Shuriken1 ] = 9999;
		towerMaxAllowed[ (int) TowerType.Flashlight1 ] = 9999;
		towerMaxAllowed[ (int) TowerType.Whirlwind ] = 1;
		towerMaxAllowed[ (int) TowerType.UFO ] = 9999;
		towerMaxAllowed[ (int) TowerType.PiggyBank1 ] = 9999;
		towerMaxAllowed[ (int) TowerType.Battery1 ] = 4;
		towerMaxAllowed[ (int) TowerType.JackOBlaster1 ] = 9999;
		towerMaxAllowed[ (int) TowerType.Crossbow1 ] = 1;
		towerMaxAllowed[ (int) TowerType.PotOGold1 ] = 1;
		towerMaxAllowed[ (int) TowerType.Oil ] = 1;
		towerMaxAllowed[ (int) TowerType.PunchingGlove1 ] = 1;
		towerMaxAllowed[ (int) TowerType.Spider ] = 9999;
		
		// Each entry is written only once, so setting these costs after the limits changes
		// nothing.
		towerCosts[ (int) TowerType.Crossbow1 ] = 1000;
		towerCostIsSparks[ (int) TowerType.Crossbow1 ] = false;
		towerCosts[ (int) TowerType.PotOGold1 ] = 750;
		towerCostIsSparks[ (int) TowerType.PotOGold1 ] = false;
		towerCosts[ (int) TowerType.Oil ] = 1000;
		towerCostIsSparks[ (int) TowerType.Oil ] = false;
		towerCosts[ (int) TowerType.PunchingGlove1 ] = 750;
		towerCostIsSparks[ (int) TowerType.PunchingGlove1 ] = false;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
