/*
 * The menu a tap on an empty tile opens: one button (TowerData.buildButtonPrefab_GenericTower) for
 * each tower the level enables, in rows above the tile (below it near the top of the map). It grows
 * in and shrinks out like the sell/upgrade menu.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Show lays out the buttons, then Update scales them through SetAppearanceProgress until Hide
/// shrinks the menu and destroys it.
/// </summary>
public class BuildMenu : MonoBehaviour
{
	public float buttonWH = 0.25f;
	public int buttonsPerRow = 5;

	public bool appearing;
	public bool disappearing;

	/// <summary>
	/// Seconds into the animation; hiding counts down from wherever appearing stopped and divides
	/// by disappearSeconds.
	/// </summary>
	public float currentProgress;
	public float appearSeconds = 0.15f;
	public float disappearSeconds = 0.15f;

	static TowerData towerData;
	static GameManager gameManager;

	/// <summary>
	/// Indexed by TowerType as an int, in the same order as the flags in EnabledTowers.
	/// </summary>
	public static readonly string[] towerBuildIconSpriteNames = { "biGlue", "biBlaster", "biBoomerang", "biShuriken", "biFlashlight",
		"biPiggyBank", "biBattery", "biCrossbow", "biPotOGold", "biJack", "biUFO", "biSpider", "biWhirlwind", "biOil", "biPunchingGlove" };

	void Awake()
	{
		towerData = GameObject.Find("_TowerData").GetComponent<TowerData>();
		gameManager = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
	}

	void Update()
	{
		if(appearing)
		{
			// With 0.1 s frames, 0.1 gives 0.667, then the clamp to 0.15 gives 1.0 and appearing
			// ends.
			currentProgress = Mathf.Min(appearSeconds, currentProgress + Time.deltaTime);
			appearing = currentProgress < appearSeconds;
			gameObject.BroadcastMessage("SetAppearanceProgress", currentProgress / appearSeconds);
		}
		if(disappearing)
		{
			currentProgress -= Time.deltaTime;
			if(currentProgress <= 0.0f)
			{
				DestroyObject(gameObject);
				return;
			}
			gameObject.BroadcastMessage("SetAppearanceProgress", currentProgress / disappearSeconds);
		}
	}

	List<TowerType> EnabledTowers()
	{
		LevelDef def = gameManager.def;
		// Position i must match TowerType i, because the loop casts the index straight to the
		// type.
		bool[] enabled = { def.enableGlue, def.enableBlaster, def.enableBoomerang, def.enableShuriken, def.enableFlashlight,
			def.enablePiggyBank, def.enableBattery, def.enableCrossbow, def.enablePotOGold, def.enableJackOBlaster,
			def.enableUFO, def.enableSpider, def.enableWhirlwind, def.enableOil, def.enablePunchingGlove };
		List<TowerType> towers = new List<TowerType>();
		for(int i = 0; i < enabled.Length; i++)
		{
			if(enabled[i])
			{
				towers.Add((TowerType)i);
			}
		}
		return towers;
	}

	void Show()
	{
		appearing = true;
		GameTile tile = transform.parent.GetComponent<GameTile>();
		List<TowerType> towers = EnabledTowers();
		// Ceiling division: 7 towers at 5 per row make 2 rows.
		int rows = (towers.Count + buttonsPerRow - 1) / buttonsPerRow;
		// Rows go below the tile when their top would pass 1.0: a tile at y 0.6 with 2 rows
		// reaches 1.225, so side is -1.
		float side = transform.position.y + (rows + 0.5f) * buttonWH > 1.0f ? -1.0f : 1.0f;
		for(int k = 0; k < towers.Count; k++)
		{
			GameObject button = (GameObject)Instantiate(towerData.buildButtonPrefab_GenericTower);
			button.transform.parent = transform;
			// Counts the buttons in this button's row: with 7 towers, row 0 holds 5 and row 1
			// holds 7 - 5 = 2.
			int inRow = Mathf.Min(buttonsPerRow, towers.Count - k / buttonsPerRow * buttonsPerRow);
			float half = (inRow - 1) * 0.5f * buttonWH;	// a row near the map's edge moves in whole
			// Example: at tile x 1.3 with a full row, half is 0.5, so the centre clamps to 0.9 and
			// the buttons run from 0.4 to 1.4.
			float x = Mathf.Max(-1.4f + half, Mathf.Min(1.4f - half, transform.position.x)) + (k % buttonsPerRow) * buttonWH - half;
			float y = side * (k / buttonsPerRow + 1) * buttonWH;
			button.transform.position = new Vector3(x, transform.position.y + y, transform.position.z);
			BuildMenuButton script = button.GetComponent<BuildMenuButton>();
			script.towerType = towers[k];
			script.myGameTile = tile;
			script.mySprite.SetSprite(towerBuildIconSpriteNames[(int)towers[k]]);
			script.UpdateAppearance();
		}
		// Starts every button at scale zero before the first Update.
		gameObject.BroadcastMessage("SetAppearanceProgress", 0.0f);
	}

	void Hide()
	{
		disappearing = true;
		// Clearing appearing stops Update from growing the menu while it shrinks.
		appearing = false;
	}
}
