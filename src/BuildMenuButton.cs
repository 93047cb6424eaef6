/*
 * One tower in the build menu: its icon, its price in coins or sparks, and a no-smoking sign when
 * it can't be paid, the level's limit for it is reached, or building here would close the creeps'
 * only way. A tap builds it through the tile's BuildTowerNormally and closes the menu.
 */
using UnityEngine;

public class BuildMenuButton : MonoBehaviour
{
	public TowerType towerType;
	public GameTile myGameTile;

	public tk2dTextMesh myPriceText;
	public tk2dSprite myNoSmokingSign;
	public tk2dSprite mySprite;
	public tk2dSprite myCoinSprite;
	public tk2dSprite mySparkSprite;

	static TowerData towerData;
	static GameManager gameManager;

	void Awake()
	{
		towerData = GameObject.Find("_TowerData").GetComponent<TowerData>();
		gameManager = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
	}

	bool CanBuild()
	{
		int type = (int)towerType;
		int have = towerData.towerCostIsSparks[type] ? gameManager.numSparks : gameManager.numCoins;
		return have >= towerData.towerCosts[type] && gameManager.numTowersBuilt[type] < towerData.towerMaxAllowed[type]
			&& !gameManager.buildingWouldBlockPath;
	}

	void BuildTower()
	{
		if(CanBuild())
		{
			myGameTile.SendMessage("BuildTowerNormally", towerType);
		}
		transform.parent.gameObject.SendMessage("Hide");
	}

	public void UpdateAppearance()
	{
		bool inSparks = towerData.towerCostIsSparks[(int)towerType];
		bool canBuild = CanBuild();
		myPriceText.text = "" + towerData.towerCosts[(int)towerType];
		myPriceText.color = canBuild ? Color.white : new Color(1.0f, 0.3f, 0.3f, 1.0f);
		myPriceText.Commit();
		myNoSmokingSign.gameObject.SetActiveRecursively(!canBuild);
		myCoinSprite.gameObject.SetActiveRecursively(!inSparks);
		mySparkSprite.gameObject.SetActiveRecursively(inSparks);
	}

	void Update()
	{
		UpdateAppearance();
	}

	public void SetAppearanceProgress(float percent)
	{
		mySprite.transform.localScale = new Vector3(percent, percent, percent);
		myNoSmokingSign.transform.localScale = new Vector3(percent, percent, percent);
	}
}
