/*
 * One cell of the map. It keeps what stands on it (road piece, obstacle, tower, open menus), its
 * blocked sides and its distance from the bed for the creeps' path finding. A tap (OnRelease) goes
 * to GameManager.TilePressed, or closes the menu that is open. The tower actions live here: build
 * (paid or pre-placed), upgrade, sell and rebuild from a saved game.
 */
using UnityEngine;

public class GameTile : MonoBehaviour
{
	public enum Direction
	{
		eInvalid = -1,
		eUp = 0,
		eDown,
		eLeft,
		eRight,
		eWest = eLeft,
	};

	// The level-select preview draws a 12x8 map; each preview tile is Z_SCALE world units wide.
	public const int PREVIEW_TILECOUNT_WIDTH = 12;
	public const int PREVIEW_TILECOUNT_HEIGHT = 8;
	public const float Z_SCALE = 0.125f;

	public int ID;
	public bool blockUp;
	public bool blockDown;
	public bool blockLeft;
	public bool blockRight;
	public int distFromDest;
	public bool isSpawn;
	public bool isDest;

	public GameObject myObstacle;
	public GameObject myRoadTile;
	public TowerBrain myTower;
	public GameObject myTowerObj;
	public GameObject myBuildMenu;
	public GameObject mySellUpgradeMenu;
	public GameObject myNoSmokingSign;
	public tk2dSprite myBatteryPoweredSprite;
	public tk2dSprite myPathSprite;		// arrow showing the way the creeps walk
	public tk2dSprite myGlowSprite;		// lit while the path glow passes this tile
	public tk2dTextMesh myDistanceText;	// path debug: distance from the bed

	public static TowerData towerData;
	private static GameManager gameManager;
	// The build or sell/upgrade menu open on any tile; the next tap on the map only closes it.
	private static GameObject openMenu;

	void Awake()
	{
		FindManagers();
	}

	static void FindManagers()
	{
		if(!gameManager)
		{
			gameManager = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
		}
		if(!towerData)
		{
			towerData = GameObject.Find("_TowerData").GetComponent<TowerData>();
		}
	}

	void OnRelease()
	{
		if(openMenu)
		{
			openMenu.SendMessage("Hide");
			openMenu = null;
			return;
		}
		gameManager.SendMessage("TilePressed", ID);
		openMenu = myBuildMenu ? myBuildMenu : mySellUpgradeMenu;
	}

	public void SetIsSpawn(bool spawn)
	{
		isSpawn = spawn;
	}

	// On open-path levels the bed stands on the destination tile; a classic road's CreepsPath
	// places its own bed.
	public void SetIsDest(bool dest, Direction incomingDirection)
	{
		isDest = dest;
		if(!dest || gameManager.def == null || !gameManager.def.isOpenPathLevel)
		{
			return;
		}
		if(!gameManager.myFancyBed)
		{
			GameObject bed = (GameObject)Instantiate(gameManager.fancyBedPrefab);
			gameManager.myFancyBed = bed.GetComponentInChildren<FancyBed>();
			gameManager.myFancyBed.SetHealth(gameManager.bedHP);
		}
		Transform bedTransform = gameManager.myFancyBed.transform;
		Transform hpGroup = gameManager.myFancyBed.myHPText.transform.parent;	// FancyBed.Start detaches it
		Vector3 hpOffset = hpGroup.position - bedTransform.position;
		bedTransform.position = transform.position + new Vector3(0.0f, 0.0f, -0.2f);
		hpGroup.position = bedTransform.position + hpOffset;
		bedTransform.localScale = new Vector3(gameManager.def.openBedIsFlipped ? -1.0f : 1.0f, 1.0f, 1.0f);
	}

	// The door is an obstacle the creeps walk out of, so it never blocks.
	public bool IsImpassable()
	{
		if(myTowerObj)
		{
			return true;
		}
		return myObstacle && !myObstacle.GetComponent<Obstacle>().isTheDoor;
	}

	public void ShowDistance()
	{
		if(myDistanceText)
		{
			myDistanceText.gameObject.SetActive(gameManager.showPathDebug);
			myDistanceText.text = "" + distFromDest;
			myDistanceText.Commit();
		}
	}

	public void ShowPathSprite(bool show, Direction direction)
	{
		if(!myPathSprite)
		{
			return;
		}
		myPathSprite.gameObject.SetActive(show);
		float angle = direction == Direction.eUp ? 90.0f : direction == Direction.eLeft ? 180.0f : direction == Direction.eDown ? 270.0f : 0.0f;
		myPathSprite.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
	}

	void StartGlow(int dist)
	{
		if(myGlowSprite)
		{
			myGlowSprite.gameObject.SetActive(dist == distFromDest);
		}
	}

	// Level-one prefab of a tower type; the Blaster wears the selected skin.
	static GameObject GetTowerPrefab(TowerType towerType)
	{
		FindManagers();
		TowerData td = towerData;
		switch(towerType)
		{
			case TowerType.Blaster:
				int skin = GlobalData.towerSkins != null ? (int)GlobalData.towerSkins[(int)TOWER_SKINS.BLASTER] : 0;
				if(skin > 0 && td.towerSkinPrefab != null && skin < td.towerSkinPrefab.Length && td.towerSkinPrefab[skin])
				{
					return td.towerSkinPrefab[skin];
				}
				return td.towerPrefab_Blaster1;
			case TowerType.Glue: return td.towerPrefab_Glue1;
			case TowerType.Boomerang: return td.towerPrefab_Boomerang1;
			case TowerType.Shuriken: return td.towerPrefab_Shuriken1;
			case TowerType.Flashlight: return td.towerPrefab_Flashlight1;
			case TowerType.PiggyBank: return td.towerPrefab_PiggyBank1;
			case TowerType.Battery: return td.towerPrefab_Battery1;
			case TowerType.Crossbow: return td.towerPrefab_Crossbow1;
			case TowerType.PotOGold: return td.towerPrefab_PotOGold1;
			case TowerType.JackOBlaster: return td.towerPrefab_JackOBlaster1;
			case TowerType.PunchingGlove: return td.towerPrefab_PunchingGlove1;
			case TowerType.Oil: return td.towerPrefab_Oil;
			case TowerType.Spider: return td.towerPrefab_Spider;
			case TowerType.Whirlwind: return td.towerPrefab_Whirlwind;
			case TowerType.UFO: return td.towerPrefab_UFO;
		}
		return null;
	}

	GameObject PlaceTower(GameObject prefab)
	{
		myTowerObj = (GameObject)Instantiate(prefab);
		myTowerObj.transform.parent = transform;
		myTowerObj.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
		myTowerObj.transform.localScale = Vector3.one;
		myTower = myTowerObj.GetComponent<TowerBrain>();
		gameManager.RecalcWhichTilesAreBatteryPowered();
		return myTowerObj;
	}

	void RemoveTower()
	{
		gameManager.numTowersBuilt[(int)myTower.towerType]--;
		DestroyImmediate(myTowerObj);
		myTowerObj = null;
		myTower = null;
		gameManager.RecalcWhichTilesAreBatteryPowered();
	}

	// Paid in coins, or in sparks where the tower is priced in sparks, within the tower's limit.
	void BuildTowerNormally(TowerType towerType)
	{
		FindManagers();
		int type = (int)towerType;
		int cost = towerData.towerCosts[type];
		bool inSparks = towerData.towerCostIsSparks[type];
		if(myTowerObj || gameManager.numTowersBuilt[type] >= towerData.towerMaxAllowed[type]
			|| (inSparks ? gameManager.numSparks : gameManager.numCoins) < cost)
		{
			return;
		}
		if(inSparks)
		{
			gameManager.AddToSparks(-cost);
		}
		else
		{
			gameManager.AddToCoins(-cost);
		}
		PlaceTower(GetTowerPrefab(towerType));
		gameManager.AddToTowersBuilt();
		gameManager.CalculatePathing();
	}

	void BuildPrePlacedTower(TowerType towerType)
	{
		if(!myTowerObj)
		{
			PlaceTower(GetTowerPrefab(towerType));
		}
	}

	// The tower becomes its next level, paid with upgradeCost unless it comes free.
	public void UpgradeTower(bool isFree)
	{
		if(!myTower || !myTower.upgradeToThisTowerPrefab || (!isFree && gameManager.numCoins < myTower.upgradeCost))
		{
			return;
		}
		if(!isFree)
		{
			gameManager.AddToCoins(-myTower.upgradeCost);
		}
		GameObject prefab = myTower.upgradeToThisTowerPrefab;
		RemoveTower();
		PlaceTower(prefab);
		gameManager.AddToTowerUpgrades();
	}

	// Pays the sell value: a battery's in sparks, a piggy bank's from its savings.
	void SellTower()
	{
		if(!myTower)
		{
			return;
		}
		Battery battery = myTowerObj.GetComponent<Battery>();
		PiggyBank piggyBank = myTowerObj.GetComponent<PiggyBank>();
		if(battery)
		{
			gameManager.AddToSparks(battery.GetCurrentSellValue());
		}
		else
		{
			gameManager.AddToCoins(piggyBank ? piggyBank.GetCurrentSellValue() : myTower.sellValue);
		}
		gameManager.soldSomething = true;
		gameManager.AddToTowersSold();
		if(piggyBank)
		{
			// The sold piggy bank is smashed: its shell stays on the tile and counts as built (SmashedPig).
			myObstacle = (GameObject)Instantiate(gameManager.doodadPrefab_smashedPiggyBank);
			myObstacle.transform.parent = transform;
			myObstacle.transform.localPosition = Vector3.zero;
			myObstacle.GetComponent<Obstacle>().myGameTileID = ID;
		}
		RemoveTower();
		gameManager.CalculatePathing();
	}

	public GameObject RebuildTower(TowerType towerType, int towerLevel)
	{
		GameObject prefab = GetTowerPrefab(towerType);
		for(int i = 1; i < towerLevel; i++)
		{
			prefab = prefab.GetComponent<TowerBrain>().upgradeToThisTowerPrefab;
		}
		return PlaceTower(prefab);
	}
}
